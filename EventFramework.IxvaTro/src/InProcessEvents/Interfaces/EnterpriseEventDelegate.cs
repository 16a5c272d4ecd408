namespace EventFramework.IxvaTro.InProcessEvents.Interfaces
{
    /// <summary>
    /// This defines the delegates used to handle enterprise events.
    /// </summary>
    public class EnterpriseEventDelegate
    {
        /// <summary>
        /// This delegate is called when an event is triggered.
        /// </summary>
        /// <param name="anEvent">An event object.  This contains the data for the event.</param>
        public delegate void ProcessEnterpriseEvent(SystemEvents.SystemEvent anEvent);
        /// <summary>
        /// This is raised before the event is processed.
        /// </summary>
        /// <param name="anEvent">An event object.  This contains the data for the event.</param>
        public delegate void AllowProcessEnterpriseEvent(SystemEvents.SystemEvent anEvent);

    }
}

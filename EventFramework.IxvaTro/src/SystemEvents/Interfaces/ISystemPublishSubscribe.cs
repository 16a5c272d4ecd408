/*
 * Declares a contract for publishing system events and attaching callbacks to them, either by
 * event or by subject string, with matching plain and asynchronous subscribe forms.
 */
using EventFramework.IxvaTro.SystemEvents;
using static EventFramework.IxvaTro.InProcessEvents.Interfaces.EnterpriseEventDelegate;

namespace EventFramework.IxvaTro.SystemEvents.Interfaces
{
    public interface ISystemPublishSubscribe
    {
        int Publish(SystemEvent aSystemEvent);

        void Subscribe(SystemEvent aSystemEvent, ProcessEnterpriseEvent aCallBack);
        /// <summary>
        /// Unlike the event-based overload, the subject-based one returns a string to the caller.
        /// </summary>
        string Subscribe(string aSubject, ProcessEnterpriseEvent aCallBack);

        void SubscribeAsynch(SystemEvent aSystemEvent, ProcessEnterpriseEvent aCallBack);
        string SubscribeAsynch(string aSubject, ProcessEnterpriseEvent aCallBack);

        void UnSubscribe(SystemEvent anEvent);

        string[] Subjects { get; }
    }
}

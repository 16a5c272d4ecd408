/*
 * Exception that carries a settable reason string.
 */
using System;

namespace EventFramework.IxvaTro.InProcessEvents.Exceptions
{
    class CallBackException:Exception
    {
        string reason;

        public string Reason
        {
            get { return reason; }
            set { reason = value; }
        }

        /// <summary>
        /// The reason is not passed to the base constructor, so Message keeps its default text.
        /// </summary>
        internal CallBackException(string reason)
        {
            this.Reason = reason;
        }
    }
}

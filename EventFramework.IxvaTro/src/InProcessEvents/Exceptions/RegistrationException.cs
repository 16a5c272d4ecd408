/*
 * Exception that carries an enterprise event together with a reason string; the constructor hands
 * the reason to the CallBackException base and also stores it in Reason, while ExceptionEvent can
 * be replaced later.
 */
using System;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;

namespace EventFramework.IxvaTro.InProcessEvents.Exceptions
{
    internal class RegistrationException : CallBackException
    {
        private IEnterpriseEvent exceptionEvent;
        internal IEnterpriseEvent ExceptionEvent
        {
            get
            {
                return exceptionEvent;
            }
            set
            {
                exceptionEvent = value;
            }
        }
        internal RegistrationException(IEnterpriseEvent anEvent, String aReason)
            : base(aReason)
        {
            exceptionEvent = anEvent;
            Reason = aReason;
        }
    }
}

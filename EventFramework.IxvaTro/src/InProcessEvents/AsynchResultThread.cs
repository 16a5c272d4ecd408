/*
 * Wraps one pending asynchronous delegate call so that it can be finished later. The constructor
 * stores the IAsyncResult returned by BeginInvoke, the delegate that produced it and a logger.
 * EndInvoke passes that result back to the same delegate to complete the call. An exception from
 * the call is caught, logged by its message and recorded by setting CompletionStatus to false, so
 * it does not escape to the thread running EndInvoke.
 */
using System;
using log4net;
using static EventFramework.IxvaTro.InProcessEvents.Interfaces.EnterpriseEventDelegate;
namespace EventFramework.IxvaTro.InProcessEvents
{
    internal class AsynchResultThread<W, X>
        where W : Interfaces.IValueNamePairCollection<X>
          where X : Interfaces.IValueNamePair
    {

        
                private ILog log;
            private bool completionStatus = false;
            internal bool CompletionStatus
            {
                get { return completionStatus; }
                set { completionStatus = value; }
            }

            private IAsyncResult asynchronousResult;
            private ProcessEnterpriseEvent callBack;
            internal ProcessEnterpriseEvent CallBack
            {
                get { return callBack; }
                set { callBack = value; }
            }

            internal IAsyncResult AsynchronousResult
            {
                get { return asynchronousResult; }
                set { asynchronousResult = value; }
            }

            internal ILog Log
            {
                get { return log; }
                set { log = value; }
            }
            internal AsynchResultThread(IAsyncResult aResult, ProcessEnterpriseEvent aCallBack, ILog aLogger)
            {
                AsynchronousResult = aResult;
                CallBack = aCallBack;
                Log = aLogger;
            }

            internal void EndInvoke()
            {
                try
                {
                   
                    // EndInvoke must be called on the delegate that began the call; it blocks
                    // until the callback has finished and rethrows any exception the callback
                    // raised.
                    CallBack.EndInvoke(AsynchronousResult);

                }
                catch (Exception exc)
                {
                    CompletionStatus = false;
                    Log.Error(exc.Message);
                }
            }
    }

   
}

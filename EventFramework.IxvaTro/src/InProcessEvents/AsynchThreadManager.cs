/*
 * Collects wrappers for pending asynchronous callbacks and completes them. AddAsynchThread queues
 * each wrapper, and Run then ends the queued calls in list order, counting them as it goes.
 */
using System.Collections.Generic;
using log4net;
using System.Threading;
namespace EventFramework.IxvaTro.InProcessEvents
{
    internal class AsynchThreadManager<W, X>
        where W : Interfaces.IValueNamePairCollection<X>
          where X : Interfaces.IValueNamePair
    {
        internal ILog Log
        {
            get { return log; }

            set { log = value; }
        }
        internal List<AsynchResultThread<W,X>> ThreadList
        {
            get { return threadList; }
            set { threadList = value; }
        }
        internal List<AsynchResultThread<W,X>> threadList = new List<AsynchResultThread<W,X>>();

        private ILog log;

       

        internal AsynchThreadManager(ILog theLogger)
        {
            Log = theLogger;
        }

        internal void AddAsynchThread(AsynchResultThread<W, X> aThread)
        {
            ThreadList.Add(aThread);
        }
        
        internal int Run()
        {
            int result = 0;
            foreach (AsynchResultThread<W,X> aThread in ThreadList)
            {
                Thread asynchThread = new Thread(new ThreadStart(aThread.EndInvoke));
                asynchThread.Start();
                // Each thread is joined before the next one starts, so the EndInvoke calls run one
                // after another and Run returns only after every queued call has ended. The result
                // equals the number of queued wrappers, whether or not a call failed: three added
                // gives 3.
                asynchThread.Join();
                result++;
            }
            return result;
        }
    }
}

/*
 * Lets a long-running cross-domain operation and its caller talk to each other. The operation
 * writes Progress and Status, and each assignment is turned straight into a ProgressChanged or
 * StatusChanged event. The caller calls Cancel, which sets a flag that the operation can poll
 * through IsCancelling and raises OperationCancelled. The flag is read and written under one lock
 * object, while the progress and status events are raised without it. MappingExecutionResultData
 * carries a result list with a total, and each event-args class wraps the single value its event
 * passes to the handler.
 */
using System;
using System.Collections.Generic;

namespace BusinessServices.CrossDomainService
{
    [Serializable]
    public class AsyncContext
    {

        /// <summary>
        /// Guards _isCancelling. Cancel also raises OperationCancelled while holding it, so a
        /// reader of IsCancelling waits until those handlers return.
        /// </summary>
        private readonly Object _sync = new Object();
        private bool _isCancelling = false;
        public event ProgressChangedEventHandler ProgressChanged;
        public event StatusChangedEventHandler StatusChanged;
        public event OperationCancelledHandler OperationCancelled;

        /// <summary>
        /// Internal constructor, so only code in this assembly can create a context.
        /// </summary>
        internal AsyncContext()
        { }
        /// <summary>
        /// Write-only: each assignment raises ProgressChanged with the value and nothing is stored,
        /// so with no subscriber the value is dropped.
        /// </summary>
        public int Progress
        {
            set
            {
                if (this.ProgressChanged != null)
                    this.ProgressChanged(new ProgressChangedEventArgs(value));
            }
        }
        public string Status
        {
            set
            {
                if (this.StatusChanged != null)
                    this.StatusChanged(new StatusChangedEventArgs(value));
            }
        }
        public bool IsCancelling
        {
            get { lock (_sync) { return _isCancelling; } }
        }
        /// <summary>
        /// Once set, the flag is never cleared here, and calling Cancel twice raises
        /// OperationCancelled twice.
        /// </summary>
        public void Cancel()
        {
            lock (this._sync)
            {
                this._isCancelling = true;
                if (this.OperationCancelled != null)
                    this.OperationCancelled(new OperationCancelledEventArgs("Operation Cancelled."));
            }
        }
    }

    [Serializable]
    public class AsyncMappingContext : AsyncContext
    {
        internal AsyncMappingContext()
            : base()
        { }
    }

    [Serializable]
    public class MappingExecutionResultData
    {

        private IList<Services.TypeSelectorServices.ReflectedMembers.Interfaces.IReflectedMappingResult> resultSet;
        private int total;

        /// <summary>
        /// A null list becomes an empty one, so ResultSet is never null; total is stored as given
        /// and is not checked against the list count.
        /// </summary>
        public MappingExecutionResultData(IList<Services.TypeSelectorServices.ReflectedMembers.Interfaces.IReflectedMappingResult> res, int total)
        {
            if (res == null)
                resultSet = new List<Services.TypeSelectorServices.ReflectedMembers.Interfaces.IReflectedMappingResult>();
            else
                resultSet = res;

            this.total = total;
        }

        public IList<Services.TypeSelectorServices.ReflectedMembers.Interfaces.IReflectedMappingResult> ResultSet
        {
            get { return resultSet; }
           
        }

        public int Total
        {
            get { return total;}
            
        }
    }

    public delegate void ProgressChangedEventHandler(ProgressChangedEventArgs e);

    public delegate void StatusChangedEventHandler(StatusChangedEventArgs e);

    public delegate void OperationCancelledHandler(OperationCancelledEventArgs e);

    [Serializable]
    public class ProgressChangedEventArgs : EventArgs
    {

        private int progress;

        public ProgressChangedEventArgs(int progress)
        {
            this.progress = progress;
        }

        public int Progress
        {
            get { return progress; }
        }
    }

    [Serializable]
    public class StatusChangedEventArgs : EventArgs
    {

        private string msg = string.Empty;

        public StatusChangedEventArgs(string msg)
        {
            this.msg = msg;
        }

        public string Messages
        {
            get { return msg; }
        }
    }

    [Serializable]
    public class OperationCancelledEventArgs : StatusChangedEventArgs
    {
        public OperationCancelledEventArgs(string msg)
            : base(msg)
        { }
    }
}

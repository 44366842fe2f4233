/*
 * Base for queued BLE operations, tracking each one's lifecycle through two timestamps. startTms 0
 * means waiting; startTms set with completeTms 0 means executing; both set means complete. Excute
 * moves a waiting, undisposed operation into executing, and a subclass calls ExecuteComplete to
 * finish it; HasTimeout lets a scheduler measure the remaining budget.
 */
using System;
using ns.lib.common;

namespace garsator.xdev.bt.Connector.Operation
{
    public abstract class Operation : IDisposable
    {
        protected IMyLog Logger;
        protected int seq;
        protected int timeoutMs;
        protected long startTms;
        protected long completeTms;
        protected bool disposed;
        
        public abstract void Dispose();
        private readonly object _objLock = new object();
        /// <summary>
        /// Shared lock object that subclasses use to serialize start, completion and disposal.
        /// </summary>
        public object ObjLock { get { return _objLock; } }
        public int Seq { get { return seq; } }
        public int TimeoutMs { get { return timeoutMs; } }
        public long StartTms { get { return startTms; } }
        public long CompleteTms { get { return completeTms; } }
        public bool Disposed { get { return disposed; } }
        /// <summary>
        /// Meaningful only once both timestamps are set.
        /// </summary>
        public long Elapsed { get { return CompleteTms - startTms; } }

        public Operation(IMyLog logger, int seq, int tmoMs)
        {
            Logger = logger;
            this.seq = seq;
            timeoutMs = tmoMs;
            startTms = 0;
            completeTms = 0;
        }

        // check current operation status
        // 1 waiting(not excute yet)
        // 2 excuting(excute not not complete)
        // 3 complete(excuted and complete)
        public virtual bool IsWaiting()
        {
            return (0 == startTms);
        }
        public virtual bool IsExecuting()
        {
            return (0 != startTms && 0 == CompleteTms);
        }
        public virtual bool HasTimeout(long nowTms, ref long leftMs)
        {
            leftMs = 0;
            if(0 != startTms && 0 == CompleteTms)
            {
                // Example: startTms 1000, TimeoutMs 3000: at now 2500 leftMs is 1500 and the
                // result is false; at now 4000 leftMs is 0 and the result is true.
                if(nowTms >= (startTms + TimeoutMs))
                {
                    leftMs = 0;
                }
                else
                {
                    leftMs = (startTms + TimeoutMs) - nowTms;
                }
                return (0 == leftMs) ? true : false;
            }
            // A waiting or completed operation never times out and reports leftMs 0.
            return false;
        }
        public virtual bool HasComplete()
        {
            return (0 != startTms && 0 != CompleteTms);
        }
        
        public virtual int Excute()
        {
            // Return codes: -1 disposed, 0 already started or finished, 1 just started.
            if(Disposed)
            {
                Logger.Error(string.Format("--SS{0}-->{1} disposed, can not execute", Seq, GetType().Name));
                return -1;
            }
            
            if(!IsWaiting())
            {
                Logger.Warn(string.Format("--SS{0}--->{1} has started", Seq, GetType().Name));
                return 0;
            }

            // The start stamp is what moves the operation out of the waiting state.
            startTms = TimeHelper.GetNowTimeStampInMs();
            Logger.Debug(string.Format("--SS{0}--->{1} start execute@{2}", Seq, GetType().Name, startTms));

            return 1;
        }

        protected virtual void ExecuteComplete()
        {
            completeTms = TimeHelper.GetNowTimeStampInMs();
        }
    }
}

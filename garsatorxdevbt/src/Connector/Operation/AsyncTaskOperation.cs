/*
 * Runs an Operation as a background task. Excute starts the base lifecycle, then launches
 * ExcuteFunc on the thread pool with a CancellationTokenSource that cancels itself after
 * TimeoutMs. When ExcuteFunc ends, by success, exception or cancellation, ExecuteComplete stamps
 * the completion time and calls the complete handler unless Dispose ran first. Subclasses override
 * ExcuteFunc, set result and use TokenSrc.Token, which Excute assigns before the task starts;
 * state changes go through ObjLock.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ns.lib.common;

namespace garsator.xdev.bt.Connector.Operation
{
    public abstract class AsyncTaskOperation<TResult> : Operation
    {
        // async task operation result
        protected TResult result { get; set; }
        public TResult Result { get { return result; } }
        protected bool executeSuccess { get; set; }
        /// <summary>
        /// True only when ExcuteFunc returned true; an exception, including cancellation on
        /// timeout, leaves it false.
        /// </summary>
        public bool ExecuteSuccess { get { return executeSuccess; } }

        // async task for operation
        protected Task OpTask;
        protected CancellationTokenSource TokenSrc;

        // complete handler
        protected EventHandler completeHandler;

        public AsyncTaskOperation(IMyLog logger, int seq, int tmoMs, EventHandler comHandler) : 
            base(logger, seq, tmoMs)
        {
            completeHandler = comHandler;
            OpTask = null;
            TokenSrc = null;
            executeSuccess = false;
        }

        /// <summary>
        /// Default body for subclasses that do not override it: a 10 ms delay, then success.
        /// </summary>
        protected virtual async Task<bool> ExcuteFunc()
        {
            await Task.Delay(10);
            return true;
        }
        
        public override int Excute()
        {
            try
            {   
                lock(ObjLock)
                {
                    int ret = base.Excute();
                    // Passes on -1 for a disposed operation and 0 for one already started, without
                    // creating a task.
                    if(ret <= 0) return ret;

                    TokenSrc = new CancellationTokenSource(TimeoutMs);
                    // Because ExecuteComplete also takes ObjLock, a fast task cannot report
                    // completion before this method has set OpTask and released the lock.
                    OpTask = Task.Run(async () =>
                    {
                        try
                        {
                            executeSuccess = await ExcuteFunc();
                        }
                        catch(Exception ex)
                        {
                            Logger.Error(ex);
                        }
                        finally
                        {
                            ExecuteComplete();
                        }
                    });

                    return 1;
                }
            }
            catch(Exception ex)
            {
                Logger.Error(ex);
            }

            return -1;
        }

        protected override void ExecuteComplete()
        {
            lock(ObjLock)
            {
                base.ExecuteComplete();

                if(!Disposed && null != completeHandler)
                {
                    Logger.Debug(string.Format("--CC{0}--->{1} complete({2}->{3}), Disposed:{4}, ", 
                        Seq, GetType().Name, StartTms, CompleteTms, Disposed) +
                        string.Format("AsyncInvoke:{0}, Elaped:{1}, Invoke callback", executeSuccess, Elapsed));      
                    // The handler runs on the background task while ObjLock is held, with this
                    // operation as sender and null event args.
                    completeHandler.Invoke(this, null);
                }
                else
                {
                    Logger.Debug(string.Format("--CC{0}--->{1} complete({2}->{3}), Disposed:{4}, ", 
                        Seq, GetType().Name, StartTms, CompleteTms, Disposed) +
                        string.Format("AsyncInvoke:{0}, Elaped:{1}, Not invoke callback", executeSuccess, Elapsed));      
                }
            }
        }

        public override void Dispose()
        {
            lock(ObjLock)
            {
                try
                {
                    if(Disposed)
                    {
                        Logger.Error(string.Format("--DD{0}--->{1} already disposed", Seq, GetType().Name));
                        return;
                    }

                    // Once set, Excute refuses to run and a later ExecuteComplete skips the
                    // handler.
                    disposed = true;
                    Logger.Debug(string.Format("--DD{0}--->{1} start dispose", Seq, GetType().Name));

                    if(null != OpTask && !OpTask.IsCompleted)
                    {
                        // Cancellation only stops the awaited API if that API observes the token;
                        // the task still ends through ExecuteComplete, which then logs without
                        // invoking the callback.
                        TokenSrc.Cancel();
                    }

                }
                catch(Exception ex)
                {
                    Logger.Error(ex);
                }
                finally
                {
                    // release reference
                    OpTask = null;
                    TokenSrc = null;
                }
            }
        }
    }
}

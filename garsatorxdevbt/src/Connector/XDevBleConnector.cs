/*
 * Drives a BLE link to one matching device as a state machine. Searching scans in windows until an
 * advertisement filter or the name filter picks a device. Connecting, DevGettingService,
 * DevGettingChars and DevOpenningIndicate then each run one Operation at a time with retries, and
 * ConnectorReady interleaves rssi refreshes, queued writes and heartbeat reads. Adapter and
 * characteristic callbacks change state under objLock and set wakeEvent. Events are queued as
 * closures under the lock and invoked later, and failures lead to NetworkError, which can restart
 * the search after ErrorRestartWaitMs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using ns.lib.common;
using ns.protocol.xdev;
using ns.tellania.cmn.error;

using Plugin.BLE;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;

using garsator.xdev.bt.Connector.Args;
using garsator.xdev.bt.Connector.Operation;
using garsator.xdev.bt.Filter.Basic;
using garsator.xdev.bt.Filter.Basic.Name;

namespace garsator.xdev.bt.Connector
{
    /// <summary>
    /// Finds one device, connects, opens FFA0 (FFA1 write, FFA2 notify) and then sends queued
    /// chunks, polls rssi and decodes notifications. One worker thread runs the steps and raises
    /// every event, never while holding the connector lock.
    /// </summary>
    public class XDevBleConnector : IDisposable
    {
        public event EventHandler<RecMsgEventArgs> RecMsgEvent;
        public event EventHandler<StepChangeEventArgs> StateChangeEvent;
        public event EventHandler<DeviceRssiEventArgs> DeviceRssiUpdateEvent;

        protected IMyLog Logger;
        protected readonly object objLock = new object();
        /// <summary>
        /// Wakes the worker before its 20 ms wait ends when an operation completes, data is queued
        /// or a callback changes state.
        /// </summary>
        protected readonly AutoResetEvent wakeEvent = new AutoResetEvent(false);
        /// <summary>
        /// Event raisers queued under objLock and run by the worker outside it; Dispose clears
        /// them, so nothing queued is raised afterwards.
        /// </summary>
        protected Queue<Action> pendingEvents = new Queue<Action>();

        protected XDevBleConnectorParam connectorParam;
        public XDevBleConnectorParam ConnectorParam { get { return connectorParam; } }
        protected IList<IXDevBtLeFilter_T<IList<AdvertisementRecord>>> advFilters;
        protected IXDevBtLeFilter_T<XDevBtNameFilterParam> nameFilter;
        protected IXDevBtLeFilter_T<IList<AdvertisementRecord>> deviceFoundFilter;
        public IXDevBtLeFilter_T<IList<AdvertisementRecord>> DeviceFoundFilter { get { return deviceFoundFilter; } }
        protected int updateRssiIntervalMs;
        public int UpdateRssiIntervalMs { get { return updateRssiIntervalMs; } }

        protected XDevBleConnectorStep step = XDevBleConnectorStep.Stop;
        public XDevBleConnectorStep Step { get { return step; } }
        /// <summary>
        /// Start of the current step; the Connecting timeout and the NetworkError restart wait are
        /// measured from it.
        /// </summary>
        protected long stepStartTms;
        /// <summary>
        /// Volatile so that the unlocked loop test in WorkLoop sees the write made by Dispose.
        /// </summary>
        protected volatile bool disposed;
        /// <summary>
        /// Set once by Start and never cleared, so a second Start returns false even after the
        /// connector stops.
        /// </summary>
        protected bool started;

        protected IAdapter adapter;
        protected IDevice device;
        protected IService transService;
        protected ICharacteristic sendCh;
        /// <summary>
        /// indicateChs[0] is the receive characteristic; indicatedNum counts how many entries have
        /// had notifications opened, in list order.
        /// </summary>
        protected List<ICharacteristic> indicateChs = new List<ICharacteristic>();
        protected int indicatedNum;
        /// <summary>
        /// Chunks waiting to be written; the head stays queued while its write is in flight and is
        /// removed only after that write succeeds.
        /// </summary>
        protected Queue<byte[]> sendQueue = new Queue<byte[]>();
        /// <summary>
        /// Created when ConnectorReady is entered and cleared by ReleaseLink; HandleValueUpdated
        /// drops incoming data while it is null.
        /// </summary>
        protected DevMsgDecoder decoder;

        /// <summary>
        /// Only one Operation is outstanding at a time, and opSeq numbers each one started.
        /// </summary>
        protected Operation.Operation currOp;
        protected int opSeq;
        protected int scanTimes;
        /// <summary>
        /// Attempts in the current step, reset by EnterStep; nextApiTms is the earliest time the
        /// next API call may start.
        /// </summary>
        protected int tries;
        protected long nextApiTms;
        protected long lastRssiTms;
        protected long lastIoTms;

        public XDevBleConnector(IMyLog logger)
        {
            Logger = logger;
        }

        public bool Start(XDevBleConnectorParam param,
            IList<IXDevBtLeFilter_T<IList<AdvertisementRecord>>> advFilters,
            IXDevBtLeFilter_T<XDevBtNameFilterParam> nameFilter)
        {
            lock (objLock)
            {
                // Start returns false without side effects when already started, disposed, given a
                // null param or given no filter of either kind.
                if (started || disposed || null == param) return false;
                // A null or empty advFilters is accepted when nameFilter is set; it is then
                // replaced by an empty list, so the matching code needs no null check.
                if ((null == advFilters || 0 == advFilters.Count) && null == nameFilter) return false;
                try
                {
                    adapter = CrossBluetoothLE.Current.Adapter;
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
                // An adapter that is missing or throws on access makes Start fail, leaving started
                // false so Start can be called again.
                if (null == adapter) return false;

                started = true;
                connectorParam = param;
                this.advFilters = advFilters ?? new List<IXDevBtLeFilter_T<IList<AdvertisementRecord>>>();
                this.nameFilter = nameFilter;
                updateRssiIntervalMs = param.UpdateRssiIntMs;
                adapter.DeviceDiscovered += HandleDeviceDiscovered;
                adapter.DeviceConnectionLost += HandleDeviceConnectionLost;
                adapter.DeviceDisconnected += HandleDeviceDisconnected;
                // Entering Searching only queues the StateChangeEvent; the worker started next
                // raises it.
                ToSearching(TimeHelper.GetNowTimeStampInMs());

                // IsBackground lets the process exit without joining the thread; the loop ends by
                // itself once disposed is set.
                var worker = new Thread(WorkLoop) { IsBackground = true, Name = "XDevBleConnector" };
                worker.Start();
            }
            return true;
        }

        // data is cut into SendPackSize chunks and queued; true means queued
        public bool Send(byte[] data)
        {
            lock (objLock)
            {
                // Accepted only in ConnectorReady with a send characteristic; data offered before
                // the link is ready or after an error is refused, not buffered.
                if (disposed || XDevBleConnectorStep.ConnectorReady != step || null == sendCh) return false;
                if (null == data || 0 == data.Length) return false;
                // Example: 45 bytes with SendPackSize 20 gives chunks of 20, 20 and 5; a size of 0
                // or less is treated as 1.
                int packSize = Math.Max(1, connectorParam.SendPackSize);
                for (int i = 0; i < data.Length; i += packSize)
                {
                    var chunk = new byte[Math.Min(packSize, data.Length - i)];
                    Array.Copy(data, i, chunk, 0, chunk.Length);
                    sendQueue.Enqueue(chunk);
                }
            }
            // Set outside the lock so the worker can take the lock at once.
            wakeEvent.Set();
            return true;
        }

        public void SetUpdataRssiIntMs(int ms)
        {
            lock (objLock)
            {
                // Takes effect at the next TickWork comparison against lastRssiTms, so a smaller
                // value can trigger an rssi refresh right away.
                updateRssiIntervalMs = ms;
            }
            wakeEvent.Set();
        }

        // stops at once and raises nothing more; never waits for the worker
        public void Dispose()
        {
            IDevice dev;
            IAdapter ad;
            lock (objLock)
            {
                // Handlers are removed and the link released under the lock. The disconnect or
                // stop-scan call runs after the lock is released, is not awaited, and uses the
                // adapter and device captured here.
                if (disposed) return;
                disposed = true;
                ad = adapter;
                dev = device;
                if (null != ad)
                {
                    ad.DeviceDiscovered -= HandleDeviceDiscovered;
                    ad.DeviceConnectionLost -= HandleDeviceConnectionLost;
                    ad.DeviceDisconnected -= HandleDeviceDisconnected;
                }
                ReleaseLink();
                pendingEvents.Clear();
            }
            wakeEvent.Set();
            if (null == ad) return;
            try
            {
                if (null != dev)
                {
                    ad.DisconnectDeviceAsync(dev);
                }
                else if (started)
                {
                    ad.StopScanningForDevicesAsync();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        #region worker
        protected void WorkLoop()
        {
            // Each pass ticks once under the lock, raises queued events without it, then sleeps up
            // to 20 ms or until wakeEvent is set; an exception is logged and the loop goes on.
            while (!disposed)
            {
                try
                {
                    lock (objLock)
                    {
                        // Checked again under the lock because Dispose may have run between the
                        // loop test and taking the lock.
                        if (disposed) break;
                        Tick(TimeHelper.GetNowTimeStampInMs());
                    }
                    RaisePendingEvents();
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
                wakeEvent.WaitOne(20);
            }
        }

        protected void RaisePendingEvents()
        {
            while (true)
            {
                Action raise;
                lock (objLock)
                {
                    // Events are dequeued one at a time under the lock so that handlers run
                    // unlocked and may call Send or Dispose; once disposed, the remaining events
                    // are dropped.
                    if (disposed || 0 == pendingEvents.Count) return;
                    raise = pendingEvents.Dequeue();
                }
                try
                {
                    raise();
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
            }
        }

        protected void Tick(long now)
        {
            switch (step)
            {
                case XDevBleConnectorStep.Searching:
                    TickSearching(now);
                    break;
                case XDevBleConnectorStep.Connecting:
                    // The step timeout applies only between operations, so a slow ConnectOperation
                    // is bounded by its own ConnectTimeoutMs. With retries capped at int.MaxValue,
                    // this timeout is what ends the step.
                    if (null == currOp && now - stepStartTms >= connectorParam.ConnectStepTimeoutMs)
                    {
                        ToNetworkError(now, -44180, "connect step timeout");
                        break;
                    }
                    TickOp(now, () => new ConnectOperation(Logger, device, ++opSeq, connectorParam.ConnectTimeoutMs, HandleOpComplete),
                        OnConnectDone, connectorParam.ConnectApiInvokeIntMs, int.MaxValue);
                    break;
                case XDevBleConnectorStep.DevGettingService:
                    // Service lookup, characteristic lookup and each notification subscription get
                    // at most 3 attempts before NetworkError.
                    TickOp(now, () => new GetServicesOperation(Logger, device, ++opSeq, connectorParam.GetServicesApiTimeoutMs, HandleOpComplete),
                        OnGetServicesDone, connectorParam.GetServicesApiInvokeIntMs, 3);
                    break;
                case XDevBleConnectorStep.DevGettingChars:
                    TickOp(now, () => new GetCharsOperation(Logger, transService, ++opSeq, connectorParam.GetCharApiTimeoutMs, HandleOpComplete),
                        OnGetCharsDone, connectorParam.GetCharApiInvokeIntMs, 3);
                    break;
                case XDevBleConnectorStep.DevOpenningIndicate:
                    // indicateChs[indicatedNum] is read anew for each attempt, so after one
                    // subscription succeeds the next characteristic is subscribed.
                    TickOp(now, () => new SubCharUpdateOperation(Logger, indicateChs[indicatedNum], ++opSeq, connectorParam.OpenIndicateApiTimeoutMs, HandleOpComplete),
                        OnSubCharDone, connectorParam.OpenIndicateInvokeIntMs, 3);
                    break;
                case XDevBleConnectorStep.ConnectorReady:
                    TickWork(now);
                    break;
                case XDevBleConnectorStep.NetworkError:
                    // Without ErrorRestart the connector stays in NetworkError until it is
                    // disposed.
                    if (connectorParam.ErrorRestart && now - stepStartTms >= connectorParam.ErrorRestartWaitMs)
                    {
                        ToSearching(now);
                    }
                    break;
            }
        }

        protected void TickSearching(long now)
        {
            long leftMs = 0;
            // Once HandleDeviceDiscovered sets device, any running scan window is dropped and a
            // StopScanOperation with a 2000 ms timeout starts. Connecting is entered whether that
            // operation completes or times out.
            if (null != device)
            {
                // device picked: end the scan, then connect
                if (currOp is StartScanOperation) DropOp();
                if (null == currOp)
                {
                    StartOp(new StopScanOperation(Logger, ++opSeq, 2000, HandleOpComplete), now);
                    return;
                }
                if (currOp.HasComplete() || currOp.HasTimeout(now, ref leftMs))
                {
                    DropOp();
                    EnterStep(XDevBleConnectorStep.Connecting, new Error(), null);
                }
                return;
            }
            if (null == currOp)
            {
                if (now >= nextApiTms)
                {
                    // The scan is filtered by AdvServiceId only when ScanWithServiceId is set;
                    // scanTimes counts windows since Start.
                    string svcId = connectorParam.ScanWithServiceId ? connectorParam.AdvServiceId : null;
                    StartOp(new StartScanOperation(Logger, svcId, ++opSeq, ++scanTimes,
                        connectorParam.ScanWindowMs, connectorParam.ScanMode, HandleOpComplete), now);
                }
                return;
            }
            if (currOp.HasComplete() || currOp.HasTimeout(now, ref leftMs))
            {
                // window over, pause before the next one
                DropOp();
                // Example: with ScanIntervalMs 1000 and a window ending at t=5000, the next scan
                // starts no earlier than t=6000.
                nextApiTms = now + connectorParam.ScanIntervalMs;
            }
        }

        // runs one operation of a setup step; onDone returns true when the step moved on
        protected void TickOp(long now, Func<Operation.Operation> create, Func<Operation.Operation, long, bool> onDone,
            int gapMs, int maxTries)
        {
            long leftMs = 0;
            if (null == currOp)
            {
                if (now >= nextApiTms)
                {
                    // tries counts starts, not failures; a start whose Excute fails still counts
                    // and is judged on completion or timeout like the others.
                    ++tries;
                    StartOp(create(), now);
                }
                return;
            }
            bool done = currOp.HasComplete();
            if (!done && !currOp.HasTimeout(now, ref leftMs)) return;

            var op = currOp;
            DropOp();
            // A completed op whose onDone rejects the result falls through and counts as a failed
            // attempt, like a timeout.
            if (done && onDone(op, now)) return;
            // Example: with maxTries 3, the third failed attempt leaves tries at 3 and the step
            // fails with -44181; before that, the next attempt waits gapMs.
            if (tries >= maxTries)
            {
                ToNetworkError(now, -44181, string.Format("{0} failed", step));
                return;
            }
            nextApiTms = now + gapMs;
        }

        protected bool OnConnectDone(Operation.Operation op, long now)
        {
            var connOp = (ConnectOperation)op;
            if (!connOp.ExecuteSuccess || !connOp.Result) return false;
            int rssi = device.Rssi;
            var dev = device;
            // rssi and device are copied now, so the event raised later outside the lock reports
            // this moment even if the link has changed by then.
            pendingEvents.Enqueue(() => RaiseRssi(dev, rssi, now, XRssiItemGotStep.Connect));
            EnterStep(XDevBleConnectorStep.DevGettingService, new Error(), null);
            return true;
        }

        protected bool OnGetServicesDone(Operation.Operation op, long now)
        {
            var svcs = ((GetServicesOperation)op).Result;
            var svcId = Guid.Parse(connectorParam.TransServiceId);
            // Only the service matching TransServiceId is used; if it is missing, the attempt
            // counts as failed.
            transService = (null == svcs) ? null : svcs.FirstOrDefault(s => s.Id == svcId);
            if (null == transService) return false;
            EnterStep(XDevBleConnectorStep.DevGettingChars, new Error(), null);
            return true;
        }

        protected bool OnGetCharsDone(Operation.Operation op, long now)
        {
            var chs = ((GetCharsOperation)op).Result;
            if (null == chs) return false;
            Func<string, ICharacteristic> find = id => chs.FirstOrDefault(c => c.Id == Guid.Parse(id));
            var send = find(connectorParam.TransSendCharId);
            var rec = find(connectorParam.TransRecCharId);
            // The send and receive characteristics are required. The two indicate characteristics
            // are optional and are appended after rec only when present.
            if (null == send || null == rec) return false;
            sendCh = send;
            indicateChs = new List<ICharacteristic> { rec };
            foreach (var ch in new[] { find(connectorParam.TransIndicateReadCharId), find(connectorParam.TransIndicateDataCharId) })
            {
                if (null != ch) indicateChs.Add(ch);
            }
            indicatedNum = 0;
            foreach (var ch in indicateChs)
            {
                // ValueUpdated is hooked before notifications are opened; HandleValueUpdated
                // ignores any data until decoder exists.
                ch.ValueUpdated += HandleValueUpdated;
            }
            EnterStep(XDevBleConnectorStep.DevOpenningIndicate, new Error(), null);
            return true;
        }

        protected bool OnSubCharDone(Operation.Operation op, long now)
        {
            var subOp = (SubCharUpdateOperation)op;
            if (!subOp.ExecuteSuccess || !subOp.Result) return false;
            ++indicatedNum;
            // tries is reset for each characteristic, so each gets its own 3 attempts. Returning
            // true keeps the step, and the next Tick subscribes the next characteristic.
            tries = 0;
            if (indicatedNum < indicateChs.Count) return true;

            // Each ready link gets a new decoder and an empty queue. UpdateRssiFirst sets
            // lastRssiTms to 0, so the first work tick refreshes rssi.
            decoder = new DevMsgDecoder();
            sendQueue.Clear();
            lastIoTms = now;
            nextApiTms = now;
            lastRssiTms = connectorParam.UpdateRssiFirst ? 0 : now;
            EnterStep(XDevBleConnectorStep.ConnectorReady, new Error(), null);
            return true;
        }

        // one API call at a time: rssi when due, else the oldest chunk, else a heartbeat read
        protected void TickWork(long now)
        {
            long leftMs = 0;
            if (null != currOp)
            {
                bool done = currOp.HasComplete();
                // Any work operation that times out breaks the link; unlike the setup steps, there
                // is no retry here.
                if (!done && currOp.HasTimeout(now, ref leftMs))
                {
                    ToNetworkError(now, -44190, currOp.GetType().Name + " timeout");
                    return;
                }
                if (!done) return;
                var op = currOp;
                DropOp();
                if (op is SendOperation sendOp)
                {
                    if (!sendOp.ExecuteSuccess || !sendOp.Result)
                    {
                        ToNetworkError(now, -44191, "write failed");
                        return;
                    }
                    // Removes the chunk that Peek handed to the write, and only after success, so
                    // chunks go out in order.
                    sendQueue.Dequeue();
                }
                else if (op is UpdateRssiOperation rssiOp)
                {
                    if (!rssiOp.ExecuteSuccess)
                    {
                        ToNetworkError(now, -44192, "update rssi failed");
                        return;
                    }
                    int rssi = device.Rssi;
                    var dev = device;
                    pendingEvents.Enqueue(() => RaiseRssi(dev, rssi, now, XRssiItemGotStep.Work));
                }
                else if (!((ReceiveOperation)op).ExecuteSuccess)
                {
                    ToNetworkError(now, -44193, "heartbeat read failed");
                    return;
                }
            }

            // Order of choice: rssi once updateRssiIntervalMs has passed, then queued writes, then
            // a heartbeat after HeartbeatIntMs without a write or heartbeat. Example: with
            // HeartbeatIntMs 5000 and the last write at t=10000 and nothing queued since, the next
            // read starts at t=15000.
            if (now < nextApiTms) return;
            if (now - lastRssiTms >= updateRssiIntervalMs)
            {
                lastRssiTms = now;
                StartOp(new UpdateRssiOperation(Logger, device, ++opSeq, connectorParam.UpdateRssiApiTimeoutMs, HandleOpComplete), now);
            }
            else if (sendQueue.Count > 0)
            {
                lastIoTms = now;
                StartOp(new SendOperation(Logger, sendCh, sendQueue.Peek(), ++opSeq, connectorParam.WriteApiTimeoutMs, HandleOpComplete), now);
            }
            else if (now - lastIoTms >= connectorParam.HeartbeatIntMs)
            {
                // the bytes read are not decoded: notifications already brought them
                lastIoTms = now;
                StartOp(new ReceiveOperation(Logger, indicateChs[0], ++opSeq, connectorParam.ReadApiTimeoutMs, HandleOpComplete), now);
            }
            else
            {
                return;
            }
            // Only a started call sets the gap; an idle tick returns above and checks again on the
            // next tick.
            nextApiTms = now + connectorParam.WorkApiInvokeIntMs;
        }
        #endregion

        #region steps
        protected void StartOp(Operation.Operation op, long now)
        {
            currOp = op;
            // currOp is set even when Excute fails, so the caller's completion and timeout checks
            // still decide what happens next.
            if (op.Excute() < 0)
            {
                Logger.Error(string.Format("{0} could not start", op.GetType().Name));
            }
        }

        protected void DropOp()
        {
            if (null == currOp) return;
            if (!currOp.Disposed) currOp.Dispose();
            currOp = null;
        }

        protected void HandleOpComplete(object sender, EventArgs e)
        {
            // Only wakes the worker; the result is read from the operation on the next Tick, under
            // the lock.
            wakeEvent.Set();
        }

        protected void EnterStep(XDevBleConnectorStep newStep, Error err, string desc)
        {
            // Entering the same step again does nothing, so tries and the timers are not reset.
            if (newStep == step) return;
            long now = TimeHelper.GetNowTimeStampInMs();
            // args is built before step changes, so it holds the old step and its start time.
            var args = new StepChangeEventArgs(step, stepStartTms, newStep, err, desc);
            Logger.Debug(string.Format("ble connector step {0}->{1}", step, newStep));
            step = newStep;
            stepStartTms = now;
            tries = 0;
            nextApiTms = now;
            // The closure checks disposed again when it runs, because Dispose may come after it
            // was queued.
            pendingEvents.Enqueue(() => { if (!disposed) StateChangeEvent?.Invoke(this, args); });
        }

        protected void ToSearching(long now)
        {
            // Clearing device lets HandleDeviceDiscovered pick a new one; a null deviceFoundFilter
            // means no device has been found yet.
            device = null;
            deviceFoundFilter = null;
            EnterStep(XDevBleConnectorStep.Searching, new Error(), null);
        }

        protected void ToNetworkError(long now, int errNo, string desc)
        {
            Logger.Error(string.Format("ble connector network error {0}: {1}", errNo, desc));
            var dev = device;
            ReleaseLink();
            device = null;
            if (null != dev)
            {
                var ad = adapter;
                // The disconnect is queued as an event closure, so it runs on the worker outside
                // the lock and is not awaited.
                pendingEvents.Enqueue(() => ad.DisconnectDeviceAsync(dev));
            }
            EnterStep(XDevBleConnectorStep.NetworkError, new Error(errNo, desc), desc);
        }

        // drops the operation, the characteristics, the queue and the receive buffer
        protected void ReleaseLink()
        {
            DropOp();
            // Every characteristic is unhooked, so late notifications from an old link cannot
            // reach a later decoder.
            foreach (var ch in indicateChs)
            {
                ch.ValueUpdated -= HandleValueUpdated;
            }
            indicateChs = new List<ICharacteristic>();
            transService = null;
            sendCh = null;
            sendQueue.Clear();
            decoder = null;
        }
        #endregion

        #region adapter events
        protected void HandleDeviceDiscovered(object sender, DeviceEventArgs e)
        {
            var dev = e.Device;
            lock (objLock)
            {
                // A quick check under the lock, then the filters run unlocked. The same check is
                // repeated before claiming the device, so two callbacks never both set it.
                if (disposed || XDevBleConnectorStep.Searching != step || null != device) return;
            }
            // Devices weaker than DiscoveredRssi are ignored; for example, -85 is skipped against
            // a threshold of -80.
            if (null == dev || dev.Rssi < connectorParam.DiscoveredRssi) return;

            IXDevBtLeFilter_T<IList<AdvertisementRecord>> found = null;
            bool matched = false;
            try
            {
                if (null != dev.AdvertisementRecords)
                {
                    // The first matching advertisement filter becomes DeviceFoundFilter; the name
                    // filter is tried only when none matches, and then DeviceFoundFilter stays
                    // null.
                    found = advFilters.FirstOrDefault(f => f.IsMatch(dev.AdvertisementRecords));
                }
                matched = (null != found)
                    || (null != nameFilter && nameFilter.IsMatch(new XDevBtNameFilterParam(dev.Name, dev.State)));
            }
            catch (Exception ex)
            {
                // A filter that throws counts as no match.
                Logger.Error(ex);
            }
            if (!matched) return;

            lock (objLock)
            {
                if (disposed || XDevBleConnectorStep.Searching != step || null != device) return;
                device = dev;
                deviceFoundFilter = found;
                int rssi = dev.Rssi;
                long now = TimeHelper.GetNowTimeStampInMs();
                pendingEvents.Enqueue(() => RaiseRssi(dev, rssi, now, XRssiItemGotStep.Scan));
            }
            wakeEvent.Set();
        }

        protected void HandleDeviceConnectionLost(object sender, DeviceErrorEventArgs e)
        {
            HandleLinkDown(e.Device, "connection lost");
        }

        protected void HandleDeviceDisconnected(object sender, DeviceEventArgs e)
        {
            HandleLinkDown(e.Device, "disconnected");
        }

        protected void HandleLinkDown(IDevice dev, string desc)
        {
            lock (objLock)
            {
                // Only the current device counts, compared by Id; during Searching or NetworkError
                // there is no link to drop, so those events are ignored.
                if (disposed || null == dev || null == device || dev.Id != device.Id) return;
                if (XDevBleConnectorStep.Searching == step || XDevBleConnectorStep.NetworkError == step) return;
                ToNetworkError(TimeHelper.GetNowTimeStampInMs(), -44185, desc);
            }
            wakeEvent.Set();
        }

        protected void HandleValueUpdated(object sender, CharacteristicUpdatedEventArgs e)
        {
            var msgList = new List<MsgInfo>();
            lock (objLock)
            {
                if (disposed || null == decoder || null == e.Characteristic) return;
                // Append may produce zero or more messages per notification; they are collected
                // and raised together in one RecMsgEvent.
                decoder.Append(e.Characteristic.Value, (msgId, msg, raw) => msgList.Add(new MsgInfo(msgId, msg, raw)));
                if (0 == msgList.Count) return;
                pendingEvents.Enqueue(() => RecMsgEvent?.Invoke(this, new RecMsgEventArgs(msgList)));
            }
            wakeEvent.Set();
        }

        protected void RaiseRssi(IDevice dev, int rssi, long tms, XRssiItemGotStep gotStep)
        {
            // Invoked only from queued closures, so it runs on the worker thread outside the lock.
            DeviceRssiUpdateEvent?.Invoke(this, new DeviceRssiEventArgs(dev, rssi, tms, gotStep));
        }
        #endregion
    }
}

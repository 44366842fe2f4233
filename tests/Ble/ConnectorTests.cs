/*
 * Drives XDevBleConnector against a simulated radio. Each test installs one simulated device as
 * the process's radio, starts a connector with advertisement or name filters, and waits on the
 * steps and messages its events report. The facts cover the exact step order up to ready, a login
 * and flash id exchange over the link, which advertisement forms the connect and bind filters
 * match, which filter is reported as the match, a weak signal that is never picked, and a dropped
 * link with and without restart.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using garsator.xdev.bt.Connector;
using garsator.xdev.bt.Filter;
using garsator.xdev.bt.Filter.Basic;
using garsator.xdev.bt.Filter.Basic.AdvRec;
using garsator.xdev.bt.Filter.Basic.Name;
using garsator.xdev.bt.Filter.Comparison.AdvRec;
using garsator.xdev.bt.Filter.Comparison.Name;
using ns.garsator.encrypt;
using ns.garsator.global.def;
using ns.lib.common;
using ns.protocol.xdev;
using ns.protocol.xdev.common.req;
using ns.protocol.xdev.common.res;
using ns.protocol.xdev.sabw;
using ns.protocol.xdev.sabw.ble;
using ns.protocol.xdev.sabw.res;
using Plugin.BLE;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Sim;
using Xunit;

namespace elsalin.Tests.Ble
{
    // Tests that install a radio share this collection: CrossBluetoothLE.Current is one static.
    [Collection("Ble")]
    public class ConnectorTests
    {
        /// <summary>
        /// The simulated device gets this same hex as its key table, and Enc is built from it too,
        /// so the filters can read what the device advertises.
        /// </summary>
        const string TableHex = "17855614ae7ea022035beeca80e35b6ff3c1df5f497e2a19a227bdbfe02cdd2d030c712fa3e18581dd20fc287309ef60483464d48e19dd3032e31e81d0f89d805ba7de961ae42a13615652dfc0060847c29d093f948f6ac71c294af0974e6df5a27f79dab707fb2a1090341fc699f886656c4b7a585689c1e81f60b8c761fda0";
        const string GId = "6f1c2d3e-4a5b-4c6d-8e7f-901a2b3c4d5e";
        const string Token = "0102030405060708";
        const string FlashId = "a1a2a3a4a5a6a7a8b1b2b3b4b5b6b7b8";
        /// <summary>
        /// Takes two hex digits per byte for 128 bytes, which uses all 256 characters of TableHex.
        /// </summary>
        static readonly byte[] Table = Enumerable.Range(0, 128).Select(i => Convert.ToByte(TableHex.Substring(i * 2, 2), 16)).ToArray();
        static readonly XDevBleConnectorEncrypt Enc = new XDevBleConnectorEncrypt(Table, 8);
        static readonly IMyLog Log = new NullLog();

        /// <summary>
        /// Makes a one-device simulator the process-wide current radio and returns that device, so
        /// a test can weaken its signal or drop its link; with no advertisement forms, Adv is null.
        /// </summary>
        static SimDevice Install(ushort model, string gid, params string[] adv)
        {
            var ble = new SimBluetoothLE(new[] { new SimDeviceInfo
            {
                GId = gid, Token = Token, Model = model, SwVer = 20, KeyTable = TableHex, FlashId = FlashId, Adv = adv.Length == 0 ? null : adv.ToList()
            } });
            CrossBluetoothLE.Current = ble;
            return ble.SimAdapter.Devices[0];
        }

        static IXDevBtLeFilter_T<IList<AdvertisementRecord>> ConnFilter()
        {
            // The connect filter is keyed by the bound GId as Guid.ToByteArray lays it out, with
            // the first three groups byte-reversed.
            return new XDevBleAdvRecAllConnFilter(Log, Enc, Guid.Parse(GId).ToByteArray());
        }

        static bool WaitFor(Func<bool> cond, int ms = 8000)
        {
            // SpinUntil returns false on timeout, so asserting on it fails the test instead of
            // hanging it.
            return SpinWait.SpinUntil(cond, ms);
        }

        // a connector that records its steps and messages
        class Run : IDisposable
        {
            public XDevBleConnector Conn = new XDevBleConnector(Log);
            public ConcurrentQueue<XDevBleConnectorStep> Steps = new ConcurrentQueue<XDevBleConnectorStep>();
            public ConcurrentQueue<MsgInfoCopy> Msgs = new ConcurrentQueue<MsgInfoCopy>();

            public Run(XDevBleConnectorParam p, params IXDevBtLeFilter_T<IList<AdvertisementRecord>>[] filters)
            {
                // The events can fire on other threads, which is why steps and messages go into
                // concurrent queues.
                Conn.StateChangeEvent += (s, e) => Steps.Enqueue(e.CurrStep);
                Conn.RecMsgEvent += (s, e) =>
                {
                    Assert.Same(Conn, s);
                    // Each message's id and body are copied as the event fires, and tests look
                    // them up later by id.
                    foreach (var m in e.MsgList) Msgs.Enqueue(new MsgInfoCopy { MsgId = m.MsgId, Msg = m.Msg });
                };
                Assert.True(Conn.Start(p, filters.ToList(), null));
            }

            public void Dispose()
            {
                Conn.Dispose();
            }
        }

        class MsgInfoCopy
        {
            public ushort MsgId;
            public object Msg;
        }

        [Fact]
        public void ReadyConnectorCarriesRequestsAndReplies()
        {
            Install(XDevAppModelDef.B2100, GId);
            using (var run = new Run(new XDevBleConnectorParam(), ConnFilter()))
            {
                Assert.True(WaitFor(() => run.Steps.Contains(XDevBleConnectorStep.ConnectorReady)));
                // The whole sequence is compared, so an extra or reordered step fails the test.
                Assert.Equal(new[] { XDevBleConnectorStep.Searching, XDevBleConnectorStep.Connecting,
                    XDevBleConnectorStep.DevGettingService, XDevBleConnectorStep.DevGettingChars,
                    XDevBleConnectorStep.DevOpenningIndicate, XDevBleConnectorStep.ConnectorReady }, run.Steps.ToArray());

                // fast login key: gid[i]^token[i], masked; 15 + 5 bytes go out as two 16-byte chunks
                var gid = Guid.Parse(GId).ToByteArray();
                // Token bytes are 1 to 8, so token[i] is i + 1. Worked example: gid[0] is 0x3e,
                // the last byte of the first group "6f1c2d3e", and 0x3e ^ 0x01 = 0x3f.
                var key = new TableMask().Mask(Table, 8, Enumerable.Range(0, 8).Select(i => (byte)(gid[i] ^ (i + 1))).ToArray());
                // Two requests, sequence numbers 7 and 8, are joined into one buffer and go out in
                // a single Send.
                var batch = DevFastLoginReq.ToBin(7, key).Concat(DevU8SeqReq.ToBin((ushort)DevSaBwMsgId.GetFlashIdReq, 8)).ToArray();
                Assert.True(run.Conn.Send(batch));

                Assert.True(WaitFor(() => run.Msgs.Count >= 2));
                // Replies are found by message id rather than by position, so they may arrive in
                // either order.
                var login = (DevU8SeqS8RsltRes)run.Msgs.First(m => m.MsgId == (ushort)MsgId.En.DevFastLoginRes).Msg;
                Assert.Equal(7, login.Seq);
                Assert.Equal(0, login.Rslt);
                var fid = (DevSaBwGetFlashIdRes)run.Msgs.First(m => m.MsgId == (ushort)DevSaBwMsgId.GetFlashIdRes).Msg;
                // The reply's id bytes, written as lowercase hex pairs, must equal the FlashId
                // given to the simulator.
                Assert.Equal(FlashId, string.Concat(fid.IdArr.Select(b => b.ToString("x2"))));
            }
        }

        [Fact]
        public void SendIsRefusedBeforeReady()
        {
            Install(XDevAppModelDef.B2100, GId);
            var conn = new XDevBleConnector(Log);
            // Before Start, Send is refused.
            Assert.False(conn.Send(new byte[] { 1 }));
            // Start is also refused here, with an empty filter list and no name filter.
            Assert.False(conn.Start(new XDevBleConnectorParam(), new List<IXDevBtLeFilter_T<IList<AdvertisementRecord>>>(), null));
            conn.Dispose();
        }

        [Theory]
        [InlineData(XDevAppModelDef.S1100, "conn")]
        [InlineData(XDevAppModelDef.B1100, "beacon")]
        [InlineData(XDevAppModelDef.B2110, "uuid128")]
        public void BoundDeviceFoundByEachConnForm(ushort model, string form)
        {
            // The form picks the advertisement layout the simulator sends; a device with a GId
            // matches the connect filter for that GId and not the bind filter.
            var dev = Install(model, GId, form);
            Assert.True(ConnFilter().IsMatch(dev.AdvertisementRecords));
            Assert.False(new XDevBleAdvRecAllBindFilter(Log, Enc).IsMatch(dev.AdvertisementRecords));
        }

        [Theory]
        [InlineData("conn")]
        [InlineData("uuid128")]
        public void UnboundDeviceFoundByBindFilter(string form)
        {
            // A null GId leaves the device unbound, and the two filters' results swap.
            var dev = Install(XDevAppModelDef.B1100, null, form);
            Assert.True(new XDevBleAdvRecAllBindFilter(Log, Enc).IsMatch(dev.AdvertisementRecords));
            Assert.False(ConnFilter().IsMatch(dev.AdvertisementRecords));
        }

        [Fact]
        public void B2100FoundByGapNameAlone()
        {
            // With the "none" form there is nothing for the advertisement filters, so only the GAP
            // name can find the device.
            Install(XDevAppModelDef.B2100, GId, "none");
            // The name is "GY1" followed by the decimal CRC-32 of the GId bytes; the comparison's
            // two length arguments are both set to the full name length.
            var name = "GY1" + CalcSummary(Guid.Parse(GId).ToByteArray());
            var filter = new XDevBtNameFilter(Log, new XDevBleNameComparision(name, true, null, false, name.Length, name.Length,
                new List<DeviceState> { DeviceState.Limited, DeviceState.Disconnected, DeviceState.Connected }));
            var conn = new XDevBleConnector(Log);
            var steps = new ConcurrentQueue<XDevBleConnectorStep>();
            conn.StateChangeEvent += (s, e) => steps.Enqueue(e.CurrStep);
            // No filter list is given, only the name filter, so the connector reaches ready
            // through the name alone.
            Assert.True(conn.Start(new XDevBleConnectorParam(), null, filter));
            Assert.True(WaitFor(() => steps.Contains(XDevBleConnectorStep.ConnectorReady)));
            // The match came from the name filter and not from a list element, so
            // DeviceFoundFilter stays null.
            Assert.Null(conn.DeviceFoundFilter);
            conn.Dispose();
        }

        [Fact]
        public void DeviceFoundFilterIsTheListElementThatMatched()
        {
            // XDevB2110's list: the all-conn filter first, then the flash id filter
            Install(XDevAppModelDef.B2110, GId, "fid");
            // Keyed on the 16 FlashId bytes, which the "fid" form advertises.
            var fidFilter = new XDevBleAdvRecConnFilter(Log, Enc, new XDevAdvRecConnComparasion
            {
                ManualfactureId = DevSaBwBleConst.ManafactureId,
                PackFlag = DevSaBwBleConst.ConnFidPackFlg,
                IdArr = Enumerable.Range(0, 16).Select(i => Convert.ToByte(FlashId.Substring(i * 2, 2), 16)).ToArray()
            });
            using (var run = new Run(new XDevBleConnectorParam(), ConnFilter(), fidFilter))
            {
                Assert.True(WaitFor(() => run.Steps.Contains(XDevBleConnectorStep.Connecting)));
                // The exact instance from the list that matched is reported, here the second one,
                // already by Connecting.
                Assert.Same(fidFilter, run.Conn.DeviceFoundFilter);
            }
        }

        [Fact]
        public void WeakDeviceIsNotPicked()
        {
            // At -90 the device is never picked, so the connector stays in Searching.
            Install(XDevAppModelDef.S1100, GId).Rssi = -90;
            using (var run = new Run(new XDevBleConnectorParam(), ConnFilter()))
            {
                // Nothing can be waited on to show that a step is missing, so the test sleeps a
                // fixed time and then checks.
                Thread.Sleep(300);
                Assert.Equal(new[] { XDevBleConnectorStep.Searching }, run.Steps.ToArray());
            }
        }

        [Fact]
        public void LostLinkGivesNetworkErrorThenNewSearch()
        {
            var dev = Install(XDevAppModelDef.S1100, GId);
            using (var run = new Run(new XDevBleConnectorParam { ErrorRestart = true }, ConnFilter()))
            {
                Assert.True(WaitFor(() => run.Steps.Contains(XDevBleConnectorStep.ConnectorReady)));
                dev.DropLink();
                Assert.True(WaitFor(() => run.Steps.Count(s => s == XDevBleConnectorStep.ConnectorReady) == 2));
                // The first two steps from NetworkError on must be NetworkError then Searching, as
                // ErrorRestart is set.
                var after = run.Steps.SkipWhile(s => s != XDevBleConnectorStep.NetworkError).Take(2).ToArray();
                Assert.Equal(new[] { XDevBleConnectorStep.NetworkError, XDevBleConnectorStep.Searching }, after);
                // A null payload is refused even though the link is ready again.
                Assert.False(run.Conn.Send(null));
            }
        }

        [Fact]
        public void LostLinkWithoutRestartStaysInError()
        {
            var dev = Install(XDevAppModelDef.B1100, GId);
            using (var run = new Run(new XDevBleConnectorParam { ErrorRestart = false }, ConnFilter()))
            {
                Assert.True(WaitFor(() => run.Steps.Contains(XDevBleConnectorStep.ConnectorReady)));
                dev.DropLink();
                Assert.True(WaitFor(() => run.Steps.Contains(XDevBleConnectorStep.NetworkError)));
                Thread.Sleep(300);
                // Without restart no new search follows, so NetworkError is still the last step
                // after the pause.
                Assert.Equal(XDevBleConnectorStep.NetworkError, run.Steps.Last());
                Assert.False(run.Conn.Send(new byte[] { 1 }));
            }
        }

        /// <summary>
        /// The standard CRC-32: it starts from all ones, shifts one bit per inner pass with the
        /// reflected polynomial 0xEDB88320, and inverts the result.
        /// </summary>
        static uint CalcSummary(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return ~crc;
        }

        /// <summary>
        /// Drops every log call, so the filters and connectors under test print nothing.
        /// </summary>
        class NullLog : IMyLog
        {
            public void Debug(string format, params object[] args) { }
            public void Debug(Exception ex) { }
            public void Debug(Exception ex, string format, params object[] args) { }
            public void Info(string format, params object[] args) { }
            public void Info(Exception ex) { }
            public void Info(Exception ex, string format, params object[] args) { }
            public void Warn(string format, params object[] args) { }
            public void Warn(Exception ex) { }
            public void Warn(Exception ex, string format, params object[] args) { }
            public void Error(string format, params object[] args) { }
            public void Error(Exception ex) { }
            public void Error(Exception ex, string format, params object[] args) { }
            public void Fatal(string format, params object[] args) { }
            public void Fatal(Exception ex) { }
            public void Fatal(Exception ex, string format, params object[] args) { }
        }
    }
}

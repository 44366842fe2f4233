/*
 * Keeps the logger and XDevBasic device it is built with, and declares protected fields for a BLE
 * connector, a work task and that task's cancellation source. Start returns a new Error without
 * doing other work.
 */
using System;
using System.Threading.Tasks;
using ns.tellania.cmn.error;
using ns.lib.common;
using garsator.app.elsalin.Data.Dev;
using garsator.xdev.bt.Connector;

namespace garsator.app.elsalin.Process.Bind
{
    public class FalshIdBindProcess : IDisposable
    {
        protected IMyLog Logger;
        protected XDevBasic Dev;
        protected XDevBleConnector BleConnector;
        protected Task WorkTask;
        protected System.Threading.CancellationTokenSource WorkTaskCancelToken;


        public FalshIdBindProcess(IMyLog logger, XDevBasic dev)
        {
            Logger = logger;
            Dev = dev;
        }

        public async Task<Error> Start()
        {
            return new Error();
        }

        public void Dispose()
        {

        }
    }
}

/*
 * Reports a connector step transition: the previous step and its start time, the new step, an
 * Error and an optional description. The fields are set only in the constructor and exposed
 * through getters, so handlers cannot alter them.
 */
using ns.tellania.cmn.error;

using ns.protocol.xdev;

namespace garsator.xdev.bt.Connector.Args
{
    // step chagne event arguments
    public class StepChangeEventArgs
    {
        private XDevBleConnectorStep _lastStep;
        private long _lastStepStartTms;
        private XDevBleConnectorStep _currStep;   
        private Error _err;
        private string _desc;

        public XDevBleConnectorStep LastStep {get{ return _lastStep; }}
        public long LastStepStartTms {get{ return _lastStepStartTms; }}
        public XDevBleConnectorStep CurrStep {get{ return _currStep; }}
        public Error Err {get{ return _err; }}
        public string Desc {get{ return _desc; }}
        /// <summary>
        /// desc defaults to null when the caller gives none.
        /// </summary>
        public StepChangeEventArgs(XDevBleConnectorStep lastStep, long lastStepStTms, 
            XDevBleConnectorStep currStep, Error err, string desc=null)
        {
            _lastStep = lastStep;
            _lastStepStartTms = lastStepStTms;
            _currStep = currStep;
            _err = err;
            _desc = desc;
        }
    }
}

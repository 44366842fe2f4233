/*
 * Synchronous service contract for customer model action waves, returning XRawWave or SequareWave
 * lists for a request, or all waves keyed by uint.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.req.wave;
using ns.tellania.xdevdata.wave;
using System.Collections.Generic;

namespace ns.tellania.xdevdata.service.svc.wave
{
    public interface ICustomerMVActionWaveSvc
    {
        public XActionResult<List<Action_T_Wave<XRawWave>>> GetRawWaves(GetCustomerMVActionWaveReq req);

        public XActionResult<List<Action_T_Wave<SequareWave>>> GetSequareWaves(GetCustomerMVActionWaveReq req);

        public XActionResult<Dictionary<uint, CustomerModelActionWave>> GetAllActionWave();
    }
}

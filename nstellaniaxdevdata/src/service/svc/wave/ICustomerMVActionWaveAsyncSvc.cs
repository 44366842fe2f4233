/*
 * Async service contract for customer model action waves: XRawWave or SequareWave lists for a
 * request, or every action wave in a dictionary keyed by uint, each inside an XActionResult task.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.req.wave;
using ns.tellania.xdevdata.wave;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ns.tellania.xdevdata.service.svc.wave
{
    public interface ICustomerMVActionWaveAsyncSvc
    {
        public Task<XActionResult<List<Action_T_Wave<XRawWave>>>> GetRawWavesAsync(GetCustomerMVActionWaveReq req);

        public Task<XActionResult<List<Action_T_Wave<SequareWave>>>> GetSequareWavesAsync(GetCustomerMVActionWaveReq req);

        public Task<XActionResult<Dictionary<uint, CustomerModelActionWave>>> GetAllActionWaveAsync();
    }
}

/*
 * Manager contract for customer model action waves: returns XRawWave or SequareWave lists of
 * Action_T_Wave for a request, or every action wave in a dictionary keyed by uint, all through
 * ref.
 */
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.req.wave;
using ns.tellania.xdevdata.wave;
using System.Collections.Generic;

namespace ns.tellania.xdevdata.service.mng.wave
{
    public interface ICustomerMVActionWaveMng
    {
        public Error GetRawWaves(GetCustomerMVActionWaveReq req, ref List<Action_T_Wave<XRawWave>>? actWaves);

        public Error GetSequareWaves(GetCustomerMVActionWaveReq req, ref List<Action_T_Wave<SequareWave>>? actWaves);

        public Error GetAllActionWave(ref Dictionary<uint, CustomerModelActionWave>? waveDic); 
    }
}

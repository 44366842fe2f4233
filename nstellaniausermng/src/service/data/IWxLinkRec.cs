using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

using ns.tellania.usermng.user;
using ns.tellania.usermng.data;
using ns.tellania.cmn.error;

namespace ns.tellania.usermng.service.data
{
	public interface IWxLinkRec
	{
		/// <summary>
		/// The result comes back through the ref argument, as in the phone-link store.
		/// </summary>
		Error GetByUserGId(string userGId, ref UserWxLinkInfo wxLinkInfo);
		///<summary>
		/// 查询指定的微信号关联的用户信息
		///</summary>
		///<param name="subUnionId">微信Id</param>
		///<param name="wxLinkInfo">找到的关联信息</param>
		Error GetBySubUnionId(string subUnionId, ref UserWxLinkInfo wxLinkInfo);
		///<summary>
		/// 增加关联信息
		///</summary>
		///<param name="addWxLinkData">关联数据</param>
		Error Add(AddWxLinkInfoData addWxLinkData);
	}
}

using ns.tellania.usermng.user;
using ns.tellania.usermng.data;
using ns.tellania.cmn.error;

namespace ns.tellania.usermng.service.data
{
	public interface INoLinkRec
	{
		/// <summary>
		/// The result is returned through the ref argument; the returned Error reports the failure.
		/// </summary>
		Error GetByUserGId(string userGId, ref UserNoLinkInfo noLinkInfo);
		///<summary>
		/// 通过手机号码查询关联信息
		///</summary>
		///<param name="no">手机号码</param>
		///<param name="noLinkInfo">找到的关联信息</param>
		Error GetByNo(string no, ref UserNoLinkInfo noLinkInfo);
		///<summary>
		/// 增加关联信息
		///</summary>
		///<param name="addNoLinkData">关联数据</param>
		Error Add(AddNoLinkInfoData addNoLinkData);

		///<summary>
		/// 删除特定指定用户Id的手机号码
		///</summary>
		///<param name="userGId">用户Id</param>
		Error DelByUserGId(string userGId, ref int deleted);
	}
}

using ns.tellania.usermng.wx;
using ns.tellania.usermng.user;
using ns.tellania.cmn.error;

namespace ns.tellania.usermng.service.mng
{
	///<summary>
	/// 获取用户
	///</summary>
	public interface IGetUser
	{
		///<summary>
		/// 用全局唯一Id查询用户信息
		///</summary>
		///<param name="gid">用户id</param>
		Error GetUserByGId(string gid, ref XUser user);

		///<summary>
		/// 用手机号码查询用户信息
		///</summary>
		///<param name="no">手机号码</param>
		Error GetUserByNo(string no, ref XUser user);
	}
}

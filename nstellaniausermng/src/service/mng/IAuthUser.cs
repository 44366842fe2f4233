/*
 * Authenticates from an auth string, passing the user back through the ref parameter and returning
 * an Error.
 */
using ns.tellania.usermng.wx;
using ns.tellania.cmn.error;

namespace ns.tellania.usermng.service.mng
{
	///<summary>
	/// 每个数据请求,都要先经过认证
	///</summary>
	public interface IAuthUser
	{
		Error AuthByNo(string auth, ref string user);
	}
}

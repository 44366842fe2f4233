/*
 * Synchronous authentication from an auth string, returning an XActionResult<string> instead of an
 * Error plus a ref parameter.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.usermng.wx;

namespace ns.tellania.usermng.service.svc
{
	///<summary>
	/// 每个数据请求,都要先经过认证
	///</summary>
	public interface IAuthUserSvc
	{
		XActionResult<string> AuthByNo(string auth);
	}
}

/*
 * Synchronous service form of adding a user, returning an XActionResult<string>.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.usermng.wx;

namespace ns.tellania.usermng.service.svc
{
	///<summary>
	/// 增加用户
	///</summary>
	public interface IAddUserSvc
	{
		XActionResult<string> AddUserByNo(string auth);
	}
}

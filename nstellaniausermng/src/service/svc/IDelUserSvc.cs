/*
 * Synchronous deletion of a user by global id, returning an XActionResult.
 */
using ns.tellania.cmn.actionResult;

namespace ns.tellania.usermng.service.svc
{
	///<summary>
	/// 删除用户
	///</summary>
	public interface IDelUserSvc
	{
		XActionResult DelUser(string userGId);
	}
}

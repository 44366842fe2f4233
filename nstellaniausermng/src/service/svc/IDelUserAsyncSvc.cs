/*
 * Asynchronous deletion of a user by global id, completing with an XActionResult that carries no
 * value.
 */
using System.Threading.Tasks;
using ns.tellania.cmn.actionResult;

namespace ns.tellania.usermng.service.svc
{
	///<summary>
	/// 删除用户
	///</summary>
	public interface IDelUserAsyncSvc
	{
		Task<XActionResult> DelUserAsync(string userGId);
	}
}

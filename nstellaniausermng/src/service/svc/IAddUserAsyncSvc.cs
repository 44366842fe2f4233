/*
 * Asynchronous form of adding a user by number, completing with an XActionResult<string>.
 */
using System.Threading.Tasks;
using ns.tellania.cmn.actionResult;
using ns.tellania.usermng.wx;

namespace ns.tellania.usermng.service.svc
{
	///<summary>
	/// 增加用户
	///</summary>
	public interface IAddUserAsyncSvc
	{
		Task<XActionResult<string>> AddUserByNoAsync(string auth);
	}
}

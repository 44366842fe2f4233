/*
 * Asynchronous counterpart of IEditUser: it renames from a ChangeNameReq and changes or sets
 * passwords from auth strings, each completing with an XActionResult.
 */
using System.Threading.Tasks;
using ns.tellania.cmn.actionResult;
using ns.tellania.usermng.wx;
using ns.tellania.usermng.req;

namespace ns.tellania.usermng.service.svc
{
	///<summary>
	/// 用户的基础信息编辑
	///</summary>
	public interface IEditUserAsyncSvc
	{
		Task<XActionResult> ChangeNameAsync(ChangeNameReq req);
		Task<XActionResult> ChangePasswordAsync(string auth);
		Task<XActionResult> SetPasswordByNoAsync(string auth);
	}
}

/*
 * Synchronous check of whether a phone number is used, reporting its answer as an int.
 */
using ns.tellania.cmn.actionResult;

namespace ns.tellania.usermng.service.svc
{
	///<summary>
	/// 检查用户
	///</summary>
	public interface ICheckUserSvc
	{
		XActionResult<int> IsPhoneNoUsed(string no);
	}
}

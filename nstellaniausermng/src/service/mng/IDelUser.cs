/*
 * Deletes the user with the given global id and reports the outcome as an Error.
 */
using ns.tellania.cmn.error;

namespace ns.tellania.usermng.service.mng
{
	///<summary>
	/// 删除用户
	///</summary>
	public interface IDelUser
	{
		Error DelUser(string userGId);
	}
}

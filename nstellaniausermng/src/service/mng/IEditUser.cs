/*
 * Renames a user from a ChangeNameReq and changes or sets a password from an auth string; each
 * operation returns an Error.
 */
using ns.tellania.usermng.wx;
using ns.tellania.usermng.req;
using ns.tellania.cmn.error;

namespace ns.tellania.usermng.service.mng
{
	///<summary>
	/// 用户的基础信息编辑
	///</summary>
	public interface IEditUser
	{
		Error ChangeName(ChangeNameReq req);
		Error ChangePassword(string auth);
		Error SetPasswordByNo(string auth);
	}
}

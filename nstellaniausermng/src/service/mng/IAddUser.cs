/*
 * Adds a user from an auth string and passes a gid back through the ref parameter.
 */
using ns.tellania.usermng.wx;
using ns.tellania.cmn.error;

namespace ns.tellania.usermng.service.mng
{
	///<summary>
	/// 增加用户
	///</summary>
	public interface IAddUser
	{
		Error AddUserByNo(string auth, ref string gid);
	}
}

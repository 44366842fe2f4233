using ns.tellania.usermng.user;
using ns.tellania.usermng.data;
using ns.tellania.cmn.error;

namespace ns.tellania.usermng.service.data
{
	public interface IUserRec
	{
		/// <summary>
		/// The found record is written to the ref argument.
		/// </summary>
		Error Get(string gid, ref UserInfo user);
		///<summary>
		/// 增加一个新的用户
		///</summary>
		Error Add(AddUserInfoData addUserData);
		///<summary>
		/// 用户修改自己的昵称
		///</summary>
		Error UpdateName(string gid, UpdateUserNameData updateData);

		///<summary>
		/// 用户修改登录密码
		///</summary>
		Error UpdatePwd(string gid, UpdateUserPwdData updateData);

		///<summary>
		/// 删除用户信息数据记录
		///</summary>
		Error Del(string gid, ref int deleted);
	}
}

/*
 * Negative error codes for the user management service, starting at -31200.
 */
namespace ns.tellania.usermng
{
	///<summary>
	/// 用户相关错误
	///</summary>
	public enum UserMngSvrErrCode : int
	{
		Start = -31200,

		SvcNotOnline = -31199,

		/// <summary>
		/// Members from here count up by one: UserAlreadyExist is -31198 and NoLinkNotMatchUserInfo
		/// is -31180, so inserting a member renumbers all later ones.
		/// </summary>
		UserAlreadyExist,
		UserIlegal,

		PasswordIlegal,
		NickNameIlegal,
		EmailAlreadyUsed,
		NoAlreadyUsed,

		UserNotExist,
		PasswordNotMatch,
		DecodeAuthErr,

		EmailNotMatch,

		NoNotMatch,

		AuthInfoIlegal,
		NoIlegal,
		EmailIlegal,

		UserInfoNotExist,
		NoLinkInfoNotExist,

		GetPrivateKeyFailed,
		UserNotInNormalState,

		NoLinkNotMatchUserInfo,

		End = -31201
	}
}

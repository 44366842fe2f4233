namespace ns.tellania.usermng.user
{
	///<summary>
	/// 用户状态
	///</summary>
	public enum UserState : byte
	{
		/// <summary>
		/// The zero value means forbidden, so a byte left at its default reads as a forbidden user.
		/// </summary>
		Forbiden = 0,
		Normal = 1,

		Unregist = 250
	}
}

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ns.tellania.usermng.user
{
	///<summary>
	/// 用户各个字符串属性的类型
	///</summary>
	public enum UserFiledType : byte
	{
		Start = 0,
		///<summary>昵称</summary>
		User = 1,
		///<summary>邮箱</summary>
		Email = 2,
		///<summary>手机号码</summary>
		PhoneNo = 3,
		/// <summary>
		/// End is 4, one past the last member; Start and End bound the real types.
		/// </summary>
		End
	}
}

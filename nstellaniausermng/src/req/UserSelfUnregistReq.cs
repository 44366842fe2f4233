using ns.tellania.cmn;

namespace ns.tellania.usermng.req
{
	/// <summary>
	/// Does not derive from GarsatorItem, so the GUID check is called through the type name.
	/// </summary>
	public class UserSelfUnregistReq
	{
		#region 属性
		///<summary>用户ID</summary>
		public string UserGId { get; set; }
		///<summary>注册的来源</summary>
		public string From { get; set; }
		#endregion 属性

		#region 两个构造函数
		public UserSelfUnregistReq(){}
		public UserSelfUnregistReq(string UserGId, string From)
		{
			this.UserGId = UserGId;
			this.From = From;
		}
		#endregion 两个构造函数

		#region 对外暴露的服务
		public static bool IsLegal(UserSelfUnregistReq req)
		{
			if(req == null)
			{
				return false;
			}
			if(!GarsatorItem.IsLegalGuid(req.UserGId))
			{
				return false;
			}
			if(!UserFromVerify.IsLegal(req.From))
			{
				return false;
			}
			return true;
		}
		#endregion 对外暴露的服务
	}
}

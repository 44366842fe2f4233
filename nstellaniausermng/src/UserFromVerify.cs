/*
 * Validates a registration source string of the form head,item,item; against a list of allowed
 * entries read from a JSON config file. UserFromVerify.IsLegal splits the string with
 * UserFromVerifyItem.FetchHead and FetchBodyItems and finds the config entries whose head matches
 * exactly. It accepts the string when any such entry lists no items, or when all of that entry's
 * items appear in the body. The config list is loaded lazily on first use and then shared by all
 * callers. ToFrom and ContructFrom build strings in the same format that the parsers read back.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ns.tellania.usermng
{

	///<summary>用户注册来源(from)
	/// 按如下的编码规则,定义用户注册来源(from)
	/// ---------------------------------------------------
	/// "Sms": 系统通过短信验证码方式注册
	/// "Sms,武进": 系统通过短信验证码方式注册,当时用的机器处于"武进"地区
	/// --
	/// "Pwd,Email": 系统通过密码+邮箱方式注册
	/// --
	/// "EmailToken,**": 系统通过邮箱验证方式注册
	/// --
	/// "Wx,S1": 系统通过微信的小程序"S1"注册
	/// ---------------------------------------------------
	///</summary>
	public class UserFromVerify
	{

		#region 可支持的用户注册来源
		private static readonly object _lock = new object();
		/// <summary>
		/// Stays null until the first read of VerifyItemList; if opening or parsing the file
		/// throws, it stays null and the next read tries again.
		/// </summary>
		private static List<UserFromVerifyItem> _verifyItemList = null;
		public static List<UserFromVerifyItem> VerifyItemList
		{
			get
			{
				if(_verifyItemList != null)
				{
					return _verifyItemList;
				}
				// The second null check inside the lock means only one thread reads the file when
				// several arrive while the list is still unloaded.
				lock(_lock)
				{
					if(_verifyItemList != null)
					{
						return _verifyItemList;
					}
					// The relative path is resolved against the process working directory, not the
					// assembly location.
					using(var sr = new StreamReader("./ns.tellania.usermng.config/user.from.verify.json"))
					{
						using (var reader = new JsonTextReader(sr))
						{
							JsonSerializer serializer = new JsonSerializer();
							_verifyItemList = serializer.Deserialize<List<UserFromVerifyItem>>(reader);
						}
					}
				}
				return _verifyItemList;
			}
		}
		#endregion 可支持的用户注册来源

		#region 辅助函数
		protected static bool AContainsB(List<string> aList, List<string> bList)
		{
			// Only sizes are compared up front, so a shorter aList fails at once. Matches are not
			// consumed, so a = [S1, x] and b = [S1, S1] still gives true.
			if(aList.Count < bList.Count)
			{
				return false;
			}
			foreach(var b in bList)
			{
				var k = aList.Where(a => a.Equals(b)).Take(1);
				if(!k.Any())
				{
					return false;
				}
			}
			return true;
		}
		#endregion 辅助函数

		#region 对外暴露的服务
		public static bool IsLegal(string from)
		{
			//"from"至少有head属性
			if(string.IsNullOrEmpty(from))
			{
				return false;
			}
			//"from"检查 head 是否符合要求
			var head = UserFromVerifyItem.FetchHead(from);
			var body = UserFromVerifyItem.FetchBodyItems(from)??new List<string>{};
			// Heads are compared with case-sensitive string equality, so "sms" does not match an
			// entry whose head is "Sms".
			var matchedItems = VerifyItemList.Where(item => item.Head.Equals(head));
			if(!matchedItems.Any())
			{
				return false;
			}
			//来源(from) 检查头部符合定义,判断"from"剩余的可选项是否与item一致
			foreach(var item in matchedItems)
			{
				// An entry with null or empty items accepts any body; otherwise every item must
				// appear literally in the body. An entry Wx with items [S1] accepts "Wx,S1,extra;"
				// but rejects "Wx;".
				if(item.Items == null)
				{
					return true;
				}
				if(item.Items.Count == 0)
				{
					return true;
				}
				if(AContainsB(body,item.Items))
				{
					return true;
				}
			}
			return false;
		}
		#endregion 对外暴露的服务
	}

	///<summary>单个表项
	///描述: xyy.abc,dd
	///- [x:"xyy",items:["*"],"desc"="单个系统使用"]
	///- [x:"xyy",items:["\w+"],"desc"="多个系统使用,类似于聚合"]
	///		- 本项有特殊性: 可以存在多个itemInfo具有相同的head且都与之匹配(注意检查后面的逻辑 )
	///</summary>

	public class UserFromVerifyItem
	{
		#region 属性
		/// <summary>
		/// The JSON key "from" fills Head, so config entries give their head under "from".
		/// </summary>
		[JsonProperty("from")]
		public string Head { get; set; }
		[JsonProperty("items")]
		public List<string> Items { get; set; }
		[JsonProperty("desc")]
		public string Desc { get; set; }
		#endregion 属性

		#region 构造函数
		public UserFromVerifyItem(){}
		#endregion 构造函数

		#region 转换
		/// <summary>
		/// Produces the format the parsers read back: Head Wx with Items [S1] gives "Wx,S1;".
		/// </summary>
		public string ToFrom()
		{
			var sb = new StringBuilder();
			sb.Append(Head);
			foreach(var item in Items)
			{
				sb.Append("," + item);
			}
			sb.Append(";");
			return sb.ToString();
		}
		#endregion 转换

		#region 对外暴露的服务
		///------------------------------------------------------------
		/// 从参数 from 中解析出 "from" 的 head部分
		///------------------------------------------------------------
		public static string FetchHead(string from)
		{
			if(string.IsNullOrEmpty(from))
			{
				return string.Empty;
			}
			// The trailing ";" is stripped first, so "Sms;" yields the head "Sms".
			var str = from.EndsWith(';') ? from.Remove(from.Length-1) : from;
			return str.Split(",")[0];
		}
		///------------------------------------------------------------
		/// 从参数 from 中解析出 "from" 的 body items部分
		///------------------------------------------------------------
		public static List<string> FetchBodyItems(string from)
		{
			//去除末尾分号
			var str = from.EndsWith(';') ? from.Remove(from.Length-1) : from;
			//第一项是head
			var items = str.Split(",").ToList<string>();
			// The first split piece is the head, so "Sms;" leaves an empty list and "Wx,S1;"
			// leaves [S1].
			items.RemoveAt(0);
			return items;
		}
		///------------------------------------------------------------
		///构建一个 from
		///------------------------------------------------------------
		public static string ContructFrom(string head, string body)
		{
			// The body is inserted as is, so a body containing commas becomes several items when
			// parsed; head Sms and body A give "Sms,A;".
			return head + "," + body + ";";
		}
		#endregion 对外暴露的服务
	}
}

/*
 * Holds the new name and modification time passed to IUserRec.UpdateName; the parameterless
 * constructor lets the JSON serializer create it.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ns.tellania.usermng.data
{
	public class UpdateUserNameData
	{
		public UpdateUserNameData(){}

		///<summary>用户名</summary>
		[JsonProperty("name")]
		public string Name { get; set; }

		///<summary>最近修改时间</summary>
		[JsonProperty("lastModify")]
		public Int64 LastModify { get; set; }

		public UpdateUserNameData(string name, long lastModify)
		{
			Name = name;
			LastModify = lastModify;
		}
	}
}

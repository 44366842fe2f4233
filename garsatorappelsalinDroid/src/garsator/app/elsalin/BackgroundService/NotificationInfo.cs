/*
 * Plain holders for a notification's display data and its optional buttons. The NotificationInfo
 * constructor sets title, content and icon and starts with no buttons. It then derives channel
 * name, channel id, description and service name from the app package name.
 */
using System.Collections.Generic;
using Android.App;

namespace garsator.app.elsalin.BackgroundService
{
	public class NotificationInfo
	{
		public string Title { get; set; }
		public string Content { get; set; }
		public List<NotificationButtonInfo> Buttons { get; set; }
		public int Icon { get; set; }

		public string ChannelName { get; set; }
		public string ChannelId { get; set; }
		public string ChannelDescription { get; set; }
		public string ServiceName { get; set; }

		public string PackageName { get; set; }
		public bool Silent { get; set; }
		
		/// <summary>
		/// 显示于通知栏的基本信息。如果通知有按钮，请不要在这里放按钮。
		/// 支持多按钮
		/// </summary>
		/// <param name="title">显示内容的第一行，Title的子内容</param>
		/// <param name="content">显示内容的第二行</param>
		/// <param name="icon">图标的资源ID</param>
		public NotificationInfo(string title,string content,int icon)
		{
			Title = title;
			Content = content;
			Icon = icon;

			Buttons = new List<NotificationButtonInfo>();

			InitAdvance();
		}

		protected void InitAdvance()
        {
			// PackageName is still null when this runs from the constructor, so the app's package
			// name is used and stored back.
			var pkgNm = PackageName ?? Application.Context.PackageName;

			// The package name's hash code is added to the derived names, e.g.
			// "Channel_<package>_<hash>".
			var tag = pkgNm.GetHashCode();

			ChannelName = $"Channel_{pkgNm}_{tag}";
			ChannelId = $"ChannelId_{pkgNm}_{tag}";
			ChannelDescription = $"{pkgNm}";
			ServiceName = $"Service_{pkgNm}_{tag}";
			PackageName = pkgNm;
        }

	}

	public class NotificationButtonInfo
	{
		public string Title { get; set; }
		public string ActionName { get; set; }
		public int Icon { get; set; }
		/// <summary>
		/// Leaves every property at its default, for code that fills them in afterwards.
		/// </summary>
		public NotificationButtonInfo()
		{
		}
		
		public NotificationButtonInfo(string title, string actionName, int icon)
		{
			Title = title;
			ActionName = actionName;
			Icon = icon;
		}
	}
}

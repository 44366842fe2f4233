/*
 * Test page whose buttons close it or send a local notification through the platform
 * implementation of ILocalNotificationManager.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using garsator.app.elsalin.IService.Ntf;

namespace garsator.app.elsalin.Pages.Test
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BeaconTestPage : ContentPage
	{
		public BeaconTestPage()
		{
			InitializeComponent();
		}


        protected void onBtnBackClicked(object sender, EventArgs e)
        {
			// Closes the page by popping the modal stack, so it must have been pushed modally.
			Navigation.PopModalAsync();
		}

		protected void onBtnStartMonitorClicked(object sender, EventArgs e)
        {

        }

		protected void onBtnStopMonitorClicked(object sender, EventArgs e)
		{

		}

		protected void onSensLocalNotificationClicked(object sender, EventArgs e)
        {
			// Sends two fixed test strings each time the button is clicked.
			DependencyService.Get<ILocalNotificationManager>().SendNotification("test notification", "notification content");
        }

    }
}

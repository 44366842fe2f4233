/*
 * Provides one shared, lazily created list of four localized device-management menu captions, in
 * the order add device, scan QR code, refresh list, exit.
 */
using System.Collections.Generic;
using garsator.app.elsalin.Lang;

namespace garsator.app.elsalin.ViewModel.DevMng
{
    public class DevMngViewMenu
    {
        private static DevMngViewMenu _instance;
        /// <summary>
        /// Created on first access and reused after that.
        /// </summary>
        public static DevMngViewMenu Instance => _instance ?? (_instance = new DevMngViewMenu());

        private IList<string> _listItems = new List<string>();

        public string AddDev = XResource.AddDevice ?? "";
        public string ScanQrCode = XResource.ScanQrCode ?? "";
        public string RefreshDevList = XResource.RefreshDeviceList ?? "";
        public string Exit = XResource.Exit ?? "";

        /// <summary>
        /// Reassigns each caption straight from XResource, then appends all four to ListItems in
        /// menu order.
        /// </summary>
        private DevMngViewMenu()
        {
            AddDev = XResource.AddDevice;
            this.ScanQrCode = XResource.ScanQrCode;
            this.RefreshDevList = XResource.RefreshDeviceList;
            this.Exit = XResource.Exit;

            this.ListItems.Add(AddDev);
            this.ListItems.Add(ScanQrCode);
            this.ListItems.Add(RefreshDevList);
            this.ListItems.Add(Exit);
        }

        public IList<string> ListItems
        {
            get => _listItems;
            set { _listItems = value; }
        }
    }
}

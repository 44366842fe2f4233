/*
 * Holds the look of a three-button navigation bar. For each view name it exposes an image file
 * name and a label style name, and raises PropertyChanged whenever either one is assigned. Select
 * first resets all three buttons to their normal image and style, then switches only the matching
 * button to its selected variants, so at most one button looks selected at a time.
 */
using System.ComponentModel;
using System.Net.Http.Headers;

namespace garsator.app.elsalin.ViewModel
{
    public class NavMainPageViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// These are the only three names Select recognizes; any other string leaves every button
        /// normal.
        /// </summary>
        public const string ViewNameControl = "control";
        public const string ViewNameDevice = "device";
        public const string ViewNameMe = "me";

        /// <summary>
        /// Holds the last name given to Select, even when it matched none of the three constants.
        /// It starts empty and the constructor does not change it.
        /// </summary>
        public string CurrSelectedView = "";

        /// <summary>
        /// Starts with every button in its normal state, so all six properties hold a value before
        /// anything reads them.
        /// </summary>
        public NavMainPageViewModel()
        {
            ResetAllImageAndTextLabel();
        }

        /// <summary>
        /// Example: Select("device") sets the device image to nav_device_selected.png and its style
        /// to lbNavBtnTextSelected, while control and me stay normal. That call raises eight change
        /// notifications: six from the reset and two for the match. Select("other") raises only the
        /// six and leaves all three buttons normal.
        /// </summary>
        public void Select(string viewName)
        {
            ResetAllImageAndTextLabel();

            if (ViewNameControl == viewName)
            {
                ControlImageSrc = "nav_control_selected.png";
                ControlTextLabelStyle = "lbNavBtnTextSelected";
            }
            else if (ViewNameDevice == viewName)
            {
                DeviceImageSrc = "nav_device_selected.png";
                DeviceTextLabelStyle = "lbNavBtnTextSelected";
            }
            else if (ViewNameMe == viewName)
            {
                MeImageSrc = "nav_me_selected.png";
                MeTextLabelStyle = "lbNavBtnTextSelected";
            }

            CurrSelectedView = viewName;
        }

        protected void ResetAllImageAndTextLabel()
        {
            ControlImageSrc = "nav_control_normal.png";
            ControlTextLabelStyle = "lbNavBtnTextNormal";

            DeviceImageSrc = "nav_device_normal.png";
            DeviceTextLabelStyle = "lbNavBtnTextNormal";

            MeImageSrc = "nav_me_normal.png";
            MeTextLabelStyle = "lbNavBtnTextNormal";
        }

        #region binding property
        private string _controlImageSrc { get; set; }
        public string ControlImageSrc
        {
            get => _controlImageSrc;
            // Raises the notification on every assignment, even when the new value equals the old
            // one.
            set
            {
                _controlImageSrc = value;
                RaisePropertyChanged("ControlImageSrc");
            }
        }

        private string _controlTextLabelStyle { get; set; }
        public string ControlTextLabelStyle
        {
            get => _controlTextLabelStyle;
            set
            {
                _controlTextLabelStyle = value;
                RaisePropertyChanged("ControlTextLabelStyle");
            }
        }

        private string _deviceImageSrc { get; set; }
        public string DeviceImageSrc
        {
            get => _deviceImageSrc;
            set
            {
                _deviceImageSrc = value;
                RaisePropertyChanged("DeviceImageSrc");
            }
        }

        private string _deviceTextLabelStyle { get; set; }
        public string DeviceTextLabelStyle
        {
            get => _deviceTextLabelStyle;
            set
            {
                _deviceTextLabelStyle = value;
                RaisePropertyChanged("DeviceTextLabelStyle");
            }
        }

        private string _meImageSrc { get; set; }
        public string MeImageSrc
        {
            get => _meImageSrc;
            set
            {
                _meImageSrc = value;
                RaisePropertyChanged("MeImageSrc");
            }
        }

        private string _meTextLabelStyle { get; set; }
        public string MeTextLabelStyle
        {
            get => _meTextLabelStyle;
            set
            {
                _meTextLabelStyle = value;
                RaisePropertyChanged("MeTextLabelStyle");
            }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is subscribed. The argument is sent as the property name,
        /// so it must match the property's spelling exactly.
        /// </summary>
        protected void RaisePropertyChanged(string field)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(field));
            }
        }
    }
}

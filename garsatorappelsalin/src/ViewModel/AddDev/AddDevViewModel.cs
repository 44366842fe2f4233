/*
 * Holds the bindable texts and style names that show the progress of binding a device.
 * UpdateBindProcessStep receives each step change and first resets all six step lines to "N.
 * text;" with the "lbStateDescNormal" style. It then marks every earlier step "lbStateDescExcuted"
 * and the current one "lbStateDescExcuting" with a "..." suffix. On Complete it also fills the
 * result line from the error, and the start button reads Stop while binding runs. Each setter
 * raises PropertyChanged, and UpdateDescStyleEvent fires once after all values of an update are
 * set.
 */
using System;
using System.ComponentModel;
using garsator.app.elsalin.Process.Bind;

namespace garsator.app.elsalin.ViewModel.AddDev
{
    public class AddDevViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised with null EventArgs at the end of UpdateBindProcessStep, after every description,
        /// style and button text for that step is in place.
        /// </summary>
        public event EventHandler UpdateDescStyleEvent;

        #region 与界面绑定的文本描述属性。
        private string _startConnectorDesc;
        private string _initNetworkDesc;
        private string _retrievalDevDesc;
        private string _connectDevDesc;
        private string _initServiceDesc;
        private string _bindingDesc;
        private string _saveDesc;
        private string _bindRsltDesc;
        private string _startConnectorDescStyle;
        private string _retrievalDevDescStyle;
        private string _connectDevDescStyle;
        private string _initServiceDescStyle;
        private string _bindingDescStyle;
        private string _saveDescStyle;
        private string _bindRsltDescStyle;
        #endregion

        /// <summary>
        /// The view model starts in the same display as the NotStart step: the button prompts to
        /// start and all steps are plain.
        /// </summary>
        public AddDevViewModel()
        {
            StartBtnText = garsator.app.elsalin.Lang.XResource.AddDevThirdStepDesc;
            ResetAllStateDesc();
            ResetAllStateDescStyle();
        }
        /// <summary>
        /// Driven once per StepChangedArg; only Step is read, plus Error when the step is Complete.
        /// </summary>
        public void UpdateBindProcessStep(StepChangedArg e)
        {
            BindDevProcessStep step = e.Step;

            // Resetting first means steps not touched below keep their plain text and style, so no
            // marks from a previous step carry over, including after a Complete.
            ResetAllStateDesc();
            ResetAllStateDescStyle();

            //Started, basic information good.
            if (BindDevProcessStep.Start == step)
            {
                // Step 1 is running: only its text gets the "..." suffix, and the rest stay as
                // reset.
                StartConnectorDescStyle = "lbStateDescExcuting"; //Excuting.
                StartConnectorDesc = "1. " + garsator.app.elsalin.Lang.XResource.StartConnector +"...";
            }
            //Scanning XDev.
            else if (BindDevProcessStep.RetrievingDevice == step)
            {
                // Example for RetrievingDevice: step 1 shows Excuted with its reset "1. ...;"
                // text, step 2 shows Excuting with "...", and steps 3–6 stay Normal.
                StartConnectorDescStyle = "lbStateDescExcuted";//Excuted.
                RetrievalDevDescStyle = "lbStateDescExcuting";
                RetrievalDevDesc = "2. "+ garsator.app.elsalin.Lang.XResource.XDevSimBleConnStateSearchDevice + "...";
            }
            //Connecting XDev.
            else if (BindDevProcessStep.Connecting == step)
            {
                StartConnectorDescStyle = "lbStateDescExcuted";//Excuted.
                RetrievalDevDescStyle = "lbStateDescExcuted";//Excuted.
                ConnectDevDescStyle = "lbStateDescExcuting";
                ConnectDevDesc = "3. "+ garsator.app.elsalin.Lang.XResource.XDevSimBleConnStateConnectDevice +"...";
            }
            //Initializing XDev's communication service.
            else if ((BindDevProcessStep.GettingServices == step)
                || (BindDevProcessStep.GettingChars == step)
                || (BindDevProcessStep.OpeningIndicate == step))
            {
                // GettingServices, GettingChars and OpeningIndicate all show as step 4, and the
                // (1), (2) or (3) suffix tells them apart; for example, GettingChars gives "4.
                // <InitService text>(2)...".
                StartConnectorDescStyle = "lbStateDescExcuted";//Excuted.
                RetrievalDevDescStyle = "lbStateDescExcuted";//Excuted.
                ConnectDevDescStyle = "lbStateDescExcuted";//Excuted.
                if (BindDevProcessStep.GettingServices == step)
                {
                    InitServiceDesc = "4. "+ garsator.app.elsalin.Lang.XResource.XDevSimBleConnStateInitService + "(1)...";
                }
                else if (BindDevProcessStep.GettingChars == step)
                {
                    InitServiceDesc = "4. "+ garsator.app.elsalin.Lang.XResource.XDevSimBleConnStateInitService + "(2)...";
                }
                else
                {
                    InitServiceDesc = "4. "+ garsator.app.elsalin.Lang.XResource.XDevSimBleConnStateInitService + "(3)...";
                }
                InitServiceDescStyle = "lbStateDescExcuting";
            }
            //Biding XDev.
            else if (BindDevProcessStep.Binding == step)
            {
                // Binding: steps 1–4 are done and step 5 is running.
                StartConnectorDescStyle = "lbStateDescExcuted";//Excuted.
                RetrievalDevDescStyle = "lbStateDescExcuted";//Excuted.
                ConnectDevDescStyle = "lbStateDescExcuted";//Excuted.
                InitServiceDescStyle = "lbStateDescExcuted";//Excuted.
                BindingDescStyle = "lbStateDescExcuting";
                BindingDesc = "5. "+ garsator.app.elsalin.Lang.XResource.XDevSimBleConnStateBindingDevice +"...";
            }
            //Updating database.
            else if (BindDevProcessStep.Save == step)
            {
                // Save: steps 1–5 are done and step 6 is running.
                StartConnectorDescStyle = "lbStateDescExcuted";//Excuted.
                RetrievalDevDescStyle = "lbStateDescExcuted";//Excuted.
                ConnectDevDescStyle = "lbStateDescExcuted";//Excuted.
                InitServiceDescStyle = "lbStateDescExcuted";//Excuted.
                BindingDescStyle = "lbStateDescExcuted";//Excuted.
                SaveDescStyle = "lbStateDescExcuting";
                SaveDesc = "6. "+ garsator.app.elsalin.Lang.XResource.SaveDevice + "...";
            }
            //Binded.
            else if (BindDevProcessStep.Complete == step)
            {
                StartConnectorDescStyle = "lbStateDescExcuted";//Excuted.
                RetrievalDevDescStyle = "lbStateDescExcuted";//Excuted.
                ConnectDevDescStyle = "lbStateDescExcuted";//Excuted.
                InitServiceDescStyle = "lbStateDescExcuted";//Excuted.
                BindingDescStyle = "lbStateDescExcuted";//Excuted.
                SaveDescStyle = "lbStateDescExcuted";//Excuted.
                // Example: a failed bind with error number -5 gives BindRsltDesc
                // "<BoundResult>:失败(错误码: -5)" and the style "lbStateDescError"; success gives "成功"
                // and "lbStateDescSuccess".
                var rslt = e.Error.IsSuccess() ? "成功" : $"失败(错误码: {e.Error.No})";
                BindRsltDesc = garsator.app.elsalin.Lang.XResource.BoundResult+":" + rslt;
                BindRsltDescStyle = e.Error.IsSuccess() ? "lbStateDescSuccess" : "lbStateDescError";
            }

            // NotStart, and any step not matched above, falls through with everything at reset
            // values. Only NotStart and Complete restore the start text; every other step,
            // including unmatched ones, shows Stop.
            if ((BindDevProcessStep.NotStart == step) || (BindDevProcessStep.Complete == step))
            {
                StartBtnText = garsator.app.elsalin.Lang.XResource.AddDevThirdStepDesc;
            }
            else
            {
                StartBtnText = garsator.app.elsalin.Lang.XResource.Stop;
            }

            // Fired last, so a handler reading the properties sees the finished state of this
            // step.
            RaiseUpdateDescStyleEvent();
        }
        /// <summary>
        /// Every step line ends with ";" here, and UpdateBindProcessStep replaces the running
        /// step's line with a "..." version. BindRsltDesc is emptied so the result line appears
        /// only after Complete.
        /// </summary>
        protected void ResetAllStateDesc()
        {
            StartConnectorDesc = "1. "+garsator.app.elsalin.Lang.XResource.StartConnector+";";
            RetrievalDevDesc = "2. "+ garsator.app.elsalin.Lang.XResource.XDevSimBleConnStateSearchDevice + ";";
            ConnectDevDesc = "3. "+ garsator.app.elsalin.Lang.XResource.XDevSimBleConnStateConnectDevice + ";";
            InitServiceDesc = "4. "+ garsator.app.elsalin.Lang.XResource.XDevSimBleConnStateInitService + ";";
            BindingDesc = "5. "+ garsator.app.elsalin.Lang.XResource.XDevSimBleConnStateBindingDevice + ";";
            SaveDesc = "6. "+ garsator.app.elsalin.Lang.XResource.SaveDevice + ";";
            BindRsltDesc = "";
        }
        /// <summary>
        /// Puts every style, including the result line's, back to "lbStateDescNormal".
        /// </summary>
        protected void ResetAllStateDescStyle()
        {
            StartConnectorDescStyle = "lbStateDescNormal";
            RetrievalDevDescStyle = "lbStateDescNormal";
            ConnectDevDescStyle = "lbStateDescNormal";
            InitServiceDescStyle = "lbStateDescNormal";
            BindingDescStyle = "lbStateDescNormal";
            SaveDescStyle = "lbStateDescNormal";
            BindRsltDescStyle = "lbStateDescNormal";
        }

        #region 与界面绑定的文本描述属性。
        /// <summary>
        /// Each setter raises PropertyChanged even when the value is unchanged, so a reset followed
        /// by a new value notifies twice in one update.
        /// </summary>
        public string StartConnectorDesc
        {
            get { return _startConnectorDesc; }
            set
            {
                _startConnectorDesc = value;
                RaisePropertyChanged("StartConnectorDesc");
            }
        }
        public string InitNetworkDesc
        {
            get { return _initNetworkDesc; }
            set
            {
                _initNetworkDesc = value;
                RaisePropertyChanged("InitNetworkDesc");
            }
        }
        public string RetrievalDevDesc
        {
            get { return _retrievalDevDesc; }
            set
            {
                _retrievalDevDesc = value;
                RaisePropertyChanged("RetrievalDevDesc");
            }
        }
        public string ConnectDevDesc
        {
            get { return _connectDevDesc; }
            set
            {
                _connectDevDesc = value;
                RaisePropertyChanged("ConnectDevDesc");
            }
        }
        public string InitServiceDesc
        {
            get { return _initServiceDesc; }
            set
            {
                _initServiceDesc = value;
                RaisePropertyChanged("InitServiceDesc");
            }
        }
        public string BindingDesc
        {
            get { return _bindingDesc; }
            set
            {
                _bindingDesc = value;
                RaisePropertyChanged("BindingDesc");
            }
        }

        public string SaveDesc
        {
            get { return _saveDesc; }
            set
            {
                _saveDesc = value;
                RaisePropertyChanged("SaveDesc");
            }
        }
        public string BindRsltDesc
        {
            get { return _bindRsltDesc; }
            set
            {
                _bindRsltDesc = value;
                RaisePropertyChanged("BindRsltDesc");
            }
        }
        public string StartConnectorDescStyle
        {
            get { return _startConnectorDescStyle; }
            set
            {
                _startConnectorDescStyle = value;
                RaisePropertyChanged("StartConnectorStyle");
            }
        }
        public string RetrievalDevDescStyle
        {
            get { return _retrievalDevDescStyle; }
            set
            {
                _retrievalDevDescStyle = value;
                RaisePropertyChanged("RetrievalDevDescStyle");
            }
        }
        public string ConnectDevDescStyle
        {
            get { return _connectDevDescStyle; }
            set
            {
                _connectDevDescStyle = value;
                RaisePropertyChanged("ConnectDevDescStyle");
            }
        }
        public string InitServiceDescStyle
        {
            get { return _initServiceDescStyle; }
            set
            {
                _initServiceDescStyle = value;
                RaisePropertyChanged("InitServiceDescStyle");
            }
        }
        public string BindingDescStyle
        {
            get { return _bindingDescStyle; }
            set
            {
                _bindingDescStyle = value;
                RaisePropertyChanged("BindingDescStyleStyle");
            }
        }
        public string SaveDescStyle
        {
            get { return _saveDescStyle; }
            set
            {
                _saveDescStyle = value;
                RaisePropertyChanged("SaveDescStyle");
            }
        }
        public string BindRsltDescStyle
        {
            get => _bindRsltDescStyle; set
            {
                _bindRsltDescStyle = value;
                RaisePropertyChanged("BindRsltDescStyle");
            }
        }
        /// <summary>
        /// Raised on the thread that called UpdateBindProcessStep; with no handlers attached it
        /// does nothing.
        /// </summary>
        protected void RaiseUpdateDescStyleEvent()
        {
            if (null != UpdateDescStyleEvent)
            {
                UpdateDescStyleEvent(this, null);
            }
        }
        #endregion

        #region 其它绑定属性。
        private string _startBtnText;
        /// <summary>
        /// Shows the AddDevThirdStepDesc text when idle or finished, and Stop while a bind is
        /// running.
        /// </summary>
        public string StartBtnText
        {
            get { return _startBtnText; }
            set
            {
                _startBtnText = value;
                RaisePropertyChanged("StartBtnText");
            }
        }
        #endregion


        #region 实现 INotifyPropertyChanged 接口。
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invokes the handlers on the calling thread with the name given, so the name passed must
        /// be the property's exact name.
        /// </summary>
        protected void RaisePropertyChanged(string field)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(field));
            }
        }
        #endregion
    }
}

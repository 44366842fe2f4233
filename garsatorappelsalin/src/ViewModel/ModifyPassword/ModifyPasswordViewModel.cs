/*
 * Holds the three password fields of the change-password form and checks them before submission.
 * CanModify is the only logic here. The properties just store their values and raise
 * PropertyChanged for binding.
 */
using ns.proxy.xdevdata;
using System;
using System.ComponentModel;

namespace garsator.app.elsalin.ViewModel.ModifyPassword
{
    public class ModifyPasswordViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Checks run in order (old, new, confirmation, match), and errDesc receives the message
        /// for the first one that fails. On success errDesc is left as it was. The match test is an
        /// ordinal string comparison, so "Abc" and "abc" differ. Whitespace-only input counts as
        /// filled in.
        /// </summary>
        public bool CanModify(ref String errDesc)
        {
            if (String.IsNullOrEmpty(OldPwd))
            {
                errDesc = "请输入旧密码";
                return false;
            }
            else if (String.IsNullOrEmpty(NewPwd))
            {
                errDesc = "请输入新密码";
                return false;
            }
            else if (String.IsNullOrEmpty(ConfirmNewPwd))
            {
                errDesc = "请再次输入新密码";
                return false;
            }
            else if (NewPwd != ConfirmNewPwd)
            {
                errDesc = "两次输入的新密码不一致";
                return false;
            }
            
            return true;
        }

        public String _oldPwd { get; set; }
        public String OldPwd
        {
            get => _oldPwd;
            set
            {
                _oldPwd = value;
                RaisePropertyChanged("OldPwd");
            }
        }

        public String _newPwd { get; set; }
        public String NewPwd
        {
            get => _newPwd;
            set
            {
                _newPwd = value;
                RaisePropertyChanged("NewPwd");
            }
        }

        private String _confirmNewPwd { get; set; }
        public String ConfirmNewPwd
        {
            get => _confirmNewPwd;
            set
            {
                _confirmNewPwd = value;
                RaisePropertyChanged("ConfirmNewPwd");
            }
        }

        #region Impl INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(String field)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(field));
            }

        }
        #endregion
    }
}

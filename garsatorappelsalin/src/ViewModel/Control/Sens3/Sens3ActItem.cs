/*
 * Defines the entries of the action choice lists on the sensing settings screen. Sens3ActNameDesc
 * pairs a fixed act code with a name and description. Sens3ActItem is its selectable, bindable
 * counterpart, and the view model reads its Selected flag to find the chosen act.
 */
using System.ComponentModel;

namespace garsator.app.elsalin.ViewModel.Control.Sens3
{
    public class Sens3ActNameDesc
    {

        public byte Act { get; set; }
        /**
         * 动作名称
         */
        public string Name { get; set; }

        /**
         * 功能描述
         */
        public string Desc { get; set; }

        public Sens3ActNameDesc(byte act, string name, string desc)
        {
            Act = act;
            Name = name;
            Desc = desc;
        }
    }

    /// <summary>
    /// Only Selected raises change notification; Act, Name and Desc are plain auto-properties
    /// filled once when the item is built.
    /// </summary>
    public class Sens3ActItem : INotifyPropertyChanged
    {
        //动作定义
        public byte Act { get; set; }

        /**
         * 动作名称
         */
        public string Name { get; set; }

        /**
         * 功能描述
         */
        public string Desc { get; set; }

        //Selected
        private bool _selected = false;
        public bool Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                RaisePropertyChanged("Selected");
            }
        }

        #region Prop changed
        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string field)
        {
            //根据属性名进行绑定更新
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(field));
            }
        }
        #endregion
    }
}

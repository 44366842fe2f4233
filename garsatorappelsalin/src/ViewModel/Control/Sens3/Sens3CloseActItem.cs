/*
 * View-model item for one selectable action the detector performs when detection ends, holding its
 * code, name and description. Only Selected raises PropertyChanged, so bound views refresh on
 * selection changes but not on edits to the other three properties.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace garsator.app.elsalin.ViewModel.Control.Sens3
{
    // 감지 종료시 감지기가 일으키는 동작
    public class Sens3CloseActItem : INotifyPropertyChanged
    {
        public byte Act { get; set; }
        public string Name { get; set; }
        public string Desc { get; set; }

        private bool _selected { get; set; }
        public bool Selected
        {
            get => _selected;
            set
            {
                _selected = value;
                RaisePropertyChanged("Selected");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string field)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(field));
        }
    }
}

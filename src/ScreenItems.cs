using System.ComponentModel;

namespace GarsaVan
{
    /// <summary>
    /// One choice of the media player's format, ratio or weave lists; fnLaunchBOEMediaPlayer passes
    /// the selected item's Value after -3df, -sr and -3dw.
    /// </summary>
    public class ScreenItem<T> : INotifyPropertyChanged
    {
        private T _value;
        public T Value
        {
            get { return _value; }
            set
            {
                _value = value;
                OnPropertyChanged("Value");
            }
        }

        private bool isselected;
        public bool IsSelected
        {
            get { return isselected; }
            set
            {
                isselected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class ScreenFormatItem : ScreenItem<ScreenFormat> { }

    public class ScreenRatioItem : ScreenItem<ScreenRatio> { }

    public class ScreenWeaveItem : ScreenItem<ScreenWeave> { }
}

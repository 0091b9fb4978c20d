using System.ComponentModel;

namespace GarsaVan
{
    /// <summary>
    /// One attached display: its model code, its device-interface name and what kind of display it
    /// is. AR_Glasses.fnCheckDisplayIsARGlasses changes CurrentDisplayType on listed items, so every
    /// setter raises PropertyChanged.
    /// </summary>
    public class MonitorInfo : INotifyPropertyChanged
    {
        private string modelname = string.Empty;
        public string ModelName
        {
            get { return modelname; }
            set
            {
                modelname = value;
                OnPropertyChanged("ModelName");
            }
        }

        private string fulldeviceid = string.Empty;
        public string FullDeviceID
        {
            get { return fulldeviceid; }
            set
            {
                fulldeviceid = value;
                OnPropertyChanged("FullDeviceID");
            }
        }

        private CurrentDisplayType currentdisplaytype = CurrentDisplayType.None;
        public CurrentDisplayType CurrentDisplayType
        {
            get { return currentdisplaytype; }
            set
            {
                currentdisplaytype = value;
                OnPropertyChanged("CurrentDisplayType");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

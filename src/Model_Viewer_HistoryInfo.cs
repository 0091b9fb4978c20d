/*
 * Holds the bindable state of one history entry: a path or URL, display name, status, weave and
 * language choices, a loading flag and two images. Every setter except OLDMap stores the value and
 * then raises PropertyChanged with the property's name, so bound views refresh. RotationCts, Map
 * and OLDMap carry JsonIgnore, so System.Text.Json serialization skips them and keeps only the
 * plain values.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Text.Json.Serialization;

namespace GarsaVan
{
    public class Model_Viewer_HistoryInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Plain auto-property with no change notification; replacing it does not cancel or dispose
        /// the previous source.
        /// </summary>
        [JsonIgnore]
        public System.Threading.CancellationTokenSource RotationCts { get; set; }

        /// <summary>
        /// Starts as an empty string, while DisplayName starts as null.
        /// </summary>
        private string pathorurl = string.Empty;
        public string PathOrUrl
        {
            get { return pathorurl; }
            set
            {
                pathorurl = value;
                OnPropertyChanged("PathOrUrl");
            }
        }

        private string displayname;
        public string DisplayName
        {
            get { return displayname; }
            set
            {
                displayname = value;
                OnPropertyChanged("DisplayName");
            }
        }
        private staus status = staus.other;
        public staus Status
        {
            get { return status; }
            set
            {
                status = value;
                OnPropertyChanged("Status");
            }
        }

        private ScreenWeave weave = ScreenWeave._3D;
        public ScreenWeave Weave
        {
            get { return weave; }
            set
            {
                weave = value;
                OnPropertyChanged("Weave");
            }
        }
        private ScreenLan lan = ScreenLan.eng;
        public ScreenLan Lan
        {
            get { return lan; }
            set
            {
                lan = value;
                OnPropertyChanged("Lan");
            }
        }
        private bool isloading;
        public bool IsLoading
        {
            get { return isloading; }
            set
            {
                isloading = value;
                OnPropertyChanged("IsLoading");
            }
        }

        private ImageSource map;
        [JsonIgnore]
        public ImageSource Map
        {
            get { return map; }
            set
            {
                map = value;
                OnPropertyChanged("Map");
            }
        }

        /// <summary>
        /// Unlike Map, setting this raises no PropertyChanged, so bindings to it will not update on
        /// change.
        /// </summary>
        private ImageSource oldmap;
        [JsonIgnore]
        public ImageSource OLDMap
        {
            get { return oldmap; }
            set
            {
                oldmap = value;
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // The null-conditional call makes this a no-op with no subscribers; the names are
            // passed as strings, so renaming a property requires updating its string too.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

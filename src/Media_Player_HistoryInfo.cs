/*
 * Holds one history entry's path or address, shown name, status, type, and the screen format,
 * ratio, weave and language chosen for it. Each value sits in a private field behind a property
 * whose setter stores the value and then calls OnPropertyChanged with that property's name.
 */
using System.ComponentModel;
using System.Windows.Media;
using System.Text.Json.Serialization;

namespace GarsaVan
{
    /// <summary>
    /// One media history entry, saved to History.json; every setter raises PropertyChanged, so
    /// bound views refresh on each change.
    /// </summary>
    public class Media_Player_HistoryInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// PathOrUrl starts as an empty string, but DisplayName below has no initializer and starts
        /// null, so code reading a new entry's DisplayName must allow for null.
        /// </summary>
        private string pathorurl = string.Empty;
        public string PathOrUrl
        {
            get { return pathorurl; }
            set
            {
                // There is no equality check, so assigning the value already stored still raises
                // PropertyChanged and refreshes bound views again.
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

        /// <summary>
        /// These initializers are the defaults of a new entry, and of one whose saved JSON leaves
        /// the property out: Status other, Type File, Format _3D_LR, Ratio FullSize, Weave _3D and
        /// Lan eng.
        /// </summary>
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

        private Media_Player_Type type = Media_Player_Type.File;
        public Media_Player_Type Type
        {
            get { return type; }
            set
            {
                type = value;
                OnPropertyChanged("Type");
            }
        }

        private ScreenFormat format = ScreenFormat._3D_LR;
        public ScreenFormat Format
        {
            get { return format; }
            set
            {
                format = value;
                OnPropertyChanged("Format");
            }
        }

        private ScreenRatio ratio = ScreenRatio.FullSize;
        public ScreenRatio Ratio
        {
            get { return ratio; }
            set
            {
                ratio = value;
                OnPropertyChanged("Ratio");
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

        /// <summary>
        /// Map has no initializer, so it is null after loading until something sets it.
        /// </summary>
        private ImageSource map;
        /// <summary>
        /// The thumbnail is skipped by JSON and rebuilt from the file after loading.
        /// </summary>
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

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// propertyName must match the property's name exactly, or bindings on that property will
        /// not refresh; with no subscriber PropertyChanged is null and the call does nothing.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

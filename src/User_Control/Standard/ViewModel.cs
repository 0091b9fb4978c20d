using System.ComponentModel;
using System.Windows.Forms;

namespace GarsaVan.User_Control.Standard
{
    /// <summary>
    /// State of the AI 2D-to-3D hotkey editor: whether a key is being recorded, for which function,
    /// and the key stored for each function. Every setter raises PropertyChanged.
    /// </summary>
    public class ViewModel : INotifyPropertyChanged
    {
        #region Member

        private bool isrecording;
        public bool IsRecording
        {
            get { return isrecording; }
            set
            {
                isrecording = value;
                OnPropertyChanged("IsRecording");
            }
        }

        /// <summary>
        /// The function whose key is being recorded: OpenClose, DepthUp, DepthDown, PopOut or
        /// PopIn; null when none is.
        /// </summary>
        private string currenttarget;
        public string CurrentTarget
        {
            get { return currenttarget; }
            set
            {
                currenttarget = value;
                OnPropertyChanged("CurrentTarget");
            }
        }

        private Keys key_openclose;
        public Keys Key_OpenClose
        {
            get { return key_openclose; }
            set
            {
                key_openclose = value;
                OnPropertyChanged("Key_OpenClose");
            }
        }

        private Keys key_depthup;
        public Keys Key_DepthUp
        {
            get { return key_depthup; }
            set
            {
                key_depthup = value;
                OnPropertyChanged("Key_DepthUp");
            }
        }

        private Keys key_depthdown;
        public Keys Key_DepthDown
        {
            get { return key_depthdown; }
            set
            {
                key_depthdown = value;
                OnPropertyChanged("Key_DepthDown");
            }
        }

        private Keys key_popout;
        public Keys Key_PopOut
        {
            get { return key_popout; }
            set
            {
                key_popout = value;
                OnPropertyChanged("Key_PopOut");
            }
        }

        private Keys key_popin;
        public Keys Key_PopIn
        {
            get { return key_popin; }
            set
            {
                key_popin = value;
                OnPropertyChanged("Key_PopIn");
            }
        }

        #endregion


        #region Method

        /// <summary>
        /// Stores the key under the function that target names; an unknown target changes nothing.
        /// </summary>
        public void SetHotKey(string target, Keys key)
        {
            switch (target)
            {
                case "OpenClose":
                    Key_OpenClose = key;
                    break;
                case "DepthUp":
                    Key_DepthUp = key;
                    break;
                case "DepthDown":
                    Key_DepthDown = key;
                    break;
                case "PopOut":
                    Key_PopOut = key;
                    break;
                case "PopIn":
                    Key_PopIn = key;
                    break;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}

using System.ComponentModel;
using System.Windows;

namespace GarsaVan
{
    /// <summary>
    /// A description read from the application resources under its key, so that
    /// EnumDescriptionConverter shows the text of App.xaml; the key itself when no such resource
    /// exists.
    /// </summary>
    public class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        #region Member

        private readonly string _Key;

        #endregion

        public LocalizedDescriptionAttribute(string key)
        {
            _Key = key;
        }

        public override string Description
        {
            get { return Application.Current?.TryFindResource(_Key) as string ?? _Key; }
        }
    }
}

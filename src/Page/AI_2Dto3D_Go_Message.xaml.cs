/*
 * Message window whose code only loads its XAML layout; it holds no state or behaviour of its own.
 */
using System.Windows;

namespace GarsaVan.Page
{
    public partial class AI_2Dto3D_Go_Message : Window
    {
        #region Public Member
        #endregion
        public AI_2Dto3D_Go_Message()
        {
            InitializeComponent();
        }

    }
}

/*
 * Lets the user rebind hot keys for the 2D-to-3D functions through five Edit toggle buttons, each
 * paired with a panel and border that show while it is checked. Checking a toggle hides every
 * panel, shows its own, unchecks the others and puts the ViewModel found in DataContext into
 * recording mode, with CurrentTarget taken from the toggle's Tag. Grid_KeyDown then validates the
 * next key press, hands it to SetHotKey, and resets recording, panels and toggles. Unchecking a
 * toggle hides its panel and clears recording, so IsRecording and CurrentTarget are shared state
 * that the three handlers keep in step.
 */
using System.Windows;
using System.Windows.Input;
using GarsaVan.User_Control.Standard;

namespace GarsaVan.Page
{
    public partial class AI_2Dto3D_Window : Window
    {
        public AI_2Dto3D_Window()
        {
            InitializeComponent();
        }
        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            App app = (App)Application.Current;
            app.SetWindowAeroGlass(this);
            // Home maps to tab 0 in RadioButton_TabControl_Checked, so the window opens on the
            // first tab.
            RadioButton_Home.IsChecked = true;
        }
        void RadioButton_TabControl_Checked(object sender, RoutedEventArgs e)
        {
            // Senders are matched by reference, and a button other than Home or Adsets leaves the
            // selected tab unchanged.
            if (sender == RadioButton_Home)
            {
                TabControl_AI2Dto3D.SelectedIndex = 0;
            }
            if (sender == RadioButton_Adsets)
            {
                TabControl_AI2Dto3D.SelectedIndex = 1;
            }
        }
        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            // Key presses pass through untouched unless a ViewModel is the DataContext and a
            // toggle has started recording.
            if (!(this.DataContext is ViewModel vm)) return;

            if (!vm.IsRecording) return;

            // WPF Key → WinForms Keys
            System.Windows.Forms.Keys key =
                (System.Windows.Forms.Keys)KeyInterop.VirtualKeyFromKey(e.Key);

            // For the OpenClose target, C is swallowed and never bound, even though it lies in
            // A–Z.
            if (vm.CurrentTarget == "OpenClose" &&
                key == System.Windows.Forms.Keys.C)
            {
                e.Handled = true;
                return;
            }

            // Q skips the A–Z and duplicate checks and is accepted only for OpenClose. Example:
            // with target OpenClose, Q goes straight on to SetHotKey; with any other target, Q is
            // marked handled and ignored.
            if (key == System.Windows.Forms.Keys.Q)
            {
                if (vm.CurrentTarget != "OpenClose")
                {
                    e.Handled = true;
                    return;
                }
            }
            else
            {
                // 只允許 A–Z
                if (key < System.Windows.Forms.Keys.A || key > System.Windows.Forms.Keys.Z)
                {
                    e.Handled = true;
                    return;
                }

                // 不允許與其他功能重複
                if (vm.Key_DepthUp == key ||
                    vm.Key_DepthDown == key ||
                    vm.Key_PopIn == key ||
                    vm.Key_PopOut == key)
                {
                    e.Handled = true;
                    return;
                }
            }

            // With recording on but no Edit toggle checked, the handler returns without setting
            // Handled, so the key goes on to other handlers and nothing is bound.
            if (Edit0.IsChecked != true &&
                Edit1.IsChecked != true &&
                Edit2.IsChecked != true &&
                Edit3.IsChecked != true &&
                Edit4.IsChecked != true)
            { return; }

            // The key is stored before the state is reset, because CurrentTarget becomes null
            // right after and would no longer name the function.
            vm.SetHotKey(vm.CurrentTarget, key);

            // Recording is cleared before the toggles are unchecked below, so their UnChecked
            // handler finds it already cleared.
            vm.IsRecording = false;
            vm.CurrentTarget = null;

            // All five panels and borders are hidden, not only the active one, because any of them
            // may be showing.
            Grid_3DMode.Visibility = Visibility.Hidden;
            Border0.Visibility = Visibility.Hidden;

            Grid_Depth_Up.Visibility = Visibility.Hidden;
            Border1.Visibility = Visibility.Hidden;

            Grid_Depth_Down.Visibility = Visibility.Hidden;
            Border2.Visibility = Visibility.Hidden;

            Grid_Pop_Out.Visibility = Visibility.Hidden;
            Border3.Visibility = Visibility.Hidden;

            Grid_Pop_In.Visibility = Visibility.Hidden;
            Border4.Visibility = Visibility.Hidden;

            // Unchecking all five toggles returns the window to idle, so the next recording has to
            // start from a toggle again.
            Edit0.IsChecked = false;
            Edit1.IsChecked = false;
            Edit2.IsChecked = false;
            Edit3.IsChecked = false;
            Edit4.IsChecked = false;

            // Marking the event handled keeps the accepted key from also reaching other key
            // handlers.
            e.Handled = true;
        }
        private void Toggle_Edit_Checked(object sender, RoutedEventArgs e)
        {
            if (sender is System.Windows.Controls.Primitives.ToggleButton toggle)
            {
                // The toggle's Name picks the panel to show, while its Tag, read below, names the
                // hot-key target; the two properties are separate.
                string tag = toggle.Name;

                // Every panel is hidden first so that at most one shows after the switch, and a
                // Name outside Edit0–Edit4 leaves all of them hidden.
                Grid_3DMode.Visibility = Visibility.Hidden;
                Border0.Visibility = Visibility.Hidden;

                Grid_Depth_Up.Visibility = Visibility.Hidden;
                Border1.Visibility = Visibility.Hidden;

                Grid_Depth_Down.Visibility = Visibility.Hidden;
                Border2.Visibility = Visibility.Hidden;

                Grid_Pop_Out.Visibility = Visibility.Hidden;
                Border3.Visibility = Visibility.Hidden;

                Grid_Pop_In.Visibility = Visibility.Hidden;
                Border4.Visibility = Visibility.Hidden;

                switch (tag)
                {
                    // Each case shows its own panel and border and unchecks the other four, so
                    // only the toggle just checked stays checked.
                    case "Edit0":
                        Grid_3DMode.Visibility = Visibility.Visible;
                        Border0.Visibility = Visibility.Visible;
                        Edit1.IsChecked = false;
                        Edit2.IsChecked = false;
                        Edit3.IsChecked = false;
                        Edit4.IsChecked = false;
                        break;
                    case "Edit1":
                        Grid_Depth_Up.Visibility = Visibility.Visible;
                        Border1.Visibility = Visibility.Visible;
                        Edit0.IsChecked = false;
                        Edit2.IsChecked = false;
                        Edit3.IsChecked = false;
                        Edit4.IsChecked = false;
                        break;
                    case "Edit2":
                        Grid_Depth_Down.Visibility = Visibility.Visible;
                        Border2.Visibility = Visibility.Visible;
                        Edit0.IsChecked = false;
                        Edit1.IsChecked = false;
                        Edit3.IsChecked = false;
                        Edit4.IsChecked = false;
                        break;
                    case "Edit3":
                        Grid_Pop_Out.Visibility = Visibility.Visible;
                        Border3.Visibility = Visibility.Visible;
                        Edit0.IsChecked = false;
                        Edit1.IsChecked = false;
                        Edit2.IsChecked = false;
                        Edit4.IsChecked = false;
                        break;
                    case "Edit4":
                        Grid_Pop_In.Visibility = Visibility.Visible;
                        Border4.Visibility = Visibility.Visible;
                        Edit0.IsChecked = false;
                        Edit1.IsChecked = false;
                        Edit2.IsChecked = false;
                        Edit3.IsChecked = false;
                        break;
                }

                // After the other toggles are unchecked (which clears recording), record the key of
                // this toggle's function, named by its Tag.
                if (!(this.DataContext is ViewModel vm)) return;
                // A Tag that is not a string gives a null target.
                vm.CurrentTarget = toggle.Tag as string;
                vm.IsRecording = true;
            }
        }
        private void Toggle_Edit_UnChecked(object sender, RoutedEventArgs e)
        {
            if (sender is System.Windows.Controls.Primitives.ToggleButton toggle)
            {
                // Only this toggle's panel is hidden, and the others are left as they are.
                string tag = toggle.Name;

                switch (tag)
                {
                    case "Edit0":
                        Grid_3DMode.Visibility = Visibility.Hidden;
                        Border0.Visibility = Visibility.Hidden;
                        break;
                    case "Edit1":
                        Grid_Depth_Up.Visibility = Visibility.Hidden;
                        Border1.Visibility = Visibility.Hidden;
                        break;
                    case "Edit2":
                        Grid_Depth_Down.Visibility = Visibility.Hidden;
                        Border2.Visibility = Visibility.Hidden;
                        break;
                    case "Edit3":
                        Grid_Pop_Out.Visibility = Visibility.Hidden;
                        Border3.Visibility = Visibility.Hidden;
                        break;
                    case "Edit4":
                        Grid_Pop_In.Visibility = Visibility.Hidden;
                        Border4.Visibility = Visibility.Hidden;
                        break;
                }
                // Recording is cleared on every uncheck, including those caused by checking
                // another toggle or by Grid_KeyDown finishing.
                if (!(this.DataContext is ViewModel vm)) return;
                vm.IsRecording = false;
                vm.CurrentTarget = null;
            }
        }
    }
}

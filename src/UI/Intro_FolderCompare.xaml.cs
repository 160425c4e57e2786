/*
 * First-use introduction to folder comparison. On load it picks a light or dark picture to match
 * the skin, and Help closes the window before opening the tutorials link. The caller can read
 * NeverRemindCheckboxStatus after the dialog closes, whichever way it was closed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using DupInOut.Classes;
using DupInOut.Data.Credentials;
using DupInOut.Data.Settings;

namespace DupInOut.UI
{
    /// <summary>
    /// Interaction logic for Intro_FolderCompare.xaml
    /// </summary>
    public partial class Intro_FolderCompare : Window
    {
        ErrorLogging errorLogging = new ErrorLogging();
        UIHelper uiHelper = new UIHelper();


        // property to be used to check for the status of NeverRemind checkbox
        public bool NeverRemindCheckboxStatus
        {
            get
            {
                return (bool)this.chkNeverRemind.IsChecked;
            }
        }


        public Intro_FolderCompare()
        {
            InitializeComponent();
            uiHelper.OptimizeWindowSize(this, true);
        }


        #region Events

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Change image at runtime, because the image needs to change!
            // no straightforward way to do this, hence the if-condition.
            if (DupInOut.Data.Settings.Skin.Default.IsDarkSkin.Equals("True", StringComparison.OrdinalIgnoreCase)) // Dark Skin
            {
                imgIntroImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Images/intro-folder-compare-dark.png", UriKind.Relative));
            }
            else // light skin
            {
                imgIntroImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Images/intro-folder-compare.png", UriKind.Relative));
            }
        }


        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The dialog closes before Process.Start runs, and since DialogResult is not set,
                // ShowDialog returns false. If the link fails to open, the window is already gone
                // and the error is only logged.
                this.Close();
                System.Diagnostics.Process.Start(Definitions.HelpTutorialsPageLink);
            }
            catch (Exception ex)
            {
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }


        private void btnClose_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.DialogResult = false;
        }


        #endregion


        #region Methods

        private void tbDialogTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held, so other buttons are ignored.
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        #endregion
    }
}

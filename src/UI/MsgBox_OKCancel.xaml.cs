/*
 * Modal confirm/cancel message box. The constructor fills in the caption, body, icon (0
 * exclamation, 1 error, any other value keeps the markup image), optional button captions and an
 * optional checkbox. The caller then reads DialogResult and ConditionalCheckboxStatus.
 */
using DupInOut.Classes;
using DupInOut.Data.Settings;
using System;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace DupInOut.UI
{
    public partial class MsgBox_OKCancel : Window
    {
        private string _bodyText;
        UIHelper uiHelper = new UIHelper();
        /// <summary>
        /// Read by the caller after the dialog closes to learn whether the optional checkbox was
        /// ticked.
        /// </summary>
        public bool ConditionalCheckboxStatus { get { return chkConditionCheckbox.IsChecked.Value; } }

        public MsgBox_OKCancel(string dialogTitle, string bodyText, int iconIndex = 0, string button1Content = "%dictionary_default%", string button2Content = "%dictionary_default%", string checkboxContent = "%no_checkbox%", bool conditionalCheckboxPreChecked = false)
        {
            InitializeComponent();
            uiHelper.OptimizeWindowSize(this, true);

            _bodyText = bodyText;
            Title = dialogTitle;
            tbMsgCaption.Text = dialogTitle;
            tbMsgBody.Text = bodyText;
            // Hidden by default; only a checkboxContent other than the %no_checkbox% sentinel
            // shows it.
            chkConditionCheckbox.Visibility = Visibility.Hidden;

            // Set dialog button captions ("Revert" "Cancel" ) etc.
            if (button1Content != "%dictionary_default%")
                btnOK.Content = button1Content;
            // The %dictionary_default% sentinel keeps the caption defined in the window markup;
            // any other string replaces it.
            if (button2Content != "%dictionary_default%")
                btnCancel.Content = button2Content;

            // Provide caller with the ability to provide their own icon
            if (iconIndex == 0)
                imgDialogIcon.Source = new BitmapImage(new Uri(@"..\Images\exclamation-96.png", UriKind.Relative));
            else if (iconIndex == 1)
                imgDialogIcon.Source = new BitmapImage(new Uri(@"..\Images\error-96.png", UriKind.Relative));

            // Provide ability to add a conditional checkbox at the end of the messagebox
            if (checkboxContent != "%no_checkbox%")
            {
                // Reached only when the caller passes checkbox text; the initial tick comes from
                // conditionalCheckboxPreChecked.
                chkConditionCheckbox.Visibility = Visibility.Visible;
                chkConditionCheckbox.Content = checkboxContent;
                chkConditionCheckbox.IsChecked = conditionalCheckboxPreChecked;
            }

            // Plays during construction, before the window is shown, and only when the EnableBeep
            // setting is on.
            if (Settings.Default.EnableBeep == true)
                SystemSounds.Beep.Play();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void btnClose_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Closing from the title-bar button reports false, the same as declining.
            DialogResult = false;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true closes the modal window and makes ShowDialog return
            // true.
            DialogResult = true;
        }

        private void tbMsgCaption_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }
    }
}

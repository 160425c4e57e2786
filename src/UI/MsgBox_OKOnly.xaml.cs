using DupInOut.Classes;
using DupInOut.Data.Credentials;
using DupInOut.Data.Settings;
using System;
using System.Media;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace DupInOut.UI
{
    public partial class MsgBox_OKOnly : Window
    {
        private string _bodyText;
        Functions functions = new Functions();
        UIHelper uiHelper = new UIHelper();
        public bool ConditionalCheckboxStatus { get { return chkConditionCheckbox.IsChecked.Value; } }

        // Icon indexes as the constructor draws them: 0 exclamation, 1 error
        public enum msgIcons { Information = 0, Done = 0 }

        public MsgBox_OKOnly(string dialogTitle, string bodyText, int iconIndex = 0, string button1Content = "%dictionary_default%", bool showSupportLink = false, string checkboxContent = "%no_checkbox%", bool conditionalCheckboxPreChecked = false)
        {
            InitializeComponent();
            uiHelper.OptimizeWindowSize(this, true);

            _bodyText = bodyText;
            Title = dialogTitle;
            tbMsgCaption.Text = dialogTitle;
            tbMsgBody.Text = bodyText;
            chkConditionCheckbox.Visibility = Visibility.Hidden;

            // Set dialog button captions ("Revert" "Cancel" ) etc.
            if (button1Content != "%dictionary_default%")
                btnOK.Content = button1Content;

            // Provide caller with the ability to provide their own icon
            if (iconIndex == 0)
                imgDialogIcon.Source = new BitmapImage(new Uri(@"..\Images\exclamation-96.png", UriKind.Relative));
            else if (iconIndex == 1)
                imgDialogIcon.Source = new BitmapImage(new Uri(@"..\Images\error-96.png", UriKind.Relative));

            // Show a link to the support email address to the user if needed
            if (showSupportLink == true)
                tbSupport.Visibility = Visibility.Visible;
            else
                tbSupport.Visibility = Visibility.Hidden;

            // Provide ability to add a conditional checkbox at the end of the messagebox
            if (checkboxContent != "%no_checkbox%")
            {
                chkConditionCheckbox.Visibility = Visibility.Visible;
                chkConditionCheckbox.Content = checkboxContent;
                chkConditionCheckbox.IsChecked = conditionalCheckboxPreChecked;
            }

            if (Settings.Default.EnableBeep == true)
                SystemSounds.Beep.Play();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void btnClose_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            DialogResult = true;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void tbMsgCaption_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        private void tbSupport_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Generate a new email automatically using the default mail client
            functions.ComposeEmail(Definitions.SupportEmail, tbMsgCaption.Text, tbMsgBody.Text);
        }
    }
}

/*
 * Shows a modal dialog that asks for a target folder through a combo box of recently used paths, a
 * folder browser, and OK/Close buttons that set DialogResult. When the window loads, the
 * recent-path list is read from settings and copied into the combo box. The list is written back
 * only after OK passes validation. The caller reads the chosen path from TargetDirectory once
 * ShowDialog returns true.
 */
using DupInOut.Data.Constants;
using DupInOut.Data.Settings;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

namespace DupInOut.UI
{
    /// <summary>
    /// Interaction logic for MoveToFolder.xaml
    /// </summary>
    public partial class MoveToFolder : Window
    {
        #region Class variables declaration & initialization
        Classes.ErrorLogging errorLogging = new Classes.ErrorLogging();
        Classes.Functions functions = new Classes.Functions();
        Classes.UIHelper uiHelper = new Classes.UIHelper();
        //-----------------------
        List<string> MoveToFolderTarget_MRU = new List<string>();
        //-----------------------
        public string TargetDirectory
        {
            // Returns the combo box's current text, so it holds a typed path as well as a picked
            // item, untrimmed and not checked for existence.
            get { return this.cbTargetDirectory.Text; }
        }
        #endregion

        #region Constructor
        public MoveToFolder()
        {
            InitializeComponent();
            // Runs after InitializeComponent because the XAML-defined window and controls must
            // already exist before the window size is adjusted.
            uiHelper.OptimizeWindowSize(this, changeMinValues: true);
        }
        #endregion

        #region Events
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The settings key must match the one used in btnOK_Click so paths saved on OK
            // reappear the next time the dialog opens.
            uiHelper.LoadComboBoxMRUFromSettings(MoveToFolderTarget_MRU, "MoveToFolderTarget_MRU");
            uiHelper.LoadComboBoxMRU(MoveToFolderTarget_MRU, this.cbTargetDirectory, "");
            //-----------------------
            FocusInputControl();
        }
        //-----------------------
        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            // Any exception from the browser is shown in a message box owned by this dialog and
            // logged with the class and method name, and the dialog stays open.
            try
            {
                // The browser is single-select, so the array-to-string conversion is expected to
                // yield one path; a null or empty result returns early and leaves the current text
                // unchanged.
                string userSetPath = functions.ConvertStringArrayToString(
                    paths: uiHelper.InitiateFolderBrowserDialog(
                        title: Dictionary.Default.FolderBrowser_DlgCaption,
                        defaultDirectory: Data.Credentials.Definitions.DocumentsFolderPath,
                        multiSelect: false,
                        enableRecentFolder: true));
                //-----------------------
                if (String.IsNullOrEmpty(userSetPath)) { return; }
                //-----------------------
                this.cbTargetDirectory.Text = userSetPath;
            }
            catch (Exception err)
            {
                //-----------------------
                new MsgBox_OKOnly(
                    Dictionary.Default.Error_MsgCaption,
                    Dictionary.Default.BrowseFolder_Error,
                    MessageBoxIconList.Error,
                    "%dictionary_default%",
                    false,
                    "%no_checkbox%",
                    false
                )
                { Owner = this }.ShowDialog();
                //-----------------------
                errorLogging.WriteToLogFile(err, this.GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
                //-----------------------
            }
        }
        //-----------------------
        private void btnClose_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Setting DialogResult on a window opened with ShowDialog closes it; handling
            // PreviewMouseDown reacts on press rather than on release.
            DialogResult = false;
        }
        //-----------------------
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Invalid input keeps the dialog open and skips saving the recent-path list.
            if (!CheckForValidInput()) { return; }
            //-----------------------
            uiHelper.SaveComboBoxMRU(MoveToFolderTarget_MRU, this.cbTargetDirectory);
            // The in-memory list is first updated from the combo box, then persisted under the
            // same key that Window_Loaded reads.
            uiHelper.SaveComboBoxMRUToSettings(MoveToFolderTarget_MRU, "MoveToFolderTarget_MRU");
            //-----------------------
            DialogResult = true;
        }
        //-----------------------
        private bool CheckForValidInput()
        {
            // Only empty text is rejected; whitespace or a folder that does not exist passes this
            // check.
            if (String.IsNullOrEmpty(this.cbTargetDirectory.Text))
            {
                //-----------------------
                MsgBox_OKOnly msgBox = new MsgBox_OKOnly(
                        Dictionary.Default.Error_MsgCaption,
                        Dictionary.Default.InvalidDir_Error,
                        MessageBoxIconList.Error,
                        "%dictionary_default%",
                        false,
                        "%no_checkbox%",
                        false
                    )
                { Owner = this };
                // Owner is set so the message box stays modal to this dialog and centred on it.
                msgBox.ShowDialog();
                //-----------------------
                FocusInputControl();
                //-----------------------
                return false;
            }
            //-----------------------
            return true;
        }
        //-----------------------
        private void FocusInputControl()
        {
            // Called after loading and after failed validation so the user can type a path
            // immediately.
            this.cbTargetDirectory.Focus();
        }
        //-----------------------
        private void tbDialogTitle_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove needs the left button to be pressed, so clicks with other buttons are
            // ignored.
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
            { this.DragMove(); }
        }
        #endregion
    }
}

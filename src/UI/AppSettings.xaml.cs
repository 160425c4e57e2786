/*
 * Backs the settings dialog. On load it copies stored values from Settings.Default into the
 * checkboxes, combo boxes and text boxes. On OK it checks the numeric text boxes, writes every
 * control back and saves. The public change flags record language, skin, MRU and proportional-size
 * changes for whoever opened the dialog to read after it closes, and suppressMsgs keeps load-time
 * events from setting them. Restore Defaults and Reset Warnings change only the controls or a
 * flag, so nothing reaches Settings.Default until OK.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DupInOut.Classes;
using DupInOut.Data.Credentials;
using DupInOut.Data.Settings;

namespace DupInOut.UI
{
    public partial class AppSettings : Window
    {
        /// <summary>
        /// Needs an item to be selected: with no selection the as-cast yields null and reading Name
        /// throws a NullReferenceException. The same holds for SelectedSkin.
        /// </summary>
        public string SelectedLanguage
        {
            get { return (cbLanguage.SelectedItem as Language).Name; }
        }

        public string SelectedSkin
        {
            get { return (cbSkin.SelectedItem as Classes.Skin).Name; }
        }

        //File/folder compare algorithm options
        public class VMHashAlgoCombo : System.ComponentModel.INotifyPropertyChanged
        {
            private int _SAlgoComboIndex;
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Starts from the stored combo index. Window_Loaded sets an instance as cbAlgorithm's
            /// DataContext, and btnOK_Click saves cbAlgorithm.SelectedIndex back to
            /// FileCompareAlgo_ComboIndex.
            /// </summary>
            public VMHashAlgoCombo()
            {
                SAlgoComboIndex = Settings.Default.FileCompareAlgo_ComboIndex;
            }
            public int SAlgoComboIndex
            {
                get
                {
                    return _SAlgoComboIndex;
                }
                set
                {
                    // Notify is raised on every assignment, even when the value is unchanged.
                    _SAlgoComboIndex = value;
                    Notify("SAlgoComboIndex");
                }
            }
            private void Notify(string propertyName)
            {
                // With no subscribers the event is null, so nothing is raised.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }
        }
        
        /// <summary>
        /// Set by the event handlers below and read by the opener after the dialog closes;
        /// Window_Loaded clears all four after it fills the combo boxes.
        /// </summary>
        public bool isLanguageChanged, isSkinChanged, proportionalHeightWidthConfigChanged, mruConfigChanged;
        /// <summary>
        /// resetWarnings is set by the Reset Warnings button and consumed by ResetWarnings during
        /// OK; suppressMsgs is true only while Window_Loaded fills the controls.
        /// </summary>
        private bool resetWarnings, suppressMsgs;
        private UIHelper uiHelper = new UIHelper();

        public AppSettings()
        {
            InitializeComponent();
            
            uiHelper.OptimizeWindowSize(this, true);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            cbAlgorithm.DataContext = new VMHashAlgoCombo();

            // The language files beside the program and the skins, with the current choice selected
            string languagesFolder = Path.Combine(Definitions.AppBaseDir, Definitions.LangFiles_FolderName);
            // An empty stored language name falls back to the default language file name, so the
            // matching list item can still be selected.
            string currentLanguage = string.IsNullOrEmpty(Settings.Default.Lang) ? Definitions.defaultLangFile : Settings.Default.Lang;
            // A missing folder gives an empty list. Each file with the language extension becomes
            // an item named after its file name without the extension.
            cbLanguage.ItemsSource = (Directory.Exists(languagesFolder) ? Directory.GetFiles(languagesFolder, "*" + Definitions.langFileExt) : new string[0])
                .Select(x => new Language { Name = Path.GetFileNameWithoutExtension(x) }).ToList();
            // If no file matches the current name, nothing is selected and SelectedLanguage would
            // throw when read.
            cbLanguage.SelectedItem = cbLanguage.Items.Cast<Language>().FirstOrDefault(x => x.Name == currentLanguage);

            Skins_VM skins = new Skins_VM();
            cbSkin.ItemsSource = skins.Skins;
            // Falls back to the default skin by name when the view model reports no selected skin.
            cbSkin.SelectedItem = skins.SelectedSkin ?? skins.Skins.FirstOrDefault(x => x.Name == Definitions.defaultSkinFile);

            suppressMsgs = true;
            // These resets must come after the SelectedItem assignments above, because those
            // assignments raise SelectionChanged and set isLanguageChanged and isSkinChanged.
            isLanguageChanged = false;
            isSkinChanged = false;
            mruConfigChanged = false;
            proportionalHeightWidthConfigChanged = false;
            resetWarnings = false;//default

            cbAutoSaveSession.IsChecked = Settings.Default.AutoSaveSessions;
            cbAutoUpdateCheck.IsChecked = Settings.Default.AutoUpdateCheck;
            cbCloseConfirmation.IsChecked = Settings.Default.CloseConfirm;
            cbDeleteOlderActivityHistory.IsChecked = Settings.Default.AutoDeleteOldActivityHistory;
            cbDeleteOlderLogFiles.IsChecked = Settings.Default.AutoDeleteOldLogFiles;
            cbEnableBeep.IsChecked = Settings.Default.EnableBeep;
            cbEnableMRUs.IsChecked = Settings.Default.EnableMRUs;
            cbEnableTaskbarNotify.IsChecked = Settings.Default.EnableNotifyBalloons;
            cbHiddenFiles.IsChecked = Settings.Default.IgnoreHiddenFiles;
            cbSystemFiles.IsChecked = Settings.Default.IgnoreSystemFiles;
            cbOverrideIgnore.IsChecked = Settings.Default.OverrideIgnore;
            cbProportionalHeightWidth.IsChecked = Settings.Default.ProportionalHeightWidth;
            cbRecycleBinContents.IsChecked = Settings.Default.IgnoreRecycleBinContents;
            cbShellExEntry.IsChecked = Settings.Default.RegisterShellEntry;
            cbSubFolders.IsChecked = Settings.Default.IgnoreSubFolders;
            cbZeroByteFiles.IsChecked = Settings.Default.IgnoreZeroSizedFiles;

            cbErrLogLevel.SelectedIndex = Settings.Default.ErrorLoggingLevel;
            cbMusicTagsMissingAction.SelectedIndex = Settings.Default.MusicTagsMissingActionIndex;

            tbDeleteOlderActivityHistory.Text = Settings.Default.AutoDeleteOldActivityHistoryDays.ToString();
            tbDeleteOlderLogFiles.Text = Settings.Default.AutoDeleteOldLogFilesDays.ToString();
            //allow user to disable preview for large files
            if (Settings.Default.PreviewFileSizeLimit != 0) //disable large file previews
            {
                // A nonzero stored limit means large-file previews are disabled above that size.
                // Zero means no limit.
                cbDisableLargeFilePreviews.IsChecked = true;
                tbDisableLargeFilePreviewsSize.Text = Settings.Default.PreviewFileSizeLimit.ToString();
            }
            else
            {
                cbDisableLargeFilePreviews.IsChecked = false;
                // With no limit stored, the box is prefilled with the Definitions default, so
                // checking the box later starts from a usable size.
                tbDisableLargeFilePreviewsSize.Text = Definitions.previewFileSizeLimit.ToString();
            }
            //allow user to optimize image preview loader.
            if (Settings.Default.DecodePixelWidth_ImgPreviewOptimize == 421)
            {
                // Only the exact stored value 421 counts as checked. Any other value, including
                // 420, leaves the box unchecked.
                cbOptimizeImagePreviews.IsChecked = true;
            }
            else { cbOptimizeImagePreviews.IsChecked = false; }
            //max log file length
            if (Settings.Default.LogFileMaxSize != 0)
            {
                // A stored 0 shows 10 * 1024 * 1024 = 10485760 instead.
                tbMaxLogFileLength.Text = Settings.Default.LogFileMaxSize.ToString();
            }
            else { tbMaxLogFileLength.Text = (10 * 1024 * 1024).ToString(); }//fallback to default 10MB
            // From here on, handlers that test suppressMsgs react to user changes.
            suppressMsgs = false;
        }        

        private void btnClose_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog and reports false, so no
            // setting is saved.
            this.DialogResult = false;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (Settings.Default.ProportionalHeightWidth != Convert.ToBoolean(cbProportionalHeightWidth.IsChecked))
            {
                proportionalHeightWidthConfigChanged = true;
            }
            //Check for the validity of the input for these settings, revert to prev values for invalid input
            if (!uiHelper.IsNumericTextBoxValueValidInt32(tbDisableLargeFilePreviewsSize.Text))
            {
                tbDisableLargeFilePreviewsSize.Text = Settings.Default.PreviewFileSizeLimit.ToString();
            }
            if (!uiHelper.IsNumericTextBoxValueValidInt32(tbDeleteOlderActivityHistory.Text))
            {
                tbDeleteOlderActivityHistory.Text = Settings.Default.AutoDeleteOldActivityHistoryDays.ToString();
            }
            if (!uiHelper.IsNumericTextBoxValueValidInt32(tbDeleteOlderLogFiles.Text))
            {
                tbDeleteOlderLogFiles.Text = Settings.Default.AutoDeleteOldLogFilesDays.ToString();
            }
            if (!uiHelper.IsNumericTextBoxValueValidInt32(tbMaxLogFileLength.Text))
            {
                tbMaxLogFileLength.Text = Settings.Default.LogFileMaxSize.ToString();
            }
            
            Settings.Default.AutoDeleteOldActivityHistory = Convert.ToBoolean(cbDeleteOlderActivityHistory.IsChecked);
            Settings.Default.AutoDeleteOldLogFiles = Convert.ToBoolean(cbDeleteOlderLogFiles.IsChecked);
            Settings.Default.AutoSaveSessions = Convert.ToBoolean(cbAutoSaveSession.IsChecked);
            Settings.Default.AutoUpdateCheck = Convert.ToBoolean(cbAutoUpdateCheck.IsChecked);
            Settings.Default.CloseConfirm = Convert.ToBoolean(cbCloseConfirmation.IsChecked);
            Settings.Default.EnableBeep = Convert.ToBoolean(cbEnableBeep.IsChecked);
            Settings.Default.EnableMRUs = Convert.ToBoolean(cbEnableMRUs.IsChecked);
            Settings.Default.EnableNotifyBalloons = Convert.ToBoolean(cbEnableTaskbarNotify.IsChecked);
            // Takes the index from the combo box itself, not from the VMHashAlgoCombo instance.
            Settings.Default.FileCompareAlgo_ComboIndex = cbAlgorithm.SelectedIndex;
            Settings.Default.IgnoreHiddenFiles = Convert.ToBoolean(cbHiddenFiles.IsChecked);
            Settings.Default.IgnoreSystemFiles = Convert.ToBoolean(cbSystemFiles.IsChecked);
            Settings.Default.IgnoreRecycleBinContents = Convert.ToBoolean(cbRecycleBinContents.IsChecked);
            Settings.Default.IgnoreSubFolders = Convert.ToBoolean(cbSubFolders.IsChecked);
            Settings.Default.IgnoreZeroSizedFiles = Convert.ToBoolean(cbZeroByteFiles.IsChecked);
            Settings.Default.OverrideIgnore = Convert.ToBoolean(cbOverrideIgnore.IsChecked);
            Settings.Default.ProportionalHeightWidth = Convert.ToBoolean(cbProportionalHeightWidth.IsChecked);
            Settings.Default.RegisterShellEntry = Convert.ToBoolean(cbShellExEntry.IsChecked);

            Settings.Default.ErrorLoggingLevel = cbErrLogLevel.SelectedIndex;            
            Settings.Default.MusicTagsMissingActionIndex = cbMusicTagsMissingAction.SelectedIndex;            
            Settings.Default.AutoDeleteOldActivityHistoryDays = Int32.Parse(tbDeleteOlderActivityHistory.Text);
            Settings.Default.AutoDeleteOldLogFilesDays = Int32.Parse(tbDeleteOlderLogFiles.Text);
            Settings.Default.LogFileMaxSize = Int32.Parse(tbMaxLogFileLength.Text);
            // An unchecked box stores 0, which Window_Loaded reads back as no limit. The size text
            // is then discarded.
            if (cbDisableLargeFilePreviews.IsChecked.GetValueOrDefault())
            {//limit previews to files below the given size
                 Settings.Default.PreviewFileSizeLimit = Int32.Parse(tbDisableLargeFilePreviewsSize.Text);
            }   
            else { Settings.Default.PreviewFileSizeLimit = 0; }
            //allow user to optimize image preview loader.
            if (cbOptimizeImagePreviews.IsChecked.GetValueOrDefault())
            {
                Settings.Default.DecodePixelWidth_ImgPreviewOptimize = 421;//OPTIMIZED - no other value
            }
            else
            {
                // Unchecked stores 420, which Window_Loaded treats as not optimized.
                Settings.Default.DecodePixelWidth_ImgPreviewOptimize = 420;//fallback to default
            }
            //app settings behaviour
            ResetWarnings();  

            Settings.Default.Save();
            DialogResult = true;
            Close();
        }

        private void btnRestoreDefaults_Click(object sender, RoutedEventArgs e)
        {
            // Only the controls change here, so closing with Close discards the defaults and OK
            // stores them. For example, the log size box gets 10 * 1024 * 1024 = 10485760.
            this.cbAlgorithm.SelectedIndex = 1;
            this.cbErrLogLevel.SelectedIndex = 3;
            this.cbMusicTagsMissingAction.SelectedIndex = 0;
            this.cbAutoSaveSession.IsChecked = true;
            this.cbAutoUpdateCheck.IsChecked = true;
            this.cbCloseConfirmation.IsChecked = true;
            this.cbDeleteOlderActivityHistory.IsChecked = true;
            this.cbDeleteOlderLogFiles.IsChecked = true;
            // Checking this box together with filling in the Definitions size means OK will store
            // that size as the preview limit rather than 0.
            this.cbDisableLargeFilePreviews.IsChecked = true;
            this.cbEnableBeep.IsChecked = false;
            this.cbEnableMRUs.IsChecked = true;
            this.cbEnableTaskbarNotify.IsChecked = true;
            this.cbHiddenFiles.IsChecked = true;
            this.cbSystemFiles.IsChecked = true;
            this.cbOptimizeImagePreviews.IsChecked = true;
            this.cbOverrideIgnore.IsChecked = true;
            this.cbProportionalHeightWidth.IsChecked = true;
            this.cbRecycleBinContents.IsChecked = true;
            this.cbShellExEntry.IsChecked = true;
            this.cbSubFolders.IsChecked = false;
            this.cbZeroByteFiles.IsChecked = true;
            this.tbDeleteOlderActivityHistory.Text = (60).ToString();
            this.tbDeleteOlderLogFiles.Text = (7).ToString();
            this.tbDisableLargeFilePreviewsSize.Text = Definitions.previewFileSizeLimit.ToString();
            this.tbMaxLogFileLength.Text = (10 * 1024 * 1024).ToString();
        }

        private void btnResetWarnings_Click(object sender, RoutedEventArgs e)
        {
            // Nothing changes yet; ResetWarnings acts on this flag only when OK is pressed.
            resetWarnings = true;
        }

        private void cbAutoUpdateCheck_Checked(object sender, RoutedEventArgs e)
        {
            // Unlike other controls, this writes straight to Settings.Default when the box becomes
            // checked, including when Window_Loaded or Restore Defaults checks it. The value is
            // persisted by the next Save.
            Settings.Default.UpdateCheckupInterval = Definitions.defaultUpdateCheckInterval;
        }

        private void cbLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Set by any selection change, including programmatic ones; the change raised during
            // load is cleared afterwards in Window_Loaded.
            isLanguageChanged = true;
        }

        private void cbSkin_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            isSkinChanged = true;
        }

        private void lblDownloadLangPacks_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start(DupInOut.Data.Credentials.Definitions.DwnldLangPacksPageLink);
        }

        private void tbDialogTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button to be held down, hence the check; other buttons are
            // ignored.
            if (e.ChangedButton == MouseButton.Left) { DragMove(); }
        }

        private void cbEnableMRUs_Unchecked(object sender, RoutedEventArgs e)
        {
            if (suppressMsgs) { return; }

            // Only unchecking sets the flag, and checking the box again does not clear it.
            mruConfigChanged = true;
        }

        private void ResetWarnings()
        {
            // Without the Reset Warnings button having been pressed, no prompt setting is touched.
            if (!resetWarnings) { return; }

            Settings.Default.DisplayCompareMethodWarn = true;
            Settings.Default.DisplayFilterRemovePrompt = true;
            Settings.Default.DisplayFindAllResultsCount = true;
            Settings.Default.DisplayImageSearchModeWarn = true;
            Settings.Default.DisplayIntroFolderCompareDlg = true;
            Settings.Default.DisplayItemsRemovalResultsCount = true;
            Settings.Default.DisplayMarkUnmarkResultsCount = true;
            Settings.Default.DisplayMusicMetadataWarn = true;
            Settings.Default.DisplaySaveSessionWarning = true;
        }

        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            // The pattern matches any non-digit. Marking the event handled stops that text from
            // being entered, so "7" is accepted while "-" or "." are blocked. Negative and decimal
            // values therefore cannot be typed.
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }        
    }
}

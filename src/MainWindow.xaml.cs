/*
 * Runs the main window of a duplicate finder that also compares two folders. Window_Loaded loads
 * language, skin colours, filters and start-up folders, then ValidateLicense checks the licence on
 * a background thread. AfterLicenseValidation then enables the tabs and menus, restores sessions
 * and checks for updates. Scans and folder compares run on background threads that fill
 * ScanEngine's static lists, then return to the UI thread through Dispatcher.BeginInvoke, where
 * the refresh methods rebind, colour and count those lists. Mark tools, Find and the Fix menu act
 * on ScanEngine.duplicatesList in place; each fix run writes an activity history file, and the
 * lists are saved as XML sessions on exit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Serialization;
using DupInOut.Classes;
using DupInOut.Data.Credentials;
using DupInOut.Data.Settings;
using DupInOut.UI;
using Microsoft.VisualBasic.FileIO;
using static DupInOut.Classes.Enums;

namespace DupInOut
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Global Declarations

        /// <summary>
        /// The Skins folder beside the program; Skins_VM lists the skin files in it.
        /// </summary>
        public static string skinFilesDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Definitions.SkinFiles_FolderName);

        /// <summary>
        /// Helper objects made once per window. The background threads of this class use
        /// activationValidation, base64, updateChecker and errorLogging through these same
        /// instances.
        /// </summary>
        ActivationValidation activationValidation = new ActivationValidation();
        Base64 base64 = new Base64();
        ConfigFilesHandler configFilesHandler = new ConfigFilesHandler();
        ErrorLogging errorLogging = new ErrorLogging();
        Functions functions = new Functions();
        RegistryOperations registryOperations = new RegistryOperations();
        Search search = new Search();
        UIHelper uiHelper = new UIHelper();
        UpdateChecker updateChecker = new UpdateChecker();

        /// <summary>
        /// Filled from StartupEventArgs in the constructor; Window_Loaded adds only the arguments
        /// that are existing directories.
        /// </summary>
        private readonly string[] startupArgs;
        /// <summary>
        /// An ObservableCollection, so lbFolders, bound to it in Window_Loaded, follows every Add,
        /// Remove and Clear. It holds full paths with no two equal ignoring case, as
        /// AddFolderToScan ensures.
        /// </summary>
        private ObservableCollection<string> foldersToScan = new ObservableCollection<string>();
        /// <summary>
        /// Most-recently-used entries, loaded from and saved to Settings through UIHelper under the
        /// keys "Find_MRU" and "FolderCompare_MRU". The folder list feeds both compare-folder combo
        /// boxes.
        /// </summary>
        private List<string> Find_MRU = new List<string>();
        private List<string> FolderCompare_MRU = new List<string>();
        /// <summary>
        /// A new source for each scan; null until the first one, hence the null-conditional Cancel
        /// calls in btnCancelScan_Click and Window_Closing.
        /// </summary>
        private CancellationTokenSource scanCancellation;
        /// <summary>
        /// One order for all columns: it flips after every sort. So a click on a new column
        /// continues in the direction opposite to the last sort, whatever column that was.
        /// </summary>
        private ListSortOrder duplicatesListSortOrder = ListSortOrder.Ascending;
        /// <summary>
        /// The compare method that made the list now shown, not the combo's current choice. It
        /// changes only after a finished scan or a restored session, and is used in history file
        /// names, the excluded-files dialog and the saved session.
        /// </summary>
        private DupFinderCompareMethod dupFinderCompareMethod = DupFinderCompareMethod.FileHash;

        // The file-type filters the scan honours; the actions as AddNewFilter's combo lists them
        private List<FiltersList> fileTypeFilters;
        /// <summary>
        /// Flips after each filter sort, shared by all three filter columns, as with the duplicates
        /// list.
        /// </summary>
        private ListSortOrder filtersSortOrder = ListSortOrder.Ascending;
        /// <summary>
        /// These exact strings are what FiltersList.SelectedAction stores and GetFilterExtensions
        /// compares against; index 0 includes and index 1 excludes. Changing their text would leave
        /// filters already saved in Settings matching neither action.
        /// </summary>
        private static readonly string[] filterActions = { "Include", "Exclude" };

        // Sessions are saved on exit only once they were restored, so an early exit keeps them;
        // a program closed for want of a licence closes without asking
        private bool sessionsRestored, closeWithoutConfirm;

        // The compare-method notices already shown this run, and the file the preview may play
        private bool musicSearchNoticeShown, imageSearchNoticeShown;
        /// <summary>
        /// Null whenever the preview shows an image or nothing, so Play then does nothing.
        /// </summary>
        private string previewFullPath;

        // The two folders of the compare shown, and whether the introduction was offered this run
        private string compareFolder1, compareFolder2;
        private bool introFolderCompareShown;

        // Band colours of the duplicate groups, made from the skin
        private Brush brushDupListGroup1BackColor, brushDupListGroup1ForeColor, brushDupListGroup2BackColor, brushDupListGroup2ForeColor;

        // Activity colours of the fixed and the kept files
        private Brush brushDupListItemsToFixBackColor, brushDupListItemsToFixForeColor, brushDupListItemsToKeepBackColor, brushDupListItemsToKeepForeColor;

        #endregion Global Declarations

        #region Constructor

        /// <summary>
        /// Only stores the start-up arguments. Folders from them are added in Window_Loaded, after
        /// lbFolders is bound and the language is loaded.
        /// </summary>
        public MainWindow(object sender, StartupEventArgs e)
        {
            InitializeComponent();
            // Runs after InitializeComponent, so it acts on the window that the XAML built.
            uiHelper.OptimizeWindowSize(this);

            startupArgs = e.Args;
        }

        #endregion Constructor

        #region Start-up And Closing

        /// <summary>
        /// The order matters: the language and skin load first because SetFindFields reads
        /// Dictionary captions and the refreshes use the brushes. ValidateLicense comes last, since
        /// the tabs and menus are enabled only once its result is known.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Set back to false and saved in Window_Closing.
            Settings.Default.IsRunning = true;

            if (Settings.Default.AutoDeleteOldActivityHistory)
            {
                // The search pattern is "*" followed by the extension, so only files of that type
                // in the folder are candidates for deletion.
                Functions.DeleteOldFiles(Definitions.ActivityHistory_FolderName, "*" + Definitions.activityFileExt, Settings.Default.AutoDeleteOldActivityHistoryDays);
            }

            if (Settings.Default.AutoDeleteOldLogFiles)
            {
                Functions.DeleteOldFiles(Definitions.LogFilePath, "*" + Definitions.LogFileExt, Settings.Default.AutoDeleteOldLogFilesDays);
            }

            // Until this runs, the brush fields are null and Dictionary holds only the built-in
            // captions.
            LoadLanguageAndSkin();
            // Called again after the settings dialog closes, so the shell registration follows the
            // setting's current value.
            registryOperations.RegisterShellEntry(Settings.Default.RegisterShellEntry);
            // Read before any scan, since btnScan_Click builds its include and exclude sets from
            // this list.
            fileTypeFilters = ReadFileTypeFilters();

            lbFolders.ItemsSource = foldersToScan;
            // Only arguments that name existing directories are taken; files and other arguments
            // are skipped.
            foreach (string folder in startupArgs.Where(x => Directory.Exists(x)))
            {
                AddFolderToScan(folder);
            }

            SetFindFields();
            // The MRU list is filled from Settings first; then the combo box is loaded from that
            // list.
            uiHelper.LoadComboBoxMRUFromSettings(Find_MRU, "Find_MRU");
            uiHelper.LoadComboBoxMRU(Find_MRU, cbFind, "");

            uiHelper.LoadComboBoxMRUFromSettings(FolderCompare_MRU, "FolderCompare_MRU");
            uiHelper.LoadComboBoxMRU(FolderCompare_MRU, cbCompareFolder1, "");
            uiHelper.LoadComboBoxMRU(FolderCompare_MRU, cbCompareFolder2, "");

            // Shows the lists as they are at start-up. RestoreSessions refreshes them again after
            // the licence check, with any restored session.
            RefreshDuplicatesList();
            RefreshFolderCompareLists();
            // Starts a background thread and returns at once; Window_Loaded ends before the
            // licence result is known.
            ValidateLicense();
        }

        /// <summary>
        /// The fields Find searches, by the column captions of the language.
        /// </summary>
        private void SetFindFields()
        {
            // The captions themselves are what Find receives as the field name
            // (cbFindField.SelectedItem as string), so they must come from the same Dictionary
            // load as the column captions.
            cbFindField.ItemsSource = new[]
            {
                Dictionary.Default.FileName_Column, Dictionary.Default.FilePath_Column, Dictionary.Default.FullPath_Column,
                Dictionary.Default.FileType_Column, Dictionary.Default.GroupIndex_Column, Dictionary.Default.FileSize_Readable_Column,
                Dictionary.Default.FileSize_Bytes_Column, Dictionary.Default.FileHash_Column, Dictionary.Default.Title_Column,
                Dictionary.Default.Album_Column, Dictionary.Default.Artist_Column, Dictionary.Default.Bitrate_Column,
                Dictionary.Default.Genre_Column, Dictionary.Default.Track_Column, Dictionary.Default.Year_Column,
                Dictionary.Default.Duration_Column, Dictionary.Default.Resolution_Column, Dictionary.Default.BitDepth_Column
            };
            // Reset to the first field on each call, so a language change also resets the chosen
            // field.
            cbFindField.SelectedIndex = 0;
        }

        /// <summary>
        /// Reads the licence off the UI thread while ApplicationLoading tells LicensePrompt and About
        /// to wait. On a first start, with no trial begun, the trial starts from the shipped trial
        /// data.
        /// </summary>
        private void ValidateLicense()
        {
            // Set before the thread starts and cleared on it once validation is done, so the
            // dialogs that wait on it never see a window between the two.
            Settings.Default.ApplicationLoading = true;

            new Thread(() =>
            {
                // A background thread does not keep the process alive if the window closes while
                // validation is still running.
                Thread.CurrentThread.IsBackground = true;

                // ActivationValidation.isActivated, a static flag, is read right after this call
                // to choose the next step.
                activationValidation.LoadTimeValidation();

                // The trial path runs only while the TRACT setting is empty; once that setting
                // holds any value, a program that is not activated goes straight to LicensePrompt.
                if (!ActivationValidation.isActivated && string.IsNullOrEmpty(Settings.Default.TRACT))
                {
                    // The shipped trial data is Base64-decoded before it is passed to the online
                    // validation along with the trial key.
                    activationValidation.OnlineLicenseValidation(Definitions.TrialLicKey, base64.Decode(Definitions.TrialLicData));

                    if (ActivationValidation.isActivated) { activationValidation.RegisterTrial(); }
                }

                // Cleared before AfterLicenseValidation is queued, so LicensePrompt, which it may
                // open, no longer waits.
                Settings.Default.ApplicationLoading = false;

                // Controls may only be touched on the UI thread; BeginInvoke queues the call there
                // without blocking this thread.
                Dispatcher.BeginInvoke(new Action(AfterLicenseValidation));
            }).Start();
        }

        /// <summary>
        /// A program that is not activated shows LicensePrompt, and closes unless it gets activated
        /// there.
        /// </summary>
        private void AfterLicenseValidation()
        {
            if (!ActivationValidation.isActivated)
            {
                LicensePrompt licensePrompt = new LicensePrompt { Owner = this };

                // Closes both when the dialog is cancelled and when it returns OK but the program
                // is still not activated.
                if (licensePrompt.ShowDialog() != true || !ActivationValidation.isActivated)
                {
                    // Makes Window_Closing skip its prompts. sessionsRestored is still false here,
                    // so the saved sessions are not overwritten by the empty lists.
                    closeWithoutConfirm = true;
                    Close();
                    return;
                }
            }

            // The main tabs and these menus become usable only here, after the program is
            // activated.
            tcMain.IsEnabled = true;
            miMark.IsEnabled = true;
            miFix.IsEnabled = true;
            miTools.IsEnabled = true;

            // Also sets sessionsRestored, which allows SaveSessions to run on exit.
            RestoreSessions();

            // The update check runs off the UI thread. Only a found update comes back, to open
            // Updater on the UI thread.
            new Thread(() =>
            {
                Thread.CurrentThread.IsBackground = true;

                if (updateChecker.CheckForUpdates())
                {
                    Dispatcher.BeginInvoke(new Action(() => new Updater { Owner = this }.ShowDialog()));
                }
            }).Start();
        }

        /// <summary>
        /// Asks first while CloseConfirm is on, warns once that the lists are lost while sessions
        /// are not saved, and saves the sessions and the settings.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Skipped for a close caused by a missing licence, so that close cannot be cancelled.
            if (!closeWithoutConfirm)
            {
                // A dialog closed without OK sets e.Cancel, which keeps the window open.
                if (Settings.Default.CloseConfirm && new MsgBox_OKCancel(Dictionary.Default.Warning_MsgCaption, Dictionary.Default.CloseConfirm_Msg) { Owner = this }.ShowDialog() != true)
                {
                    e.Cancel = true;
                    return;
                }

                // The five lists whose loss the warning is about; the excluded-duplicates list is
                // not counted.
                bool listsOpen = ScanEngine.duplicatesList.Any() || ScanEngine.identicalFiles_FolderCompare.Any() || ScanEngine.differentFiles_FolderCompare.Any() || ScanEngine.folder1AdditionalFiles_FolderCompare.Any() || ScanEngine.folder2AdditionalFiles_FolderCompare.Any();

                // The warning shows only when sessions are not saved automatically, the warning is
                // still on, and at least one list holds files.
                if (!Settings.Default.AutoSaveSessions && Settings.Default.DisplaySaveSessionWarning && listsOpen)
                {
                    MsgBox_OKCancel saveSessionWarning = new MsgBox_OKCancel(Dictionary.Default.Warning_MsgCaption, Dictionary.Default.SaveSessionWarning_Msg, 0, "%dictionary_default%", "%dictionary_default%", Dictionary.Default.NeverRemind_Checkbox, false) { Owner = this };
                    bool closeAnyway = saveSessionWarning.ShowDialog() == true;

                    // The never-remind box is honoured even when the user then cancels the close.
                    if (saveSessionWarning.ConditionalCheckboxStatus) { Settings.Default.DisplaySaveSessionWarning = false; }

                    if (!closeAnyway)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }

            // Asks a running scan to stop. Its thread is a background thread, so it does not keep
            // the process open either way.
            scanCancellation?.Cancel();

            // Without sessionsRestored, a close before the licence check finished would overwrite
            // the saved sessions with lists that were never restored.
            if (Settings.Default.AutoSaveSessions && sessionsRestored) { SaveSessions(); }

            Settings.Default.IsRunning = false;
            // Persists IsRunning together with every setting changed during this run, such as the
            // never-remind flags.
            Settings.Default.Save();
        }

        private void miExit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Reads the chosen language file into Dictionary and the chosen skin file into Skin, the
        /// defaults of Definitions while none is chosen, then makes the list colours.
        /// </summary>
        private void LoadLanguageAndSkin()
        {
            // An empty Lang or Skin setting falls back to the default file names of Definitions.
            // The path is then the folder plus the name plus the file extension.
            string language = string.IsNullOrEmpty(Settings.Default.Lang) ? Definitions.defaultLangFile : Settings.Default.Lang;
            string skin = string.IsNullOrEmpty(Settings.Default.Skin) ? Definitions.defaultSkinFile : Settings.Default.Skin;

            // Back to the built-in values first, so a file that lacks a name leaves no value of the previous file
            Dictionary.Default.Reload();
            Data.Settings.Skin.Default.Reload();

            // Language files are looked for beside the program; skin files are looked for in
            // skinFilesDir.
            configFilesHandler.LoadConfigFileIntoSettings(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Definitions.LangFiles_FolderName, language + Definitions.langFileExt), Dictionary.Default);
            configFilesHandler.LoadConfigFileIntoSettings(Path.Combine(skinFilesDir, skin + Definitions.skinFileExt), Data.Settings.Skin.Default);

            // Runs after the skin file is loaded, so the brushes take the new skin's colours. The
            // lists only show them after a refresh.
            LoadSkinColors();
        }

        /// <summary>
        /// Makes the list colours of the skin: the two group bands here and the find colours that
        /// Search reads from Settings.
        /// </summary>
        public void LoadSkinColors()
        {
            // Every brush is replaced by a new frozen one rather than changed, because a frozen
            // brush cannot be modified.
            Data.Settings.Skin skin = Data.Settings.Skin.Default;

            // The band brushes used by RefreshDuplicatesList and RefreshFolderCompareLists.
            brushDupListGroup1BackColor = GetSkinBrush(skin.DupListGroup1BackColor);
            brushDupListGroup1ForeColor = GetSkinBrush(skin.DupListGroup1ForeColor);
            brushDupListGroup2BackColor = GetSkinBrush(skin.DupListGroup2BackColor);
            brushDupListGroup2ForeColor = GetSkinBrush(skin.DupListGroup2ForeColor);
            // These four are only handed to the Activity window in miActivity_Click.
            brushDupListItemsToFixBackColor = GetSkinBrush(skin.DupListItemsToFixBackColor);
            brushDupListItemsToFixForeColor = GetSkinBrush(skin.DupListItemsToFixForeColor);
            brushDupListItemsToKeepBackColor = GetSkinBrush(skin.DupListItemsToKeepBackColor);
            brushDupListItemsToKeepForeColor = GetSkinBrush(skin.DupListItemsToKeepForeColor);

            // Static fields, so every reader of Settings sees the brushes of the skin loaded last.
            Settings.brushDupListCellFindResetBackColor = GetSkinBrush(skin.DupListCellFindResetBackColor);
            Settings.brushDupListCellFindResetForeColor = GetSkinBrush(skin.DupListCellFindResetForeColor);
            Settings.brushDupListCellMatchFoundBackColor = GetSkinBrush(skin.DupListCellMatchFoundBackColor);
            Settings.brushDupListCellMatchFoundForeColor = GetSkinBrush(skin.DupListCellMatchFoundForeColor);
            Settings.brushDupListCellMatchFound2BackColor = GetSkinBrush(skin.DupListCellMatchFound2BackColor);
            Settings.brushDupListCellMatchFound2ForeColor = GetSkinBrush(skin.DupListCellMatchFound2ForeColor);
        }

        /// <summary>
        /// A frozen brush, so the background threads that colour the rows may hand it on.
        /// </summary>
        private Brush GetSkinBrush(string color)
        {
            Brush brush = uiHelper.GetColor(color);
            // Freeze turns the brush read-only, which is what allows another thread to use it.
            brush.Freeze();
            return brush;
        }

        #endregion Start-up And Closing

        #region Folders To Scan

        private void btnAddFolder_Click(object sender, RoutedEventArgs e)
        {
            // Trimmed, so a pasted path with spaces around it still passes Directory.Exists. An
            // empty box fails the check and shows the invalid-folder error.
            string folder = tbFolderPath.Text.Trim();

            if (!Directory.Exists(folder))
            {
                uiHelper.ShowErrorMessage(this, Dictionary.Default.InvalidDir_Error);
                return;
            }

            AddFolderToScan(folder);
            // Cleared only after a valid folder was added, so a mistyped path stays in the box to
            // be corrected.
            tbFolderPath.Clear();
        }

        private void btnBrowseFolders_Click(object sender, RoutedEventArgs e)
        {
            string[] folders = uiHelper.InitiateFolderBrowserDialog(Dictionary.Default.FolderBrowser_DlgCaption, Definitions.DocumentsFolderPath);

            // Null means the dialog was cancelled. Otherwise any number of chosen folders are
            // added, each through the same duplicate check.
            if (folders == null) { return; }

            foreach (string folder in folders)
            {
                AddFolderToScan(folder);
            }
        }

        private void btnRemoveFolder_Click(object sender, RoutedEventArgs e)
        {
            // Copied with ToList first, because removing items from foldersToScan changes
            // SelectedItems while it is being enumerated.
            foreach (string folder in lbFolders.SelectedItems.Cast<string>().ToList())
            {
                foldersToScan.Remove(folder);
            }
        }

        private void btnClearFolders_Click(object sender, RoutedEventArgs e)
        {
            foldersToScan.Clear();
        }

        private void AddFolderToScan(string folder)
        {
            // GetFullPath resolves relative start-up arguments against the current directory and
            // removes ".." steps: "C:\Data\..\Music" becomes "C:\Music". After that, "C:\Music"
            // and "c:\music" count as the same folder.
            string fullPath = Path.GetFullPath(folder);

            if (!foldersToScan.Contains(fullPath, StringComparer.OrdinalIgnoreCase)) { foldersToScan.Add(fullPath); }
        }

        #endregion Folders To Scan

        #region Scan

        private void btnScan_Click(object sender, RoutedEventArgs e)
        {
            // With no folders, the invalid-folder message is shown and no scan starts.
            if (!foldersToScan.Any())
            {
                uiHelper.ShowErrorMessage(this, Dictionary.Default.InvalidDir_Error);
                return;
            }

            // Folders and combo choices are copied on the UI thread, since the scan thread must
            // not read the controls.
            List<string> folders = foldersToScan.ToList();
            // The combo index is cast straight to the enum, so the items of cbCompareMethod and
            // cbImageSimilarity must stay in the order of their enums.
            DupFinderCompareMethod compareMethod = (DupFinderCompareMethod)cbCompareMethod.SelectedIndex;
            ImageSimilarityThreshold imageSimilarityThreshold = (ImageSimilarityThreshold)cbImageSimilarity.SelectedIndex;
            // Built from the filters as they are now. The HashSet drops an extension that several
            // filters of the same action name twice.
            HashSet<string> includedExtensions = new HashSet<string>(GetFilterExtensions(fileTypeFilters, filterActions[0]));
            HashSet<string> excludedExtensions = new HashSet<string>(GetFilterExtensions(fileTypeFilters, filterActions[1]));
            // Captured by both lambdas below. It turns true only when FindDuplicates returns
            // normally, so a cancelled or failed scan leaves it false.
            bool scanFinished = false;
            scanCancellation = new CancellationTokenSource();
            CancellationToken cancellationToken = scanCancellation.Token;
            // MinValue makes the first progress report show at once.
            DateTime lastProgress = DateTime.MinValue;

            // The find state refers to the old list, which the scan replaces.
            search.ResetSearch();
            // Unbound so the list view does not read ScanEngine.duplicatesList while the scan
            // thread rewrites it.
            lvDuplicates.ItemsSource = null;
            SetScanning(true);

            new Thread(() =>
            {
                Thread.CurrentThread.IsBackground = true;

                try
                {
                    ScanEngine.FindDuplicates(folders, includedExtensions, excludedExtensions, compareMethod, imageSimilarityThreshold, cancellationToken, progress =>
                    {
                        // A few updates a second are enough for the eye
                        if ((DateTime.Now - lastProgress).TotalMilliseconds < 100) { return; }
                        // With reports at 0, 40 and 120 ms, the one at 40 ms is dropped (40 < 100)
                        // and the one at 120 ms is shown.
                        lastProgress = DateTime.Now;
                        // Each queued update shows the progress text of its own call.
                        Dispatcher.BeginInvoke(new Action(() => tbScanProgress.Text = progress));
                    });
                    scanFinished = true;
                }
                catch (OperationCanceledException) { }
                catch (Exception ex)
                {
                    // Any other failure is logged and reported on the UI thread; the code below
                    // still runs and restores the controls.
                    errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
                    Dispatcher.BeginInvoke(new Action(() => uiHelper.ShowErrorMessage(this, Dictionary.Default.Task_Failed_Msg)));
                }

                // Always queued, whether the scan finished, was cancelled or failed, so the
                // controls are always enabled again.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    SetScanning(false);

                    if (scanFinished)
                    {
                        // Only a finished scan changes the compare method and the columns;
                        // otherwise the method of the list shown before is kept.
                        dupFinderCompareMethod = compareMethod;
                        ChangeDupFinderCompareMode_AfterScan(compareMethod);
                    }

                    // Runs in every case and shows whatever ScanEngine.duplicatesList holds now.
                    RefreshDuplicatesList();

                    if (scanFinished)
                    {
                        // Reads tbTotals after RefreshDuplicatesList has just updated it, so the
                        // notification shows the new totals.
                        uiHelper.ShowBalloonNotification(Dictionary.Default.ScanFinished_MsgCaption, tbTotals.Text);
                        uiHelper.FlashTaskbarIcon(this);
                    }
                }));
            }).Start();
        }

        private void btnCancelScan_Click(object sender, RoutedEventArgs e)
        {
            // Only signals the token; the scan thread ends once FindDuplicates observes it.
            scanCancellation?.Cancel();
        }

        private void SetScanning(bool scanning)
        {
            // One switch for the scan start and end: the scan controls flip one way and everything
            // that reads the list flips the other.
            gbFolders.IsEnabled = !scanning;
            btnScan.IsEnabled = !scanning;
            btnCancelScan.IsEnabled = scanning;
            // The menus, marks, Find and the column headers act on the list that the scan replaces
            miMark.IsEnabled = miFix.IsEnabled = miTools.IsEnabled = !scanning;
            spFind.IsEnabled = dpMarks.IsEnabled = lvDuplicates.IsEnabled = !scanning;
            // Cleared both when a scan starts and when it ends.
            tbScanProgress.Text = string.Empty;
        }

        /// <summary>
        /// The music and image searches find files that differ: the first choice of either in a run
        /// tells so, until its never-remind box is ticked.
        /// </summary>
        private void cbCompareMethod_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The event can fire while InitializeComponent is still building the window, before
            // cbImageSimilarity exists.
            if (cbImageSimilarity == null) { return; }

            DupFinderCompareMethod compareMethod = (DupFinderCompareMethod)cbCompareMethod.SelectedIndex;
            // The similarity choice is only shown for the image search.
            cbImageSimilarity.Visibility = compareMethod == DupFinderCompareMethod.ImageSearch ? Visibility.Visible : Visibility.Collapsed;

            // Shown at most once per run for each method: the flag is set before the dialog, so
            // choosing the method again does not repeat the notice.
            if (compareMethod == DupFinderCompareMethod.MusicSearch && Settings.Default.DisplayMusicMetadataWarn && !musicSearchNoticeShown)
            {
                musicSearchNoticeShown = true;
                // The setting becomes the inverse of the never-remind box, so a ticked box turns
                // the notice off for later runs.
                Settings.Default.DisplayMusicMetadataWarn = !ShowNeverRemindNotice(Dictionary.Default.Warning_MsgCaption, Dictionary.Default.MusicSearchModeWarn_Msg);
            }
            else if (compareMethod == DupFinderCompareMethod.ImageSearch && Settings.Default.DisplayImageSearchModeWarn && !imageSearchNoticeShown)
            {
                imageSearchNoticeShown = true;
                Settings.Default.DisplayImageSearchModeWarn = !ShowNeverRemindNotice(Dictionary.Default.Warning_MsgCaption, Dictionary.Default.ImageSearchModeWarn_Msg);
            }
        }

        /// <summary>
        /// Shows a notice with a never-remind box; true when the box was ticked.
        /// </summary>
        private bool ShowNeverRemindNotice(string caption, string message)
        {
            MsgBox_OKOnly msgBox = new MsgBox_OKOnly(caption, message, 0, "%dictionary_default%", false, Dictionary.Default.NeverRemind_Checkbox, false) { Owner = this };
            msgBox.ShowDialog();

            // Read after the dialog has closed, however it was closed.
            return msgBox.ConditionalCheckboxStatus;
        }

        /// <summary>
        /// Shows the columns of the compare method that made the list, at the widths of Settings.
        /// </summary>
        private void ChangeDupFinderCompareMode_AfterScan(DupFinderCompareMethod compareMethod)
        {
            // A width of 0 hides a GridView column; the saved widths of Settings bring the columns
            // back.
            bool musicSearch = compareMethod == DupFinderCompareMethod.MusicSearch;
            bool imageSearch = compareMethod == DupFinderCompareMethod.ImageSearch;

            // The eight music-tag columns show only after a music search.
            gridViewTitle.Width = musicSearch ? Settings.Default.MainUI_DuplicatesList_TitleColumnWidth : 0;
            gridViewAlbum.Width = musicSearch ? Settings.Default.MainUI_DuplicatesList_AlbumColumnWidth : 0;
            gridViewArtist.Width = musicSearch ? Settings.Default.MainUI_DuplicatesList_ArtistColumnWidth : 0;
            gridViewBitrate.Width = musicSearch ? Settings.Default.MainUI_DuplicatesList_BitrateColumnWidth : 0;
            gridViewGenre.Width = musicSearch ? Settings.Default.MainUI_DuplicatesList_GenreColumnWidth : 0;
            gridViewTrack.Width = musicSearch ? Settings.Default.MainUI_DuplicatesList_TrackColumnWidth : 0;
            gridViewYear.Width = musicSearch ? Settings.Default.MainUI_DuplicatesList_YearColumnWidth : 0;
            gridViewDuration.Width = musicSearch ? Settings.Default.MainUI_DuplicatesList_DurationColumnWidth : 0;
            // The three image columns show only after an image search.
            gridViewImgResolution.Width = imageSearch ? Settings.Default.MainUI_DuplicatesList_ResolutionColumnWidth : 0;
            gridViewImgBitDepth.Width = imageSearch ? Settings.Default.MainUI_DuplicatesList_BitDepthColumnWidth : 0;
            gridViewImgPreview.Width = imageSearch ? Settings.Default.MainUI_DuplicatesList_ImagePreviewColumnWidth : 0;

            sldDupImgPreviewThumbSize.Visibility = imageSearch ? Visibility.Visible : Visibility.Collapsed;
            tbPreview2.Visibility = sldDupImgPreviewThumbSize.Visibility;
            // Setting Value raises ValueChanged, which writes the same width back to Settings and
            // to the preview column.
            if (imageSearch) { sldDupImgPreviewThumbSize.Value = Settings.Default.MainUI_DuplicatesList_ImagePreviewColumnWidth; }
        }

        private void sldDupImgPreviewThumbSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Minimum moves the value while the XAML loads, before any setting is read
            if (!IsLoaded) { return; }

            // The slider value is truncated to an int: 120.7 becomes 120 for both the setting and
            // the column width.
            Settings.Default.MainUI_DuplicatesList_ImagePreviewColumnWidth = (int)sldDupImgPreviewThumbSize.Value;
            gridViewImgPreview.Width = (int)sldDupImgPreviewThumbSize.Value;
        }

        #endregion Scan

        #region Preview

        private void lvDuplicates_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // No selection, or a row of another type, gives null, which only clears the preview.
            ShowPreview(lvDuplicates.SelectedItem as FilesList_Complete);
        }

        /// <summary>
        /// Shows an image, or offers to play an audio or video file; nothing for a file above
        /// PreviewFileSizeLimit when that is not 0.
        /// </summary>
        private void ShowPreview(FilesList_Complete file)
        {
            // The old file is paused before previewFullPath is cleared, since the pause needs its
            // path.
            uiHelper.PauseAudio(previewFullPath);
            previewFullPath = null;
            imgPreview.Source = null;
            spMediaPreview.Visibility = Visibility.Collapsed;

            // A file deleted since the scan shows nothing.
            if (file == null || !File.Exists(file.FullPath)) { return; }
            // A limit of 0 means no limit. With a limit of 5,000,000, a file of 6,000,000 bytes
            // shows nothing.
            if (Settings.Default.PreviewFileSizeLimit != 0 && file.SizeInBytes > Settings.Default.PreviewFileSizeLimit) { return; }

            // Lower-cased, so ".JPG" matches the lower-case extension lists.
            string extension = file.Extension.ToLowerInvariant();

            if (Definitions.imageFileExtensions.Contains(extension))
            {
                // 421 is the "Optimize image previews" option; other values are the list's thumbnail width
                imgPreview.Source = uiHelper.GetImage(file.FullPath, Settings.Default.DecodePixelWidth_ImgPreviewOptimize == 421 ? 421 : 0);
            }
            else if (Definitions.audioFileExtensions.Contains(extension) || Definitions.videoFileExtensions.Contains(extension))
            {
                // The audio list is checked first, so an extension found in both lists counts as
                // audio.
                PreviewFileType previewFileType = Definitions.audioFileExtensions.Contains(extension) ? PreviewFileType.Audio : PreviewFileType.Video;

                previewFullPath = file.FullPath;
                // The enum name gives the label, for example "Audio: song.mp3".
                tbPreviewFileType.Text = previewFileType + ": " + file.FileName;
                spMediaPreview.Visibility = Visibility.Visible;
            }
        }

        private void btnPlayPreview_Click(object sender, RoutedEventArgs e)
        {
            // Set only for audio and video files, so Play does nothing while an image or nothing
            // is shown.
            if (previewFullPath != null) { uiHelper.PlayAudio(previewFullPath); }
        }

        private void btnPausePreview_Click(object sender, RoutedEventArgs e)
        {
            uiHelper.PauseAudio(previewFullPath);
        }

        #endregion Preview

        #region Results List

        /// <summary>
        /// Shows the duplicates list again, bands its groups and updates the totals.
        /// </summary>
        public void RefreshDuplicatesList()
        {
            // A List raises no change events, so ItemsSource is set to null first; assigning the
            // same list again would not make the view read it anew.
            lvDuplicates.ItemsSource = null;
            lvDuplicates.ItemsSource = ScanEngine.duplicatesList;

            // Needs the band brushes of LoadSkinColors; they are null before LoadLanguageAndSkin
            // has run.
            uiHelper.ApplyAlternateColors(ScanEngine.duplicatesList, brushDupListGroup1BackColor, brushDupListGroup1ForeColor, brushDupListGroup2BackColor, brushDupListGroup2ForeColor);

            // A group is all files sharing one Hash, whatever the compare method.
            var groups = ScanEngine.duplicatesList.GroupBy(x => x.Hash).ToList();
            // The space that removing duplicates frees: each group's total minus its largest file.
            // Sizes 10, 10 and 12 give 32 − 12 = 20.
            long duplicatesSize = groups.Sum(g => g.Sum(x => x.SizeInBytes) - g.Max(x => x.SizeInBytes));

            // The language string holds #x1 to #x3; a string without a placeholder simply shows no
            // number there.
            tbTotals.Text = Dictionary.Default.DuplicatesTotals_Label
                .Replace("#x1", groups.Count.ToString("n0"))
                .Replace("#x2", ScanEngine.duplicatesList.Count.ToString("n0"))
                .Replace("#x3", Functions.FormatFileSize(duplicatesSize));
        }

        private void lvDuplicates_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            FilesList_Complete selectedItem = lvDuplicates.SelectedItem as FilesList_Complete;

            // A row's check box toggles itself on Space
            if (selectedItem == null || e.Key != Key.Space || e.OriginalSource is CheckBox) { return; }

            // Handled stops other handlers from acting on the same Space press.
            selectedItem.IsChecked = !selectedItem.IsChecked;
            e.Handled = true;
        }

        private void btnMarkAll_Click(object sender, RoutedEventArgs e)
        {
            // Each row raises PropertyChanged for IsChecked, so the check boxes update without a
            // list refresh.
            ScanEngine.duplicatesList.ForEach(x => x.IsChecked = true);
        }

        private void btnUnmarkAll_Click(object sender, RoutedEventArgs e)
        {
            ScanEngine.duplicatesList.ForEach(x => x.IsChecked = false);
        }

        private void btnInvertMarks_Click(object sender, RoutedEventArgs e)
        {
            ScanEngine.duplicatesList.ForEach(x => x.IsChecked = !x.IsChecked);
        }

        /// <summary>
        /// Sorts by the column, turning the order at each click; the files of a group stay
        /// together, the groups in the order of their first file.
        /// </summary>
        private void SortDuplicatesList<TKey>(Func<FilesList_Complete, TKey> function)
        {
            try
            {
                // Both LINQ sorts are stable, so rows with equal keys keep their previous order.
                IEnumerable<FilesList_Complete> sortedList = duplicatesListSortOrder == ListSortOrder.Ascending
                    ? ScanEngine.duplicatesList.OrderBy(function)
                    : ScanEngine.duplicatesList.OrderByDescending(function);

                // Flipped before the list is rebuilt, so the next click on any column sorts the
                // other way.
                duplicatesListSortOrder = duplicatesListSortOrder == ListSortOrder.Ascending ? ListSortOrder.Descending : ListSortOrder.Ascending;

                // GroupBy keeps groups in the order of their first row and rows in source order.
                // Rows sorted as a(h1), b(h2), c(h1) become a, c, b.
                ScanEngine.duplicatesList = sortedList.GroupBy(x => x.Hash).SelectMany(g => g).ToList();
                RefreshDuplicatesList();
            }
            catch (Exception ex)
            {
                // A failure is only logged. The list is assigned last, so it stays as it was,
                // while the sort order has already flipped.
                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        /// <summary>
        /// Each header sorts by a raw value. Both size columns use SizeInBytes, Resolution uses
        /// PixelsCount and Duration uses Duration_MS, so numbers sort by value rather than as text.
        /// </summary>
        private void gridViewFileName_Click(object sender, RoutedEventArgs e) { SortDuplicatesList(x => x.FileName); }
        private void gridViewFilePath_Click(object sender, RoutedEventArgs e) { SortDuplicatesList(x => x.FilePath); }
        private void gridViewFileSize_Click(object sender, RoutedEventArgs e) { SortDuplicatesList(x => x.SizeInBytes); }
        private void gridViewFileSizeInBytes_Click(object sender, RoutedEventArgs e) { SortDuplicatesList(x => x.SizeInBytes); }
        private void gridViewGroupIndex_Click(object sender, RoutedEventArgs e) { SortDuplicatesList(x => x.GroupIndex); }
        private void gridViewFileType_Click(object sender, RoutedEventArgs e) { SortDuplicatesList(x => x.Extension); }
        private void gridViewTitle_Click(object sender, RoutedEventArgs e) { SortDuplicatesList(x => x.Title); }
        private void gridViewAlbum_Click(object sender, RoutedEventArgs e) { SortDuplicatesList(x => x.Album); }
        private void gridViewArtist_Click(object sender, RoutedEventArgs e) { SortDuplicatesList(x => x.Artist); }
        private void gridViewBitrate_Click(object sender, RoutedEventArgs e) { SortDuplicatesList(x => x.BitRate); }
        private void gridViewGenre_Click(object sender, RoutedEventArgs e) { SortDuplicatesList(x => x.Genre); }
        private void gridViewTrack_Click(object sender, RoutedEventArgs e) { SortDuplicatesList(x => x.Track); }
        private void gridViewYear_Click(object sender, RoutedEventArgs e) { SortDuplicatesList(x => x.Year); }
        private void gridViewDuration_Click(object sender, RoutedEventArgs e) { SortDuplicatesList(x => x.Duration_MS); }
        private void gridViewImgResolution_Click(object sender, RoutedEventArgs e) { SortDuplicatesList(x => x.PixelsCount); }
        private void gridViewImgBitDepth_Click(object sender, RoutedEventArgs e) { SortDuplicatesList(x => x.BitDepth); }
        private void gridViewFileLastWriteTime_Click(object sender, RoutedEventArgs e) { SortDuplicatesList(x => x.LastWriteTime); }
        private void gridViewFileCreationTime_Click(object sender, RoutedEventArgs e) { SortDuplicatesList(x => x.CreationTime); }
        private void gridViewFileHash_Click(object sender, RoutedEventArgs e) { SortDuplicatesList(x => x.Hash); }

        #endregion Results List

        #region Fix Duplicates

        private void miDeleteFiles_Click(object sender, RoutedEventArgs e)
        {
            // Returns null, so the history line for a deleted file carries no details field.
            FixCheckedFiles("DEL", Dictionary.Default.DelActionTaken_Label, Dictionary.Default.DeleteFilesConfirm_Msg, file =>
            {
                // Removes the file permanently, without the Recycle Bin.
                File.Delete(file.FullPath);
                return null;
            });
        }

        private void miRecycleFiles_Click(object sender, RoutedEventArgs e)
        {
            FixCheckedFiles("BIN", Dictionary.Default.MoveToRecycleBin_ContextMenu, Dictionary.Default.RecycleFilesConfirm_Msg, file =>
            {
                // Sends the file to the Recycle Bin; only error dialogs are shown to the user.
                FileSystem.DeleteFile(file.FullPath, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                return null;
            });
        }

        private void miMoveFiles_Click(object sender, RoutedEventArgs e)
        {
            MoveToFolder moveToFolder = new MoveToFolder { Owner = this };

            if (moveToFolder.ShowDialog() != true) { return; }

            string targetDirectory = moveToFolder.TargetDirectory;

            FixCheckedFiles("MOV", Dictionary.Default.MovActionTaken_Label, Dictionary.Default.MoveFilesConfirm_Msg.Replace("#x2", targetDirectory), file =>
            {
                // A name already taken goes into a numbered folder, which the history keeps for Undo
                string moveDirectory = targetDirectory;
                // A taken name moves on to numbered subfolders. If D:\T\a.txt exists, D:\T\2 is
                // tried, then D:\T\3, until a folder without that name is found.
                for (int folderNumber = 2; File.Exists(Path.Combine(moveDirectory, file.FileName)); folderNumber++)
                {
                    moveDirectory = Path.Combine(targetDirectory, folderNumber.ToString());
                }

                // Does nothing when the folder already exists.
                Directory.CreateDirectory(moveDirectory);
                File.Move(file.FullPath, Path.Combine(moveDirectory, file.FileName));
                // The folder actually used becomes the details of the history line.
                return moveDirectory;
            });
        }

        private void miRenameFiles_Click(object sender, RoutedEventArgs e)
        {
            RenameFiles renameFiles = new RenameFiles { Owner = this };

            if (renameFiles.ShowDialog() != true) { return; }

            bool prefix = renameFiles.Pattern == RenamePattern.Prefix;
            string renameText = renameFiles.RenameText;

            FixCheckedFiles(prefix ? "RENPRE" : "RENPOS", prefix ? Dictionary.Default.RenPreActionTaken_Label : Dictionary.Default.RenPosActionTaken_Label, Dictionary.Default.RenameFilesConfirm_Msg, file =>
            {
                // A prefix goes before the whole name; a suffix goes before the extension. "old_"
                // and "a.txt" give "old_a.txt" as a prefix and "aold_.txt" as a suffix.
                string newName = prefix ? renameText + file.FileName : file.FileNameWithoutExt + renameText + file.Extension;
                string newFullPath = Path.Combine(file.FilePath, newName);

                File.Move(file.FullPath, newFullPath);

                // Renamed rows stay in the list, so the row is updated to match the disk. Only
                // FileName raises PropertyChanged; FullPath and FileNameWithoutExt do not.
                file.FullPath = newFullPath;
                file.FileName = newName;
                file.FileNameWithoutExt = Path.GetFileNameWithoutExtension(newName);
                // The new name becomes the details of the history line.
                return newName;
            });
        }

        private void miShortcutFiles_Click(object sender, RoutedEventArgs e)
        {
            Shortcuts shortcuts = new Shortcuts { Owner = this };

            if (shortcuts.ShowDialog() != true) { return; }

            FixCheckedFiles("LNK", Dictionary.Default.ShortcutActionTaken_Label, Dictionary.Default.ShortcutFilesConfirm_Msg, file =>
            {
                // Throws when the whole group is checked; FixCheckedFiles then records an error
                // for this file.
                string targetPath = GetUncheckedFileOfGroup(file).FullPath;
                string shortcutPath = Path.Combine(file.FilePath, Functions.GetLinkFileName(shortcuts.ShortcutName, file.FileName, ".lnk"));

                // An existing shortcut of that name makes the file fail rather than be
                // overwritten; the original file stays untouched.
                if (File.Exists(shortcutPath)) { throw new IOException(shortcutPath); }

                // The shortcut is made before the delete, so a failed shortcut leaves the original
                // in place.
                Functions.CreateShortcut(shortcutPath, targetPath);
                File.Delete(file.FullPath);
                return targetPath;
            });
        }

        private void miHardLinkFiles_Click(object sender, RoutedEventArgs e)
        {
            Shortcuts_HardLinks hardLinks = new Shortcuts_HardLinks { Owner = this };

            if (hardLinks.ShowDialog() != true) { return; }

            FixCheckedFiles("HLNK", Dictionary.Default.ShortcutsHardLinkActionTaken_Label, Dictionary.Default.HardLinkFilesConfirm_Msg, file =>
            {
                string targetPath = GetUncheckedFileOfGroup(file).FullPath;
                string linkPath = Path.Combine(file.FilePath, Functions.GetLinkFileName(hardLinks.ShortcutName, file.FileName, file.Extension));

                // The file steps aside first, as the link may take its very name; it comes back when the link fails
                string setAsidePath = file.FullPath + ".dupinout";
                // If the set-aside name is already taken, File.Move throws and the file fails
                // untouched.
                File.Move(file.FullPath, setAsidePath);

                try
                {
                    // A hard link across volumes is refused by the file system and takes the catch
                    // path, which puts the file back.
                    Functions.CreateHardLink(linkPath, targetPath);
                }
                catch
                {
                    File.Move(setAsidePath, file.FullPath);
                    // Rethrown so FixCheckedFiles records the error after the file has been put
                    // back.
                    throw;
                }

                // The set-aside copy is deleted only once the link exists.
                File.Delete(setAsidePath);
                return targetPath;
            });
        }

        /// <summary>
        /// The file of the same group that stays, to which a shortcut or hard link points.
        /// </summary>
        private FilesList_Complete GetUncheckedFileOfGroup(FilesList_Complete file)
        {
            // Looks for the first unchecked row with the same Hash, in list order. Rows already
            // handled in this run are still in the list but checked, so they are never picked as
            // the target.
            FilesList_Complete uncheckedFile = ScanEngine.duplicatesList.FirstOrDefault(x => x.Hash == file.Hash && !x.IsChecked);

            if (uncheckedFile == null) { throw new IOException(Dictionary.Default.NoFileToLinkTo_Error); }

            return uncheckedFile;
        }

        /// <summary>
        /// After a confirmation, fixes each checked file with fixFile, which returns the details
        /// the history keeps (null where it keeps none). Fixed files leave the list, renamed ones
        /// stay under their new name, failed ones stay checked. The whole list goes to a new
        /// activity history file.
        /// </summary>
        private void FixCheckedFiles(string actionCode, string actionTitle, string confirmMessage, Func<FilesList_Complete, string> fixFile)
        {
            // Used only for the count and the empty check; the loop below walks the whole list.
            List<FilesList_Complete> checkedFiles = ScanEngine.duplicatesList.Where(x => x.IsChecked).ToList();

            if (!checkedFiles.Any())
            {
                uiHelper.ShowErrorMessage(this, Dictionary.Default.NoCheckedFiles_Error);
                return;
            }

            // #x1 of the confirm message becomes the number of checked files.
            if (new MsgBox_OKCancel(Dictionary.Default.Warning_MsgCaption, confirmMessage.Replace("#x1", checkedFiles.Count.ToString("n0"))) { Owner = this }.ShowDialog() != true) { return; }

            // The work runs on the UI thread, so the window does not respond until the summary
            // message shows.
            Mouse.OverrideCursor = Cursors.Wait;

            // One history line for every row of the list, checked or not; unchecked rows end with
            // "$0".
            List<string> historyLines = new List<string>();
            List<FilesList_Complete> fixedFiles = new List<FilesList_Complete>();
            int failedFiles = 0;

            // fixFile must not add or remove list rows during this loop; rows are removed only
            // after it ends.
            foreach (FilesList_Complete file in ScanEngine.duplicatesList)
            {
                // The fields are read before fixFile runs, so a renamed file is recorded under its
                // old name.
                string fileFields = GetActivityFields(file);

                if (!file.IsChecked)
                {
                    historyLines.Add(fileFields + "$0");
                    continue;
                }

                try
                {
                    // Any exception from fixFile marks only this file as failed; the loop goes on
                    // with the next one.
                    string details = fixFile(file);
                    string actionTime = DateTime.Now.ToString(Definitions.DateTimeCulture);

                    // The line is the fields, the action code, the details when there are any, and
                    // the time, all joined by "$"; a move, for example, ends in
                    // "$MOV$<folder>$<time>".
                    historyLines.Add(fileFields + "$" + actionCode + (details == null ? "" : "$" + details) + "$" + actionTime);
                    fixedFiles.Add(file);
                }
                catch (Exception ex)
                {
                    // "$" and line breaks are taken out of the message, because "$" separates
                    // fields and each line is one record.
                    historyLines.Add(fileFields + "$ERR$" + ex.Message.Replace("$", " ").Replace(Environment.NewLine, " ") + "$" + DateTime.Now.ToString(Definitions.DateTimeCulture));
                    failedFiles++;
                }
            }

            // Written even when every file failed, so the errors are kept too.
            WriteActivityHistory(actionTitle, historyLines);

            // Renamed files stay in the list and are only unchecked; rows of every other action
            // leave the list.
            if (actionCode == "RENPRE" || actionCode == "RENPOS")
            {
                fixedFiles.ForEach(x => x.IsChecked = false);
            }
            else
            {
                // FilesList_Complete does not override Equals, so Contains matches the very row
                // objects that were handled.
                ScanEngine.duplicatesList.RemoveAll(x => fixedFiles.Contains(x));
            }

            RefreshDuplicatesList();
            // The cursor is reset before the summary shows. #x1 is the number done and #x2 the
            // number that failed.
            Mouse.OverrideCursor = null;

            uiHelper.ShowMessageBox_OKOnly(this, Dictionary.Default.FixFinished_Msg.Replace("#x1", fixedFiles.Count.ToString("n0")).Replace("#x2", failedFiles.ToString("n0")), Dictionary.Default.Success_MsgCaption);
        }

        /// <summary>
        /// Fields 0 to 18 of a history line, in the order Activity.LoadActivity reads them.
        /// </summary>
        private static string GetActivityFields(FilesList_Complete file)
        {
            // Nineteen fields joined by "$". Adding, removing or reordering one changes what the
            // history reader finds at each position.
            return string.Join("$", file.FileName, file.FilePath, file.GroupIndex, file.SizeInBytes, file.SizeReadable, file.Extension,
                file.LastWriteTime.ToString(Definitions.DateTimeCulture), file.CreationTime.ToString(Definitions.DateTimeCulture), file.Hash,
                file.Album, file.Artist, file.BitRate, file.Duration, file.Genre, file.Title, file.Track, file.Year, file.Resolution, file.BitDepth);
        }

        /// <summary>
        /// One history file a fix run, named "title_0N0.dat" where N is 1, 2 or 3 for the compare
        /// method, as Activity reads the title and the method from the name.
        /// </summary>
        private void WriteActivityHistory(string actionTitle, List<string> historyLines)
        {
            try
            {
                // The time uses dashes instead of colons, so the name stays valid as a file name.
                string title = actionTitle + " " + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss");
                // Any character not allowed in a file name becomes "_"; a title such as
                // "Delete/Recycle" gives "Delete_Recycle".
                title = string.Concat(title.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c));

                // The enum value plus 1, as two digits, then "0": an enum value of 1 gives "_020"
                // before the extension.
                string fileName = title + "_" + ((int)dupFinderCompareMethod + 1).ToString("00") + "0" + Definitions.activityFileExt;

                // A failure here is only logged; the files were already changed, and the run keeps
                // no history.
                File.WriteAllLines(Path.Combine(Definitions.ActivityHistory_FolderName, fileName), historyLines);
            }
            catch (Exception ex)
            {
                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        #endregion Fix Duplicates

        #region Folder Compare

        /// <summary>
        /// Offers the introduction the first time the compare view opens, until its never-remind
        /// box is ticked. Selection changes inside the tabs bubble up here too, so only the main
        /// tabs count.
        /// </summary>
        private void tcMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // e.Source is checked because selection changes of inner tabs and lists bubble up to
            // tcMain.
            if (e.Source != tcMain || tcMain.SelectedItem != tiFolderCompare || introFolderCompareShown || !Settings.Default.DisplayIntroFolderCompareDlg) { return; }

            // Set before the dialog shows, so the introduction is offered at most once per run.
            introFolderCompareShown = true;

            Intro_FolderCompare introFolderCompare = new Intro_FolderCompare { Owner = this };
            introFolderCompare.ShowDialog();

            if (introFolderCompare.NeverRemindCheckboxStatus) { Settings.Default.DisplayIntroFolderCompareDlg = false; }
        }

        private void btnBrowseCompareFolder_Click(object sender, RoutedEventArgs e)
        {
            // Converted from the dialog's array into one string. Null or empty means the dialog
            // was cancelled.
            string folder = functions.ConvertStringArrayToString(uiHelper.InitiateFolderBrowserDialog(Dictionary.Default.FolderBrowser_DlgCaption, Definitions.DocumentsFolderPath, false));

            if (string.IsNullOrEmpty(folder)) { return; }

            (sender == btnBrowseCompareFolder1 ? cbCompareFolder1 : cbCompareFolder2).Text = folder;
        }

        private void btnCompareFolders_Click(object sender, RoutedEventArgs e)
        {
            // Both folders must exist; otherwise nothing is saved or compared.
            if (!Directory.Exists(cbCompareFolder1.Text) || !Directory.Exists(cbCompareFolder2.Text))
            {
                uiHelper.ShowErrorMessage(this, Dictionary.Default.InvalidDir_Error);
                return;
            }

            // Both entries go into the one shared MRU list, which is then saved to Settings.
            uiHelper.SaveComboBoxMRU(FolderCompare_MRU, cbCompareFolder1);
            uiHelper.SaveComboBoxMRU(FolderCompare_MRU, cbCompareFolder2);
            uiHelper.SaveComboBoxMRUToSettings(FolderCompare_MRU, "FolderCompare_MRU");

            // Full paths are passed on, because RunFolderCompare keeps them and
            // CopyOrMoveCompareFiles combines them with each file's RelativePath.
            RunFolderCompare(Path.GetFullPath(cbCompareFolder1.Text), Path.GetFullPath(cbCompareFolder2.Text));
        }

        /// <summary>
        /// Compares the folders off the UI thread by the chosen criterion and depth, then shows the
        /// four lists.
        /// </summary>
        private void RunFolderCompare(string folder1, string folder2)
        {
            // The combo indexes are cast to the enums, so the combo items must stay in enum order.
            FolderCompareCriteria criteria = (FolderCompareCriteria)cbCompareCriteria.SelectedIndex;
            FolderCompareDepth depth = (FolderCompareDepth)cbCompareDepth.SelectedIndex;

            // Kept before the compare runs, so the actions and the saved session refer to these
            // folders even if the compare fails.
            compareFolder1 = folder1;
            compareFolder2 = folder2;

            // All four views are unbound while the compare rewrites the lists behind them.
            foreach (ListView listView in new[] { lvIdenticalFiles, lvDifferentFiles, lvFolder1OnlyFiles, lvFolder2OnlyFiles }) { listView.ItemsSource = null; }
            // Copy, Move and Export walk the lists that the compare refills
            btnCompareFolders.IsEnabled = spCompareActions.IsEnabled = false;
            Mouse.OverrideCursor = Cursors.Wait;

            new Thread(() =>
            {
                Thread.CurrentThread.IsBackground = true;

                try
                {
                    // Fills ScanEngine's four compare lists. A failure is only logged, and the
                    // lists show whatever state the engine left.
                    ScanEngine.CompareFolders(folder1, folder2, criteria, depth);
                }
                catch (Exception ex)
                {
                    errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
                }

                // Always runs, so the cursor and buttons come back whether or not the compare
                // succeeded.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    Mouse.OverrideCursor = null;
                    btnCompareFolders.IsEnabled = spCompareActions.IsEnabled = true;
                    RefreshFolderCompareLists();
                }));
            }).Start();
        }

        public void RefreshFolderCompareLists()
        {
            // Assigned without clearing first; RunFolderCompare has already unbound the views
            // before a compare refills the lists.
            lvIdenticalFiles.ItemsSource = ScanEngine.identicalFiles_FolderCompare;
            lvDifferentFiles.ItemsSource = ScanEngine.differentFiles_FolderCompare;
            lvFolder1OnlyFiles.ItemsSource = ScanEngine.folder1AdditionalFiles_FolderCompare;
            lvFolder2OnlyFiles.ItemsSource = ScanEngine.folder2AdditionalFiles_FolderCompare;

            // Identical and different files are banded by group; the lists of files found in only
            // one folder alternate row by row.
            uiHelper.ApplyAlternateColors_FolderCompare(ScanEngine.identicalFiles_FolderCompare, brushDupListGroup1BackColor, brushDupListGroup1ForeColor, brushDupListGroup2BackColor, brushDupListGroup2ForeColor);
            uiHelper.ApplyAlternateColors_FolderCompare(ScanEngine.differentFiles_FolderCompare, brushDupListGroup1BackColor, brushDupListGroup1ForeColor, brushDupListGroup2BackColor, brushDupListGroup2ForeColor);
            uiHelper.ApplyAlternateRowColors(ScanEngine.folder1AdditionalFiles_FolderCompare, brushDupListGroup1BackColor, brushDupListGroup1ForeColor, brushDupListGroup2BackColor, brushDupListGroup2ForeColor);
            uiHelper.ApplyAlternateRowColors(ScanEngine.folder2AdditionalFiles_FolderCompare, brushDupListGroup1BackColor, brushDupListGroup1ForeColor, brushDupListGroup2BackColor, brushDupListGroup2ForeColor);

            // #x1 becomes each list's count. btnExportCompareLists_Click uses these headers,
            // counts included, as the titles of the exported lists.
            tiIdenticalFiles.Header = Dictionary.Default.CompareFoldersIdenticalFiles_Tab.Replace("#x1", ScanEngine.identicalFiles_FolderCompare.Count.ToString("n0"));
            tiDifferentFiles.Header = Dictionary.Default.CompareFoldersDifferentFiles_Tab.Replace("#x1", ScanEngine.differentFiles_FolderCompare.Count.ToString("n0"));
            tiFolder1OnlyFiles.Header = Dictionary.Default.CompareFolder1Only_Tab.Replace("#x1", ScanEngine.folder1AdditionalFiles_FolderCompare.Count.ToString("n0"));
            tiFolder2OnlyFiles.Header = Dictionary.Default.CompareFolder2Only_Tab.Replace("#x1", ScanEngine.folder2AdditionalFiles_FolderCompare.Count.ToString("n0"));
        }

        private void btnCopyCompareFiles_Click(object sender, RoutedEventArgs e)
        {
            CopyOrMoveCompareFiles(FolderCompareAction.Copy);
        }

        private void btnMoveCompareFiles_Click(object sender, RoutedEventArgs e)
        {
            CopyOrMoveCompareFiles(FolderCompareAction.Move);
        }

        /// <summary>
        /// Copies or moves the selected or checked files of the list shown, keeping their relative
        /// path. The target may name {Folder1} or {Folder2}; it is the other compared folder
        /// unless the user changes it. Existing files are replaced only when the dialog's
        /// overwrite box is ticked.
        /// </summary>
        private void CopyOrMoveCompareFiles(FolderCompareAction action)
        {
            // The array order must follow the order of the tabs in tcCompareLists. With no tab
            // selected, SelectedIndex is −1, and Math.Max picks the first list.
            List<FilesList_Complete> shownList = new[] { ScanEngine.identicalFiles_FolderCompare, ScanEngine.differentFiles_FolderCompare, ScanEngine.folder1AdditionalFiles_FolderCompare, ScanEngine.folder2AdditionalFiles_FolderCompare }[Math.Max(0, tcCompareLists.SelectedIndex)];

            // Does nothing before any compare has run or been restored, or when the list shown is
            // empty.
            if (compareFolder1 == null || !shownList.Any()) { return; }

            // Checked rows take priority: if any row is checked, the selection is ignored.
            SelectionType selectionType = shownList.Any(x => x.IsChecked) ? SelectionType.CheckedFiles : SelectionType.SelectedFiles;
            // Falls back to the first row when nothing is checked or selected; that row only picks
            // the default target.
            FilesList_Complete firstFile = shownList.FirstOrDefault(x => selectionType == SelectionType.CheckedFiles ? x.IsChecked : x.IsSelected) ?? shownList[0];
            // With compareFolder1 "C:\A" and RelativePath "x\y.txt", a FullPath of "C:\A\x\y.txt"
            // lies in folder 1, so the default target is folder 2.
            bool inFolder1 = string.Equals(firstFile.FullPath, Path.Combine(compareFolder1, firstFile.RelativePath), StringComparison.OrdinalIgnoreCase);
            string defaultTarget = inFolder1 ? Definitions.CompareFolder2DynamicReference : Definitions.CompareFolder1DynamicReference;
            string targetDirectory;
            bool overwriteFiles;

            if (action == FolderCompareAction.Copy)
            {
                CopyToFolder_FolderCompare copyToFolder = new CopyToFolder_FolderCompare(selectionType, defaultTarget, false) { Owner = this };
                if (copyToFolder.ShowDialog() != true) { return; }
                // The dialog may switch between checked and selected files, so its choice replaces
                // the guess.
                selectionType = copyToFolder.selectionType;
                targetDirectory = copyToFolder.TargetDirectory;
                overwriteFiles = copyToFolder.OverwriteFiles;
            }
            else
            {
                MoveToFolder_FolderCompare moveToFolder = new MoveToFolder_FolderCompare(selectionType, defaultTarget, false) { Owner = this };
                if (moveToFolder.ShowDialog() != true) { return; }
                selectionType = moveToFolder.selectionType;
                targetDirectory = moveToFolder.TargetDirectory;
                overwriteFiles = moveToFolder.OverwriteFiles;
            }

            // The folder placeholders become the compared folders, so a target can point into
            // either one.
            targetDirectory = targetDirectory.Replace(Definitions.CompareFolder1DynamicReference, compareFolder1).Replace(Definitions.CompareFolder2DynamicReference, compareFolder2);
            // Both lists are cleared first, so the counts in the summary cover this run only.
            ScanEngine.folderCompareActionList.Clear();
            ScanEngine.folderCompareNoActionList.Clear();

            foreach (FilesList_Complete file in shownList.Where(x => selectionType == SelectionType.CheckedFiles ? x.IsChecked : x.IsSelected))
            {
                string targetPath = Path.Combine(targetDirectory, file.RelativePath);

                try
                {
                    // Skipped: a target that is the file itself, and an existing target while
                    // overwriting is off. Both count as no action.
                    if (string.Equals(targetPath, file.FullPath, StringComparison.OrdinalIgnoreCase) || (File.Exists(targetPath) && !overwriteFiles))
                    {
                        ScanEngine.folderCompareNoActionList.Add(file);
                        continue;
                    }

                    // Creates the subfolders of the relative path under the target.
                    Directory.CreateDirectory(Path.GetDirectoryName(targetPath));

                    if (action == FolderCompareAction.Copy)
                    {
                        // The overwrite flag here is always true, because an existing target only
                        // gets this far when overwriting is allowed.
                        File.Copy(file.FullPath, targetPath, true);
                    }
                    else
                    {
                        // File.Move throws when the target exists, so it is deleted first;
                        // File.Delete does nothing when there is no such file.
                        File.Delete(targetPath);
                        File.Move(file.FullPath, targetPath);
                    }

                    ScanEngine.folderCompareActionList.Add(file);
                }
                catch (Exception ex)
                {
                    // A failed file counts as no action and the loop goes on.
                    ScanEngine.folderCompareNoActionList.Add(file);
                    errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
                }
            }

            uiHelper.ShowMessageBox_OKOnly(this, Dictionary.Default.FolderCompareActionFinished_Msg.Replace("#x1", ScanEngine.folderCompareActionList.Count.ToString("n0")).Replace("#x2", ScanEngine.folderCompareNoActionList.Count.ToString("n0")), Dictionary.Default.Success_MsgCaption);

            // Compares again so the four lists show the folders after the changes; this also
            // clears any checks and selections.
            RunFolderCompare(compareFolder1, compareFolder2);
        }

        /// <summary>
        /// Writes the lists ticked in ExportCompareList to a CSV or HTML file, as the user picks,
        /// and offers to open it.
        /// </summary>
        private void btnExportCompareLists_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The dialog gets the four counts, and its tick boxes choose which lists are
                // exported.
                ExportCompareList exportCompareList = new ExportCompareList(ScanEngine.identicalFiles_FolderCompare.Count, ScanEngine.differentFiles_FolderCompare.Count, ScanEngine.folder1AdditionalFiles_FolderCompare.Count, ScanEngine.folder2AdditionalFiles_FolderCompare.Count) { Owner = this };

                if (exportCompareList.ShowDialog() != true) { return; }

                Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog
                {
                    Title = Dictionary.Default.Export_Button,
                    InitialDirectory = Definitions.DocumentsFolderPath,
                    Filter = Dictionary.Default.CSV_Dropdown + "|*.csv|" + Dictionary.Default.HTML_Dropdown + "|*.html",
                    FileName = "Folder comparison " + DateTime.Now.ToString("M-dd-yyyy HH-mm")
                };

                if (saveFileDialog.ShowDialog() != true) { return; }

                // FilterIndex counts from 1 in the order of Filter, so 2 is the HTML entry and
                // anything else gives CSV.
                ListExportFormat exportFormat = saveFileDialog.FilterIndex == 2 ? ListExportFormat.HTML : ListExportFormat.CSV;
                string[] columnTitles = { Dictionary.Default.FullPath_Column, Dictionary.Default.FileSize_Bytes_Column, Dictionary.Default.DateModified_Column };
                var lists = new[]
                {
                    new { Export = exportCompareList.ExportIdenticalFilesList, Title = tiIdenticalFiles.Header, Files = ScanEngine.identicalFiles_FolderCompare },
                    new { Export = exportCompareList.ExportDifferentFilesList, Title = tiDifferentFiles.Header, Files = ScanEngine.differentFiles_FolderCompare },
                    new { Export = exportCompareList.ExportFolder1FilesList, Title = tiFolder1OnlyFiles.Header, Files = ScanEngine.folder1AdditionalFiles_FolderCompare },
                    new { Export = exportCompareList.ExportFolder2FilesList, Title = tiFolder2OnlyFiles.Header, Files = ScanEngine.folder2AdditionalFiles_FolderCompare }
                };

                // Only the ticked lists go into the file, each titled by its tab header. A row is
                // the full path, the size in bytes and the date modified.
                File.WriteAllText(saveFileDialog.FileName, Functions.ComposeListExport(exportFormat, columnTitles, lists.Where(x => x.Export).Select(x =>
                    new KeyValuePair<string, List<string[]>>(x.Title.ToString(), x.Files.Select(f => new[] { f.FullPath, f.SizeInBytes.ToString(), f.LastWriteTime.ToString(Definitions.DateTimeCulture) }).ToList()))));

                MsgBox_OKOnly msgBox = new MsgBox_OKOnly(Dictionary.Default.Success_MsgCaption, Dictionary.Default.TaskCompleted_Msg, checkboxContent: Dictionary.Default.ExportDupListOpenFile_Checkbox) { Owner = this };
                msgBox.ShowDialog();

                // Opens the file with the program registered for its type.
                if (msgBox.ConditionalCheckboxStatus) { System.Diagnostics.Process.Start(saveFileDialog.FileName); }
            }
            catch (Exception ex)
            {
                // Any failure, including one in the dialogs, shows the export error and is logged.
                uiHelper.ShowErrorMessage(this, Dictionary.Default.ExportSearchReport_Error);
                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        #endregion Folder Compare

        #region Tools

        /// <summary>
        /// Each click makes a new dialog, so no mark tool keeps state between uses.
        /// </summary>
        private void miMarkByFileName_Click(object sender, RoutedEventArgs e) { ShowToolDialog(new MarkByFileName()); }
        private void miMarkByFilePath_Click(object sender, RoutedEventArgs e) { ShowToolDialog(new MarkByFilePath()); }
        private void miMarkByFileSize_Click(object sender, RoutedEventArgs e) { ShowToolDialog(new MarkByFileSize()); }
        private void miMarkByDate_Click(object sender, RoutedEventArgs e) { ShowToolDialog(new MarkByDate()); }
        private void miMarkByFileHash_Click(object sender, RoutedEventArgs e) { ShowToolDialog(new MarkByFileHash()); }

        /// <summary>
        /// The mark tools mark, unmark or exclude by themselves and return true when they changed
        /// the list.
        /// </summary>
        private void ShowToolDialog(Window toolDialog)
        {
            toolDialog.Owner = this;

            // The refresh redraws the bands and totals that marking or excluding changed.
            if (toolDialog.ShowDialog() == true) { RefreshDuplicatesList(); }
        }

        private void miExcludedFiles_Click(object sender, RoutedEventArgs e)
        {
            // The compare method of the list shown is passed on, not the combo's current choice.
            if (new ExcludedFiles(dupFinderCompareMethod) { Owner = this }.ShowDialog() != true) { return; }

            // Restored files join their groups again
            ScanEngine.duplicatesList = ScanEngine.duplicatesList.GroupBy(x => x.Hash).SelectMany(g => g).ToList();
            // Also updates the totals, which now include the restored files.
            RefreshDuplicatesList();
        }

        private void miAdvancedReport_Click(object sender, RoutedEventArgs e)
        {
            // Filled right before the report window opens, so it reflects the current list.
            ScanEngine.FillAdvancedDuplicatesReport();
            new AdvancedReport { Owner = this }.ShowDialog();
        }

        private void miActivity_Click(object sender, RoutedEventArgs e)
        {
            // The fix and keep brushes of the current skin are passed to Activity, which colours
            // its rows with them.
            new Activity(brushDupListItemsToFixBackColor, brushDupListItemsToFixForeColor, brushDupListItemsToKeepBackColor, brushDupListItemsToKeepForeColor) { Owner = this }.ShowDialog();
        }

        private void miSettings_Click(object sender, RoutedEventArgs e)
        {
            AppSettings appSettings = new AppSettings { Owner = this };

            if (appSettings.ShowDialog() != true) { return; }

            // Clears every stored MRU, then also empties the in-memory Find list and combo, which
            // would otherwise still show the old entries.
            if (appSettings.mruConfigChanged)
            {
                uiHelper.ClearMRUs();
                Settings.Default.Save();

                Find_MRU.Clear();
                cbFind.ItemsSource = null;
            }

            // A language or skin change counts only when its combo has a selection.
            if ((appSettings.isLanguageChanged && appSettings.cbLanguage.SelectedItem != null) || (appSettings.isSkinChanged && appSettings.cbSkin.SelectedItem != null))
            {
                // Both settings are taken from the dialog whenever their combos have a selection,
                // even if only the other one changed.
                if (appSettings.cbLanguage.SelectedItem != null) { Settings.Default.Lang = appSettings.SelectedLanguage; }
                if (appSettings.cbSkin.SelectedItem != null) { Settings.Default.Skin = appSettings.SelectedSkin; }
                Settings.Default.Save();

                // Reloads the files, then the Find captions, then both lists, so every caption and
                // colour follows the new choice.
                LoadLanguageAndSkin();
                SetFindFields();
                RefreshDuplicatesList();
                RefreshFolderCompareLists();
            }

            // Runs after every OK of the settings dialog, so the shell registration follows the
            // setting.
            registryOperations.RegisterShellEntry(Settings.Default.RegisterShellEntry);

            Definitions.errorLoggingLevel = Settings.Default.ErrorLoggingLevel;
            // A setting of 0 falls back to 10 × 1,048,576 = 10,485,760.
            Definitions.LogFileMaxSize = Settings.Default.LogFileMaxSize == 0 ? 10 * 1048576 : Settings.Default.LogFileMaxSize;
        }

        #endregion Tools

        #region File Type Filters

        private void miFilters_Click(object sender, RoutedEventArgs e)
        {
            // The dialog works on a copy, so Cancel keeps the filters as they were
            List<FiltersList> editedFilters = fileTypeFilters.Select(x => new FiltersList { FilterName = x.FilterName, SelectedAction = x.SelectedAction, Extensions = x.Extensions }).ToList();
            Filters filters = new Filters(editedFilters) { Owner = this };
            // The dialog raises the event for every button. The handler works on editedFilters, so
            // Cancel discards all the changes.
            filters.FilterActionRequested += (dialog, args) => AnswerFiltersAction(filters, editedFilters);

            if (filters.ShowDialog() != true) { return; }

            // The copy becomes the active list only on OK, and it is saved right away.
            fileTypeFilters = editedFilters;
            // One line per filter in the form name|action|extensions, the form ReadFileTypeFilters
            // splits.
            Settings.Default.FileTypeFilters = string.Join(Environment.NewLine, fileTypeFilters.Select(x => string.Join("|", x.FilterName, x.SelectedAction, x.Extensions)));
            Settings.Default.Save();
        }

        /// <summary>
        /// Carries out what the Filters dialog asks for; an exception keeps the dialog open with
        /// its error message.
        /// </summary>
        private void AnswerFiltersAction(Filters filters, List<FiltersList> filtersList)
        {
            // Null when no row is selected; Edit and Remove then do nothing.
            FiltersList selectedFilter = filters.lvExtensionsList.SelectedItem as FiltersList;

            // SelectedAction is a nullable enum, and Value throws when it has none.
            switch (filters.SelectedAction.Value)
            {
                case FileTypeFilterAction.Add:
                    AddNewFilter addNewFilter = new AddNewFilter(Dictionary.Default.AddFilter_DlgCaption) { Owner = filters };
                    if (addNewFilter.ShowDialog() == true)
                    {
                        // The dialog's action index picks the stored action string, 0 for include
                        // and 1 for exclude.
                        filtersList.Add(new FiltersList { FilterName = addNewFilter.FilterName, SelectedAction = filterActions[addNewFilter.SelectedActionIndex], Extensions = addNewFilter.Extensions });
                    }
                    break;

                case FileTypeFilterAction.Edit:
                    if (selectedFilter == null) { break; }
                    // An action string not found in filterActions gives −1, and Math.Max turns it
                    // into 0, so such a filter opens as an include filter.
                    AddNewFilter editFilter = new AddNewFilter(Dictionary.Default.EditFilter_DlgCaption, selectedFilter.FilterName, selectedFilter.Extensions, Math.Max(0, Array.IndexOf(filterActions, selectedFilter.SelectedAction))) { Owner = filters };
                    if (editFilter.ShowDialog() == true)
                    {
                        // Changes the row object in place; it belongs to the dialog's copy of the
                        // list.
                        selectedFilter.FilterName = editFilter.FilterName;
                        selectedFilter.SelectedAction = filterActions[editFilter.SelectedActionIndex];
                        selectedFilter.Extensions = editFilter.Extensions;
                    }
                    break;

                case FileTypeFilterAction.Remove:
                    if (selectedFilter == null) { break; }
                    if (Settings.Default.DisplayFilterRemovePrompt)
                    {
                        MsgBox_OKCancel removeConfirm = new MsgBox_OKCancel(Dictionary.Default.Warning_MsgCaption, Dictionary.Default.RemoveFilterConfirm_Msg.Replace("#x1", selectedFilter.FilterName), 0, "%dictionary_default%", "%dictionary_default%", Dictionary.Default.NeverRemind_Checkbox, false) { Owner = filters };
                        // Cancelling the confirmation keeps the filter and ignores the
                        // never-remind box.
                        if (removeConfirm.ShowDialog() != true) { break; }
                        if (removeConfirm.ConditionalCheckboxStatus) { Settings.Default.DisplayFilterRemovePrompt = false; }
                    }
                    filtersList.Remove(selectedFilter);
                    break;

                case FileTypeFilterAction.SortFilterNameCol:
                    // Sorts the copy in place, so the dialog's list, bound to that same object,
                    // shows the new order after the refresh below.
                    SortFilters(filtersList, x => x.FilterName);
                    break;

                case FileTypeFilterAction.SortSelectedActionCol:
                    SortFilters(filtersList, x => x.SelectedAction);
                    break;

                case FileTypeFilterAction.SortExtensionsCol:
                    SortFilters(filtersList, x => x.Extensions);
                    break;

                case FileTypeFilterAction.RestoreDefaults:
                    // Replaces every filter, including the user's own, with the four built-in
                    // filters.
                    filtersList.Clear();
                    filtersList.AddRange(new[]
                    {
                        new FiltersList { FilterName = "Documents", SelectedAction = filterActions[0], Extensions = ".doc, .docx, .odt, .pdf, .rtf, .txt, .xls, .xlsx, .ods, .ppt, .pptx, .odp" },
                        new FiltersList { FilterName = "Pictures", SelectedAction = filterActions[0], Extensions = string.Join(", ", Definitions.imageFileExtensions) },
                        new FiltersList { FilterName = "Music", SelectedAction = filterActions[0], Extensions = string.Join(", ", Definitions.audioFileExtensions) },
                        new FiltersList { FilterName = "Video", SelectedAction = filterActions[0], Extensions = string.Join(", ", Definitions.videoFileExtensions) }
                    });
                    break;

                case FileTypeFilterAction.CheckActionMismatch:
                    // An extension found both in include and in exclude filters: ".jpg" in a
                    // Pictures include and in an exclude filter would be reported.
                    List<string> mismatchedExtensions = GetFilterExtensions(filtersList, filterActions[0]).Intersect(GetFilterExtensions(filtersList, filterActions[1])).ToList();
                    // The thrown message is what keeps the dialog open with the error.
                    if (mismatchedExtensions.Any()) { throw new InvalidOperationException("Included and excluded: " + string.Join(", ", mismatchedExtensions)); }
                    break;
            }

            // Neither List nor FiltersList raises change events, so the view is refreshed by hand
            // after every action.
            filters.lvExtensionsList.Items.Refresh();
        }

        private static List<string> GetFilterExtensions(List<FiltersList> filtersList, string filterAction)
        {
            // Extensions of all filters with the given action, flattened into one list;
            // ParseExtensions splits each filter's text.
            return filtersList.Where(x => x.SelectedAction == filterAction).SelectMany(x => Functions.ParseExtensions(x.Extensions)).ToList();
        }

        private void SortFilters(List<FiltersList> filtersList, Func<FiltersList, string> function)
        {
            // Built into a new list before the clear, because OrderBy is lazy and would otherwise
            // read the emptied list.
            List<FiltersList> sortedList = (filtersSortOrder == ListSortOrder.Ascending ? filtersList.OrderBy(function) : filtersList.OrderByDescending(function)).ToList();
            filtersSortOrder = filtersSortOrder == ListSortOrder.Ascending ? ListSortOrder.Descending : ListSortOrder.Ascending;

            filtersList.Clear();
            filtersList.AddRange(sortedList);
        }

        /// <summary>
        /// The filters kept in Settings, a line a filter: name|action|extensions.
        /// </summary>
        private List<FiltersList> ReadFileTypeFilters()
        {
            // "Docs|Include|.doc, .pdf" gives one filter, while a line that does not split into
            // exactly three parts, such as "Docs|Include", is dropped.
            return Settings.Default.FileTypeFilters.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => x.Split('|'))
                .Where(x => x.Length == 3)
                .Select(x => new FiltersList { FilterName = x[0], SelectedAction = x[1], Extensions = x[2] })
                .ToList();
        }

        #endregion File Type Filters

        #region Sessions

        /// <summary>
        /// Puts back the lists saved on the last exit, while AutoSaveSessions is on.
        /// </summary>
        private void RestoreSessions()
        {
            // Set even when sessions are off or reading fails, so from now on closing may save the
            // lists.
            sessionsRestored = true;

            if (!Settings.Default.AutoSaveSessions) { return; }

            try
            {
                // Null when the file does not exist, which leaves the list as it is.
                DupFinderSession dupFinderSession = ReadSession<DupFinderSession>(Definitions.DupFinderSession_FullPath);

                if (dupFinderSession != null)
                {
                    ScanEngine.duplicatesList = dupFinderSession.DuplicatesList;
                    ScanEngine.excludedDuplicatesList = dupFinderSession.ExcludedDuplicatesList;
                    // Duration is not stored in the XML, so it is rebuilt from Duration_MS:
                    // 215,000 ms gives 3 min 35 s.
                    ScanEngine.duplicatesList.Concat(ScanEngine.excludedDuplicatesList).ToList().ForEach(x => x.Duration = TimeSpan.FromMilliseconds(x.Duration_MS));
                    dupFinderCompareMethod = dupFinderSession.CompareMethod;
                    // Brings back the columns of the method that made the restored list.
                    ChangeDupFinderCompareMode_AfterScan(dupFinderCompareMethod);
                }

                FolderCompareSession folderCompareSession = ReadSession<FolderCompareSession>(Definitions.CompareSession_FullPath);

                // SaveSessions stores a null Folder1 when no compare had run, and such a session
                // is skipped.
                if (folderCompareSession != null && folderCompareSession.Folder1 != null)
                {
                    // The folders also go back into the combo boxes, ready for a new compare.
                    compareFolder1 = cbCompareFolder1.Text = folderCompareSession.Folder1;
                    compareFolder2 = cbCompareFolder2.Text = folderCompareSession.Folder2;
                    ScanEngine.identicalFiles_FolderCompare = folderCompareSession.IdenticalFiles;
                    ScanEngine.differentFiles_FolderCompare = folderCompareSession.DifferentFiles;
                    ScanEngine.folder1AdditionalFiles_FolderCompare = folderCompareSession.Folder1AdditionalFiles;
                    ScanEngine.folder2AdditionalFiles_FolderCompare = folderCompareSession.Folder2AdditionalFiles;
                }
            }
            catch (Exception ex)
            {
                // A failure partway leaves whatever was restored before it; the error is only
                // logged.
                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
            }

            // Refreshes in every case, including when AutoSaveSessions is off, after the early
            // return.
            RefreshDuplicatesList();
            RefreshFolderCompareLists();
        }

        private void SaveSessions()
        {
            try
            {
                // Written even when the lists are empty, so an empty list replaces the previous
                // session.
                WriteSession(Definitions.DupFinderSession_FullPath, new DupFinderSession
                {
                    CompareMethod = dupFinderCompareMethod,
                    DuplicatesList = ScanEngine.duplicatesList,
                    ExcludedDuplicatesList = ScanEngine.excludedDuplicatesList
                });

                WriteSession(Definitions.CompareSession_FullPath, new FolderCompareSession
                {
                    Folder1 = compareFolder1,
                    Folder2 = compareFolder2,
                    IdenticalFiles = ScanEngine.identicalFiles_FolderCompare,
                    DifferentFiles = ScanEngine.differentFiles_FolderCompare,
                    Folder1AdditionalFiles = ScanEngine.folder1AdditionalFiles_FolderCompare,
                    Folder2AdditionalFiles = ScanEngine.folder2AdditionalFiles_FolderCompare
                });
            }
            catch (Exception ex)
            {
                errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        private static T ReadSession<T>(string fullPath) where T : class
        {
            if (!File.Exists(fullPath)) { return null; }

            using (StreamReader reader = new StreamReader(fullPath))
            {
                // XmlSerializer needs public types with public read/write properties, which the
                // two session classes below provide.
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        private static void WriteSession<T>(string fullPath, T session)
        {
            // StreamWriter replaces any existing file at this path.
            using (StreamWriter writer = new StreamWriter(fullPath))
            {
                new XmlSerializer(typeof(T)).Serialize(writer, session);
            }
        }

        /// <summary>
        /// The duplicates and excluded lists with the compare method that made them.
        /// </summary>
        public class DupFinderSession
        {
            /// <summary>
            /// Stored by XmlSerializer as public read/write properties. RestoreSessions feeds
            /// CompareMethod to ChangeDupFinderCompareMode_AfterScan again.
            /// </summary>
            public DupFinderCompareMethod CompareMethod { get; set; }
            public List<FilesList_Complete> DuplicatesList { get; set; }
            public List<FilesList_Complete> ExcludedDuplicatesList { get; set; }
        }

        /// <summary>
        /// The two compared folders and the four lists of their compare.
        /// </summary>
        public class FolderCompareSession
        {
            /// <summary>
            /// Folder1 is null when no compare had run, and RestoreSessions then skips the whole
            /// session.
            /// </summary>
            public string Folder1 { get; set; }
            public string Folder2 { get; set; }
            public List<FilesList_Complete> IdenticalFiles { get; set; }
            public List<FilesList_Complete> DifferentFiles { get; set; }
            public List<FilesList_Complete> Folder1AdditionalFiles { get; set; }
            public List<FilesList_Complete> Folder2AdditionalFiles { get; set; }
        }

        #endregion Sessions

        #region About And Updates

        private void miLicense_Click(object sender, RoutedEventArgs e)
        {
            new LicensePrompt { Owner = this }.ShowDialog();
        }

        private void miAbout_Click(object sender, RoutedEventArgs e)
        {
            new About { Owner = this }.ShowDialog();
        }

        private void miCheckForUpdates_Click(object sender, RoutedEventArgs e)
        {
            // The wait cursor stays until the queued result runs on the UI thread.
            Mouse.OverrideCursor = Cursors.Wait;

            new Thread(() =>
            {
                Thread.CurrentThread.IsBackground = true;

                // Unlike the start-up check, this result is always answered, with Updater or with
                // a no-updates message.
                bool updateFound = updateChecker.CheckForUpdates(true);

                Dispatcher.BeginInvoke(new Action(() =>
                {
                    Mouse.OverrideCursor = null;

                    if (updateFound)
                    {
                        new Updater { Owner = this }.ShowDialog();
                    }
                    else
                    {
                        new MsgBox_OKOnly(Dictionary.Default.UpdatesNotAvailable_MsgCaption, Dictionary.Default.UpdatesNotAvailable_Msg, 0, "%dictionary_default%", false, "%no_checkbox%", false) { Owner = this }.ShowDialog();
                    }
                }));
            }).Start();
        }

        #endregion About And Updates

        #region Find

        private void btnFindAll_Click(object sender, RoutedEventArgs e)
        {
            // The query is saved to the MRU before searching, even when nothing matches.
            SaveFindMRU();

            int foundItems = search.FindAll(ScanEngine.duplicatesList, cbFind.Text, cbFindField.SelectedItem as string, this, chkWholeWord.IsChecked == true, chkMatchCase.IsChecked == true);

            // No message for zero matches, or once the count message has been turned off.
            if (foundItems == 0 || !Settings.Default.DisplayFindAllResultsCount) { return; }

            // The setting becomes the inverse of the never-remind box.
            Settings.Default.DisplayFindAllResultsCount = !ShowNeverRemindNotice(Dictionary.Default.FindAllResults_MsgCaption, Dictionary.Default.FindAllResults_Msg.Replace("#x1", foundItems.ToString("n0")));
        }

        private void btnFindNext_Click(object sender, RoutedEventArgs e)
        {
            SaveFindMRU();

            search.FindNext(lvDuplicates, ScanEngine.duplicatesList, cbFind.Text, cbFindField.SelectedItem as string, this, chkWholeWord.IsChecked == true, chkMatchCase.IsChecked == true);
        }

        /// <summary>
        /// A changed query, field or option starts Find next again from the first match.
        /// </summary>
        private void FindInput_Changed(object sender, RoutedEventArgs e)
        {
            // A new query, field or option makes Find next start again from the first match.
            search.ResetSearch();
        }

        private void SaveFindMRU()
        {
            // Updates the in-memory list and then saves it to Settings.
            uiHelper.SaveComboBoxMRU(Find_MRU, cbFind);
            uiHelper.SaveComboBoxMRUToSettings(Find_MRU, "Find_MRU");
        }

        #endregion Find

        #region List Rows

        /// <summary>
        /// Base of the list rows: raises PropertyChanged for the values the lists show and the
        /// colours UIHelper sets from a background thread.
        /// </summary>
        public class NotifyingRow : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// CallerMemberName fills in the calling property's name; the IsChecked setter raises
            /// "IsChecked". The event fires on every set, even when the value is unchanged.
            /// </summary>
            protected void SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
            {
                field = value;
                // With no subscribers the event is null and nothing is raised.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// A file of the duplicates, excluded and folder-compare lists.
        /// </summary>
        public class FilesList_Complete : NotifyingRow
        {
            /// <summary>
            /// Backing fields only for the properties that notify the views.
            /// </summary>
            private bool isChecked, isSelected;
            private Brush backColor, foreColor;
            private string fileName;
            private int groupIndex, fileIndex;

            /// <summary>
            /// Only these seven properties notify; a change to FullPath, the sizes or the tags
            /// shows only after the list is rebound.
            /// </summary>
            public bool IsChecked { get { return isChecked; } set { SetField(ref isChecked, value); } }
            public bool IsSelected { get { return isSelected; } set { SetField(ref isSelected, value); } }
            /// <summary>
            /// Brushes are not saved with a session; RefreshDuplicatesList sets them again after a
            /// restore.
            /// </summary>
            [XmlIgnore] public Brush BackColor { get { return backColor; } set { SetField(ref backColor, value); } }
            [XmlIgnore] public Brush ForeColor { get { return foreColor; } set { SetField(ref foreColor, value); } }
            public string FileName { get { return fileName; } set { SetField(ref fileName, value); } }
            public int GroupIndex { get { return groupIndex; } set { SetField(ref groupIndex, value); } }
            public int FileIndex { get { return fileIndex; } set { SetField(ref fileIndex, value); } }

            public string FullPath { get; set; }
            public string FilePath { get; set; }
            public string FileNameWithoutExt { get; set; }
            public string Extension { get; set; }
            public string Drive { get; set; }
            public long SizeInBytes { get; set; }
            public string SizeReadable { get; set; }
            public string Hash { get; set; }
            public DateTime CreationTime { get; set; }
            public DateTime LastWriteTime { get; set; }
            /// <summary>
            /// Read-only aliases; XmlSerializer skips properties without a setter, so only the two
            /// underlying dates are stored.
            /// </summary>
            public DateTime DateModified { get { return LastWriteTime; } }
            public DateTime DateCreated { get { return CreationTime; } }
            public string ActionLog { get; set; }
            public string RelativePath { get; set; }

            // Music tags
            public string Title { get; set; } = string.Empty;
            /// <summary>
            /// Music tags start as empty strings, so their columns and the history lines show
            /// nothing instead of null.
            /// </summary>
            public string Artist { get; set; } = string.Empty;
            public string Album { get; set; } = string.Empty;
            public string Genre { get; set; } = string.Empty;
            public string Track { get; set; } = string.Empty;
            public string Year { get; set; } = string.Empty;
            public int BitRate { get; set; }
            /// <summary>
            /// Not stored with a session; Duration_MS is, and RestoreSessions rebuilds Duration
            /// from it.
            /// </summary>
            [XmlIgnore] public TimeSpan Duration { get; set; }
            public long Duration_MS { get; set; }

            // Image details
            public string Resolution { get; set; } = string.Empty;
            public int BitDepth { get; set; }
            /// <summary>
            /// The Resolution column sorts by this number, not by the Resolution text.
            /// </summary>
            public long PixelsCount { get; set; }

            /// <summary>
            /// The Preview cell: an image file read whole through UIHelper.GetImage, which closes the
            /// file again; nothing for other files.
            /// </summary>
            [XmlIgnore]
            public ImageSource ImagePreview
            {
                get
                {
                    // The check runs on every read. The extension is lower-cased, so ".PNG"
                    // matches too.
                    if (!Definitions.imageFileExtensions.Contains(Path.GetExtension(FullPath).ToLowerInvariant())) { return null; }

                    // One UIHelper, created on first use and shared by every row; each read of the
                    // property calls GetImage again.
                    return (imageLoader ?? (imageLoader = new UIHelper())).GetImage(FullPath, Settings.Default.DecodePixelWidth_ImgPreviewOptimize);
                }
            }

            private static UIHelper imageLoader;
        }

        /// <summary>
        /// A folder of the advanced report and how many duplicates lie in it.
        /// </summary>
        public class AdvancedDuplicatesReportList : NotifyingRow
        {
            /// <summary>
            /// Only IsSelected notifies; Folder and DuplicatesCount show only the values present
            /// when the row is bound.
            /// </summary>
            private bool isSelected;

            public string Folder { get; set; }
            public long DuplicatesCount { get; set; }
            public bool IsSelected { get { return isSelected; } set { SetField(ref isSelected, value); } }
        }

        /// <summary>
        /// A file-type filter: its name, Include or Exclude, and its extensions.
        /// </summary>
        public class FiltersList
        {
            /// <summary>
            /// Plain properties without change events, which is why AnswerFiltersAction refreshes
            /// the dialog's list view by hand.
            /// </summary>
            public string FilterName { get; set; }
            public string SelectedAction { get; set; }
            public string Extensions { get; set; }
        }

        #endregion List Rows
    }
}

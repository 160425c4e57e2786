/*
 * Holds the program's user-facing texts as string settings, each with a built-in default. One
 * synchronized instance is built once and reached through Default, so every caller shares the same
 * values. Each property reads and writes its value through the base class indexer, using a key
 * spelled like the property's own name. The settings are user-scoped, so a value can be assigned
 * at run time and kept per user; until then, reads return the text in the DefaultSettingValue
 * attribute. Some texts carry #x1, #x2 or #x3 markers, and a replacement text has to keep the
 * markers that its wording refers to.
 */
namespace DupInOut.Data.Settings
{
    using System.Configuration;

    /// <summary>
    /// The strings the user reads. A language file replaces them by name; #x1 and #x2 are filled in by the callers.
    /// </summary>
    public sealed partial class Dictionary : ApplicationSettingsBase
    {
        /// <summary>
        /// The static initializer builds this instance once, the first time the class is used.
        /// Synchronized marks the settings object so that reads and writes of its values are
        /// locked, which lets code on more than one thread share it. The cast back to Dictionary is
        /// needed because the call is declared to return the base settings type.
        /// </summary>
        private static Dictionary defaultInstance = ((Dictionary)(ApplicationSettingsBase.Synchronized(new Dictionary())));

        /// <summary>
        /// Returns the shared instance from defaultInstance. A text assigned through one caller is
        /// therefore what every other caller reads next, whether or not it has been saved.
        /// </summary>
        public static Dictionary Default
        {
            get
            {
                // No lazy creation happens here, because the field was already set by its static
                // initializer. If building it threw, the type fails to initialize rather than
                // handing out a missing instance.
                return defaultInstance;
            }
        }

        /// <summary>
        /// UserScopedSetting lets the value be changed at run time and stored for the current user.
        /// DefaultSettingValue is the text the indexer returns while no value has been assigned or
        /// loaded. The properties below follow the same pattern.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Failed")]
        public string ActionTakenFailed_Label
        {
            // The indexer finds the setting by this key, so the key must match the property name
            // exactly. A key with no matching setting throws, so renaming the property means
            // renaming this string as well. The stored object is cast to string, the type the
            // property declares.
            get { return ((string)(this["ActionTakenFailed_Label"])); }
            // Assigning here changes the value in memory at once for every reader of Default. It
            // reaches the user's settings store only when Save is called on the instance.
            set { this["ActionTakenFailed_Label"] = value; }
        }

        /// <summary>
        /// Names ending in _MsgCaption hold short titles, and names ending in _Msg or _Error hold
        /// the body sentences, as their default texts show.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Trial activation failed")]
        public string ActivationFailedTrialMode_MsgCaption
        {
            get { return ((string)(this["ActivationFailedTrialMode_MsgCaption"])); }
            set { this["ActivationFailedTrialMode_MsgCaption"] = value; }
        }

        /// <summary>
        /// A plain sentence with no marker, so it can be shown exactly as read.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("The activation failed for an unknown reason.")]
        public string ActivationFailed_Error
        {
            // Returns a value assigned earlier through the setter or loaded from the user's store.
            // Otherwise it returns the attribute's default sentence.
            get { return ((string)(this["ActivationFailed_Error"])); }
            set { this["ActivationFailed_Error"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Activation failed")]
        public string ActivationFailed_MsgCaption
        {
            get { return ((string)(this["ActivationFailed_MsgCaption"])); }
            set { this["ActivationFailed_MsgCaption"] = value; }
        }

        /// <summary>
        /// The default text spells out the program name itself. No marker stands for that name, so
        /// a replacement text has to carry it directly.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Thank you. DupInOut Duplicate Finder is now activated.")]
        public string ActivationSucceed_Msg
        {
            get { return ((string)(this["ActivationSucceed_Msg"])); }
            set { this["ActivationSucceed_Msg"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Activation succeeded")]
        public string ActivationSucceed_MsgCaption
        {
            get { return ((string)(this["ActivationSucceed_MsgCaption"])); }
            set { this["ActivationSucceed_MsgCaption"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("The filter could not be added.")]
        public string AddFilter_Error
        {
            get { return ((string)(this["AddFilter_Error"])); }
            set { this["AddFilter_Error"] = value; }
        }

        /// <summary>
        /// This is the first of the _Column texts, which are short list headers. None of their
        /// defaults holds a marker.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Album")]
        public string Album_Column
        {
            get { return ((string)(this["Album_Column"])); }
            set { this["Album_Column"] = value; }
        }

        /// <summary>
        /// The _Dropdown texts end in a wildcard pattern in parentheses that the user reads as part
        /// of the label. Nothing in this class turns that pattern into a file filter.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("All files (*.*)")]
        public string AllFiles_Dropdown
        {
            get { return ((string)(this["AllFiles_Dropdown"])); }
            set { this["AllFiles_Dropdown"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Artist")]
        public string Artist_Column
        {
            get { return ((string)(this["Artist_Column"])); }
            set { this["Artist_Column"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Bit depth")]
        public string BitDepth_Column
        {
            get { return ((string)(this["BitDepth_Column"])); }
            set { this["BitDepth_Column"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Bitrate")]
        public string Bitrate_Column
        {
            get { return ((string)(this["Bitrate_Column"])); }
            set { this["Bitrate_Column"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("The folder could not be chosen.")]
        public string BrowseFolder_Error
        {
            get { return ((string)(this["BrowseFolder_Error"])); }
            set { this["BrowseFolder_Error"] = value; }
        }

        /// <summary>
        /// The default shows the *.csv pattern in parentheses, in the same shape as the other
        /// _Dropdown texts.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("CSV files (*.csv)")]
        public string CSV_Dropdown
        {
            get { return ((string)(this["CSV_Dropdown"])); }
            set { this["CSV_Dropdown"] = value; }
        }

        /// <summary>
        /// The marker sits in parentheses after the tab name. If a caller puts 3 there, the tab
        /// reads "Only in folder 1 (3)". The three tab texts that follow have the same shape.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Only in folder 1 (#x1)")]
        public string CompareFolder1Only_Tab
        {
            get { return ((string)(this["CompareFolder1Only_Tab"])); }
            set { this["CompareFolder1Only_Tab"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Only in folder 2 (#x1)")]
        public string CompareFolder2Only_Tab
        {
            get { return ((string)(this["CompareFolder2Only_Tab"])); }
            set { this["CompareFolder2Only_Tab"] = value; }
        }

        /// <summary>
        /// Together with CompareFoldersIdenticalFiles_Tab and the two folder-only tabs, this makes
        /// four tab titles, and each of them carries a single #x1.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Different files (#x1)")]
        public string CompareFoldersDifferentFiles_Tab
        {
            get { return ((string)(this["CompareFoldersDifferentFiles_Tab"])); }
            set { this["CompareFoldersDifferentFiles_Tab"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Identical files (#x1)")]
        public string CompareFoldersIdenticalFiles_Tab
        {
            get { return ((string)(this["CompareFoldersIdenticalFiles_Tab"])); }
            set { this["CompareFoldersIdenticalFiles_Tab"] = value; }
        }

        /// <summary>
        /// Despite the _Short_ in its name, the default is a complete label with its *.dat pattern.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("License files (*.dat)")]
        public string DAT_Short_Dropdown
        {
            get { return ((string)(this["DAT_Short_Dropdown"])); }
            set { this["DAT_Short_Dropdown"] = value; }
        }

        /// <summary>
        /// This text holds two markers. Because the markers are named rather than placed by
        /// position, a translation may put #x2 before #x1, as long as both stay in the text.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("From #x1 to #x2")]
        public string DatePeriod_Label
        {
            get { return ((string)(this["DatePeriod_Label"])); }
            set { this["DatePeriod_Label"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("The default filters could not be restored.")]
        public string DefaultFilters_Error
        {
            get { return ((string)(this["DefaultFilters_Error"])); }
            set { this["DefaultFilters_Error"] = value; }
        }

        /// <summary>
        /// This is one of the status words for what happened to a file. Its siblings are
        /// MovActionTaken_Label, RenPreActionTaken_Label, RenPosActionTaken_Label,
        /// ShortcutActionTaken_Label, ShortcutsHardLinkActionTaken_Label, NoActionTaken_Label and
        /// ActionTakenFailed_Label.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Deleted")]
        public string DelActionTaken_Label
        {
            get { return ((string)(this["DelActionTaken_Label"])); }
            set { this["DelActionTaken_Label"] = value; }
        }

        /// <summary>
        /// The single marker follows a fixed lead-in. With abc in place of #x1, the label reads
        /// "Example: abc".
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Example: #x1")]
        public string Demo_Label
        {
            get { return ((string)(this["Demo_Label"])); }
            set { this["Demo_Label"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("This license key belongs to another computer.")]
        public string DigitalFingerprintMismatch_Error
        {
            get { return ((string)(this["DigitalFingerprintMismatch_Error"])); }
            set { this["DigitalFingerprintMismatch_Error"] = value; }
        }

        /// <summary>
        /// The key names a count, but the default header is the single word "Duplicates".
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Duplicates")]
        public string DuplicatesCount_Column
        {
            get { return ((string)(this["DuplicatesCount_Column"])); }
            set { this["DuplicatesCount_Column"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Duration")]
        public string Duration_Column
        {
            get { return ((string)(this["Duration_Column"])); }
            set { this["Duration_Column"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("The filter could not be edited.")]
        public string EditFilter_Error
        {
            get { return ((string)(this["EditFilter_Error"])); }
            set { this["EditFilter_Error"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Error")]
        public string Error_MsgCaption
        {
            get { return ((string)(this["Error_MsgCaption"])); }
            set { this["Error_MsgCaption"] = value; }
        }

        /// <summary>
        /// The _Checkbox suffix marks texts shown beside a tick box. NeverRemind_Checkbox is the
        /// other one.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Open the exported file")]
        public string ExportDupListOpenFile_Checkbox
        {
            get { return ((string)(this["ExportDupListOpenFile_Checkbox"])); }
            set { this["ExportDupListOpenFile_Checkbox"] = value; }
        }

        /// <summary>
        /// The _DlgCaption suffix marks window titles, such as this one, FolderBrowser_DlgCaption
        /// and OpenOfflineLicDataFile_DlgCaption.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Export license key")]
        public string ExportLicKey_DlgCaption
        {
            get { return ((string)(this["ExportLicKey_DlgCaption"])); }
            set { this["ExportLicKey_DlgCaption"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("The report could not be exported.")]
        public string ExportSearchReport_Error
        {
            get { return ((string)(this["ExportSearchReport_Error"])); }
            set { this["ExportSearchReport_Error"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Export")]
        public string Export_Button
        {
            get { return ((string)(this["Export_Button"])); }
            set { this["Export_Button"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Failed to reach the activation server. Check the internet connection, or activate offline.")]
        public string FailedToReachActivationServer_Error
        {
            get { return ((string)(this["FailedToReachActivationServer_Error"])); }
            set { this["FailedToReachActivationServer_Error"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Hash")]
        public string FileHash_Column
        {
            get { return ((string)(this["FileHash_Column"])); }
            set { this["FileHash_Column"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("File name")]
        public string FileName_Column
        {
            get { return ((string)(this["FileName_Column"])); }
            set { this["FileName_Column"] = value; }
        }

        /// <summary>
        /// The default "Folder" is the same as Folder_Column's. Because the two keys are separate,
        /// each can be given its own wording without changing the other.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Folder")]
        public string FilePath_Column
        {
            get { return ((string)(this["FilePath_Column"])); }
            set { this["FilePath_Column"] = value; }
        }

        /// <summary>
        /// This header and FileSize_Readable_Column both head a size. This one names bytes in its
        /// default, and the other is just "Size".
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Size (bytes)")]
        public string FileSize_Bytes_Column
        {
            get { return ((string)(this["FileSize_Bytes_Column"])); }
            set { this["FileSize_Bytes_Column"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Size")]
        public string FileSize_Readable_Column
        {
            get { return ((string)(this["FileSize_Readable_Column"])); }
            set { this["FileSize_Readable_Column"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Type")]
        public string FileType_Column
        {
            get { return ((string)(this["FileType_Column"])); }
            set { this["FileType_Column"] = value; }
        }

        /// <summary>
        /// The backslash-quote pairs are C# escapes, so the default text puts real double quotes
        /// around the marker. With abc as #x1, it reads: "abc" was not found.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("\"#x1\" was not found.")]
        public string FindKeywordNotFound_Msg
        {
            get { return ((string)(this["FindKeywordNotFound_Msg"])); }
            set { this["FindKeywordNotFound_Msg"] = value; }
        }

        /// <summary>
        /// The same short word serves as the title of the not-found message.
        /// FindNextFinished_MsgCaption and FindAllResults_MsgCaption are the titles of the other
        /// find messages.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Find")]
        public string FindKeywordNotFound_MsgCaption
        {
            get { return ((string)(this["FindKeywordNotFound_MsgCaption"])); }
            set { this["FindKeywordNotFound_MsgCaption"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("The search has reached the end of the list.")]
        public string FindNextFinished_Msg
        {
            get { return ((string)(this["FindNextFinished_Msg"])); }
            set { this["FindNextFinished_Msg"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Find next")]
        public string FindNextFinished_MsgCaption
        {
            get { return ((string)(this["FindNextFinished_MsgCaption"])); }
            set { this["FindNextFinished_MsgCaption"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Select a folder")]
        public string FolderBrowser_DlgCaption
        {
            get { return ((string)(this["FolderBrowser_DlgCaption"])); }
            set { this["FolderBrowser_DlgCaption"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Folder")]
        public string Folder_Column
        {
            get { return ((string)(this["Folder_Column"])); }
            set { this["Folder_Column"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("This license key cannot be used here.")]
        public string Forbidden_Error
        {
            get { return ((string)(this["Forbidden_Error"])); }
            set { this["Forbidden_Error"] = value; }
        }

        /// <summary>
        /// The \r\n pairs in the attribute are C# escapes for carriage return and line feed. The
        /// default therefore shows #x1, then a blank line, a heading line, and #x2 on the line
        /// below. A replacement text needs real line breaks, not those four visible characters, to
        /// look the same.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("#x1\r\n\r\nDetails for support:\r\n#x2")]
        public string FriendlyActivationError
        {
            // The text is returned with its line breaks and both markers intact. Nothing here
            // fills them in.
            get { return ((string)(this["FriendlyActivationError"])); }
            set { this["FriendlyActivationError"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Full path")]
        public string FullPath_Column
        {
            get { return ((string)(this["FullPath_Column"])); }
            set { this["FullPath_Column"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Genre")]
        public string Genre_Column
        {
            get { return ((string)(this["Genre_Column"])); }
            set { this["Genre_Column"] = value; }
        }

        /// <summary>
        /// This text is worded as a yes-or-no question, unlike the plain error sentences around it.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("This license key came from a giveaway and may not cover the update. Install it anyway?")]
        public string GiveawayUpdateWarn_Msg
        {
            get { return ((string)(this["GiveawayUpdateWarn_Msg"])); }
            set { this["GiveawayUpdateWarn_Msg"] = value; }
        }

        /// <summary>
        /// The key says index, but the default header is the single word "Group".
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Group")]
        public string GroupIndex_Column
        {
            get { return ((string)(this["GroupIndex_Column"])); }
            set { this["GroupIndex_Column"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Please choose a valid date.")]
        public string InvalidDate_Error
        {
            get { return ((string)(this["InvalidDate_Error"])); }
            set { this["InvalidDate_Error"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Please enter a valid folder.")]
        public string InvalidDir_Error
        {
            get { return ((string)(this["InvalidDir_Error"])); }
            set { this["InvalidDir_Error"] = value; }
        }

        /// <summary>
        /// The _Error defaults from InvalidDate_Error to InvalidRenameText_Error are polite
        /// requests that hold no marker.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Please tick at least one list to export.")]
        public string InvalidExportCompareListInput_Error
        {
            get { return ((string)(this["InvalidExportCompareListInput_Error"])); }
            set { this["InvalidExportCompareListInput_Error"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Please enter a file name.")]
        public string InvalidFileName_Error
        {
            get { return ((string)(this["InvalidFileName_Error"])); }
            set { this["InvalidFileName_Error"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Please choose a valid file size.")]
        public string InvalidFileSize_Error
        {
            get { return ((string)(this["InvalidFileSize_Error"])); }
            set { this["InvalidFileSize_Error"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Please enter a hash.")]
        public string InvalidHash_Error
        {
            get { return ((string)(this["InvalidHash_Error"])); }
            set { this["InvalidHash_Error"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("The license key is not valid.")]
        public string InvalidLicenseKey_Error
        {
            get { return ((string)(this["InvalidLicenseKey_Error"])); }
            set { this["InvalidLicenseKey_Error"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Please enter the text to add to the file names.")]
        public string InvalidRenameText_Error
        {
            get { return ((string)(this["InvalidRenameText_Error"])); }
            set { this["InvalidRenameText_Error"] = value; }
        }

        /// <summary>
        /// By its wording, this text covers the case where no file matched.
        /// ItemsRemovalFinished_Msg, with its #x1 count, reports the files that were excluded.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("No file matched, so nothing was excluded.")]
        public string ItemsRemovalFailed_Msg
        {
            get { return ((string)(this["ItemsRemovalFailed_Msg"])); }
            set { this["ItemsRemovalFailed_Msg"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Nothing excluded")]
        public string ItemsRemovalFailed_MsgCaption
        {
            get { return ((string)(this["ItemsRemovalFailed_MsgCaption"])); }
            set { this["ItemsRemovalFailed_MsgCaption"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("#x1 files were excluded from the list.")]
        public string ItemsRemovalFinished_Msg
        {
            get { return ((string)(this["ItemsRemovalFinished_Msg"])); }
            set { this["ItemsRemovalFinished_Msg"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Files excluded")]
        public string ItemsRemovalFinished_MsgCaption
        {
            get { return ((string)(this["ItemsRemovalFinished_MsgCaption"])); }
            set { this["ItemsRemovalFinished_MsgCaption"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("The files could not be excluded.")]
        public string ItemsRemovalToolFailed_Error
        {
            get { return ((string)(this["ItemsRemovalToolFailed_Error"])); }
            set { this["ItemsRemovalToolFailed_Error"] = value; }
        }

        /// <summary>
        /// A single marker at the end of the label. Its wording expects a point in time there.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Last checked for updates: #x1")]
        public string LastUpdateChecked_Label
        {
            get { return ((string)(this["LastUpdateChecked_Label"])); }
            set { this["LastUpdateChecked_Label"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("The license key has expired.")]
        public string LicKeyExpired_Error
        {
            get { return ((string)(this["LicKeyExpired_Error"])); }
            set { this["LicKeyExpired_Error"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("The license key does not cover this version.")]
        public string LicKeyVersionMismatch_Error
        {
            get { return ((string)(this["LicKeyVersionMismatch_Error"])); }
            set { this["LicKeyVersionMismatch_Error"] = value; }
        }

        /// <summary>
        /// The marker comes after the wording "the license key", so it stands in the place of a
        /// key.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Activated with the license key #x1")]
        public string LicStatusActivated
        {
            get { return ((string)(this["LicStatusActivated"])); }
            set { this["LicStatusActivated"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("No license found")]
        public string LicStatusNoLicFound
        {
            get { return ((string)(this["LicStatusNoLicFound"])); }
            set { this["LicStatusNoLicFound"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Reading the license...")]
        public string LicStatusRetrieving
        {
            get { return ((string)(this["LicStatusRetrieving"])); }
            set { this["LicStatusRetrieving"] = value; }
        }

        /// <summary>
        /// This text holds two markers in "#x1 of #x2" order. With 5 for #x1 and 30 for #x2, it
        /// reads "Trial version: 5 of 30 days left".
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Trial version: #x1 of #x2 days left")]
        public string LicStatusTrial_Label
        {
            get { return ((string)(this["LicStatusTrial_Label"])); }
            set { this["LicStatusTrial_Label"] = value; }
        }

        /// <summary>
        /// Despite the Retrieving in its name, the default title is just "License".
        /// LicStatusRetrieving holds the "Reading the license..." wording.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("License")]
        public string LicensePromptRetrieving_DlgCaption
        {
            get { return ((string)(this["LicensePromptRetrieving_DlgCaption"])); }
            set { this["LicensePromptRetrieving_DlgCaption"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Activate DupInOut Duplicate Finder")]
        public string LicensePrompt_DlgCaption
        {
            get { return ((string)(this["LicensePrompt_DlgCaption"])); }
            set { this["LicensePrompt_DlgCaption"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("#x1 files were marked.")]
        public string MarkFinished_Msg
        {
            get { return ((string)(this["MarkFinished_Msg"])); }
            set { this["MarkFinished_Msg"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Files marked")]
        public string MarkFinished_MsgCaption
        {
            get { return ((string)(this["MarkFinished_MsgCaption"])); }
            set { this["MarkFinished_MsgCaption"] = value; }
        }

        /// <summary>
        /// The wording fits both marking and unmarking, and the key names both. MarkFinished_Msg
        /// and UnmarkFinished_Msg report the counts when files did match.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("No file matched, so nothing was changed.")]
        public string MarkUnmarkFailed_Msg
        {
            get { return ((string)(this["MarkUnmarkFailed_Msg"])); }
            set { this["MarkUnmarkFailed_Msg"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Nothing changed")]
        public string MarkUnmarkFailed_MsgCaption
        {
            get { return ((string)(this["MarkUnmarkFailed_MsgCaption"])); }
            set { this["MarkUnmarkFailed_MsgCaption"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Moved")]
        public string MovActionTaken_Label
        {
            get { return ((string)(this["MovActionTaken_Label"])); }
            set { this["MovActionTaken_Label"] = value; }
        }

        /// <summary>
        /// The _ContextMenu suffix marks a menu entry text. This is the only such key in the class.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Move to Recycle Bin")]
        public string MoveToRecycleBin_ContextMenu
        {
            get { return ((string)(this["MoveToRecycleBin_ContextMenu"])); }
            set { this["MoveToRecycleBin_ContextMenu"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Do not show this again")]
        public string NeverRemind_Checkbox
        {
            get { return ((string)(this["NeverRemind_Checkbox"])); }
            set { this["NeverRemind_Checkbox"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Please enter a filter name and its extensions.")]
        public string NewFilter_InvalidInput_Error
        {
            get { return ((string)(this["NewFilter_InvalidInput_Error"])); }
            set { this["NewFilter_InvalidInput_Error"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Not fixed")]
        public string NoActionTaken_Label
        {
            get { return ((string)(this["NoActionTaken_Label"])); }
            set { this["NoActionTaken_Label"] = value; }
        }

        /// <summary>
        /// This text says the list is empty. NoCheckedFiles_Error, further down, says that no file
        /// is marked.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("There are no files in the list.")]
        public string NoFilesForMarking_Error
        {
            get { return ((string)(this["NoFilesForMarking_Error"])); }
            set { this["NoFilesForMarking_Error"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("No")]
        public string No_Button
        {
            get { return ((string)(this["No_Button"])); }
            set { this["No_Button"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("The offline license file is damaged or has expired.")]
        public string OfflineLicFileCorrupted_Error
        {
            get { return ((string)(this["OfflineLicFileCorrupted_Error"])); }
            set { this["OfflineLicFileCorrupted_Error"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("On this date:")]
        public string OnThisDate_Label
        {
            get { return ((string)(this["OnThisDate_Label"])); }
            set { this["OnThisDate_Label"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Open the offline license file")]
        public string OpenOfflineLicDataFile_DlgCaption
        {
            get { return ((string)(this["OpenOfflineLicDataFile_DlgCaption"])); }
            set { this["OpenOfflineLicDataFile_DlgCaption"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Finds duplicate files and helps you fix them.")]
        public string ProgramDesc_Label
        {
            get { return ((string)(this["ProgramDesc_Label"])); }
            set { this["ProgramDesc_Label"] = value; }
        }

        /// <summary>
        /// RemoveFilter_Error, AddFilter_Error, EditFilter_Error and DefaultFilters_Error all
        /// report a filter action that could not be finished. None of them holds a marker.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("The filter could not be removed.")]
        public string RemoveFilter_Error
        {
            get { return ((string)(this["RemoveFilter_Error"])); }
            set { this["RemoveFilter_Error"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Renamed (postfix)")]
        public string RenPosActionTaken_Label
        {
            get { return ((string)(this["RenPosActionTaken_Label"])); }
            set { this["RenPosActionTaken_Label"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Renamed (prefix)")]
        public string RenPreActionTaken_Label
        {
            get { return ((string)(this["RenPreActionTaken_Label"])); }
            set { this["RenPreActionTaken_Label"] = value; }
        }

        /// <summary>
        /// The marker follows a colon, where the wording expects the list of characters that are
        /// not allowed.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("A file name cannot contain these characters: #x1")]
        public string Rename_SanitizeFileName_Msg
        {
            get { return ((string)(this["Rename_SanitizeFileName_Msg"])); }
            set { this["Rename_SanitizeFileName_Msg"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Resolution")]
        public string Resolution_Column
        {
            get { return ((string)(this["Resolution_Column"])); }
            set { this["Resolution_Column"] = value; }
        }

        /// <summary>
        /// The rule this text names, that no extension may be both included and excluded, is stated
        /// only in the wording. No code in this class checks it.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("The filters could not be saved. Please check that no extension is both included and excluded.")]
        public string SaveFilter_Error
        {
            get { return ((string)(this["SaveFilter_Error"])); }
            set { this["SaveFilter_Error"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Selected date: #x1")]
        public string SelectedDate_Label
        {
            get { return ((string)(this["SelectedDate_Label"])); }
            set { this["SelectedDate_Label"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Replaced by a shortcut")]
        public string ShortcutActionTaken_Label
        {
            get { return ((string)(this["ShortcutActionTaken_Label"])); }
            set { this["ShortcutActionTaken_Label"] = value; }
        }

        /// <summary>
        /// The key says Shortcuts, but the default says "hard link". ShortcutActionTaken_Label
        /// holds the shortcut wording.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Replaced by a hard link")]
        public string ShortcutsHardLinkActionTaken_Label
        {
            get { return ((string)(this["ShortcutsHardLinkActionTaken_Label"])); }
            set { this["ShortcutsHardLinkActionTaken_Label"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Done")]
        public string Success_MsgCaption
        {
            get { return ((string)(this["Success_MsgCaption"])); }
            set { this["Success_MsgCaption"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Text files (*.txt)")]
        public string TXT_Full_Dropdown
        {
            get { return ((string)(this["TXT_Full_Dropdown"])); }
            set { this["TXT_Full_Dropdown"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("The task is complete.")]
        public string TaskCompleted_Msg
        {
            get { return ((string)(this["TaskCompleted_Msg"])); }
            set { this["TaskCompleted_Msg"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("The task failed.")]
        public string Task_Failed_Msg
        {
            get { return ((string)(this["Task_Failed_Msg"])); }
            set { this["Task_Failed_Msg"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Title")]
        public string Title_Column
        {
            get { return ((string)(this["Title_Column"])); }
            set { this["Title_Column"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Track")]
        public string Track_Column
        {
            get { return ((string)(this["Track_Column"])); }
            set { this["Track_Column"] = value; }
        }

        /// <summary>
        /// This heading has no marker. TrialExpired_Label, below it, carries the detail.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("The trial has ended")]
        public string TrialExpiredHeading_Label
        {
            get { return ((string)(this["TrialExpiredHeading_Label"])); }
            set { this["TrialExpiredHeading_Label"] = value; }
        }

        /// <summary>
        /// Only #x2 appears here, standing for the length of the trial in "#x2-day". This text has
        /// no #x1, while TrialLimitHeading_Label uses both markers.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("The #x2-day trial is over. Please enter a license key to go on using the program.")]
        public string TrialExpired_Label
        {
            get { return ((string)(this["TrialExpired_Label"])); }
            set { this["TrialExpired_Label"] = value; }
        }

        /// <summary>
        /// With 5 for #x1 and 30 for #x2, the default reads "5 of 30 trial days left".
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("#x1 of #x2 trial days left")]
        public string TrialLimitHeading_Label
        {
            get { return ((string)(this["TrialLimitHeading_Label"])); }
            set { this["TrialLimitHeading_Label"] = value; }
        }

        /// <summary>
        /// A single marker comes where the wording expects an end date.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("The trial ends on #x1.")]
        public string TrialLimit_Label
        {
            get { return ((string)(this["TrialLimit_Label"])); }
            set { this["TrialLimit_Label"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("#x1 files were unmarked.")]
        public string UnmarkFinished_Msg
        {
            get { return ((string)(this["UnmarkFinished_Msg"])); }
            set { this["UnmarkFinished_Msg"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Files unmarked")]
        public string UnmarkFinished_MsgCaption
        {
            get { return ((string)(this["UnmarkFinished_MsgCaption"])); }
            set { this["UnmarkFinished_MsgCaption"] = value; }
        }

        /// <summary>
        /// The marker follows a colon, so whatever text is put there is added after "The update
        /// failed:".
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("The update failed: #x1")]
        public string UpdateFailed_Msg
        {
            get { return ((string)(this["UpdateFailed_Msg"])); }
            set { this["UpdateFailed_Msg"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Update failed")]
        public string UpdateFailed_MsgCaption
        {
            get { return ((string)(this["UpdateFailed_MsgCaption"])); }
            set { this["UpdateFailed_MsgCaption"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Downloading the update...")]
        public string UpdateInstallStatus_Label
        {
            get { return ((string)(this["UpdateInstallStatus_Label"])); }
            set { this["UpdateInstallStatus_Label"] = value; }
        }

        /// <summary>
        /// Another yes-or-no question, in the same style as GiveawayUpdateWarn_Msg.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("A new version is available. Install it now?")]
        public string UpdatePrompt_Label
        {
            get { return ((string)(this["UpdatePrompt_Label"])); }
            set { this["UpdatePrompt_Label"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("You have the newest version.")]
        public string UpdatesNotAvailable_Msg
        {
            get { return ((string)(this["UpdatesNotAvailable_Msg"])); }
            set { this["UpdatesNotAvailable_Msg"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("No updates")]
        public string UpdatesNotAvailable_MsgCaption
        {
            get { return ((string)(this["UpdatesNotAvailable_MsgCaption"])); }
            set { this["UpdatesNotAvailable_MsgCaption"] = value; }
        }

        /// <summary>
        /// With 2.1 as #x1, the label reads "Version 2.1".
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Version #x1")]
        public string VersionInfo_Label
        {
            // The returned text still holds its marker. Substitution happens outside this class.
            get { return ((string)(this["VersionInfo_Label"])); }
            set { this["VersionInfo_Label"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Warning")]
        public string Warning_MsgCaption
        {
            get { return ((string)(this["Warning_MsgCaption"])); }
            set { this["Warning_MsgCaption"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Year")]
        public string Year_Column
        {
            get { return ((string)(this["Year_Column"])); }
            set { this["Year_Column"] = value; }
        }

        /// <summary>
        /// Yes_Button and No_Button hold the two answer texts. Their keys end in _Button, like
        /// Export_Button.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Yes")]
        public string Yes_Button
        {
            get { return ((string)(this["Yes_Button"])); }
            set { this["Yes_Button"] = value; }
        }

        /// <summary>
        /// Progress text with one running count, for the collecting step.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Collecting files: #x1 found")]
        public string ScanCollectingFiles_Label
        {
            get { return ((string)(this["ScanCollectingFiles_Label"])); }
            set { this["ScanCollectingFiles_Label"] = value; }
        }

        /// <summary>
        /// Two markers in "#x1 of #x2" order. With 40 for #x1 and 200 for #x2, it reads "Comparing
        /// files: 40 of 200".
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Comparing files: #x1 of #x2")]
        public string ScanComparingFiles_Label
        {
            get { return ((string)(this["ScanComparingFiles_Label"])); }
            set { this["ScanComparingFiles_Label"] = value; }
        }

        /// <summary>
        /// This is the only text in the class with a #x3 marker. The wording puts two counts first
        /// and an amount of space last, so a replacement has to keep all three markers.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("#x1 groups, #x2 files, #x3 taken by the duplicates")]
        public string DuplicatesTotals_Label
        {
            get { return ((string)(this["DuplicatesTotals_Label"])); }
            set { this["DuplicatesTotals_Label"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("#x1 files were found.")]
        public string FindAllResults_Msg
        {
            get { return ((string)(this["FindAllResults_Msg"])); }
            set { this["FindAllResults_Msg"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Find all")]
        public string FindAllResults_MsgCaption
        {
            get { return ((string)(this["FindAllResults_MsgCaption"])); }
            set { this["FindAllResults_MsgCaption"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("No file is marked.")]
        public string NoCheckedFiles_Error
        {
            get { return ((string)(this["NoCheckedFiles_Error"])); }
            set { this["NoCheckedFiles_Error"] = value; }
        }

        /// <summary>
        /// One count marker. RecycleFilesConfirm_Msg, RenameFilesConfirm_Msg,
        /// ShortcutFilesConfirm_Msg and HardLinkFilesConfirm_Msg share this shape.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Delete the #x1 marked files for good?")]
        public string DeleteFilesConfirm_Msg
        {
            get { return ((string)(this["DeleteFilesConfirm_Msg"])); }
            set { this["DeleteFilesConfirm_Msg"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Move the #x1 marked files to the Recycle Bin?")]
        public string RecycleFilesConfirm_Msg
        {
            get { return ((string)(this["RecycleFilesConfirm_Msg"])); }
            set { this["RecycleFilesConfirm_Msg"] = value; }
        }

        /// <summary>
        /// Two markers: #x1 for the number of files and #x2 in the place of the destination.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Move the #x1 marked files to #x2?")]
        public string MoveFilesConfirm_Msg
        {
            get { return ((string)(this["MoveFilesConfirm_Msg"])); }
            set { this["MoveFilesConfirm_Msg"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Rename the #x1 marked files?")]
        public string RenameFilesConfirm_Msg
        {
            get { return ((string)(this["RenameFilesConfirm_Msg"])); }
            set { this["RenameFilesConfirm_Msg"] = value; }
        }

        /// <summary>
        /// The wording says the marked files are replaced by shortcuts to the unmarked file of
        /// their group. NoFileToLinkTo_Error covers a group in which every file is marked.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Replace the #x1 marked files by shortcuts to the unmarked file of their group?")]
        public string ShortcutFilesConfirm_Msg
        {
            get { return ((string)(this["ShortcutFilesConfirm_Msg"])); }
            set { this["ShortcutFilesConfirm_Msg"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Replace the #x1 marked files by hard links to the unmarked file of their group?")]
        public string HardLinkFilesConfirm_Msg
        {
            get { return ((string)(this["HardLinkFilesConfirm_Msg"])); }
            set { this["HardLinkFilesConfirm_Msg"] = value; }
        }

        /// <summary>
        /// This text has no marker, so it does not name which group is affected.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Every file of this group is marked, so no file is left to point at.")]
        public string NoFileToLinkTo_Error
        {
            get { return ((string)(this["NoFileToLinkTo_Error"])); }
            set { this["NoFileToLinkTo_Error"] = value; }
        }

        /// <summary>
        /// Two counts, for the fixed files and the failed ones. With 8 and 2, the default reads "8
        /// files were fixed and 2 failed." followed by the pointer to the activity history.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("#x1 files were fixed and #x2 failed. The activity history has the details.")]
        public string FixFinished_Msg
        {
            get { return ((string)(this["FixFinished_Msg"])); }
            set { this["FixFinished_Msg"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("#x1 files were put back.")]
        public string UndoFinished_Msg
        {
            get { return ((string)(this["UndoFinished_Msg"])); }
            set { this["UndoFinished_Msg"] = value; }
        }

        /// <summary>
        /// The sentence ends in a colon, so by its wording a list of files is meant to follow it.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("These files could not be put back:")]
        public string UndoNotPossible_Msg
        {
            get { return ((string)(this["UndoNotPossible_Msg"])); }
            set { this["UndoNotPossible_Msg"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("HTML files (*.html)")]
        public string HTML_Dropdown
        {
            get { return ((string)(this["HTML_Dropdown"])); }
            set { this["HTML_Dropdown"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Modified")]
        public string DateModified_Column
        {
            get { return ((string)(this["DateModified_Column"])); }
            set { this["DateModified_Column"] = value; }
        }

        /// <summary>
        /// Two counts, for the files copied or moved and the files left unchanged.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("#x1 files were copied or moved; #x2 were left as they were.")]
        public string FolderCompareActionFinished_Msg
        {
            get { return ((string)(this["FolderCompareActionFinished_Msg"])); }
            set { this["FolderCompareActionFinished_Msg"] = value; }
        }

        /// <summary>
        /// This long warning holds no marker. ImageSearchModeWarn_Msg, which follows, has the same
        /// shape.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("The music search finds songs with the same artist and title in their tags, even where the files differ. Please check the files before you fix them.")]
        public string MusicSearchModeWarn_Msg
        {
            get { return ((string)(this["MusicSearchModeWarn_Msg"])); }
            set { this["MusicSearchModeWarn_Msg"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("The image search finds pictures that look alike, even where the files differ in size or format. Please check the pictures before you fix them.")]
        public string ImageSearchModeWarn_Msg
        {
            get { return ((string)(this["ImageSearchModeWarn_Msg"])); }
            set { this["ImageSearchModeWarn_Msg"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Add filter")]
        public string AddFilter_DlgCaption
        {
            get { return ((string)(this["AddFilter_DlgCaption"])); }
            set { this["AddFilter_DlgCaption"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Edit filter")]
        public string EditFilter_DlgCaption
        {
            get { return ((string)(this["EditFilter_DlgCaption"])); }
            set { this["EditFilter_DlgCaption"] = value; }
        }

        /// <summary>
        /// The escaped quotes put real double quotes around the filter name that stands where #x1
        /// is.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Remove the filter \"#x1\"?")]
        public string RemoveFilterConfirm_Msg
        {
            get { return ((string)(this["RemoveFilterConfirm_Msg"])); }
            set { this["RemoveFilterConfirm_Msg"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Close DupInOut Duplicate Finder?")]
        public string CloseConfirm_Msg
        {
            get { return ((string)(this["CloseConfirm_Msg"])); }
            set { this["CloseConfirm_Msg"] = value; }
        }

        /// <summary>
        /// A yes-or-no question about closing. It names the setting that causes the warning only in
        /// words.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("The lists are not kept when the program closes, because saving sessions is turned off in the settings. Close anyway?")]
        public string SaveSessionWarning_Msg
        {
            get { return ((string)(this["SaveSessionWarning_Msg"])); }
            set { this["SaveSessionWarning_Msg"] = value; }
        }

        /// <summary>
        /// This is the last text. To add another, copy one property block, use the new name both as
        /// the property name and as the indexer key, and give it a default in the attribute.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Scan finished")]
        public string ScanFinished_MsgCaption
        {
            get { return ((string)(this["ScanFinished_MsgCaption"])); }
            set { this["ScanFinished_MsgCaption"] = value; }
        }
    }
}

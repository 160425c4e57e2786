/*
 * Keeps the program's per-user options as typed properties over ApplicationSettingsBase, which
 * stores every value under a string key. Each property reads and writes the base indexer with a
 * key equal to its own name and converts between object and its declared type. Until a value is
 * stored for the user, a read returns the DefaultSettingValue text converted to the property type.
 * All code reaches the options through the one shared instance that Default exposes.
 */
namespace DupInOut.Data.Settings
{
    using System.Configuration;

    /// <summary>
    /// User options of the program, saved per user by Save().
    /// </summary>
    public sealed partial class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Created once when the class is first used. The Synchronized wrapper makes the base class
        /// lock around reads and writes, so several threads can share this single instance.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(ApplicationSettingsBase.Synchronized(new Settings())));

        /// <summary>
        /// Returns the same wrapped instance on every call, so a value set by one caller is seen by
        /// all others.
        /// </summary>
        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// The default text "28" is converted to an int the first time this setting is read with no
        /// stored value.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("28")]
        public int AboutDlg_BuyKeyRowID
        {
            // The key must equal a declared setting name exactly; a misspelled key throws
            // SettingsPropertyNotFoundException at run time, not at compile time.
            get { return ((int)(this["AboutDlg_BuyKeyRowID"])); }
            // Writing through the indexer first raises SettingChanging, which a handler can cancel
            // to keep the old value, and then PropertyChanged.
            set { this["AboutDlg_BuyKeyRowID"] = value; }
        }

        /// <summary>
        /// "True" and "False" defaults are parsed by the Boolean type converter into real bool
        /// values before the first read returns.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("False")]
        public bool ApplicationLoading
        {
            // The cast unboxes the stored object, so the stored value must be a bool; any other
            // type throws InvalidCastException.
            get { return ((bool)(this["ApplicationLoading"])); }
            set { this["ApplicationLoading"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool AutoDeleteOldActivityHistory
        {
            get { return ((bool)(this["AutoDeleteOldActivityHistory"])); }
            set { this["AutoDeleteOldActivityHistory"] = value; }
        }

        /// <summary>
        /// Defaults to 60; the setter accepts any int, including zero or negative values.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("60")]
        public int AutoDeleteOldActivityHistoryDays
        {
            get { return ((int)(this["AutoDeleteOldActivityHistoryDays"])); }
            set { this["AutoDeleteOldActivityHistoryDays"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool AutoDeleteOldLogFiles
        {
            get { return ((bool)(this["AutoDeleteOldLogFiles"])); }
            set { this["AutoDeleteOldLogFiles"] = value; }
        }

        /// <summary>
        /// Defaults to 7; like every int here, the text default is converted once and then cached
        /// with the other property values.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("7")]
        public int AutoDeleteOldLogFilesDays
        {
            get { return ((int)(this["AutoDeleteOldLogFilesDays"])); }
            set { this["AutoDeleteOldLogFilesDays"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool AutoResolveSSLTLSSecureChannelErrors
        {
            get { return ((bool)(this["AutoResolveSSLTLSSecureChannelErrors"])); }
            set { this["AutoResolveSSLTLSSecureChannelErrors"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool AutoSaveSessions
        {
            get { return ((bool)(this["AutoSaveSessions"])); }
            set { this["AutoSaveSessions"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool AutoUpdateCheck
        {
            get { return ((bool)(this["AutoUpdateCheck"])); }
            set { this["AutoUpdateCheck"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool CloseConfirm
        {
            get { return ((bool)(this["CloseConfirm"])); }
            set { this["CloseConfirm"] = value; }
        }

        /// <summary>
        /// String settings need no conversion: the default text itself is the starting value.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string CopyToFolderFolderCompareDlgTarget_MRU
        {
            get { return ((string)(this["CopyToFolderFolderCompareDlgTarget_MRU"])); }
            set { this["CopyToFolderFolderCompareDlgTarget_MRU"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string CustomBuildAffCode
        {
            get { return ((string)(this["CustomBuildAffCode"])); }
            set { this["CustomBuildAffCode"] = value; }
        }

        /// <summary>
        /// Defaults to 420; the getter's int cast means a stored long or double would fail to
        /// unbox.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("420")]
        public int DecodePixelWidth_ImgPreviewOptimize
        {
            get { return ((int)(this["DecodePixelWidth_ImgPreviewOptimize"])); }
            set { this["DecodePixelWidth_ImgPreviewOptimize"] = value; }
        }

        /// <summary>
        /// The default "_duplicate" is returned exactly, underscore included.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("_duplicate")]
        public string DefaultPostfix
        {
            get { return ((string)(this["DefaultPostfix"])); }
            set { this["DefaultPostfix"] = value; }
        }

        /// <summary>
        /// The default "duplicate_" puts the underscore last, the reverse of DefaultPostfix.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("duplicate_")]
        public string DefaultPrefix
        {
            get { return ((string)(this["DefaultPrefix"])); }
            set { this["DefaultPrefix"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool DisplayCompareMethodWarn
        {
            get { return ((bool)(this["DisplayCompareMethodWarn"])); }
            set { this["DisplayCompareMethodWarn"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool DisplayFilterRemovePrompt
        {
            get { return ((bool)(this["DisplayFilterRemovePrompt"])); }
            set { this["DisplayFilterRemovePrompt"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool DisplayFindAllResultsCount
        {
            get { return ((bool)(this["DisplayFindAllResultsCount"])); }
            set { this["DisplayFindAllResultsCount"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool DisplayImageSearchModeWarn
        {
            get { return ((bool)(this["DisplayImageSearchModeWarn"])); }
            set { this["DisplayImageSearchModeWarn"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool DisplayIntroFolderCompareDlg
        {
            get { return ((bool)(this["DisplayIntroFolderCompareDlg"])); }
            set { this["DisplayIntroFolderCompareDlg"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool DisplayItemsRemovalResultsCount
        {
            get { return ((bool)(this["DisplayItemsRemovalResultsCount"])); }
            set { this["DisplayItemsRemovalResultsCount"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool DisplayMarkUnmarkResultsCount
        {
            get { return ((bool)(this["DisplayMarkUnmarkResultsCount"])); }
            set { this["DisplayMarkUnmarkResultsCount"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool DisplayMusicMetadataWarn
        {
            get { return ((bool)(this["DisplayMusicMetadataWarn"])); }
            set { this["DisplayMusicMetadataWarn"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool DisplaySaveSessionWarning
        {
            get { return ((bool)(this["DisplaySaveSessionWarning"])); }
            set { this["DisplaySaveSessionWarning"] = value; }
        }

        /// <summary>
        /// One of the few bool settings that start as False.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("False")]
        public bool EnableBeep
        {
            get { return ((bool)(this["EnableBeep"])); }
            set { this["EnableBeep"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool EnableMRUs
        {
            get { return ((bool)(this["EnableMRUs"])); }
            set { this["EnableMRUs"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool EnableNotifyBalloons
        {
            get { return ((bool)(this["EnableNotifyBalloons"])); }
            set { this["EnableNotifyBalloons"] = value; }
        }

        /// <summary>
        /// Defaults to 3; the range of accepted levels is not limited by this setter.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("3")]
        public int ErrorLoggingLevel
        {
            get { return ((int)(this["ErrorLoggingLevel"])); }
            set { this["ErrorLoggingLevel"] = value; }
        }

        /// <summary>
        /// Defaults to 1.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("1")]
        public int FileCompareAlgo_ComboIndex
        {
            get { return ((int)(this["FileCompareAlgo_ComboIndex"])); }
            set { this["FileCompareAlgo_ComboIndex"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string FileTypeFilters
        {
            get { return ((string)(this["FileTypeFilters"])); }
            set { this["FileTypeFilters"] = value; }
        }

        /// <summary>
        /// Holds a single string, starting from an empty default; any structure inside it is
        /// carried as plain text.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string Find_MRU
        {
            get { return ((string)(this["Find_MRU"])); }
            set { this["Find_MRU"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool FlashTaskbarIcon
        {
            get { return ((bool)(this["FlashTaskbarIcon"])); }
            set { this["FlashTaskbarIcon"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string FolderCompare_MRU
        {
            get { return ((string)(this["FolderCompare_MRU"])); }
            set { this["FolderCompare_MRU"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool IgnoreHiddenFiles
        {
            get { return ((bool)(this["IgnoreHiddenFiles"])); }
            set { this["IgnoreHiddenFiles"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool IgnoreSystemFiles
        {
            get { return ((bool)(this["IgnoreSystemFiles"])); }
            set { this["IgnoreSystemFiles"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool IgnoreRecycleBinContents
        {
            get { return ((bool)(this["IgnoreRecycleBinContents"])); }
            set { this["IgnoreRecycleBinContents"] = value; }
        }

        /// <summary>
        /// Starts as False, unlike the other Ignore settings, which start as True.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("False")]
        public bool IgnoreSubFolders
        {
            get { return ((bool)(this["IgnoreSubFolders"])); }
            set { this["IgnoreSubFolders"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool IgnoreZeroSizedFiles
        {
            get { return ((bool)(this["IgnoreZeroSizedFiles"])); }
            set { this["IgnoreZeroSizedFiles"] = value; }
        }

        /// <summary>
        /// Being user-scoped, this flag is kept separately for each user profile, not once per
        /// machine.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("False")]
        public bool IsRunning
        {
            get { return ((bool)(this["IsRunning"])); }
            set { this["IsRunning"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string Lang
        {
            get { return ((string)(this["Lang"])); }
            set { this["Lang"] = value; }
        }

        /// <summary>
        /// Defaults to 0.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("0")]
        public int LastActStatus
        {
            get { return ((int)(this["LastActStatus"])); }
            set { this["LastActStatus"] = value; }
        }

        /// <summary>
        /// The default text is converted to DateTime by the type converter when no value is stored;
        /// a stored value must unbox as DateTime.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("01/01/2000 00:00:00")]
        public global::System.DateTime LastUpdateChecked
        {
            get { return ((global::System.DateTime)(this["LastUpdateChecked"])); }
            set { this["LastUpdateChecked"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("0")]
        public int LogFileIncrementalIndex
        {
            get { return ((int)(this["LogFileIncrementalIndex"])); }
            set { this["LogFileIncrementalIndex"] = value; }
        }

        /// <summary>
        /// Stored as plain text, unlike LastUpdateChecked, so no date conversion happens on read or
        /// write.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string LogFileLastWriteDate
        {
            get { return ((string)(this["LogFileLastWriteDate"])); }
            set { this["LogFileLastWriteDate"] = value; }
        }

        /// <summary>
        /// The default 10485760 equals 10 × 1024 × 1024, well within int's largest value of
        /// 2147483647.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("10485760")]
        public int LogFileMaxSize
        {
            get { return ((int)(this["LogFileMaxSize"])); }
            set { this["LogFileMaxSize"] = value; }
        }

        /// <summary>
        /// Double settings accept a whole-number default, so "120" becomes 120.0.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("120")]
        public double MainUI_DuplicatesList_AlbumColumnWidth
        {
            get { return ((double)(this["MainUI_DuplicatesList_AlbumColumnWidth"])); }
            set { this["MainUI_DuplicatesList_AlbumColumnWidth"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("120")]
        public double MainUI_DuplicatesList_ArtistColumnWidth
        {
            get { return ((double)(this["MainUI_DuplicatesList_ArtistColumnWidth"])); }
            set { this["MainUI_DuplicatesList_ArtistColumnWidth"] = value; }
        }

        /// <summary>
        /// The width settings start between 50 and 150, each stored under its own key.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("70")]
        public double MainUI_DuplicatesList_BitDepthColumnWidth
        {
            get { return ((double)(this["MainUI_DuplicatesList_BitDepthColumnWidth"])); }
            set { this["MainUI_DuplicatesList_BitDepthColumnWidth"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("70")]
        public double MainUI_DuplicatesList_BitrateColumnWidth
        {
            get { return ((double)(this["MainUI_DuplicatesList_BitrateColumnWidth"])); }
            set { this["MainUI_DuplicatesList_BitrateColumnWidth"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("80")]
        public double MainUI_DuplicatesList_DurationColumnWidth
        {
            get { return ((double)(this["MainUI_DuplicatesList_DurationColumnWidth"])); }
            set { this["MainUI_DuplicatesList_DurationColumnWidth"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("90")]
        public double MainUI_DuplicatesList_GenreColumnWidth
        {
            get { return ((double)(this["MainUI_DuplicatesList_GenreColumnWidth"])); }
            set { this["MainUI_DuplicatesList_GenreColumnWidth"] = value; }
        }

        /// <summary>
        /// Defaults to 64.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("64")]
        public double MainUI_DuplicatesList_ImagePreviewColumnWidth
        {
            get { return ((double)(this["MainUI_DuplicatesList_ImagePreviewColumnWidth"])); }
            set { this["MainUI_DuplicatesList_ImagePreviewColumnWidth"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("90")]
        public double MainUI_DuplicatesList_ResolutionColumnWidth
        {
            get { return ((double)(this["MainUI_DuplicatesList_ResolutionColumnWidth"])); }
            set { this["MainUI_DuplicatesList_ResolutionColumnWidth"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("150")]
        public double MainUI_DuplicatesList_TitleColumnWidth
        {
            get { return ((double)(this["MainUI_DuplicatesList_TitleColumnWidth"])); }
            set { this["MainUI_DuplicatesList_TitleColumnWidth"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("50")]
        public double MainUI_DuplicatesList_TrackColumnWidth
        {
            get { return ((double)(this["MainUI_DuplicatesList_TrackColumnWidth"])); }
            set { this["MainUI_DuplicatesList_TrackColumnWidth"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("50")]
        public double MainUI_DuplicatesList_YearColumnWidth
        {
            get { return ((double)(this["MainUI_DuplicatesList_YearColumnWidth"])); }
            set { this["MainUI_DuplicatesList_YearColumnWidth"] = value; }
        }

        /// <summary>
        /// Shares the 64 default with MainUI_DuplicatesList_ImagePreviewColumnWidth but uses its
        /// own key, so the two widths change independently.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("64")]
        public double MainUI_ExcludedList_ImagePreviewColumnWidth
        {
            get { return ((double)(this["MainUI_ExcludedList_ImagePreviewColumnWidth"])); }
            set { this["MainUI_ExcludedList_ImagePreviewColumnWidth"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string MarkByHash_MRU
        {
            get { return ((string)(this["MarkByHash_MRU"])); }
            set { this["MarkByHash_MRU"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string MarkByName_MRU
        {
            get { return ((string)(this["MarkByName_MRU"])); }
            set { this["MarkByName_MRU"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string MarkByPath_MRU
        {
            get { return ((string)(this["MarkByPath_MRU"])); }
            set { this["MarkByPath_MRU"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string MoveToFolderFolderCompareDlgTarget_MRU
        {
            get { return ((string)(this["MoveToFolderFolderCompareDlgTarget_MRU"])); }
            set { this["MoveToFolderFolderCompareDlgTarget_MRU"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string MoveToFolderTarget_MRU
        {
            get { return ((string)(this["MoveToFolderTarget_MRU"])); }
            set { this["MoveToFolderTarget_MRU"] = value; }
        }

        /// <summary>
        /// Defaults to 0, an index stored as int.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("0")]
        public int MusicTagsMissingActionIndex
        {
            get { return ((int)(this["MusicTagsMissingActionIndex"])); }
            set { this["MusicTagsMissingActionIndex"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("False")]
        public bool OfflineActivationOptionVisible
        {
            get { return ((bool)(this["OfflineActivationOptionVisible"])); }
            set { this["OfflineActivationOptionVisible"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string OrganizeTarget_MRU
        {
            get { return ((string)(this["OrganizeTarget_MRU"])); }
            set { this["OrganizeTarget_MRU"] = value; }
        }

        /// <summary>
        /// Starts as True.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool OverrideIgnore
        {
            get { return ((bool)(this["OverrideIgnore"])); }
            set { this["OverrideIgnore"] = value; }
        }

        /// <summary>
        /// The default 20971520 equals 20 × 1024 × 1024, twice LogFileMaxSize.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("20971520")]
        public int PreviewFileSizeLimit
        {
            get { return ((int)(this["PreviewFileSizeLimit"])); }
            set { this["PreviewFileSizeLimit"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool ProportionalHeightWidth
        {
            get { return ((bool)(this["ProportionalHeightWidth"])); }
            set { this["ProportionalHeightWidth"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool RegisterShellEntry
        {
            get { return ((bool)(this["RegisterShellEntry"])); }
            set { this["RegisterShellEntry"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string RenameFile_MRU
        {
            get { return ((string)(this["RenameFile_MRU"])); }
            set { this["RenameFile_MRU"] = value; }
        }

        /// <summary>
        /// Skins_VM compares this text exactly, with case, against skin file names without their
        /// extension, and preselects no skin when none is equal.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string Skin
        {
            get { return ((string)(this["Skin"])); }
            set { this["Skin"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string TRACT
        {
            get { return ((string)(this["TRACT"])); }
            set { this["TRACT"] = value; }
        }

        /// <summary>
        /// Defaults to 7.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("7")]
        public int UpdateCheckupInterval
        {
            get { return ((int)(this["UpdateCheckupInterval"])); }
            // Each added setting needs its own property with both attributes and an indexer key
            // equal to the property name, as in every property above.
            set { this["UpdateCheckupInterval"] = value; }
        }
    }
}

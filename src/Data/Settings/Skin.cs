/*
 * Keeps the colours of the current skin as user-scoped application settings: one string property
 * per colour, plus the IsDarkSkin flag. Each property reads and writes the base class indexer
 * under its own name, so a value never set returns its DefaultSettingValue.
 * MainWindow.LoadLanguageAndSkin reloads Default and then loads the chosen skin file into it.
 * LoadSkinColors then turns each colour string into a frozen brush.
 */
namespace DupInOut.Data.Settings
{
    using System.Configuration;

    /// <summary>
    /// The colours of the chosen skin file; the defaults are those of the default skin.
    /// </summary>
    public sealed partial class Skin : ApplicationSettingsBase
    {
        /// <summary>
        /// Wrapped by ApplicationSettingsBase.Synchronized, so reads and writes through this one
        /// shared instance are serialised across threads. The cast is needed because Synchronized
        /// returns the base type.
        /// </summary>
        private static Skin defaultInstance = ((Skin)(ApplicationSettingsBase.Synchronized(new Skin())));

        /// <summary>
        /// The single instance that MainWindow loads skin files into and reads colours from. A new
        /// Skin() made elsewhere would be a separate set that no skin file was loaded into.
        /// </summary>
        public static Skin Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// Kept as text like every other value here, so a reader compares strings such as "False"
        /// rather than reading a bool.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("False")]
        public string IsDarkSkin
        {
            get { return ((string)(this["IsDarkSkin"])); }
            set { this["IsDarkSkin"] = value; }
        }

        /// <summary>
        /// Colours are #AARRGGBB strings with the alpha byte first, turned into brushes by
        /// MainWindow.GetSkinBrush. The Group1 and Group2 pairs colour alternate duplicate groups
        /// and the rows of the folder-compare lists.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("#FFFFFFFF")]
        public string DupListGroup1BackColor
        {
            get { return ((string)(this["DupListGroup1BackColor"])); }
            set { this["DupListGroup1BackColor"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("#FF000000")]
        public string DupListGroup1ForeColor
        {
            get { return ((string)(this["DupListGroup1ForeColor"])); }
            set { this["DupListGroup1ForeColor"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("#FFE6EEF8")]
        public string DupListGroup2BackColor
        {
            get { return ((string)(this["DupListGroup2BackColor"])); }
            set { this["DupListGroup2BackColor"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("#FF000000")]
        public string DupListGroup2ForeColor
        {
            get { return ((string)(this["DupListGroup2ForeColor"])); }
            set { this["DupListGroup2ForeColor"] = value; }
        }

        /// <summary>
        /// These six colours feed the static brushes on Settings rather than fields of MainWindow,
        /// so code can read them without a reference to the window.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("#FFFFFFFF")]
        public string DupListCellFindResetBackColor
        {
            get { return ((string)(this["DupListCellFindResetBackColor"])); }
            set { this["DupListCellFindResetBackColor"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("#FF000000")]
        public string DupListCellFindResetForeColor
        {
            get { return ((string)(this["DupListCellFindResetForeColor"])); }
            set { this["DupListCellFindResetForeColor"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("#FFFFF2A8")]
        public string DupListCellMatchFoundBackColor
        {
            get { return ((string)(this["DupListCellMatchFoundBackColor"])); }
            set { this["DupListCellMatchFoundBackColor"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("#FF000000")]
        public string DupListCellMatchFoundForeColor
        {
            get { return ((string)(this["DupListCellMatchFoundForeColor"])); }
            set { this["DupListCellMatchFoundForeColor"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("#FFFFC766")]
        public string DupListCellMatchFound2BackColor
        {
            get { return ((string)(this["DupListCellMatchFound2BackColor"])); }
            set { this["DupListCellMatchFound2BackColor"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("#FF000000")]
        public string DupListCellMatchFound2ForeColor
        {
            get { return ((string)(this["DupListCellMatchFound2ForeColor"])); }
            set { this["DupListCellMatchFound2ForeColor"] = value; }
        }

        /// <summary>
        /// The ItemsToFix and ItemsToKeep colours are only handed on, as brushes, to the Activity
        /// window.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("#FFFBE0E0")]
        public string DupListItemsToFixBackColor
        {
            get { return ((string)(this["DupListItemsToFixBackColor"])); }
            set { this["DupListItemsToFixBackColor"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("#FF000000")]
        public string DupListItemsToFixForeColor
        {
            get { return ((string)(this["DupListItemsToFixForeColor"])); }
            set { this["DupListItemsToFixForeColor"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("#FFFFFFFF")]
        public string DupListItemsToKeepBackColor
        {
            get { return ((string)(this["DupListItemsToKeepBackColor"])); }
            set { this["DupListItemsToKeepBackColor"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("#FF000000")]
        public string DupListItemsToKeepForeColor
        {
            get { return ((string)(this["DupListItemsToKeepForeColor"])); }
            set { this["DupListItemsToKeepForeColor"] = value; }
        }
    }
}

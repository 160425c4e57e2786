namespace DupInOut.Data.Settings
{
    using System.Configuration;

    /// <summary>
    /// The colours of the chosen skin file.
    /// </summary>
    public sealed partial class Skin : ApplicationSettingsBase
    {
        private static Skin defaultInstance = ((Skin)(ApplicationSettingsBase.Synchronized(new Skin())));

        public static Skin Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("False")]
        public string IsDarkSkin
        {
            get { return ((string)(this["IsDarkSkin"])); }
            set { this["IsDarkSkin"] = value; }
        }
    }
}

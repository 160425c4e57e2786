namespace DupInOut.Classes
{
    /// <summary>
    /// An item of the language combo in AppSettings: the name of a language file.
    /// </summary>
    public class Language
    {
        public string Name { get; set; }
    }
}

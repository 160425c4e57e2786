namespace DupInOut.Classes
{
    public class NameValueProperty
    {
        /// <summary>
        /// One Name=Value line of a language or skin file.
        /// </summary>
        public class NMProperty
        {
            public string Name { get; set; }
            public string Value { get; set; }
        }
    }
}

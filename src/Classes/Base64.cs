/*
 * Converts text to and from Base64 through its UTF-8 bytes, so Decode(Encode(s)) returns s.
 */
using System;
using System.Text;

namespace DupInOut.Classes
{
    public class Base64
    {
        public string Decode(string encodedData)
        {
            // Throws FormatException when encodedData is not valid Base64.
            byte[] encodedDataAsBytes = System.Convert.FromBase64String(encodedData);
            string returnValue = System.Text.Encoding.UTF8.GetString(encodedDataAsBytes);
            return returnValue;
        }

        public string Encode(string plainText)
        {
            byte[] plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }
    }
}

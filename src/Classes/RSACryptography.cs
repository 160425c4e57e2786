/*
 * Reads a message that was raised to the private exponent, using only the public key from an XML
 * string. The Base64 text becomes a big integer, is raised to the public exponent modulo the
 * modulus, and has bytes stripped from its top. The rest is reversed and decoded as UTF-8. Any
 * failure comes back as a string starting with "Error: " instead of an exception.
 */
using System;
using System.Numerics;
using System.Security.Cryptography;

namespace DupInOut.Classes
{
    public static class RSACryptography
        {
            public static string Decrypt(string encryptedData, string publicKey, int keySize = 2048)
            {
                try
                {
                    // The key size given here is the provider's starting size; the key imported on
                    // the next line replaces it.
                    var rsa = new RSACryptoServiceProvider(keySize);
                    rsa.FromXmlString(publicKey);

                    byte[] cipherData = Convert.FromBase64String(encryptedData);
                    byte[] paddedData = PublicDecryption(rsa, cipherData);

                    return System.Text.Encoding.UTF8.GetString(paddedData);
                }
                catch (Exception ex)
                {
                    return "Error: " + ex.Message;
                }
            }

            private static byte[] PublicDecryption(this RSACryptoServiceProvider rsa, byte[] cipherData)
            {
                if (cipherData == null)
                    throw new ArgumentNullException("cipherData");

                // BigInteger reads the array little-endian and two's complement, so a last byte at
                // 0x80 or above gives a negative value.
                BigInteger supposedEncryptedMessage = new BigInteger(cipherData);
                // False exports only the public part: exponent and modulus as big-endian byte
                // arrays.
                RSAParameters rsaParameters = rsa.ExportParameters(false);

                BigInteger exponent = GetBig(rsaParameters.Exponent);
                BigInteger modulus = GetBig(rsaParameters.Modulus);

                BigInteger supposedSignedPadded = BigInteger.ModPow(supposedEncryptedMessage, exponent, modulus);
                byte[] supposedSignedPaddedBytes = supposedSignedPadded.ToByteArray();

                // Drops the most significant byte of the little-endian result. Example: 20 bytes
                // become 19, RemovePadding leaves 15, and reversing gives them back in big-endian
                // order.
                byte[] hash = new byte[supposedSignedPaddedBytes.Length - 1];
                Array.Copy(supposedSignedPaddedBytes, hash, hash.Length);
                hash = RemovePadding(hash);

                Array.Reverse(hash);
                return hash;
            }

            private static BigInteger GetBig(byte[] data)
            {
                // Reverses a copy to little-endian and appends a zero byte so the value is never
                // read as negative.
                byte[] tempData = (byte[])data.Clone();
                Array.Reverse(tempData);
                byte[] bytes = new byte[tempData.Length + 1];
                Array.Copy(tempData, bytes, tempData.Length);
                return new BigInteger(bytes);
            }

            private static byte[] AddPadding(byte[] data)
            {
                Random rng = new Random();
                byte[] padding = new byte[4];
                rng.NextBytes(padding);
                padding[0] |= 0x80;

                byte[] paddedData = new byte[data.Length + 4];
                Array.Copy(padding, paddedData, 4);
                Array.Copy(data, 0, paddedData, 4, data.Length);

                return paddedData;
            }

            private static byte[] RemovePadding(byte[] data)
            {
                // Keeps all but the last four bytes; input shorter than four bytes makes a
                // negative size and throws, which Decrypt turns into its error string.
                byte[] temp = new byte[data.Length - 4];
                Array.Copy(data, temp, temp.Length);
                return temp;
            }
        }

}

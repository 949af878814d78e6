using System.Text;
using System.Security.Cryptography;

public class Encryptor {

    /// <summary>
    /// Uses the UTF-8 bytes of secretKey as a 16-byte key. A 20-byte key keeps its first 16 bytes.
    /// A 10-byte key fills the remaining 6 with zeros.
    /// </summary>
    public RijndaelManaged GetRijndaelManaged(string secretKey)
    {
        var keyBytes = new byte[16];
        var secretKeyBytes = Encoding.UTF8.GetBytes(secretKey);
        System.Array.Copy(secretKeyBytes, keyBytes, System.Math.Min(keyBytes.Length, secretKeyBytes.Length));
        return new RijndaelManaged
        {
            Mode = CipherMode.CBC,
            Padding = PaddingMode.PKCS7,
            KeySize = 128,
            BlockSize = 128,
            Key = keyBytes,
            IV = keyBytes
        };
    }

    /// <summary>
    /// Because of PKCS7 padding, the output length rounds up to the next multiple of 16. A 16-byte
    /// input gives 32 bytes.
    /// </summary>
    public byte[] Encrypt(byte[] plainBytes, RijndaelManaged rijndaelManaged)
    {
        return rijndaelManaged.CreateEncryptor()
            .TransformFinalBlock(plainBytes, 0, plainBytes.Length);
    }

    public byte[] Decrypt(byte[] encryptedData, RijndaelManaged rijndaelManaged)
    {
        return rijndaelManaged.CreateDecryptor()
            .TransformFinalBlock(encryptedData, 0, encryptedData.Length);
    }

    /// <summary>
    /// Encrypts plaintext using AES 128bit key and a Chain Block Cipher and returns a base64 encoded string
    /// </summary>
    /// <param name="plainText">Text to be encrypted</param>
    /// <param name="key">Key to encrypt with</param>
    /// <returns>An encrypted string</returns>
    public string Encrypt(string plainText, string key)
    {
        var plainBytes = Encoding.UTF8.GetBytes(plainText);
        return System.Convert.ToBase64String(Encrypt(plainBytes, GetRijndaelManaged(key)));
    }

    /// <summary>
    /// Decrypts a base64 encoded string using the given key (128bit) and a Chain Block Cipher
    /// </summary>
    /// <param name="encryptedText">Base64 Encoded String</param>
    /// <param name="key">Key to decrypt with</param>
    /// <returns>A decrypted string</returns>
    public string Decrypt(string encryptedText, string key)
    {
        // Throws FormatException if the text is not valid base64. A wrong key usually surfaces as
        // a CryptographicException during unpadding.
        var encryptedBytes = System.Convert.FromBase64String(encryptedText);
        return Encoding.UTF8.GetString(Decrypt(encryptedBytes, GetRijndaelManaged(key)));
    }
}

using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The save file's cipher: AES (CBC, PKCS7) under the SHA-256 of the key (the device id), with a
/// random IV in front of the ciphertext.
/// </summary>
public static class EncDec
{
    const int IV_SIZE = 16;

    public static byte[] Encrypt(byte[] data, string key)
    {
        using (Aes aes = CreateAes(key))
        {
            byte[] iv = RandomNumberGenerator.GetBytes(IV_SIZE);
            byte[] cipher = aes.EncryptCbc(data, iv);

            byte[] result = new byte[IV_SIZE + cipher.Length];
            Buffer.BlockCopy(iv, 0, result, 0, IV_SIZE);
            Buffer.BlockCopy(cipher, 0, result, IV_SIZE, cipher.Length);
            return result;
        }
    }

    /// <summary>
    /// Throws CryptographicException when the data was not encrypted under this key.
    /// </summary>
    public static byte[] Decrypt(byte[] data, string key)
    {
        using (Aes aes = CreateAes(key))
        {
            return aes.DecryptCbc(new ReadOnlySpan<byte>(data, IV_SIZE, data.Length - IV_SIZE), new ReadOnlySpan<byte>(data, 0, IV_SIZE));
        }
    }

    static Aes CreateAes(string key)
    {
        Aes aes = Aes.Create();
        aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
        return aes;
    }
}

/*
 * Encrypts the saved diamond count: DesEncrypt turns a string into DES-encrypted (CBC) bytes
 * written as Base64, which PlayerPrefs can keep, and DesDecrypt turns that text back into the
 * string. The key and IV are this class's own.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public static class DESEncrypt
{
    private static readonly byte[] Key = { 0x3A, 0x91, 0x5C, 0x07, 0xE2, 0x48, 0xB6, 0x1D };
    private static readonly byte[] IV = { 0x6F, 0x12, 0xA4, 0xD9, 0x30, 0x8B, 0x55, 0xC7 };

    public static string DesEncrypt(string text)
    {
        using (DES des = DES.Create())
        using (ICryptoTransform encryptor = des.CreateEncryptor(Key, IV))
        {
            byte[] plain = Encoding.UTF8.GetBytes(text);
            return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
        }
    }

    public static string DesDecrypt(string text)
    {
        using (DES des = DES.Create())
        using (ICryptoTransform decryptor = des.CreateDecryptor(Key, IV))
        {
            byte[] cipher = Convert.FromBase64String(text);
            return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
        }
    }
}

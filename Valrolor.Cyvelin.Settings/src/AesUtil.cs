/*
 * Encrypts and decrypts whole files with AES, deriving the key as the SHA-256 hash of the
 * password's UTF-8 bytes, which gives 32 bytes and so AES-256. Both directions must derive the key
 * and IV the same way, so a file written by EncryptFile reads back only with the same password.
 */
using System.Security.Cryptography;
using System.Text;

namespace Valrolor.Cyvelin.Settings;

public static class AesUtil
{
    public static void EncryptFile(string inputPath, string outputPath, string password)
    {
        var key = SHA256.HashData(Encoding.UTF8.GetBytes(password));
        byte[] iv = new byte[16]; // Zero IV

        using var aes = Aes.Create();
        aes.Key = key;
        aes.IV = iv;

        using var fsOut = new FileStream(outputPath, FileMode.Create);
        using var cs = new CryptoStream(fsOut, aes.CreateEncryptor(), CryptoStreamMode.Write);
        using var fsIn = new FileStream(inputPath, FileMode.Open);
        // The using declarations dispose in reverse order (fsIn, cs, fsOut), so the CryptoStream
        // writes its final padded block before the output file closes.
        fsIn.CopyTo(cs);
    }

    public static void DecryptFile(string inputPath, string outputPath, string password)
    {
        // The plaintext goes through text decoding and back, so the output is the decrypted text
        // rather than a byte-for-byte copy.
        string json = DecryptFile(inputPath, password);
        File.WriteAllText(outputPath, json);
    }
    public static string DecryptFile(string path, string password)
    {
        var key = SHA256.HashData(Encoding.UTF8.GetBytes(password));
        byte[] iv = new byte[16]; // Zero IV

        using var aes = Aes.Create();
        aes.Key = key;
        aes.IV = iv;

        using var fsIn = new FileStream(path, FileMode.Open);
        using var cs = new CryptoStream(fsIn, aes.CreateDecryptor(), CryptoStreamMode.Read);
        using var reader = new StreamReader(cs);
        return reader.ReadToEnd();
    }
}

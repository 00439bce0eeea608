/*
 * Turns files or byte arrays into hexadecimal digest strings through the replaceable ComputeHash
 * delegate, which starts as MD5. SHA256 has the same signature and can be assigned in its place.
 * Failures are logged and returned as an empty string instead of being thrown, so callers test for
 * an empty result.
 */
using UnityEngine;
using System.IO;
using System;
using System.Security.Cryptography;

public class HashBuilder : MonoBehaviour
{
    public delegate string HashAlgorithmDelegate(byte[] bytes);
    /// <summary>
    /// Assigning another method here changes what both GetChecksum overloads return; MD5 and SHA256
    /// strings differ in length, so hashes from the two never compare equal.
    /// </summary>
    public static HashAlgorithmDelegate ComputeHash = MD5;

    public static string GetChecksum(string path)
    {
        string hashString = string.Empty;

        if (!string.IsNullOrEmpty(path) && File.Exists(path))
        {
            // FileShare.ReadWrite allows reading while another handle has the file open for
            // writing; the whole file is loaded into memory, with its length cast to int.
            BinaryReader reader = new BinaryReader(File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            int length = (int)reader.BaseStream.Length;
            byte[] bytes = reader.ReadBytes(length);
            reader.Close();

            hashString = ComputeHash(bytes);
        }
        else
        {
            Logger.LogError("Failed to compute the hash for file: " + path + "");
        }

        return hashString;
    }

    public static string GetChecksum(byte[] bytes)
    {
        string hashString = string.Empty;
        // Null and zero-length arrays are both rejected, so an empty buffer yields an empty string
        // rather than the digest of no bytes.
        if (bytes != null && bytes.Length > 0)
        {
            hashString = ComputeHash(bytes);
        }
        else
        {
            Logger.LogError("Failed to compute the hash for array of bytes.");
        }
        return hashString;
    }

    protected static string MD5(byte[] bytes)
    {
        string hashString = string.Empty;
        try
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] hash = md5.ComputeHash(bytes);
            // BitConverter yields pairs such as "A1-0F"; removing the dashes leaves uppercase hex,
            // 32 characters for MD5.
            hashString = BitConverter.ToString(hash).Replace("-", string.Empty);
        }
        catch
        {
            Logger.LogError("Hashing algorithm (MD5) failed to compute hash ...");
        }

        return hashString;
    }

    protected static string SHA256(byte[] bytes)
    {
        string hashString = string.Empty;
        try
        {
            SHA256Managed sha2 = new SHA256Managed();
            byte[] hash = sha2.ComputeHash(bytes);
            // Same format as MD5, giving 64 characters.
            hashString = BitConverter.ToString(hash).Replace("-", string.Empty);
        }
        catch
        {
            Logger.LogError("Hashing algorithm (SHA2) failed to compute hash ...");
        }

        return hashString;
    }
}

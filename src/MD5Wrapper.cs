using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;
/// -------------------------------------------------------------------------
/// <summary>
/// MD5, for getting MD5 string of strings
/// Assumes UTF-8 encoded strings
/// -------------------------------------------------------------------------
/// </summary>
[NotConverted]
public static class MD5Wrapper
{
    /// -------------------------------------------------------------------------
    /// <summary> Return MD5 string of the given string
    /// </summary>
    /// <param name="strToEncrypt">The string to be MD5 hashed</param>
    /// <returns>The MD5 hash as a hex string</returns>
    /// -------------------------------------------------------------------------
    public static string Md5Sum(string strToEncrypt)
    {
        //convert the string to bytes (UTF-8 encoded)
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash the bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);
        md5.Dispose();

        // Convert the hashed bytes to a string (base 16)
        string hashString = string.Empty;

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Each byte becomes lowercase hex padded to two digits; for example, 0x0A becomes
            // "0a".
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        // MD5 yields 16 bytes, so the string is already 32 characters and this padding changes
        // nothing.
        return hashString.PadLeft(32, '0');
    }
}//end MD5Wrapper

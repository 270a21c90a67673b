/*
 * Md5Sum encodes the string as UTF-8, hashes the bytes with MD5 and returns the result as
 * lowercase hexadecimal, with two characters for each byte.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;


[UnityEngine.NotConvertedAttribute]
public static class MD5Wrapper
{
    public static string Md5Sum(string strToEncrypt)
    {
        System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Padding keeps a leading zero for small bytes. For example, byte 10 converts to "a",
            // which becomes "0a".
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }

}

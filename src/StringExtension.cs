using System;
using System.Text;
using System.Text.RegularExpressions;
public static class StringExtension
{

    public static string UnicodeDecode(this string str)
    {
        if (String.IsNullOrEmpty(str))
        {
            return str;
        }
        string outStr = Regex.Unescape(str);
        byte[] bts = Encoding.UTF8.GetBytes(outStr);
        // Inputs of three bytes or fewer skip the mark check, which keeps the index reads below in
        // range.
        if (bts.Length <= 3)
        {
            return Encoding.UTF8.GetString(bts);
        }
        // Check for BOM
        byte[] BOM = { 0xef, 0xbb, 0xbf };
        if (bts[0] == BOM[0] && bts[1] == BOM[1] && bts[2] == BOM[2])
        {
            return new UTF8Encoding(false).GetString(bts, 3, bts.Length - 3);
        }
        return Encoding.UTF8.GetString(bts);
    }

    public static string Md5Sum(this string input)
    {
        // Use input string to calculate MD5 hash
        System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
        byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes(input);
        byte[] hashBytes = md5.ComputeHash(inputBytes);
        // Convert the byte array to hexadecimal string
        StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < hashBytes.Length; i++)
        {
            // x2 gives two lowercase hex digits per byte, so the 16-byte hash becomes 32
            // characters.
            sb.Append(hashBytes[i].ToString("x2"));
        }
        return sb.ToString();
    }
}

/*
 * Turns a string or a file's contents into a lowercase hexadecimal MD5 digest. Both methods give
 * the same 32-character format: the string method builds it with BitConverter, and the file method
 * builds it byte by byte with "x2".
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
public class HashUtils
{
    public static string MD5(string str)
    {
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] output = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
        // BitConverter gives dash-separated upper-case pairs such as "9E-10-7D"; removing the
        // dashes and lowercasing turns that into "9e107d".
        return BitConverter.ToString(output).Replace("-", string.Empty).ToLower();
    }

    /// <summary>
    /// 计算文件的MD5值
    /// </summary>
    public static string GetFileMD5(string file)
    {
        try
        {
            // FileMode.Open requires the file to exist already, so a missing path fails here and
            // is handled by the catch below.
            FileStream fs = new FileStream(file, System.IO.FileMode.Open);
            System.Security.Cryptography.MD5 md5 = new MD5CryptoServiceProvider();
            byte[] retVal = md5.ComputeHash(fs);
            fs.Close();
            
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < retVal.Length; i++)
            {
                sb.Append(retVal[i].ToString("x2"));
            }
            return sb.ToString();
        }
        catch (Exception ex)
        {
            // Any failure is rethrown as a plain Exception that carries only the inner message,
            // prefixed with a fixed label.
            throw new Exception("MD5出错：" + ex.Message);
        }
    }
}

using System;
using System.Text;

namespace DRAREREX.Misc
{
    /// <summary>
    /// Base64 of the UTF-8 bytes of a string, and back
    /// </summary>
    public static class StringEncoder
    {
        public static string EncodeBase64(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        public static string DecodeBase64(string base64)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
        }
    }
}

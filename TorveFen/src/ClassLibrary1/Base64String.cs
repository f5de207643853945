/*
 * Extension methods that convert a string to and from Base64 using UTF-8 bytes.
 */
using System;
using System.Text;

namespace ClassLibrary1
{
    public static class Base64String
    {
        public static string Base64Encode(this string str)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(str));
        }

        public static string Base64Decode(this string str)
        {
            string result = null;

            // Invalid Base64 input is swallowed, so the caller gets null instead of an exception.
            try
            {
                byte[] bytes = Convert.FromBase64String(str);
                result = Encoding.UTF8.GetString(bytes);
            }
            catch (Exception)
            {

            }
            return result;
        }
    }
}

/*
 * Reads and writes single key values in an INI file through the Win32 private profile functions.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace TorbeNor
{
    public class IniFile
    {
        [DllImport("kernel32")]  
        private static extern int GetPrivateProfileString(string section, string key, string defVal, StringBuilder retVal, int size, string filePath);

        [DllImport("kernel32")]  
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        public IniFile()
        {
        }

        //写结点值  
        public static void IniWriteValue(string path,string section, string key, string iValue)
        {
            WritePrivateProfileString(section, key, iValue, path);
        }

        //读结点值  
        public static string IniReadValue(string path, string section, string key)
        {
            // Values are read into a 255-character buffer and trimmed; a missing key or file
            // yields an empty string.
            StringBuilder temp = new StringBuilder(255);
            GetPrivateProfileString(section, key, "", temp, 255, path);
            return temp.ToString().Trim();
        }
    }
}

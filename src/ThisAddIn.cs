using Microsoft.Office.Tools;
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Word = Microsoft.Office.Interop.Word;

namespace TorbeNor
{
    /// <summary>
    /// The add-in's start: the host hands it Word's Application and calls ThisAddIn_Startup.
    /// </summary>
    public partial class ThisAddIn
    {
        /// <summary>The cloud service that DomainFrm also names.</summary>
        private const string service_url = "http://203.0.113.10:8039/do";

        public Word.Application Application;
        public CustomTaskPaneCollection CustomTaskPanes = new CustomTaskPaneCollection();
        /// <summary>The add-in's folder, ending in a separator.</summary>
        public string Addin_path = Path.GetDirectoryName(typeof(ThisAddIn).Assembly.Location) + Path.DirectorySeparatorChar;
        public string msgboxtitle = "TorbeNor";
        public string correct_type = "";

        public ThisAddIn(Word.Application application)
        {
            Application = application;
            Globals.ThisAddIn = this;
            Globals.Ribbons.Ribbon1 = new Ribbon1();
        }

        public void ThisAddIn_Startup(object sender, EventArgs e)
        {
            correct_type = IniFile.IniReadValue(Addin_path + "UISetting.ini", "TorbeNor", "correct_type");
        }

        /// <summary>Fast mode lists the errors of Ribbon1.correct_result instead of the bookmarks.</summary>
        public bool IsFastCorrectMode()
        {
            return IniFile.IniReadValue(Addin_path + "UISetting.ini", "TorbeNor", "fast_mode") == "1";
        }

        /// <summary>Sends an HTTP request (with postData as a form body, if any) and returns the reply body.</summary>
        public string GetGeneralContent(string url, string method, string postData = null)
        {
            WebRequest request = WebRequest.Create(url);
            request.Method = method;
            if (postData != null)
            {
                byte[] data = Encoding.UTF8.GetBytes(postData);
                request.ContentType = "application/x-www-form-urlencoded";
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }
            using (StreamReader reader = new StreamReader(request.GetResponse().GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>Posts "method=" + postData to the cloud service; "" when it can't be reached.</summary>
        public string GetCorrectResult(string postData)
        {
            try
            {
                return GetGeneralContent(service_url, "POST", "method=" + postData);
            }
            catch (WebException)
            {
                return "";
            }
        }

        public string GetMD5(string str)
        {
            using (MD5 md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(str))).Replace("-", "").ToLower();
            }
        }
    }

    public sealed class ThisRibbonCollection
    {
        public Ribbon1 Ribbon1;
    }

    public static class Globals
    {
        public static ThisAddIn ThisAddIn;
        public static ThisRibbonCollection Ribbons = new ThisRibbonCollection();
    }
}

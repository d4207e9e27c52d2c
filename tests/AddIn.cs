/*
 * Shared harness for the tests below. The static constructor starts a background thread that polls
 * every 50 ms for visible message boxes, records their text in Messages and closes them, so no
 * test blocks on a dialog. Proxy is built once from service.json. Open points the default web
 * proxy at it, writes the content to a temporary document and opens it in a new Word application.
 * It then writes a fixed UISetting.ini and starts ThisAddIn. The assembly attribute runs tests one
 * at a time, which the shared Messages list, the global default proxy and Globals depend on.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using TorbeNor;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the add-in on a document in the Word stand-in's format, with the cloud service
    /// stand-in behind the proxy setting, and closes every message box, keeping its text.
    /// </summary>
    public static class AddIn
    {
        /// <summary>
        /// Folder of the test assembly; service.json and UISetting.ini are resolved against it.
        /// </summary>
        public static readonly string Here = Path.GetDirectoryName(typeof(AddIn).Assembly.Location);
        /// <summary>
        /// Static field initializers run in textual order, so Here is already set when Serve reads
        /// it.
        /// </summary>
        public static readonly WebProxy Proxy = Serve(Path.Combine(Here, "service.json"));
        public static readonly List<string> Messages = new List<string>();

        static AddIn()
        {
            // IsBackground lets the test process exit while this endless loop is still running.
            new Thread(() =>
            {
                while (true)
                {
                    Thread.Sleep(50);
                    // ToArray takes a snapshot, since closing a form changes OpenForms while it is
                    // being walked.
                    foreach (Form box in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible).ToArray())
                    {
                        // Locked because tests clear and read Messages from their own thread.
                        lock (Messages) Messages.Add(Field<string>(box, "msgbox_text"));
                        // Close is marshalled to the thread that owns the box.
                        box.Invoke(new Action(box.Close));
                    }
                }
            }) { IsBackground = true }.Start();
        }

        public static WebProxy Serve(string dataFile)
        {
            // Port 0 is passed, and the value returned by Start becomes the proxy port.
            return new WebProxy("http://127.0.0.1:" + Service.Program.Start(0, dataFile));
        }

        public static Document Open(string content)
        {
            WebRequest.DefaultWebProxy = Proxy;
            // A Guid in the name keeps each opened document in a file of its own.
            string path = Path.Combine(Path.GetTempPath(), "torbenor-" + Guid.NewGuid() + ".doc.txt");
            File.WriteAllText(path, content);
            Microsoft.Office.Interop.Word.Application application = new Microsoft.Office.Interop.Word.Application();
            Document doc = application.Documents.Open(path);
            // Starting settings: no domain, sci_type 0, correct_type 1, fast_mode 0, export_mode
            // txt.
            File.WriteAllText(Path.Combine(Here, "UISetting.ini"), "[TorbeNor]\ndomain=\nsci_type=0\ncorrect_type=1\nfast_mode=0\nexport_mode=txt\n");
            new ThisAddIn(application).ThisAddIn_Startup(null, EventArgs.Empty);
            // Messages raised during startup are dropped, so a test sees only what its own steps
            // produce.
            lock (Messages) Messages.Clear();
            return doc;
        }

        public static void Ini(string key, string value)
        {
            IniFile.IniWriteValue(Globals.ThisAddIn.Addin_path + "UISetting.ini", "TorbeNor", key, value);
        }

        public static string Ini(string key)
        {
            return IniFile.IniReadValue(Globals.ThisAddIn.Addin_path + "UISetting.ini", "TorbeNor", key);
        }

        public static T Field<T>(object target, string name)
        {
            // Throws NullReferenceException if the runtime type has no field of that name.
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
        }

        public static void Call(object target, string name, params object[] args)
        {
            // The args must match the single method found by name; overloads make GetMethod throw.
            target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
        }
    }
}

// Stand-in for the browser engine of Mono's WebBrowser (loaded as "mono-webkit" when
// MONO_BROWSER_ENGINE=webkit). It loads local XHTML pages into a small DOM, shows their text
// plainly (a line per table row or div) and, on a click on a line, runs its
// onmouseup="window.external.Name('arg')" on the WebBrowser's ObjectForScripting. No other script.
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Mono.WebKit
{
    public class WebBrowser : IWebBrowser
    {
        private Control control;
        private ListBox view = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private XElement[] lines = new XElement[0];
        internal XDocument page;

        public bool Load(IntPtr handle, int width, int height)
        {
            control = Control.FromHandle(handle);
            control.Controls.Add(view);
            view.MouseUp += (sender, e) => RunScript(view.SelectedIndex);
            return true;
        }

        /// <summary>Loads a page at once, so that it is there when Navigate returns.</summary>
        internal void Go(string url)
        {
            string uri = new Uri(url).AbsoluteUri;
            LoadStarted?.Invoke(this, new LoadStartedEventArgs(uri, ""));
            // Only a local file that is well-formed XML loads here; a real browser engine also
            // reads ordinary HTML and remote addresses.
            page = XDocument.Load(new Uri(url).LocalPath);
            LoadCommited?.Invoke(this, new LoadCommitedEventArgs(uri));
            LoadFinished?.Invoke(this, new LoadFinishedEventArgs(uri));
            Render();
        }

        internal void Render()
        {
            lines = page.Descendants().Where(e => e.Name == "tr" || e.Name == "div").ToArray();
            view.Items.Clear();
            view.Items.AddRange(lines.Select(e => string.Join("  ", e.DescendantNodes().OfType<XText>().Select(t => t.Value.Trim()))).ToArray());
        }

        private void RunScript(int index)
        {
            Match call = Regex.Match(index < 0 || index >= lines.Length ? "" : (string)lines[index].Attribute("onmouseup") ?? "", @"^window\.external\.(\w+)\('([^']*)'\)");
            object external = ((System.Windows.Forms.WebBrowser)control).ObjectForScripting;
            if (call.Success && external != null)
            {
                external.GetType().GetMethod(call.Groups[1].Value).Invoke(external, new object[] { call.Groups[2].Value });
            }
        }

        public IDocument Document { get { return page == null ? null : (IDocument)new Dom(this, page.Root).GetTransparentProxy(); } }
        public INavigation Navigation { get { return (INavigation)new Dom(this, null).GetTransparentProxy(); } }
        /// <summary>
        /// Always null here, unlike a real engine, which gives the page's window object.
        /// </summary>
        public IWindow Window { get { return null; } }
        public bool Initialized { get { return true; } }
        public bool Offline { get; set; }

        public void Shutdown() { }
        public void FocusIn(FocusOption focus) { }
        public void FocusOut() { }
        public void Activate() { }
        public void Deactivate() { }
        public void Resize(int width, int height) { }
        /// <summary>
        /// These Render overloads and ExecuteScript do nothing here; a real engine would show the
        /// given markup or run the script.
        /// </summary>
        public void Render(byte[] data) { }
        public void Render(string html) { }
        public void Render(string html, string uri, string contentType) { }
        public void ExecuteScript(string script) { }

#pragma warning disable 0067
        public event NodeEventHandler KeyDown, KeyPress, KeyUp, MouseClick, MouseDoubleClick, MouseDown, MouseEnter, MouseLeave, MouseMove, MouseUp;
        public event EventHandler Focus;
        public event CreateNewWindowEventHandler CreateNewWindow;
        public event AlertEventHandler Alert;
        public event LoadStartedEventHandler LoadStarted;
        public event LoadCommitedEventHandler LoadCommited;
        public event ProgressChangedEventHandler ProgressChanged;
        public event LoadFinishedEventHandler LoadFinished;
        public event StatusChangedEventHandler StatusChanged;
        public event SecurityChangedEventHandler SecurityChanged;
        public event ContextMenuEventHandler ContextMenuShown;
        public event NavigationRequestedEventHandler NavigationRequested;
#pragma warning restore 0067
    }

    /// <summary>
    /// The DOM as WinForms sees it: one proxy answers the calls of INavigation, IDocument,
    /// IElement and IElementCollection over an element (or a list of them) of the page.
    /// </summary>
    internal class Dom : RealProxy, IRemotingTypeInfo
    {
        private WebBrowser browser;
        private object node;

        public Dom(WebBrowser browser, object node) : base(typeof(IElement))
        {
            this.browser = browser;
            this.node = node;
        }

        public string TypeName { get; set; }
        public bool CanCastTo(Type fromType, object o) { return true; }

        private object Wrap(object item) { return item == null ? null : new Dom(browser, item).GetTransparentProxy(); }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            object[] args = call.InArgs;
            XElement element = node as XElement;
            XElement[] list = node as XElement[];
            object result = null;
            switch (call.MethodName)
            {
                case "Go": browser.Go((string)args[0]); break;
                case "GetElementById": result = Wrap(element.DescendantsAndSelf().FirstOrDefault(e => (string)e.Attribute("id") == (string)args[0])); break;
                case "GetElementsByTagName": result = Wrap(element.Descendants((string)args[0]).ToArray()); break;
                case "get_Children": result = Wrap(element.Elements().ToArray()); break;
                case "GetEnumerator": result = list.Select(Wrap).ToArray().GetEnumerator(); break;
                case "get_InnerText": result = element.Value; break;
                case "get_Style": result = (string)element.Attribute("style") ?? ""; break;
                case "set_InnerText": element.Value = (string)args[0]; break;
                case "set_Style": element.SetAttributeValue("style", args[0]); break;
                // The markup is parsed as XML, so anything not well-formed throws here, whereas a
                // browser parses HTML leniently.
                case "set_OuterHTML": element.ReplaceWith(XElement.Parse("<x>" + args[0] + "</x>").Nodes()); break;
                default:
                    Type type = ((MethodInfo)call.MethodBase).ReturnType;
                    // Any other DOM member does nothing here and gives null or a zero value,
                    // whereas a real engine's DOM acts on it.
                    result = type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
                    break;
            }
            if (call.MethodName.StartsWith("set_") && browser.page != null)
            {
                browser.Render();
            }
            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }
    }
}

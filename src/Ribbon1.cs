using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools;
using System;
using System.Collections.Generic;

namespace TorbeNor
{
    /// <summary>
    /// The add-in's ribbon: its two buttons open the subject settings and the error list, and
    /// it keeps the state the windows share.
    /// </summary>
    public partial class Ribbon1
    {
        public string domain = "";
        /// <summary>Held false while the automatic subject judgement moves the selection.</summary>
        public bool sel_mode = true;
        public string user = "";
        /// <summary>Fast mode's errors, by key: "word,suggestion,…,type,…@#@word".</summary>
        public Dictionary<string, string> correct_result;
        public WdColorIndex error_color = WdColorIndex.wdRed;
        public WdColorIndex alert_color = WdColorIndex.wdYellow;
        public WdColorIndex sensitive_color = WdColorIndex.wdPink;
        private CustomTaskPane errorTaskPane;

        /// <summary>The active document's custom property, or "" when it has none.</summary>
        public string GetDocCustomProperty(string name)
        {
            foreach (DocumentProperty property in (DocumentProperties)Globals.ThisAddIn.Application.ActiveDocument.CustomDocumentProperties)
            {
                if (property.Name == name)
                {
                    return property.Value.ToString();
                }
            }
            return "";
        }

        public void SaveDocCustomProperty(string name, string value)
        {
            DocumentProperties properties = (DocumentProperties)Globals.ThisAddIn.Application.ActiveDocument.CustomDocumentProperties;
            foreach (DocumentProperty property in properties)
            {
                if (property.Name == name)
                {
                    property.Value = value;
                    return;
                }
            }
            properties.Add(name, false, MsoDocProperties.msoPropertyTypeString, value);
        }

        /// <summary>专业领域: the subject settings dialog.</summary>
        public void button1_Click(object sender, EventArgs e)
        {
            using (DomainFrm frm = new DomainFrm())
            {
                frm.ShowDialog();
            }
        }

        /// <summary>错误列表: shows the error list pane, refreshing it when it is shown again.</summary>
        public void button2_Click(object sender, EventArgs e)
        {
            if (errorTaskPane == null)
            {
                errorTaskPane = Globals.ThisAddIn.CustomTaskPanes.Add(new ErorrPane(), "错误列表");
            }
            else
            {
                ((ErorrPane)errorTaskPane.Control).RefreshErrorTab();
            }
            errorTaskPane.Visible = true;
        }
    }
}

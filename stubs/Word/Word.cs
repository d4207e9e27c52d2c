// Stand-in for Word and its add-in runtime (Microsoft.Office.Interop.Word, Office's custom document
// properties, VSTO's task panes): only the members TorbeNor and the host example call, over an
// in-memory document opened from a plain file of this stand-in's own format:
//   [text]        the document's paragraphs, one a line
//   [bookmarks]   name start end (character offsets in the text, paragraphs ending in \r)
//   [properties]  name=value
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Word
{
    public enum WdColorIndex { wdPink = 5, wdRed = 6, wdYellow = 7 }

    public class Application
    {
        public Documents Documents;
        public Selection Selection;
        public Document ActiveDocument { get { return Selection.Document; } }

        public Application()
        {
            Documents = new Documents { Application = this };
            Selection = new Selection();
        }
    }

    public class Documents
    {
        public Application Application;

        public Document Open(string FileName)
        {
            Document doc = new Document { Application = Application, FullName = Path.GetFullPath(FileName) };
            string section = "";
            List<string> text = new List<string>();
            foreach (string line in File.ReadAllLines(FileName))
            {
                if (Regex.IsMatch(line, @"^\[\w+\]$")) { section = line; continue; }
                if (section == "[text]") text.Add(line);
                else if (section == "[bookmarks]" && line.Trim() != "")
                {
                    string[] cells = line.Trim().Split(' ');
                    doc.Bookmarks.Add(new Bookmark { Name = cells[0], Range = new Range(doc, int.Parse(cells[1]), int.Parse(cells[2])) });
                }
                else if (section == "[properties]" && line.Contains("="))
                    ((Core.DocumentProperties)doc.CustomDocumentProperties).Add(line.Substring(0, line.IndexOf('=')), false, Core.MsoDocProperties.msoPropertyTypeString, line.Substring(line.IndexOf('=') + 1));
            }
            doc.Text = string.Join("\r", text) + "\r";
            Application.Selection.Document = doc;
            Application.Selection.Start = Application.Selection.End = 0;
            return doc;
        }
    }

    public class Document
    {
        public Application Application;
        public string Text = "\r";
        public string FullName;
        public string Name { get { return System.IO.Path.GetFileName(FullName); } }
        public string Path { get { return System.IO.Path.GetDirectoryName(FullName); } }
        public Bookmarks Bookmarks = new Bookmarks();
        public object CustomDocumentProperties = new Core.DocumentProperties();

        /// <summary>
        /// Word's sentences: each runs to its end mark (。！？!?. or a paragraph's \r), with the
        /// closing quotes and spaces after it.
        /// </summary>
        public Sentences Sentences
        {
            get
            {
                Sentences sentences = new Sentences();
                foreach (Match m in Regex.Matches(Text, @"[^。！？!?.\r]*(?:[。！？!?.\r]+[”’""' ]*|$)"))
                {
                    if (m.Length > 0) sentences.Add(new Range(this, m.Index, m.Index + m.Length));
                }
                return sentences;
            }
        }

        public Range Range(ref object Start, ref object End)
        {
            return new Range(this, (int)Start, (int)End);
        }
    }

    public class Range
    {
        public Document Document;
        public int Start, End;

        public Range(Document document, int start, int end)
        {
            Document = document;
            Start = start;
            End = end;
        }

        public string Text { get { return Document.Text.Substring(Start, End - Start); } }

        public void Select()
        {
            Selection selection = Document.Application.Selection;
            selection.Document = Document;
            selection.Start = Start;
            selection.End = End;
        }
    }

    public class Selection : Range
    {
        public Selection() : base(null, 0, 0) { }

        /// <summary>Collapses a selection to its start, or moves the caret one character left.</summary>
        public int MoveLeft()
        {
            Start = End = Start == End ? Math.Max(0, Start - 1) : Start;
            return 1;
        }
    }

    /// <summary>Word's sentence collection, counted from 1.</summary>
    public class Sentences : List<Range>
    {
        public new Range this[int Index] { get { return base[Index - 1]; } }
    }

    public class Bookmark
    {
        public string Name;
        public Range Range;
    }

    public class Bookmarks : List<Bookmark>
    {
        public bool Exists(string Name) { return this[Name] != null; }

        public Bookmark this[object Index] { get { return Find(b => b.Name == (string)Index); } }
    }
}

namespace Microsoft.Office.Core
{
    public enum MsoDocProperties { msoPropertyTypeString = 4 }

    public class DocumentProperty
    {
        public string Name;
        public object Value;
    }

    public class DocumentProperties : List<DocumentProperty>
    {
        public DocumentProperty Add(string Name, bool LinkToContent, object Type, object Value)
        {
            DocumentProperty property = new DocumentProperty { Name = Name, Value = Value };
            Add(property);
            return property;
        }
    }
}

namespace Microsoft.Office.Tools
{
    /// <summary>A task pane; the host example docks its control and shows it while Visible.</summary>
    public class CustomTaskPane
    {
        public UserControl Control;
        public string Title;
        public bool Visible { get { return Control.Visible; } set { Control.Visible = value; } }
    }

    public class CustomTaskPaneCollection : List<CustomTaskPane>
    {
        public event Action<CustomTaskPane> Added;

        public CustomTaskPane Add(UserControl control, string title)
        {
            CustomTaskPane pane = new CustomTaskPane { Control = control, Title = title };
            Add(pane);
            Added?.Invoke(pane);
            return pane;
        }
    }
}

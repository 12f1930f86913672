/*
 * Replacement for MSDN.Html.Editor.HtmlEditorControl, an outside HTML editing control that no
 * registry serves. Its plainest working form: the editing area is a multiline text box that holds
 * the page's HTML source, and each member works on that source.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace MSDN.Html.Editor
{
    /// <summary>
    /// The page exists only as the text of the docked text box. Loading and saving copy that text
    /// to and from a file, and inserts replace the current selection. The body colours and
    /// InnerText find the first body element with regular expressions and rewrite it in place.
    /// Where no body element is found, colours are left alone and InnerText works on the whole
    /// text.
    /// </summary>
    public class HtmlEditorControl : UserControl
    {
        static readonly Regex bodyTag = new Regex(@"<body\b[^>]*>", RegexOptions.IgnoreCase);
        static readonly Regex body = new Regex(@"(<body\b[^>]*>)(.*?)(</body>)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        static readonly Regex tag = new Regex(@"<[^>]*>");

        readonly TextBox editor = new TextBox();

        public HtmlEditorControl()
        {
            editor.Multiline = true;
            editor.ScrollBars = ScrollBars.Both;
            editor.Dock = DockStyle.Fill;
            Controls.Add(editor);
        }

        public void LoadFromFile(string path)
        {
            SetHtml(File.ReadAllText(path));
        }

        /// <summary>Replaces the page; the caret goes where its content ends.</summary>
        void SetHtml(string html)
        {
            editor.Text = html;
            int end = html.IndexOf("</body>", StringComparison.OrdinalIgnoreCase);
            editor.Select(end < 0 ? html.Length : end, 0);
        }

        public void SaveToFile(string path)
        {
            File.WriteAllText(path, editor.Text);
        }

        public void InsertImage(string path)
        {
            InsertHtml("<img src=\"" + WebUtility.HtmlEncode(path) + "\">");
        }

        public void InsertHtml(string html)
        {
            editor.SelectedText = html;
        }

        public Color BodyBackColor
        {
            set { SetBodyColor("bgcolor", value); }
        }

        public Color BodyForeColor
        {
            set { SetBodyColor("text", value); }
        }

        static Regex BodyAttribute(string name)
        {
            return new Regex(@"\s+" + name + @"\s*=\s*(""[^""]*""|'[^']*'|[^\s>]+)", RegexOptions.IgnoreCase);
        }

        void SetBodyColor(string attribute, Color color)
        {
            Match match = bodyTag.Match(editor.Text);
            if (!match.Success)
                return;
            string newTag = BodyAttribute(attribute).Replace(match.Value, "");
            newTag = newTag.Insert(5, " " + attribute + "=\"#" + (color.ToArgb() & 0xFFFFFF).ToString("X6") + "\"");
            int caret = editor.SelectionStart;
            editor.Text = editor.Text.Remove(match.Index, match.Length).Insert(match.Index, newTag);
            editor.Select(caret > match.Index ? caret + newTag.Length - match.Length : caret, 0);
        }

        /// <summary>The page's text without its tags; set, it replaces the page's body.</summary>
        public string InnerText
        {
            get
            {
                Match match = body.Match(editor.Text);
                return WebUtility.HtmlDecode(tag.Replace(match.Success ? match.Groups[2].Value : editor.Text, ""));
            }
            set
            {
                string text = WebUtility.HtmlEncode(value ?? "");
                Match match = body.Match(editor.Text);
                SetHtml(match.Success ? editor.Text.Remove(match.Groups[2].Index, match.Groups[2].Length).Insert(match.Groups[2].Index, text) : text);
            }
        }

        public void HtmlContentsView()
        {
            ShowSource(true);
        }

        public void HtmlContentsEdit()
        {
            ShowSource(false);
        }

        /// <summary>Shows the page's HTML in a dialog; when it can be changed, OK keeps the change.</summary>
        void ShowSource(bool readOnly)
        {
            using (Form dialog = new Form())
            using (TextBox source = new TextBox())
            using (Button ok = new Button())
            {
                dialog.Text = readOnly ? "View HTML" : "Edit HTML";
                dialog.ClientSize = new Size(640, 480);
                ok.Text = "OK";
                ok.Dock = DockStyle.Bottom;
                ok.DialogResult = DialogResult.OK;
                source.Multiline = true;
                source.ScrollBars = ScrollBars.Both;
                source.Dock = DockStyle.Fill;
                source.ReadOnly = readOnly;
                source.Text = editor.Text;
                dialog.Controls.Add(source);
                dialog.Controls.Add(ok);
                if (dialog.ShowDialog(this) == DialogResult.OK && !readOnly)
                    SetHtml(source.Text);
            }
        }
    }
}

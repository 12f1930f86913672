/*
 * Edits one kneeboard HTML page in the HtmlEditorControl. The page passed in is loaded when the
 * form shows, and Save writes the control's contents back to that same path. The first save copies
 * the untouched page to a sibling file with an _orig suffix, and the restore button later loads
 * that copy into the editor. Image and file dialogs share a remembered folder, and most toolbar
 * actions return focus to the editor.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace FenroTia.Kneepad
{
    public partial class KneeboardEditor : Form
    {
        string kneeboardFile;
        /// <summary>
        /// Folder of the last chosen image; while it is empty the dialogs open at their default
        /// location. Only bImage_Click sets it, but bLoadFile_Click also reads it.
        /// </summary>
        string workingDirectory = string.Empty;
        public KneeboardEditor(string kneeboardFile)
        {
            InitializeComponent();
            this.Load += KneeboardEditor_Load;
            this.kneeboardFile = kneeboardFile;
        }

        private void KneeboardEditor_Load(object sender, EventArgs e)
        {
            // The path must point to an existing page; the selector creates missing pages before
            // this form opens.
            htmlEditorControl.LoadFromFile(kneeboardFile);
        }

        private void bImage_Click(object sender, EventArgs e)
        {
            string FileName = string.Empty;
            string FilePath = string.Empty;
            using (OpenFileDialog theDialog = new OpenFileDialog())
            {
                theDialog.Title = "Select Image";
                theDialog.Filter = "Image Files(*.BMP;*.JPG;*.GIF)|*.BMP;*.JPG;*.GIF|All files (*.*)|*.*";
                theDialog.FilterIndex = 1;
                theDialog.RestoreDirectory = true;
                theDialog.CheckFileExists = true;
                if (workingDirectory != string.Empty)
                    theDialog.InitialDirectory = workingDirectory;
                if (theDialog.ShowDialog() == DialogResult.OK)
                {
                    FileName = Path.GetFileName(theDialog.FileName);
                    FilePath = Path.GetFullPath(theDialog.FileName);
                    workingDirectory = Path.GetDirectoryName(theDialog.FileName);
                    // The short name is only used to skip an empty selection; the full path of the
                    // chosen image is what gets inserted.
                    if (FileName != "")
                    {
                        htmlEditorControl.InsertImage(FilePath);
                    }
                }
            }

            htmlEditorControl.Focus();
        }

        private void bSaveHtml_Click(object sender, EventArgs e)
        {
            // backup original file if necessary
            if(File.Exists(kneeboardFile) && !File.Exists( kneeboardFile+"_orig"))
                File.Copy(kneeboardFile, kneeboardFile + "_orig");
            // Overwrites the page in place; the _orig copy is never refreshed, so it keeps the
            // first version seen.
            htmlEditorControl.SaveToFile(kneeboardFile);
        }

        private void bBackground_Click(object sender, EventArgs e)
        {
            // Select a background color
            using (ColorDialog theDialog = new ColorDialog())
            {
                if (theDialog.ShowDialog() == DialogResult.OK)
                {
                    // Colour changes live only in the editor until Save writes the page.
                    htmlEditorControl.BodyBackColor = theDialog.Color;
                }
            }
            htmlEditorControl.Focus();
        }

        private void bForeground_Click(object sender, EventArgs e)
        {
            using (ColorDialog theDialog = new ColorDialog())
            {
                if (theDialog.ShowDialog() == DialogResult.OK)
                {
                    htmlEditorControl.BodyForeColor = theDialog.Color;
                }
            }
            htmlEditorControl.Focus();
        }

        private void bLoadFile_Click(object sender, EventArgs e)
        {

            using (OpenFileDialog theDialog = new OpenFileDialog())
            {
                theDialog.DefaultExt = "html";
                theDialog.Title = "Open File";
                theDialog.AddExtension = true;
                theDialog.Filter = "Html files (*.html,*.htm)|*.html;*htm|All files (*.*)|*.*";
                theDialog.FilterIndex = 1;
                theDialog.RestoreDirectory = true;
                if (workingDirectory != string.Empty)
                    theDialog.InitialDirectory = workingDirectory;
                if (theDialog.ShowDialog() == DialogResult.OK)
                {
                    // Replaces the editor contents with another file, but Save still writes to the
                    // kneeboard page path, not to the loaded file.
                    htmlEditorControl.LoadFromFile(theDialog.FileName);
                }
            }

        }

        private void bViewHtml_Click(object sender, EventArgs e)
        {
            htmlEditorControl.HtmlContentsView();
            htmlEditorControl.Focus();
        }

        private void bEditHTML_Click(object sender, EventArgs e)
        {
            htmlEditorControl.HtmlContentsEdit();
            htmlEditorControl.Focus();
        }

        private void bRestoreOrig_Click(object sender, EventArgs e)
        {
            // Without a backup the button does nothing; restored text reaches disk only when Save
            // is pressed.
            if (File.Exists(kneeboardFile + "_orig"))
            {
                htmlEditorControl.LoadFromFile(kneeboardFile + "_orig");
            }
        }

        private void bInsertScratchpad_Click(object sender, EventArgs e)
        {

            // Embeds a frame pointing at a port on the local machine; the page shows content there
            // only while something serves that address.
            htmlEditorControl.InsertHtml("<iframe src=\"http://localhost:62082/lorbyscp/\"></iframe>");

        }
    }
}

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FenroTia.Kneepad
{
    partial class KneeboardEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KneeboardEditor));
            this.bImage = new System.Windows.Forms.Button();
            this.bSaveHtml = new System.Windows.Forms.Button();
            this.bForeground = new System.Windows.Forms.Button();
            this.bBackground = new System.Windows.Forms.Button();
            this.bLoadFile = new System.Windows.Forms.Button();
            this.bViewHtml = new System.Windows.Forms.Button();
            this.bEditHTML = new System.Windows.Forms.Button();
            this.bRestoreOrig = new System.Windows.Forms.Button();
            this.bInsertScratchpad = new System.Windows.Forms.Button();
            this.htmlEditorControl = new MSDN.Html.Editor.HtmlEditorControl();
            this.SuspendLayout();
            // 
            // bImage
            // 
            this.bImage.Location = new System.Drawing.Point(12, 12);
            this.bImage.Name = "bImage";
            this.bImage.Size = new System.Drawing.Size(99, 23);
            this.bImage.TabIndex = 18;
            this.bImage.Text = "Add Local Image";
            this.bImage.Click += new System.EventHandler(this.bImage_Click);
            // 
            // bSaveHtml
            // 
            this.bSaveHtml.Location = new System.Drawing.Point(12, 352);
            this.bSaveHtml.Name = "bSaveHtml";
            this.bSaveHtml.Size = new System.Drawing.Size(99, 73);
            this.bSaveHtml.TabIndex = 19;
            this.bSaveHtml.Text = "Save to Kneeboard";
            this.bSaveHtml.Click += new System.EventHandler(this.bSaveHtml_Click);
            // 
            // bForeground
            // 
            this.bForeground.Location = new System.Drawing.Point(12, 184);
            this.bForeground.Name = "bForeground";
            this.bForeground.Size = new System.Drawing.Size(99, 23);
            this.bForeground.TabIndex = 21;
            this.bForeground.Text = "Foreground";
            this.bForeground.Click += new System.EventHandler(this.bForeground_Click);
            // 
            // bBackground
            // 
            this.bBackground.Location = new System.Drawing.Point(12, 155);
            this.bBackground.Name = "bBackground";
            this.bBackground.Size = new System.Drawing.Size(99, 23);
            this.bBackground.TabIndex = 20;
            this.bBackground.Text = "Background";
            this.bBackground.Click += new System.EventHandler(this.bBackground_Click);
            // 
            // bLoadFile
            // 
            this.bLoadFile.Location = new System.Drawing.Point(12, 41);
            this.bLoadFile.Name = "bLoadFile";
            this.bLoadFile.Size = new System.Drawing.Size(99, 23);
            this.bLoadFile.TabIndex = 28;
            this.bLoadFile.Text = "Load Local File";
            this.bLoadFile.Click += new System.EventHandler(this.bLoadFile_Click);
            // 
            // bViewHtml
            // 
            this.bViewHtml.Location = new System.Drawing.Point(12, 82);
            this.bViewHtml.Name = "bViewHtml";
            this.bViewHtml.Size = new System.Drawing.Size(99, 23);
            this.bViewHtml.TabIndex = 30;
            this.bViewHtml.Text = "View Html";
            this.bViewHtml.Click += new System.EventHandler(this.bViewHtml_Click);
            // 
            // bEditHTML
            // 
            this.bEditHTML.Location = new System.Drawing.Point(12, 111);
            this.bEditHTML.Name = "bEditHTML";
            this.bEditHTML.Size = new System.Drawing.Size(99, 23);
            this.bEditHTML.TabIndex = 29;
            this.bEditHTML.Text = "Edit HTML";
            this.bEditHTML.Click += new System.EventHandler(this.bEditHTML_Click);
            // 
            // bRestoreOrig
            // 
            this.bRestoreOrig.Location = new System.Drawing.Point(12, 277);
            this.bRestoreOrig.Name = "bRestoreOrig";
            this.bRestoreOrig.Size = new System.Drawing.Size(99, 37);
            this.bRestoreOrig.TabIndex = 31;
            this.bRestoreOrig.Text = "Restore\r\nOriginal\r\nKneeboard";
            this.bRestoreOrig.Click += new System.EventHandler(this.bRestoreOrig_Click);
            // 
            // bInsertScratchpad
            // 
            this.bInsertScratchpad.Location = new System.Drawing.Point(12, 222);
            this.bInsertScratchpad.Name = "bInsertScratchpad";
            this.bInsertScratchpad.Size = new System.Drawing.Size(99, 36);
            this.bInsertScratchpad.TabIndex = 32;
            this.bInsertScratchpad.Text = "Insert\r\nScratchpad";
            this.bInsertScratchpad.Click += new System.EventHandler(this.bInsertScratchpad_Click);
            // 
            // htmlEditorControl
            // 
            this.htmlEditorControl.InnerText = null;
            this.htmlEditorControl.Location = new System.Drawing.Point(127, 10);
            this.htmlEditorControl.Name = "htmlEditorControl";
            this.htmlEditorControl.Size = new System.Drawing.Size(764, 415);
            this.htmlEditorControl.TabIndex = 0;
            // 
            // KneeboardEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(903, 436);
            this.Controls.Add(this.bInsertScratchpad);
            this.Controls.Add(this.bRestoreOrig);
            this.Controls.Add(this.bViewHtml);
            this.Controls.Add(this.bEditHTML);
            this.Controls.Add(this.bLoadFile);
            this.Controls.Add(this.bForeground);
            this.Controls.Add(this.bBackground);
            this.Controls.Add(this.bSaveHtml);
            this.Controls.Add(this.bImage);
            this.Controls.Add(this.htmlEditorControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "KneeboardEditor";
            this.Text = "Kneeboard Editor";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button bImage;
        private System.Windows.Forms.Button bSaveHtml;
        private System.Windows.Forms.Button bForeground;
        private System.Windows.Forms.Button bBackground;
        private MSDN.Html.Editor.HtmlEditorControl htmlEditorControl;
        private System.Windows.Forms.Button bLoadFile;
        private System.Windows.Forms.Button bViewHtml;
        private System.Windows.Forms.Button bEditHTML;
        private System.Windows.Forms.Button bRestoreOrig;
        private System.Windows.Forms.Button bInsertScratchpad;
    }
}

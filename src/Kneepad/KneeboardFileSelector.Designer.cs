using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FenroTia.Kneepad
{
    partial class KneeboardFileSelector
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
            this.rbChecklist = new System.Windows.Forms.RadioButton();
            this.rbReference = new System.Windows.Forms.RadioButton();
            this.bContinue = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // rbChecklist
            // 
            this.rbChecklist.AutoSize = true;
            this.rbChecklist.Checked = true;
            this.rbChecklist.Location = new System.Drawing.Point(26, 25);
            this.rbChecklist.Name = "rbChecklist";
            this.rbChecklist.Size = new System.Drawing.Size(73, 17);
            this.rbChecklist.TabIndex = 0;
            this.rbChecklist.TabStop = true;
            this.rbChecklist.Text = "Checklists";
            this.rbChecklist.UseVisualStyleBackColor = true;
            // 
            // rbReference
            // 
            this.rbReference.AutoSize = true;
            this.rbReference.Location = new System.Drawing.Point(26, 48);
            this.rbReference.Name = "rbReference";
            this.rbReference.Size = new System.Drawing.Size(101, 17);
            this.rbReference.TabIndex = 1;
            this.rbReference.Text = "Reference Data";
            this.rbReference.UseVisualStyleBackColor = true;
            // 
            // bContinue
            // 
            this.bContinue.Location = new System.Drawing.Point(103, 76);
            this.bContinue.Name = "bContinue";
            this.bContinue.Size = new System.Drawing.Size(75, 23);
            this.bContinue.TabIndex = 2;
            this.bContinue.Text = "Continue";
            this.bContinue.UseVisualStyleBackColor = true;
            this.bContinue.Click += new System.EventHandler(this.bContinue_Click);
            // 
            // KneeboardFileSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(277, 109);
            this.Controls.Add(this.bContinue);
            this.Controls.Add(this.rbReference);
            this.Controls.Add(this.rbChecklist);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "KneeboardFileSelector";
            this.Text = "Select Kneeboard File";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        private System.Windows.Forms.RadioButton rbChecklist;
        private System.Windows.Forms.RadioButton rbReference;
        private System.Windows.Forms.Button bContinue;
        #endregion
    }
}

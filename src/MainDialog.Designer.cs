namespace FenroTia
{
    partial class MainDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainDialog));
            this.tbText = new System.Windows.Forms.TextBox();
            this.nudLines = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.bKneepad = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudLines)).BeginInit();
            this.SuspendLayout();
            // 
            // tbText
            // 
            this.tbText.Location = new System.Drawing.Point(12, 12);
            this.tbText.Multiline = true;
            this.tbText.Name = "tbText";
            this.tbText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbText.Size = new System.Drawing.Size(366, 317);
            this.tbText.TabIndex = 0;
            this.tbText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbText_KeyDown);
            // 
            // nudLines
            // 
            this.nudLines.Location = new System.Drawing.Point(172, 338);
            this.nudLines.Maximum = new decimal(new int[] {
            80,
            0,
            0,
            0});
            this.nudLines.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudLines.Name = "nudLines";
            this.nudLines.Size = new System.Drawing.Size(59, 20);
            this.nudLines.TabIndex = 1;
            this.nudLines.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.nudLines.ValueChanged += new System.EventHandler(this.nudLines_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 340);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(157, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Number of lines in sim message:";
            // 
            // bKneepad
            // 
            this.bKneepad.Enabled = false;
            this.bKneepad.Location = new System.Drawing.Point(254, 335);
            this.bKneepad.Name = "bKneepad";
            this.bKneepad.Size = new System.Drawing.Size(124, 23);
            this.bKneepad.TabIndex = 3;
            this.bKneepad.Text = "Kneeboard Editor";
            this.bKneepad.UseVisualStyleBackColor = true;
            this.bKneepad.Click += new System.EventHandler(this.bKneepad_Click);
            // 
            // MainDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(390, 366);
            this.Controls.Add(this.bKneepad);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.nudLines);
            this.Controls.Add(this.tbText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MainDialog";
            this.Text = "Form1";
            ((System.ComponentModel.ISupportInitialize)(this.nudLines)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox tbText;
        private System.Windows.Forms.Timer connectionTimer = new System.Windows.Forms.Timer();
        private System.Windows.Forms.Timer dingTimer = new System.Windows.Forms.Timer();
        private System.Windows.Forms.Timer doubleTapTimer = new System.Windows.Forms.Timer();
        private System.Windows.Forms.NumericUpDown nudLines;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button bKneepad;
    }
}

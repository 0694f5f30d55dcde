/*
 * Dialog that shows a header line and scrollable detail text given to its constructor. The window
 * has no control box, so the OK button, which calls Close, is the only way to dismiss it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Evmeria.Orpheus.COMInterface.UI
{
    public class CopyErrorForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private Label uiCopyErrorLabel;
        private TextBox uiCopyErrorDetailTextBox;
        private Button uiErrorsOkayButton;

        /// <summary>
        /// The text is set after InitializeComponent so that it replaces the designer's default
        /// label text.
        /// </summary>
        public CopyErrorForm(string errorText, string errorDetail)
        {
            InitializeComponent();
            uiCopyErrorLabel.Text = errorText;
            uiCopyErrorDetailTextBox.Text = errorDetail;
        }

        private void uiErrorsOkayButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CopyErrorForm));
            this.uiCopyErrorLabel = new System.Windows.Forms.Label();
            this.uiCopyErrorDetailTextBox = new System.Windows.Forms.TextBox();
            this.uiErrorsOkayButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.uiCopyErrorLabel.AutoSize = true;
            this.uiCopyErrorLabel.Location = new System.Drawing.Point(13, 13);
            this.uiCopyErrorLabel.Name = "uiCopyErrorLabel";
            this.uiCopyErrorLabel.Size = new System.Drawing.Size(154, 13);
            this.uiCopyErrorLabel.TabIndex = 0;
            this.uiCopyErrorLabel.Text = "There were errors copying files.";
            this.uiCopyErrorDetailTextBox.Location = new System.Drawing.Point(16, 46);
            this.uiCopyErrorDetailTextBox.Multiline = true;
            this.uiCopyErrorDetailTextBox.Name = "uiCopyErrorDetailTextBox";
            this.uiCopyErrorDetailTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.uiCopyErrorDetailTextBox.Size = new System.Drawing.Size(492, 176);
            this.uiCopyErrorDetailTextBox.TabIndex = 1;
            this.uiErrorsOkayButton.Location = new System.Drawing.Point(165, 229);
            this.uiErrorsOkayButton.Name = "uiErrorsOkayButton";
            this.uiErrorsOkayButton.Size = new System.Drawing.Size(183, 23);
            this.uiErrorsOkayButton.TabIndex = 2;
            this.uiErrorsOkayButton.Text = "OK";
            this.uiErrorsOkayButton.UseVisualStyleBackColor = true;
            this.uiErrorsOkayButton.Click += new System.EventHandler(this.uiErrorsOkayButton_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(520, 266);
            this.ControlBox = false;
            this.Controls.Add(this.uiErrorsOkayButton);
            this.Controls.Add(this.uiCopyErrorDetailTextBox);
            this.Controls.Add(this.uiCopyErrorLabel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CopyErrorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Error Copying Files";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

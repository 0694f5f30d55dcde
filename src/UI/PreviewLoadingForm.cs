/*
 * Wait dialog with two fixed text labels and no buttons. With ControlBox off the user cannot close
 * it, so whatever code shows it must also close it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Evmeria.Orpheus.COMInterface.UI
{
    internal class PreviewLoadingForm : System.Windows.Forms.Form
    {
        private Label uiPleaseWaitLabel;
        private Label uiLabelNetworkNotice;
        private System.ComponentModel.IContainer components;        

        public PreviewLoadingForm()
        {
            InitializeComponent();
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
            this.uiPleaseWaitLabel = new System.Windows.Forms.Label();
            this.uiLabelNetworkNotice = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.uiPleaseWaitLabel.AutoSize = true;
            this.uiPleaseWaitLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uiPleaseWaitLabel.Location = new System.Drawing.Point(12, 26);
            this.uiPleaseWaitLabel.Name = "uiPleaseWaitLabel";
            this.uiPleaseWaitLabel.Size = new System.Drawing.Size(230, 13);
            this.uiPleaseWaitLabel.TabIndex = 0;
            this.uiPleaseWaitLabel.Text = "Please wait while your document loads.";
            this.uiLabelNetworkNotice.AutoSize = true;
            this.uiLabelNetworkNotice.Location = new System.Drawing.Point(13, 61);
            this.uiLabelNetworkNotice.Name = "uiLabelNetworkNotice";
            this.uiLabelNetworkNotice.Size = new System.Drawing.Size(319, 13);
            this.uiLabelNetworkNotice.TabIndex = 1;
            this.uiLabelNetworkNotice.Text = "This can take a few minutes when previewing network documents";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(368, 104);
            this.ControlBox = false;
            this.Controls.Add(this.uiLabelNetworkNotice);
            this.Controls.Add(this.uiPleaseWaitLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PreviewLoadingForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Document Preview";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

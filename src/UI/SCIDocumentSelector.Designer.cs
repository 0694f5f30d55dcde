namespace Evmeria.Orpheus.COMInterface.UI
{
    partial class SCIDocumentSelector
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
            foreach (string previewFile in previewFiles)
            {
                // A viewer that still holds the copy open keeps it.
                try { System.IO.File.Delete(previewFile); }
                catch (System.IO.IOException) { }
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SCIDocumentSelector));
            this.uiDocumentGB = new System.Windows.Forms.GroupBox();
            this.uiNoDocumentsFoundLabel = new System.Windows.Forms.Label();
            this.uiPatientIDValueLabel = new System.Windows.Forms.Label();
            this.uiNameValueLabel = new System.Windows.Forms.Label();
            this.uiDeselectAllButton = new System.Windows.Forms.Button();
            this.uiSelectAllButton = new System.Windows.Forms.Button();
            this.uiDocumentDataGrid = new System.Windows.Forms.DataGridView();
            this.uiLinkedDocumentsLabel = new System.Windows.Forms.Label();
            this.uiPatientIDLabel = new System.Windows.Forms.Label();
            this.uiNameLabel = new System.Windows.Forms.Label();
            this.uiSendButton = new System.Windows.Forms.Button();
            this.uiExitButton = new System.Windows.Forms.Button();
            this.uiToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.uiDocumentGB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiDocumentDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // uiDocumentGB
            // 
            this.uiDocumentGB.Controls.Add(this.uiNoDocumentsFoundLabel);
            this.uiDocumentGB.Controls.Add(this.uiPatientIDValueLabel);
            this.uiDocumentGB.Controls.Add(this.uiNameValueLabel);
            this.uiDocumentGB.Controls.Add(this.uiDeselectAllButton);
            this.uiDocumentGB.Controls.Add(this.uiSelectAllButton);
            this.uiDocumentGB.Controls.Add(this.uiDocumentDataGrid);
            this.uiDocumentGB.Controls.Add(this.uiLinkedDocumentsLabel);
            this.uiDocumentGB.Controls.Add(this.uiPatientIDLabel);
            this.uiDocumentGB.Controls.Add(this.uiNameLabel);
            this.uiDocumentGB.Location = new System.Drawing.Point(28, 18);
            this.uiDocumentGB.Name = "uiDocumentGB";
            this.uiDocumentGB.Size = new System.Drawing.Size(939, 477);
            this.uiDocumentGB.TabIndex = 3;
            this.uiDocumentGB.TabStop = false;
            this.uiDocumentGB.Text = "Patient Documents to Attach";
            // 
            // uiNoDocumentsFoundLabel
            // 
            this.uiNoDocumentsFoundLabel.AutoSize = true;
            this.uiNoDocumentsFoundLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uiNoDocumentsFoundLabel.ForeColor = System.Drawing.Color.Red;
            this.uiNoDocumentsFoundLabel.Location = new System.Drawing.Point(559, 439);
            this.uiNoDocumentsFoundLabel.Name = "uiNoDocumentsFoundLabel";
            this.uiNoDocumentsFoundLabel.Size = new System.Drawing.Size(364, 13);
            this.uiNoDocumentsFoundLabel.TabIndex = 10;
            this.uiNoDocumentsFoundLabel.Text = "No documents were found against the submitted patient details";
            this.uiNoDocumentsFoundLabel.Visible = false;
            // 
            // uiPatientIDValueLabel
            // 
            this.uiPatientIDValueLabel.AutoSize = true;
            this.uiPatientIDValueLabel.Location = new System.Drawing.Point(854, 27);
            this.uiPatientIDValueLabel.Name = "uiPatientIDValueLabel";
            this.uiPatientIDValueLabel.Size = new System.Drawing.Size(60, 13);
            this.uiPatientIDValueLabel.TabIndex = 9;
            this.uiPatientIDValueLabel.Text = "NHSxxxxxx";
            // 
            // uiNameValueLabel
            // 
            this.uiNameValueLabel.AutoSize = true;
            this.uiNameValueLabel.Location = new System.Drawing.Point(113, 27);
            this.uiNameValueLabel.Name = "uiNameValueLabel";
            this.uiNameValueLabel.Size = new System.Drawing.Size(71, 13);
            this.uiNameValueLabel.TabIndex = 8;
            this.uiNameValueLabel.Text = "Patient Name";
            // 
            // uiDeselectAllButton
            // 
            this.uiDeselectAllButton.Location = new System.Drawing.Point(116, 434);
            this.uiDeselectAllButton.Name = "uiDeselectAllButton";
            this.uiDeselectAllButton.Size = new System.Drawing.Size(75, 23);
            this.uiDeselectAllButton.TabIndex = 7;
            this.uiDeselectAllButton.Text = "Deselect All";
            this.uiToolTip.SetToolTip(this.uiDeselectAllButton, "Deselect all of the documents in the grid above.");
            this.uiDeselectAllButton.UseVisualStyleBackColor = true;
            this.uiDeselectAllButton.Click += new System.EventHandler(this.uiDeselectAllButton_Click);
            // 
            // uiSelectAllButton
            // 
            this.uiSelectAllButton.Location = new System.Drawing.Point(20, 434);
            this.uiSelectAllButton.Name = "uiSelectAllButton";
            this.uiSelectAllButton.Size = new System.Drawing.Size(75, 23);
            this.uiSelectAllButton.TabIndex = 6;
            this.uiSelectAllButton.Text = "Select All";
            this.uiToolTip.SetToolTip(this.uiSelectAllButton, "Select all of the documents in the grid above.");
            this.uiSelectAllButton.UseVisualStyleBackColor = true;
            this.uiSelectAllButton.Click += new System.EventHandler(this.uiSelectAllButton_Click);
            // 
            // uiDocumentDataGrid
            // 
            this.uiDocumentDataGrid.AllowUserToAddRows = false;
            this.uiDocumentDataGrid.AllowUserToDeleteRows = false;
            this.uiDocumentDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.uiDocumentDataGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnF2;
            this.uiDocumentDataGrid.Location = new System.Drawing.Point(20, 88);
            this.uiDocumentDataGrid.MinimumSize = new System.Drawing.Size(732, 204);
            this.uiDocumentDataGrid.Name = "uiDocumentDataGrid";
            this.uiDocumentDataGrid.Size = new System.Drawing.Size(894, 340);
            this.uiDocumentDataGrid.TabIndex = 5;
            this.uiDocumentDataGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.uiDocumentDataGrid_CellDoubleClick);
            this.uiDocumentDataGrid.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.uiDocumentDataGrid_CellFormatting);
            // 
            // uiLinkedDocumentsLabel
            // 
            this.uiLinkedDocumentsLabel.AutoSize = true;
            this.uiLinkedDocumentsLabel.Location = new System.Drawing.Point(17, 63);
            this.uiLinkedDocumentsLabel.Name = "uiLinkedDocumentsLabel";
            this.uiLinkedDocumentsLabel.Size = new System.Drawing.Size(220, 13);
            this.uiLinkedDocumentsLabel.TabIndex = 4;
            this.uiLinkedDocumentsLabel.Text = "Linked Documents (Double-click to Preview):";
            // 
            // uiPatientIDLabel
            // 
            this.uiPatientIDLabel.AutoSize = true;
            this.uiPatientIDLabel.Location = new System.Drawing.Point(733, 27);
            this.uiPatientIDLabel.Name = "uiPatientIDLabel";
            this.uiPatientIDLabel.Size = new System.Drawing.Size(103, 13);
            this.uiPatientIDLabel.TabIndex = 2;
            this.uiPatientIDLabel.Text = "Patient Medical Ref:";
            // 
            // uiNameLabel
            // 
            this.uiNameLabel.AutoSize = true;
            this.uiNameLabel.Location = new System.Drawing.Point(17, 27);
            this.uiNameLabel.Name = "uiNameLabel";
            this.uiNameLabel.Size = new System.Drawing.Size(74, 13);
            this.uiNameLabel.TabIndex = 0;
            this.uiNameLabel.Text = "Patient Name:";
            // 
            // uiSendButton
            // 
            this.uiSendButton.Location = new System.Drawing.Point(28, 501);
            this.uiSendButton.Name = "uiSendButton";
            this.uiSendButton.Size = new System.Drawing.Size(234, 23);
            this.uiSendButton.TabIndex = 4;
            this.uiSendButton.Text = "Send Selected Documents to SCI";
            this.uiToolTip.SetToolTip(this.uiSendButton, "Send the selected documents to the SCI gateway.");
            this.uiSendButton.UseVisualStyleBackColor = true;
            this.uiSendButton.Click += new System.EventHandler(this.uiSendButton_Click);
            // 
            // uiExitButton
            // 
            this.uiExitButton.Location = new System.Drawing.Point(733, 501);
            this.uiExitButton.Name = "uiExitButton";
            this.uiExitButton.Size = new System.Drawing.Size(234, 23);
            this.uiExitButton.TabIndex = 5;
            this.uiExitButton.Text = "Exit without Sending Documents";
            this.uiToolTip.SetToolTip(this.uiExitButton, "Exit without sending any documents to the SCI gateway.");
            this.uiExitButton.UseVisualStyleBackColor = true;
            this.uiExitButton.Click += new System.EventHandler(this.uiExitButton_Click);
            // 
            // SCIDocumentSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(994, 548);
            this.Controls.Add(this.uiDocumentGB);
            this.Controls.Add(this.uiSendButton);
            this.Controls.Add(this.uiExitButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(1002, 582);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(1002, 582);
            this.Name = "SCIDocumentSelector";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "EvmeriaScan Document Selector";
            this.Load += new System.EventHandler(this.SCIDocumentSelector_Load);
            this.uiDocumentGB.ResumeLayout(false);
            this.uiDocumentGB.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiDocumentDataGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox uiDocumentGB;
        private System.Windows.Forms.Label uiPatientIDValueLabel;
        private System.Windows.Forms.Label uiNameValueLabel;
        private System.Windows.Forms.Button uiDeselectAllButton;
        private System.Windows.Forms.Button uiSelectAllButton;
        private System.Windows.Forms.DataGridView uiDocumentDataGrid;
        private System.Windows.Forms.Label uiLinkedDocumentsLabel;
        private System.Windows.Forms.Label uiPatientIDLabel;
        private System.Windows.Forms.Label uiNameLabel;
        private System.Windows.Forms.Button uiSendButton;
        private System.Windows.Forms.Button uiExitButton;
        private System.Windows.Forms.Label uiNoDocumentsFoundLabel;
        private System.Windows.Forms.ToolTip uiToolTip;
    }
}

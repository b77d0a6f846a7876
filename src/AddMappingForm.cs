/*
 * A dialog that edits one quick search mapping. The first constructor fills a sorted, list-only
 * drop-down with the display name of each field definition in the store. The second constructor
 * runs the first and then preselects the mapping's field and key. The OK and Cancel buttons close
 * it with the matching DialogResult, and Enter and Escape trigger them through AcceptButton and
 * CancelButton.
 */
using System;
using System.Windows.Forms;
using Microsoft.TeamFoundation.WorkItemTracking.Client;

namespace TFSQueryExplorer
{
    /// <summary>
    /// Adds or edits one quick search mapping: a field of the store and the key typed before the
    /// colon in the search box. The caller reads cmbFieldName and txtSearchKey when it returns OK.
    /// </summary>
    public class AddMappingForm : Form
    {
        public ComboBox cmbFieldName;
        public TextBox txtSearchKey;
        private Label label1;
        private Label label2;
        private Panel panel1;
        private Button btnCancel;
        private Button btnOK;
        /// <summary>
        /// Kept so that the edit constructor can resolve the mapping's name against the same store
        /// whose fields filled the list.
        /// </summary>
        private WorkItemStore wis;

        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmbFieldName = new System.Windows.Forms.ComboBox();
            this.txtSearchKey = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmbFieldName
            // 
            this.cmbFieldName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFieldName.Location = new System.Drawing.Point(88, 16);
            this.cmbFieldName.Name = "cmbFieldName";
            this.cmbFieldName.Size = new System.Drawing.Size(232, 21);
            this.cmbFieldName.Sorted = true;
            this.cmbFieldName.TabIndex = 1;
            // 
            // txtSearchKey
            // 
            this.txtSearchKey.Location = new System.Drawing.Point(88, 44);
            this.txtSearchKey.Name = "txtSearchKey";
            this.txtSearchKey.Size = new System.Drawing.Size(232, 20);
            this.txtSearchKey.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(63, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Field Name:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Search Key:";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 76);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(336, 39);
            this.panel1.TabIndex = 4;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(248, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(72, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnOK.Location = new System.Drawing.Point(168, 8);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(72, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // AddMappingForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(336, 115);
            this.Controls.Add(this.cmbFieldName);
            this.Controls.Add(this.txtSearchKey);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddMappingForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Quick Search Mapping";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Offers the display name of every field that the store defines.
        /// </summary>
        public AddMappingForm(WorkItemStore wis, QueryExplorerSettings settings)
        {
            // Must run before the list is filled, because it is what creates cmbFieldName.
            InitializeComponent();

            this.wis = wis;

            foreach (FieldDefinition fd in this.wis.FieldDefinitions)
            {
                // Only display names go into the list, so SelectedItem gives the caller a display
                // name, never a reference name.
                this.cmbFieldName.Items.Add(fd.Name);
            }
        }

        /// <summary>
        /// Shows the mapping's field and key for an edit. The mapping's name may be a reference name
        /// or a display name; the store resolves either.
        /// </summary>
        public AddMappingForm(WorkItemStore wis, QueryExplorerSettings settings, QuickSearchMapping map)
            : this(wis, settings)
        {
            // The list holds display names, so a reference name must first be resolved to its
            // definition's Name before it can match an item.
            this.cmbFieldName.SelectedItem = this.wis.FieldDefinitions[map.Name].Name;
            this.txtSearchKey.Text = map.Key;
        }
    }
}

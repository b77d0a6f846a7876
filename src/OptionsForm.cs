/*
 * Shows a modal options dialog that edits a settings object, using a work item store to look up
 * fields. The constructor copies the scalar settings into text boxes and a checkbox. It then fills
 * a quick-search mapping list and two checkable field lists from the store's field definitions.
 * The Add, Edit and Remove buttons change only the rows of the mapping list. When OK is pressed,
 * every value, including the mapping, search-field and result-field lists rebuilt from the rows,
 * is written back into the settings and saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using System.Collections;

namespace TFSQueryExplorer
{
    public class OptionsForm : Form
    {
        private TabControl tcSettings;
        private TabPage tpSettings;
        private TextBox txtFromAddress;
        private Label label2;
        private TextBox txtSmtpServer;
        private Label label1;
        private TabPage tpQuickSearchMappings;
        private ListView lvQuickSearchMappings;
        private ColumnHeader chMappedFieldName;
        private ColumnHeader chMappedFieldKey;
        private Panel panel2;
        private Button btnEditMapping;
        private Button btnRemoveMapping;
        private Button btnAddMapping;
        private TabPage tpSearchFields;
        private ListView lvSearchFields;
        private ColumnHeader chSearchFieldName;
        private TabPage tpResultFields;
        private ListView lvResultFields;
        private ColumnHeader chResultFieldName;
        private Button btnSettingsCancel;
        private Button btnSettingsOK;
        private Panel panel1;
        private Button btnCancel;
        private Button btnOK;
        /// <summary>
        /// The settings being edited. Controls are filled from it on construction, and the OK
        /// handler writes them back into it.
        /// </summary>
        private QueryExplorerSettings settings;
        /// <summary>
        /// Field definitions come from here, both to list fields and to convert between a field's
        /// display name and its reference name.
        /// </summary>
        private WorkItemStore wis;
        private TextBox txtHtmlReportTableStyle;
        private Label label3;
        private CheckBox cbShowFavorites;

        /// <summary>
        /// Designer container, released in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are released only on explicit disposal (disposing true), not on the
            // finalizer path.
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
            this.tcSettings = new System.Windows.Forms.TabControl();
            this.tpSettings = new System.Windows.Forms.TabPage();
            this.txtHtmlReportTableStyle = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtFromAddress = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtSmtpServer = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tpQuickSearchMappings = new System.Windows.Forms.TabPage();
            this.lvQuickSearchMappings = new System.Windows.Forms.ListView();
            this.chMappedFieldName = new System.Windows.Forms.ColumnHeader();
            this.chMappedFieldKey = new System.Windows.Forms.ColumnHeader();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnEditMapping = new System.Windows.Forms.Button();
            this.btnRemoveMapping = new System.Windows.Forms.Button();
            this.btnAddMapping = new System.Windows.Forms.Button();
            this.tpSearchFields = new System.Windows.Forms.TabPage();
            this.lvSearchFields = new System.Windows.Forms.ListView();
            this.chSearchFieldName = new System.Windows.Forms.ColumnHeader();
            this.tpResultFields = new System.Windows.Forms.TabPage();
            this.lvResultFields = new System.Windows.Forms.ListView();
            this.chResultFieldName = new System.Windows.Forms.ColumnHeader();
            this.btnSettingsCancel = new System.Windows.Forms.Button();
            this.btnSettingsOK = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.cbShowFavorites = new System.Windows.Forms.CheckBox();
            this.tcSettings.SuspendLayout();
            this.tpSettings.SuspendLayout();
            this.tpQuickSearchMappings.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tpSearchFields.SuspendLayout();
            this.tpResultFields.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tcSettings
            // 
            this.tcSettings.Controls.Add(this.tpSettings);
            this.tcSettings.Controls.Add(this.tpQuickSearchMappings);
            this.tcSettings.Controls.Add(this.tpSearchFields);
            this.tcSettings.Controls.Add(this.tpResultFields);
            this.tcSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcSettings.Location = new System.Drawing.Point(0, 0);
            this.tcSettings.Name = "tcSettings";
            this.tcSettings.SelectedIndex = 0;
            this.tcSettings.Size = new System.Drawing.Size(501, 365);
            this.tcSettings.TabIndex = 2;
            // 
            // tpSettings
            // 
            this.tpSettings.Controls.Add(this.cbShowFavorites);
            this.tpSettings.Controls.Add(this.txtHtmlReportTableStyle);
            this.tpSettings.Controls.Add(this.label3);
            this.tpSettings.Controls.Add(this.txtFromAddress);
            this.tpSettings.Controls.Add(this.label2);
            this.tpSettings.Controls.Add(this.txtSmtpServer);
            this.tpSettings.Controls.Add(this.label1);
            this.tpSettings.Location = new System.Drawing.Point(4, 22);
            this.tpSettings.Name = "tpSettings";
            this.tpSettings.Size = new System.Drawing.Size(493, 339);
            this.tpSettings.TabIndex = 2;
            this.tpSettings.Text = "Settings";
            this.tpSettings.UseVisualStyleBackColor = true;
            // 
            // txtHtmlReportTableStyle
            // 
            this.txtHtmlReportTableStyle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtHtmlReportTableStyle.Location = new System.Drawing.Point(16, 88);
            this.txtHtmlReportTableStyle.Multiline = true;
            this.txtHtmlReportTableStyle.Name = "txtHtmlReportTableStyle";
            this.txtHtmlReportTableStyle.Size = new System.Drawing.Size(456, 216);
            this.txtHtmlReportTableStyle.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 64);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(122, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Html Report Table Style:";
            // 
            // txtFromAddress
            // 
            this.txtFromAddress.Location = new System.Drawing.Point(96, 40);
            this.txtFromAddress.Name = "txtFromAddress";
            this.txtFromAddress.Size = new System.Drawing.Size(376, 20);
            this.txtFromAddress.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(74, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "From Address:";
            // 
            // txtSmtpServer
            // 
            this.txtSmtpServer.Location = new System.Drawing.Point(96, 16);
            this.txtSmtpServer.Name = "txtSmtpServer";
            this.txtSmtpServer.Size = new System.Drawing.Size(376, 20);
            this.txtSmtpServer.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Smtp Server:";
            // 
            // tpQuickSearchMappings
            // 
            this.tpQuickSearchMappings.Controls.Add(this.lvQuickSearchMappings);
            this.tpQuickSearchMappings.Controls.Add(this.panel2);
            this.tpQuickSearchMappings.Location = new System.Drawing.Point(4, 22);
            this.tpQuickSearchMappings.Name = "tpQuickSearchMappings";
            this.tpQuickSearchMappings.Padding = new System.Windows.Forms.Padding(3);
            this.tpQuickSearchMappings.Size = new System.Drawing.Size(493, 339);
            this.tpQuickSearchMappings.TabIndex = 3;
            this.tpQuickSearchMappings.Text = "Quick Search Mappings";
            this.tpQuickSearchMappings.UseVisualStyleBackColor = true;
            // 
            // lvQuickSearchMappings
            // 
            this.lvQuickSearchMappings.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chMappedFieldName,
            this.chMappedFieldKey});
            this.lvQuickSearchMappings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvQuickSearchMappings.FullRowSelect = true;
            this.lvQuickSearchMappings.HideSelection = false;
            this.lvQuickSearchMappings.Location = new System.Drawing.Point(3, 3);
            this.lvQuickSearchMappings.Name = "lvQuickSearchMappings";
            this.lvQuickSearchMappings.Size = new System.Drawing.Size(461, 333);
            this.lvQuickSearchMappings.TabIndex = 0;
            this.lvQuickSearchMappings.UseCompatibleStateImageBehavior = false;
            this.lvQuickSearchMappings.View = System.Windows.Forms.View.Details;
            this.lvQuickSearchMappings.Resize += new System.EventHandler(this.lvQuickSearchMappings_Resize);
            this.lvQuickSearchMappings.SelectedIndexChanged += new System.EventHandler(this.lvQuickSearchMappings_SelectedIndexChanged);
            // 
            // chMappedFieldName
            // 
            this.chMappedFieldName.Text = "Name";
            this.chMappedFieldName.Width = 270;
            // 
            // chMappedFieldKey
            // 
            this.chMappedFieldKey.Text = "Key";
            this.chMappedFieldKey.Width = 170;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnEditMapping);
            this.panel2.Controls.Add(this.btnRemoveMapping);
            this.panel2.Controls.Add(this.btnAddMapping);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(464, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(26, 333);
            this.panel2.TabIndex = 1;
            // 
            // btnEditMapping
            // 
            this.btnEditMapping.Enabled = false;
            this.btnEditMapping.Location = new System.Drawing.Point(2, 46);
            this.btnEditMapping.Name = "btnEditMapping";
            this.btnEditMapping.Size = new System.Drawing.Size(21, 21);
            this.btnEditMapping.TabIndex = 2;
            this.btnEditMapping.UseVisualStyleBackColor = true;
            this.btnEditMapping.Click += new System.EventHandler(this.btnEditMapping_Click);
            // 
            // btnRemoveMapping
            // 
            this.btnRemoveMapping.Enabled = false;
            this.btnRemoveMapping.Location = new System.Drawing.Point(2, 24);
            this.btnRemoveMapping.Name = "btnRemoveMapping";
            this.btnRemoveMapping.Size = new System.Drawing.Size(21, 21);
            this.btnRemoveMapping.TabIndex = 1;
            this.btnRemoveMapping.UseVisualStyleBackColor = true;
            this.btnRemoveMapping.Click += new System.EventHandler(this.btnRemoveMapping_Click);
            // 
            // btnAddMapping
            // 
            this.btnAddMapping.Location = new System.Drawing.Point(2, 2);
            this.btnAddMapping.Name = "btnAddMapping";
            this.btnAddMapping.Size = new System.Drawing.Size(21, 21);
            this.btnAddMapping.TabIndex = 0;
            this.btnAddMapping.UseVisualStyleBackColor = true;
            this.btnAddMapping.Click += new System.EventHandler(this.btnAddMapping_Click);
            // 
            // tpSearchFields
            // 
            this.tpSearchFields.Controls.Add(this.lvSearchFields);
            this.tpSearchFields.Location = new System.Drawing.Point(4, 22);
            this.tpSearchFields.Name = "tpSearchFields";
            this.tpSearchFields.Padding = new System.Windows.Forms.Padding(3);
            this.tpSearchFields.Size = new System.Drawing.Size(493, 339);
            this.tpSearchFields.TabIndex = 0;
            this.tpSearchFields.Text = "Search Fields";
            this.tpSearchFields.UseVisualStyleBackColor = true;
            // 
            // lvSearchFields
            // 
            this.lvSearchFields.CheckBoxes = true;
            this.lvSearchFields.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chSearchFieldName});
            this.lvSearchFields.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvSearchFields.Location = new System.Drawing.Point(3, 3);
            this.lvSearchFields.Name = "lvSearchFields";
            this.lvSearchFields.Size = new System.Drawing.Size(487, 333);
            this.lvSearchFields.TabIndex = 4;
            this.lvSearchFields.UseCompatibleStateImageBehavior = false;
            this.lvSearchFields.View = System.Windows.Forms.View.Details;
            this.lvSearchFields.Resize += new System.EventHandler(this.lvSearchFields_Resize);
            // 
            // chSearchFieldName
            // 
            this.chSearchFieldName.Text = "Field Name";
            this.chSearchFieldName.Width = 460;
            // 
            // tpResultFields
            // 
            this.tpResultFields.Controls.Add(this.lvResultFields);
            this.tpResultFields.Location = new System.Drawing.Point(4, 22);
            this.tpResultFields.Name = "tpResultFields";
            this.tpResultFields.Padding = new System.Windows.Forms.Padding(3);
            this.tpResultFields.Size = new System.Drawing.Size(493, 339);
            this.tpResultFields.TabIndex = 1;
            this.tpResultFields.Text = "Result Fields";
            this.tpResultFields.UseVisualStyleBackColor = true;
            // 
            // lvResultFields
            // 
            this.lvResultFields.CheckBoxes = true;
            this.lvResultFields.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chResultFieldName});
            this.lvResultFields.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvResultFields.Location = new System.Drawing.Point(3, 3);
            this.lvResultFields.Name = "lvResultFields";
            this.lvResultFields.Size = new System.Drawing.Size(487, 333);
            this.lvResultFields.TabIndex = 5;
            this.lvResultFields.UseCompatibleStateImageBehavior = false;
            this.lvResultFields.View = System.Windows.Forms.View.Details;
            this.lvResultFields.Resize += new System.EventHandler(this.lvResultFields_Resize);
            // 
            // chResultFieldName
            // 
            this.chResultFieldName.Text = "Field Name";
            this.chResultFieldName.Width = 460;
            // 
            // btnSettingsCancel
            // 
            this.btnSettingsCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSettingsCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnSettingsCancel.Location = new System.Drawing.Point(324, 8);
            this.btnSettingsCancel.Name = "btnSettingsCancel";
            this.btnSettingsCancel.Size = new System.Drawing.Size(72, 23);
            this.btnSettingsCancel.TabIndex = 4;
            this.btnSettingsCancel.Text = "Cancel";
            this.btnSettingsCancel.UseVisualStyleBackColor = true;
            // 
            // btnSettingsOK
            // 
            this.btnSettingsOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSettingsOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnSettingsOK.Location = new System.Drawing.Point(244, 8);
            this.btnSettingsOK.Name = "btnSettingsOK";
            this.btnSettingsOK.Size = new System.Drawing.Size(72, 23);
            this.btnSettingsOK.TabIndex = 3;
            this.btnSettingsOK.Text = "OK";
            this.btnSettingsOK.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 365);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(501, 39);
            this.panel1.TabIndex = 6;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(420, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(72, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnOK.Location = new System.Drawing.Point(340, 8);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(72, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // cbShowFavorites
            // 
            this.cbShowFavorites.AutoSize = true;
            this.cbShowFavorites.Location = new System.Drawing.Point(16, 312);
            this.cbShowFavorites.Name = "cbShowFavorites";
            this.cbShowFavorites.Size = new System.Drawing.Size(99, 17);
            this.cbShowFavorites.TabIndex = 6;
            this.cbShowFavorites.Text = "Show Favorites";
            this.cbShowFavorites.UseVisualStyleBackColor = true;
            // 
            // OptionsForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(501, 404);
            this.Controls.Add(this.tcSettings);
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "OptionsForm";
            this.tcSettings.ResumeLayout(false);
            this.tpSettings.ResumeLayout(false);
            this.tpSettings.PerformLayout();
            this.tpQuickSearchMappings.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.tpSearchFields.ResumeLayout(false);
            this.tpResultFields.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        public OptionsForm(QueryExplorerSettings settings, WorkItemStore wis)
        {
            // The controls must exist before the images and setting values below are assigned to
            // them.
            InitializeComponent();

            this.btnAddMapping.Image = Resources.add;
            this.btnEditMapping.Image = Resources.application_edit;
            this.btnRemoveMapping.Image = Resources.delete;

            this.settings = settings;
            this.wis = wis;
            this.txtSmtpServer.Text = settings.SmtpServer;
            this.txtFromAddress.Text = settings.FromAddress;
            this.txtHtmlReportTableStyle.Text = settings.HtmlReportTableStyle;
            this.cbShowFavorites.Checked = settings.ShowFavorites;

            // Both loaders read this.wis and this.settings, so they must run after those fields
            // are assigned.
            LoadQuickSearchMappings();
            LoadFieldList();
        }

        private void LoadFieldList()
        {
            this.lvSearchFields.Items.Clear();

            System.Collections.IEnumerator Defs =
                 this.wis.FieldDefinitions.GetEnumerator();
            while (Defs.MoveNext())
            {
                Microsoft.TeamFoundation.WorkItemTracking.Client.FieldDefinition fd =
                    (Microsoft.TeamFoundation.WorkItemTracking.Client.FieldDefinition)Defs.Current;
                // Only the text field types, which CONTAINS can search, are offered for searching.
                // Every field is offered as a result column.
                if (fd.FieldType == FieldType.String ||
	                fd.FieldType == FieldType.PlainText ||
	                fd.FieldType == FieldType.Html ||
	                fd.FieldType == FieldType.History)
                {
                    // The Tag keeps the FieldDefinition so that OK can save its ReferenceName,
                    // whatever name the row displays.
                    ListViewItem item = this.lvSearchFields.Items.Add(fd.Name);
                    // A row starts checked when the field's reference name is present anywhere in
                    // the saved search list.
                    item.Checked = this.settings.SearchFields.IndexOf(fd.ReferenceName) >= 0;
                    item.Tag = fd;
                }

                // Every field gets a result row whatever its type, so text fields appear in both
                // lists.
                ListViewItem rItem = this.lvResultFields.Items.Add(fd.Name);
                rItem.Checked = this.settings.ResultFields.IndexOf(fd.ReferenceName) >= 0;
                rItem.Tag = fd;
            }
        }

        private void LoadQuickSearchMappings()
        {
            this.lvQuickSearchMappings.Items.Clear();

            foreach (QuickSearchMapping map in this.settings.QuickSearchMappings)
            {                
                // Mappings are stored by field reference name. The row shows that field's display
                // name, looked up through the store, with the search key in the second column.
                ListViewItem item = this.lvQuickSearchMappings.Items.Add(this.wis.FieldDefinitions[map.Name].Name);
                item.SubItems.Add(map.Key);
            }
        }
        
        private void btnOK_Click(object sender, EventArgs e)
        {
            this.settings.SmtpServer = this.txtSmtpServer.Text;
            this.settings.FromAddress = this.txtFromAddress.Text;
            this.settings.HtmlReportTableStyle = this.txtHtmlReportTableStyle.Text;
            this.settings.ShowFavorites = this.cbShowFavorites.Checked;

            // The mapping collection is rebuilt from the rows, so rows added, edited or removed in
            // the dialog replace the former entries. Column 0 text becomes the mapping name and
            // column 1 the key.
            this.settings.QuickSearchMappings.Clear();
            foreach (ListViewItem item in this.lvQuickSearchMappings.Items)
            {
                this.settings.QuickSearchMappings.Add(new QuickSearchMapping(item.Text, item.SubItems[1].Text));
            }

            // Only checked rows are saved, in list order. With nothing checked the saved list ends
            // up empty.
            this.settings.SearchFields.Clear();
            foreach (ListViewItem item in this.lvSearchFields.CheckedItems)
            {
                Microsoft.TeamFoundation.WorkItemTracking.Client.FieldDefinition fd = item.Tag as
                    Microsoft.TeamFoundation.WorkItemTracking.Client.FieldDefinition;
                this.settings.SearchFields.Add(fd.ReferenceName);
            }

            this.settings.ResultFields.Clear();
            foreach (ListViewItem item in this.lvResultFields.CheckedItems)
            {
                Microsoft.TeamFoundation.WorkItemTracking.Client.FieldDefinition fd = item.Tag as
                    Microsoft.TeamFoundation.WorkItemTracking.Client.FieldDefinition;
                this.settings.ResultFields.Add(fd.ReferenceName);
            }

            // After this handler returns, the button's DialogResult of OK closes the dialog.
            this.settings.Save();
        }

        private void btnAddMapping_Click(object sender, EventArgs e)
        {
            try
            {
                // An exception from the dialog or from the field lookup, such as a name with no
                // matching definition, is shown in a message box and no row is added.
                AddMappingForm amf = new AddMappingForm(this.wis, this.settings);
                if (amf.ShowDialog() == DialogResult.OK)
                {
                    // The field picked in the dialog is looked up by its displayed text to get its
                    // reference name. Only the key from this map is used for the new row.
                    QuickSearchMapping map = new QuickSearchMapping(
                        this.wis.FieldDefinitions[amf.cmbFieldName.Text].ReferenceName,
                        amf.txtSearchKey.Text);

                    ListViewItem item = this.lvQuickSearchMappings.Items.Add(amf.cmbFieldName.Text);
                    item.SubItems.Add(map.Key);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private void btnRemoveMapping_Click(object sender, EventArgs e)
        {
            try
            {
                // Removal changes only the list. The settings collections take the change when OK
                // rebuilds them from the rows.
                foreach (ListViewItem item in this.lvQuickSearchMappings.SelectedItems)
                {
                    this.lvQuickSearchMappings.Items.Remove(item);
                }

                this.settings.Save();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private void btnEditMapping_Click(object sender, EventArgs e)
        {
            try
            {
                // SelectedItems[0] exists here because the Edit button is enabled only when
                // exactly one row is selected. The row's current text and key seed the dialog.
                QuickSearchMapping map = new QuickSearchMapping(
                    this.lvQuickSearchMappings.SelectedItems[0].Text, 
                    this.lvQuickSearchMappings.SelectedItems[0].SubItems[1].Text);

                AddMappingForm amf = new AddMappingForm(this.wis, this.settings, map);
                if (amf.ShowDialog() == DialogResult.OK)
                {
                    map.Name = this.wis.FieldDefinitions[amf.cmbFieldName.Text].ReferenceName;
                    map.Key = amf.txtSearchKey.Text;

                    // The chosen field name and key are written to the selected row. The settings
                    // pick them up when OK rebuilds the mapping list.
                    this.lvQuickSearchMappings.SelectedItems[0].Text = amf.cmbFieldName.Text;
                    this.lvQuickSearchMappings.SelectedItems[0].SubItems[1].Text = amf.txtSearchKey.Text;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private void lvQuickSearchMappings_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Edit needs exactly one selected row and Remove one or more. With no selection both
            // are disabled, as they start in the designer.
            this.btnEditMapping.Enabled = (this.lvQuickSearchMappings.SelectedItems.Count == 1);
            this.btnRemoveMapping.Enabled = (this.lvQuickSearchMappings.SelectedItems.Count > 0);
        }

        private void lvQuickSearchMappings_Resize(object sender, EventArgs e)
        {
            // The Name column fills the width left after the Key column, less 20 pixels. For
            // example, a 461-pixel list gives 461 − 170 − 20 = 271.
            this.chMappedFieldName.Width = this.lvQuickSearchMappings.Width - this.chMappedFieldKey.Width - 20; 
        }

        private void lvResultFields_Resize(object sender, EventArgs e)
        {
            // The single column spans the list width less 20 pixels, so a 487-pixel list gives a
            // 467-pixel column.
            this.chResultFieldName.Width = this.lvResultFields.Width - 20;
        }

        private void lvSearchFields_Resize(object sender, EventArgs e)
        {
            // Same rule as the result list: list width minus 20 pixels.
            this.chSearchFieldName.Width = this.lvSearchFields.Width - 20;
        }
    }
}

namespace TFSQueryExplorer
{
    partial class QueryExplorer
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
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Please connect to a server using Team Explorer.");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueryExplorer));
            this.tvQueries = new System.Windows.Forms.TreeView();
            this.ilTree = new System.Windows.Forms.ImageList(this.components);
            this.cmsQuery = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.viewResultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewQueryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendResultsByMailToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewResultsInBrowserToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showQueryXmlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.tagToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.untagToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addToFavoritesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteQueryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsProject = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addWorkItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addWorkItemFromTemplateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addQueryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.addTagToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsTag = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addSubTagToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteTagToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renameToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.openAllQueriesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsQueriesGroup = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addQueryToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.txtSearch = new System.Windows.Forms.ToolStripTextBox();
            this.btnSearch = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSettings = new System.Windows.Forms.ToolStripButton();
            this.btnConnect = new System.Windows.Forms.ToolStripButton();
            this.btnOpenSettingsXml = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnAbout = new System.Windows.Forms.ToolStripButton();
            this.gbFavorites = new System.Windows.Forms.GroupBox();
            this.lvFavorites = new System.Windows.Forms.ListView();
            this.chQueryName = new System.Windows.Forms.ColumnHeader();
            this.chProjectName = new System.Windows.Forms.ColumnHeader();
            this.ilFavoritesBig = new System.Windows.Forms.ImageList(this.components);
            this.ilFavoritesSmall = new System.Windows.Forms.ImageList(this.components);
            this.cmsFavorites = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.largeIconsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.smallIconsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.detailsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.cmsFavorite = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.favoriteViewResultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.favoriteViewQueryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.favoriteSendResultsByMailToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.favoriteViewResultsInBrowserToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.favoriteShowQueryXmlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteFavoriteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsQuery.SuspendLayout();
            this.cmsProject.SuspendLayout();
            this.cmsTag.SuspendLayout();
            this.cmsQueriesGroup.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.gbFavorites.SuspendLayout();
            this.cmsFavorites.SuspendLayout();
            this.cmsFavorite.SuspendLayout();
            this.SuspendLayout();
            // 
            // tvQueries
            // 
            this.tvQueries.AllowDrop = true;
            this.tvQueries.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tvQueries.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvQueries.HideSelection = false;
            this.tvQueries.ImageIndex = 0;
            this.tvQueries.ImageList = this.ilTree;
            this.tvQueries.LabelEdit = true;
            this.tvQueries.Location = new System.Drawing.Point(0, 25);
            this.tvQueries.Name = "tvQueries";
            treeNode1.Name = "Node0";
            treeNode1.Text = "Please connect to a server using Team Explorer.";
            this.tvQueries.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1});
            this.tvQueries.SelectedImageIndex = 0;
            this.tvQueries.Size = new System.Drawing.Size(405, 308);
            this.tvQueries.TabIndex = 0;
            this.tvQueries.DragDrop += new System.Windows.Forms.DragEventHandler(this.tvQueries_DragDrop);
            this.tvQueries.DragOver += new System.Windows.Forms.DragEventHandler(this.tvQueries_DragOver);
            this.tvQueries.DoubleClick += new System.EventHandler(this.tvQueries_DoubleClick);
            this.tvQueries.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tvQueries_AfterLabelEdit);
            this.tvQueries.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tvQueries_BeforeLabelEdit);
            this.tvQueries.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tvQueries_KeyDown);
            this.tvQueries.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tvQueries_ItemDrag);
            this.tvQueries.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvQueries_MouseDown);
            // 
            // ilTree
            // 
            this.ilTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilTree.ImageStream")));
            this.ilTree.TransparentColor = System.Drawing.Color.Transparent;
            this.ilTree.Images.SetKeyName(0, "server.png");
            this.ilTree.Images.SetKeyName(1, "Project.PNG");
            this.ilTree.Images.SetKeyName(2, "folder_page_white.png");
            this.ilTree.Images.SetKeyName(3, "tag_green.png");
            this.ilTree.Images.SetKeyName(4, "page_white_database.png");
            this.ilTree.Images.SetKeyName(5, "tag.png");
            // 
            // cmsQuery
            // 
            this.cmsQuery.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewResultsToolStripMenuItem,
            this.viewQueryToolStripMenuItem,
            this.sendResultsByMailToolStripMenuItem,
            this.viewResultsInBrowserToolStripMenuItem,
            this.showQueryXmlToolStripMenuItem,
            this.toolStripMenuItem1,
            this.tagToolStripMenuItem,
            this.untagToolStripMenuItem,
            this.addToFavoritesToolStripMenuItem,
            this.toolStripMenuItem3,
            this.copyToolStripMenuItem,
            this.deleteQueryToolStripMenuItem,
            this.renameToolStripMenuItem});
            this.cmsQuery.Name = "cmsTree";
            this.cmsQuery.Size = new System.Drawing.Size(190, 258);
            // 
            // viewResultsToolStripMenuItem
            // 
            this.viewResultsToolStripMenuItem.Name = "viewResultsToolStripMenuItem";
            this.viewResultsToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.viewResultsToolStripMenuItem.Text = "View Results";
            this.viewResultsToolStripMenuItem.Click += new System.EventHandler(this.viewResultsToolStripMenuItem_Click);
            // 
            // viewQueryToolStripMenuItem
            // 
            this.viewQueryToolStripMenuItem.Name = "viewQueryToolStripMenuItem";
            this.viewQueryToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.viewQueryToolStripMenuItem.Text = "View Query";
            this.viewQueryToolStripMenuItem.Click += new System.EventHandler(this.viewQueryToolStripMenuItem_Click);
            // 
            // sendResultsByMailToolStripMenuItem
            // 
            this.sendResultsByMailToolStripMenuItem.Name = "sendResultsByMailToolStripMenuItem";
            this.sendResultsByMailToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.sendResultsByMailToolStripMenuItem.Text = "Send Results By Mail";
            this.sendResultsByMailToolStripMenuItem.Click += new System.EventHandler(this.sendResultsByMailToolStripMenuItem_Click);
            // 
            // viewResultsInBrowserToolStripMenuItem
            // 
            this.viewResultsInBrowserToolStripMenuItem.Name = "viewResultsInBrowserToolStripMenuItem";
            this.viewResultsInBrowserToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.viewResultsInBrowserToolStripMenuItem.Text = "View Results In Browser";
            this.viewResultsInBrowserToolStripMenuItem.Click += new System.EventHandler(this.viewResultsInBrowserToolStripMenuItem_Click);
            // 
            // showQueryXmlToolStripMenuItem
            // 
            this.showQueryXmlToolStripMenuItem.Name = "showQueryXmlToolStripMenuItem";
            this.showQueryXmlToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.showQueryXmlToolStripMenuItem.Text = "Show Query Xml";
            this.showQueryXmlToolStripMenuItem.Click += new System.EventHandler(this.showQueryXmlToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(186, 6);
            // 
            // tagToolStripMenuItem
            // 
            this.tagToolStripMenuItem.Name = "tagToolStripMenuItem";
            this.tagToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.tagToolStripMenuItem.Text = "Tag";
            // 
            // untagToolStripMenuItem
            // 
            this.untagToolStripMenuItem.Name = "untagToolStripMenuItem";
            this.untagToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.untagToolStripMenuItem.Text = "Untag";
            this.untagToolStripMenuItem.Click += new System.EventHandler(this.untagToolStripMenuItem_Click);
            // 
            // addToFavoritesToolStripMenuItem
            // 
            this.addToFavoritesToolStripMenuItem.Name = "addToFavoritesToolStripMenuItem";
            this.addToFavoritesToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.addToFavoritesToolStripMenuItem.Text = "Add To Favorites";
            this.addToFavoritesToolStripMenuItem.Click += new System.EventHandler(this.addToFavoritesToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(186, 6);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.copyToolStripMenuItem.Text = "Copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // deleteQueryToolStripMenuItem
            // 
            this.deleteQueryToolStripMenuItem.Name = "deleteQueryToolStripMenuItem";
            this.deleteQueryToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.deleteQueryToolStripMenuItem.Text = "Delete";
            this.deleteQueryToolStripMenuItem.Click += new System.EventHandler(this.deleteQueryToolStripMenuItem_Click);
            // 
            // renameToolStripMenuItem
            // 
            this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            this.renameToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.renameToolStripMenuItem.Text = "Rename";
            this.renameToolStripMenuItem.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
            // 
            // cmsProject
            // 
            this.cmsProject.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addWorkItemToolStripMenuItem,
            this.addWorkItemFromTemplateToolStripMenuItem,
            this.addQueryToolStripMenuItem,
            this.toolStripMenuItem2,
            this.addTagToolStripMenuItem});
            this.cmsProject.Name = "cmsProject";
            this.cmsProject.Size = new System.Drawing.Size(221, 98);
            // 
            // addWorkItemToolStripMenuItem
            // 
            this.addWorkItemToolStripMenuItem.Name = "addWorkItemToolStripMenuItem";
            this.addWorkItemToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.addWorkItemToolStripMenuItem.Text = "Add Work Item";
            // 
            // addWorkItemFromTemplateToolStripMenuItem
            // 
            this.addWorkItemFromTemplateToolStripMenuItem.Name = "addWorkItemFromTemplateToolStripMenuItem";
            this.addWorkItemFromTemplateToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.addWorkItemFromTemplateToolStripMenuItem.Text = "Add Work Item From Template";
            // 
            // addQueryToolStripMenuItem
            // 
            this.addQueryToolStripMenuItem.Name = "addQueryToolStripMenuItem";
            this.addQueryToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.addQueryToolStripMenuItem.Text = "Add Query";
            this.addQueryToolStripMenuItem.Click += new System.EventHandler(this.addQueryToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(217, 6);
            // 
            // addTagToolStripMenuItem
            // 
            this.addTagToolStripMenuItem.Name = "addTagToolStripMenuItem";
            this.addTagToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.addTagToolStripMenuItem.Text = "Add Tag";
            this.addTagToolStripMenuItem.Click += new System.EventHandler(this.addTagToolStripMenuItem_Click);
            // 
            // cmsTag
            // 
            this.cmsTag.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addSubTagToolStripMenuItem,
            this.deleteTagToolStripMenuItem,
            this.renameToolStripMenuItem1,
            this.openAllQueriesToolStripMenuItem});
            this.cmsTag.Name = "cmsTag";
            this.cmsTag.Size = new System.Drawing.Size(166, 92);
            // 
            // addSubTagToolStripMenuItem
            // 
            this.addSubTagToolStripMenuItem.Name = "addSubTagToolStripMenuItem";
            this.addSubTagToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.addSubTagToolStripMenuItem.Text = "Add Sub Tag";
            this.addSubTagToolStripMenuItem.Click += new System.EventHandler(this.addSubTagToolStripMenuItem_Click);
            // 
            // deleteTagToolStripMenuItem
            // 
            this.deleteTagToolStripMenuItem.Name = "deleteTagToolStripMenuItem";
            this.deleteTagToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.deleteTagToolStripMenuItem.Text = "Delete";
            this.deleteTagToolStripMenuItem.Click += new System.EventHandler(this.deleteTagToolStripMenuItem_Click);
            // 
            // renameToolStripMenuItem1
            // 
            this.renameToolStripMenuItem1.Name = "renameToolStripMenuItem1";
            this.renameToolStripMenuItem1.Size = new System.Drawing.Size(135, 22);
            this.renameToolStripMenuItem1.Text = "Rename";
            this.renameToolStripMenuItem1.Click += new System.EventHandler(this.renameToolStripMenuItem1_Click);
            // 
            // openAllQueriesToolStripMenuItem
            // 
            this.openAllQueriesToolStripMenuItem.Name = "openAllQueriesToolStripMenuItem";
            this.openAllQueriesToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
            this.openAllQueriesToolStripMenuItem.Text = "Open All Queries";
            this.openAllQueriesToolStripMenuItem.Click += new System.EventHandler(this.openAllQueriesToolStripMenuItem_Click);
            // 
            // cmsQueriesGroup
            // 
            this.cmsQueriesGroup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addQueryToolStripMenuItem1,
            this.toolStripMenuItem4,
            this.pasteToolStripMenuItem});
            this.cmsQueriesGroup.Name = "cmsQueriesGroup";
            this.cmsQueriesGroup.Size = new System.Drawing.Size(127, 54);
            // 
            // addQueryToolStripMenuItem1
            // 
            this.addQueryToolStripMenuItem1.Name = "addQueryToolStripMenuItem1";
            this.addQueryToolStripMenuItem1.Size = new System.Drawing.Size(126, 22);
            this.addQueryToolStripMenuItem1.Text = "Add Query";
            this.addQueryToolStripMenuItem1.Click += new System.EventHandler(this.addQueryToolStripMenuItem1_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(123, 6);
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
            this.pasteToolStripMenuItem.Text = "Paste";
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnRefresh,
            this.toolStripSeparator1,
            this.toolStripLabel1,
            this.txtSearch,
            this.btnSearch,
            this.toolStripSeparator2,
            this.btnSettings,
            this.btnConnect,
            this.btnOpenSettingsXml,
            this.toolStripSeparator3,
            this.btnAbout});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(405, 25);
            this.toolStrip1.TabIndex = 4;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btnRefresh
            // 
            this.btnRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnRefresh.Enabled = false;
            this.btnRefresh.Image = ((System.Drawing.Image)(resources.GetObject("btnRefresh.Image")));
            this.btnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(23, 22);
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(44, 22);
            this.toolStripLabel1.Text = "Search:";
            // 
            // txtSearch
            // 
            this.txtSearch.Enabled = false;
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(150, 25);
            this.txtSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSearch_KeyDown);
            this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            // 
            // btnSearch
            // 
            this.btnSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSearch.Enabled = false;
            this.btnSearch.Image = ((System.Drawing.Image)(resources.GetObject("btnSearch.Image")));
            this.btnSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(23, 22);
            this.btnSearch.Text = "Search";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // btnSettings
            // 
            this.btnSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSettings.Enabled = false;
            this.btnSettings.Image = ((System.Drawing.Image)(resources.GetObject("btnSettings.Image")));
            this.btnSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.Size = new System.Drawing.Size(23, 22);
            this.btnSettings.Text = "Settings";
            this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // btnConnect
            // 
            this.btnConnect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnConnect.Enabled = false;
            this.btnConnect.Image = ((System.Drawing.Image)(resources.GetObject("btnConnect.Image")));
            this.btnConnect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(23, 22);
            this.btnConnect.Text = "Connect to Server";
            this.btnConnect.Visible = false;
            // 
            // btnOpenSettingsXml
            // 
            this.btnOpenSettingsXml.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnOpenSettingsXml.Enabled = false;
            this.btnOpenSettingsXml.Image = ((System.Drawing.Image)(resources.GetObject("btnOpenSettingsXml.Image")));
            this.btnOpenSettingsXml.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnOpenSettingsXml.Name = "btnOpenSettingsXml";
            this.btnOpenSettingsXml.Size = new System.Drawing.Size(23, 22);
            this.btnOpenSettingsXml.Text = "Open Settings Xml";
            this.btnOpenSettingsXml.Click += new System.EventHandler(this.btnOpenSettingsXml_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // btnAbout
            // 
            this.btnAbout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAbout.Image = ((System.Drawing.Image)(resources.GetObject("btnAbout.Image")));
            this.btnAbout.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.Size = new System.Drawing.Size(23, 22);
            this.btnAbout.Text = "About";
            this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
            // 
            // gbFavorites
            // 
            this.gbFavorites.Controls.Add(this.lvFavorites);
            this.gbFavorites.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gbFavorites.Location = new System.Drawing.Point(0, 336);
            this.gbFavorites.Name = "gbFavorites";
            this.gbFavorites.Size = new System.Drawing.Size(405, 156);
            this.gbFavorites.TabIndex = 5;
            this.gbFavorites.TabStop = false;
            this.gbFavorites.Text = "Favorites";
            // 
            // lvFavorites
            // 
            this.lvFavorites.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chQueryName,
            this.chProjectName});
            this.lvFavorites.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvFavorites.FullRowSelect = true;
            this.lvFavorites.HideSelection = false;
            this.lvFavorites.LargeImageList = this.ilFavoritesBig;
            this.lvFavorites.Location = new System.Drawing.Point(3, 16);
            this.lvFavorites.Name = "lvFavorites";
            this.lvFavorites.Size = new System.Drawing.Size(399, 137);
            this.lvFavorites.SmallImageList = this.ilFavoritesSmall;
            this.lvFavorites.TabIndex = 0;
            this.lvFavorites.UseCompatibleStateImageBehavior = false;
            this.lvFavorites.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvFavorites_DragEnter);
            this.lvFavorites.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvFavorites_DragDrop);
            this.lvFavorites.DoubleClick += new System.EventHandler(this.lvFavorites_DoubleClick);
            this.lvFavorites.Resize += new System.EventHandler(this.lvFavorites_Resize);
            this.lvFavorites.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvFavorites_MouseDown);
            // 
            // chQueryName
            // 
            this.chQueryName.Text = "Name";
            this.chQueryName.Width = 234;
            // 
            // chProjectName
            // 
            this.chProjectName.Text = "Project";
            this.chProjectName.Width = 142;
            // 
            // ilFavoritesBig
            // 
            this.ilFavoritesBig.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilFavoritesBig.ImageStream")));
            this.ilFavoritesBig.TransparentColor = System.Drawing.Color.Transparent;
            this.ilFavoritesBig.Images.SetKeyName(0, "shdoclc_dll_Ico29_ico_Ico1.ico");
            // 
            // ilFavoritesSmall
            // 
            this.ilFavoritesSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilFavoritesSmall.ImageStream")));
            this.ilFavoritesSmall.TransparentColor = System.Drawing.Color.Transparent;
            this.ilFavoritesSmall.Images.SetKeyName(0, "shdoclc_dll_Ico29_ico_Ico1.ico");
            // 
            // cmsFavorites
            // 
            this.cmsFavorites.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewToolStripMenuItem});
            this.cmsFavorites.Name = "cmsFavorites";
            this.cmsFavorites.Size = new System.Drawing.Size(97, 26);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.largeIconsToolStripMenuItem,
            this.smallIconsToolStripMenuItem,
            this.listToolStripMenuItem,
            this.tilesToolStripMenuItem,
            this.detailsToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(96, 22);
            this.viewToolStripMenuItem.Text = "View";
            // 
            // largeIconsToolStripMenuItem
            // 
            this.largeIconsToolStripMenuItem.Checked = true;
            this.largeIconsToolStripMenuItem.CheckOnClick = true;
            this.largeIconsToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.largeIconsToolStripMenuItem.Name = "largeIconsToolStripMenuItem";
            this.largeIconsToolStripMenuItem.Size = new System.Drawing.Size(130, 22);
            this.largeIconsToolStripMenuItem.Text = "Large Icons";
            this.largeIconsToolStripMenuItem.Click += new System.EventHandler(this.largeIconsToolStripMenuItem_Click);
            // 
            // smallIconsToolStripMenuItem
            // 
            this.smallIconsToolStripMenuItem.CheckOnClick = true;
            this.smallIconsToolStripMenuItem.Name = "smallIconsToolStripMenuItem";
            this.smallIconsToolStripMenuItem.Size = new System.Drawing.Size(130, 22);
            this.smallIconsToolStripMenuItem.Text = "Small Icons";
            this.smallIconsToolStripMenuItem.Click += new System.EventHandler(this.smallIconsToolStripMenuItem_Click);
            // 
            // listToolStripMenuItem
            // 
            this.listToolStripMenuItem.CheckOnClick = true;
            this.listToolStripMenuItem.Name = "listToolStripMenuItem";
            this.listToolStripMenuItem.Size = new System.Drawing.Size(130, 22);
            this.listToolStripMenuItem.Text = "List";
            this.listToolStripMenuItem.Click += new System.EventHandler(this.listToolStripMenuItem_Click);
            // 
            // tilesToolStripMenuItem
            // 
            this.tilesToolStripMenuItem.CheckOnClick = true;
            this.tilesToolStripMenuItem.Name = "tilesToolStripMenuItem";
            this.tilesToolStripMenuItem.Size = new System.Drawing.Size(130, 22);
            this.tilesToolStripMenuItem.Text = "Tiles";
            this.tilesToolStripMenuItem.Click += new System.EventHandler(this.tilesToolStripMenuItem_Click);
            // 
            // detailsToolStripMenuItem
            // 
            this.detailsToolStripMenuItem.CheckOnClick = true;
            this.detailsToolStripMenuItem.Name = "detailsToolStripMenuItem";
            this.detailsToolStripMenuItem.Size = new System.Drawing.Size(130, 22);
            this.detailsToolStripMenuItem.Text = "Details";
            this.detailsToolStripMenuItem.Click += new System.EventHandler(this.detailsToolStripMenuItem_Click);
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(0, 333);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(405, 3);
            this.splitter1.TabIndex = 6;
            this.splitter1.TabStop = false;
            // 
            // cmsFavorite
            // 
            this.cmsFavorite.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.favoriteViewResultsToolStripMenuItem,
            this.favoriteViewQueryToolStripMenuItem,
            this.favoriteSendResultsByMailToolStripMenuItem,
            this.favoriteViewResultsInBrowserToolStripMenuItem,
            this.favoriteShowQueryXmlToolStripMenuItem,
            this.toolStripMenuItem5,
            this.deleteFavoriteToolStripMenuItem});
            this.cmsFavorite.Name = "cmsFavorite";
            this.cmsFavorite.Size = new System.Drawing.Size(190, 142);
            // 
            // favoriteViewResultsToolStripMenuItem
            // 
            this.favoriteViewResultsToolStripMenuItem.Name = "favoriteViewResultsToolStripMenuItem";
            this.favoriteViewResultsToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.favoriteViewResultsToolStripMenuItem.Text = "View Results";
            this.favoriteViewResultsToolStripMenuItem.Click += new System.EventHandler(this.favoriteViewResultsToolStripMenuItem_Click);
            // 
            // favoriteViewQueryToolStripMenuItem
            // 
            this.favoriteViewQueryToolStripMenuItem.Name = "favoriteViewQueryToolStripMenuItem";
            this.favoriteViewQueryToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.favoriteViewQueryToolStripMenuItem.Text = "View Query";
            this.favoriteViewQueryToolStripMenuItem.Click += new System.EventHandler(this.favoriteViewQueryToolStripMenuItem_Click);
            // 
            // favoriteSendResultsByMailToolStripMenuItem
            // 
            this.favoriteSendResultsByMailToolStripMenuItem.Name = "favoriteSendResultsByMailToolStripMenuItem";
            this.favoriteSendResultsByMailToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.favoriteSendResultsByMailToolStripMenuItem.Text = "Send Results By Mail";
            this.favoriteSendResultsByMailToolStripMenuItem.Click += new System.EventHandler(this.favoriteSendResultsByMailToolStripMenuItem_Click);
            // 
            // favoriteViewResultsInBrowserToolStripMenuItem
            // 
            this.favoriteViewResultsInBrowserToolStripMenuItem.Name = "favoriteViewResultsInBrowserToolStripMenuItem";
            this.favoriteViewResultsInBrowserToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.favoriteViewResultsInBrowserToolStripMenuItem.Text = "View Results In Browser";
            this.favoriteViewResultsInBrowserToolStripMenuItem.Click += new System.EventHandler(this.favoriteViewResultsInBrowserToolStripMenuItem_Click);
            // 
            // favoriteShowQueryXmlToolStripMenuItem
            // 
            this.favoriteShowQueryXmlToolStripMenuItem.Name = "favoriteShowQueryXmlToolStripMenuItem";
            this.favoriteShowQueryXmlToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.favoriteShowQueryXmlToolStripMenuItem.Text = "Show Query Xml";
            this.favoriteShowQueryXmlToolStripMenuItem.Click += new System.EventHandler(this.favoriteShowQueryXmlToolStripMenuItem_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(186, 6);
            // 
            // deleteFavoriteToolStripMenuItem
            // 
            this.deleteFavoriteToolStripMenuItem.Name = "deleteFavoriteToolStripMenuItem";
            this.deleteFavoriteToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.deleteFavoriteToolStripMenuItem.Text = "Delete";
            this.deleteFavoriteToolStripMenuItem.Click += new System.EventHandler(this.deleteFavoriteToolStripMenuItem_Click);
            // 
            // QueryExplorer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tvQueries);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.gbFavorites);
            this.Name = "QueryExplorer";
            this.Size = new System.Drawing.Size(405, 492);
            this.cmsQuery.ResumeLayout(false);
            this.cmsProject.ResumeLayout(false);
            this.cmsTag.ResumeLayout(false);
            this.cmsQueriesGroup.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.gbFavorites.ResumeLayout(false);
            this.cmsFavorites.ResumeLayout(false);
            this.cmsFavorite.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TreeView tvQueries;
        private System.Windows.Forms.ImageList ilTree;
        private System.Windows.Forms.ContextMenuStrip cmsQuery;
        private System.Windows.Forms.ToolStripMenuItem viewResultsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewQueryToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem tagToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip cmsProject;
        private System.Windows.Forms.ToolStripMenuItem addTagToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip cmsTag;
        private System.Windows.Forms.ToolStripMenuItem addSubTagToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteTagToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addQueryToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem untagToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip cmsQueriesGroup;
        private System.Windows.Forms.ToolStripMenuItem addQueryToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem addWorkItemToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripTextBox txtSearch;
        private System.Windows.Forms.ToolStripButton btnRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem renameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteQueryToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem renameToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem openAllQueriesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem addWorkItemFromTemplateToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton btnSettings;
        private System.Windows.Forms.ToolStripButton btnSearch;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton btnAbout;
        private System.Windows.Forms.ToolStripMenuItem showQueryXmlToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton btnConnect;
        private System.Windows.Forms.ToolStripMenuItem sendResultsByMailToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewResultsInBrowserToolStripMenuItem;
        private System.Windows.Forms.GroupBox gbFavorites;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.ListView lvFavorites;
        private System.Windows.Forms.ImageList ilFavoritesBig;
        private System.Windows.Forms.ContextMenuStrip cmsFavorites;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ImageList ilFavoritesSmall;
        private System.Windows.Forms.ToolStripMenuItem largeIconsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem smallIconsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem listToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tilesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem detailsToolStripMenuItem;
        private System.Windows.Forms.ColumnHeader chQueryName;
        private System.Windows.Forms.ColumnHeader chProjectName;
        private System.Windows.Forms.ContextMenuStrip cmsFavorite;
        private System.Windows.Forms.ToolStripMenuItem favoriteViewResultsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem favoriteViewQueryToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem favoriteSendResultsByMailToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem favoriteViewResultsInBrowserToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem favoriteShowQueryXmlToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem deleteFavoriteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addToFavoritesToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton btnOpenSettingsXml;
    }
}

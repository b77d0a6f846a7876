/*
 * A tool-window user control that shows the work item queries of the active Team Foundation server
 * as a tree, with user-defined tags and a favorites list that are kept in a settings object.
 * LoadUI builds the tree: a server node, then one node per team project holding "Team Queries" and
 * "My Queries" groups and that project's tag nodes, and it fills the favorites list from stored
 * query GUIDs. A right-click selects the node under the mouse and opens a context menu chosen by
 * the node's exact type, so the menu handlers can read tvQueries.SelectedNode. Tagging, favorites,
 * renames and deletes change the settings and call Save, and they also change the tree or list so
 * both stay in step. Opening, creating and showing queries and results goes through the Visual
 * Studio work item DocumentService, and the search box builds a WIQL query from the configured
 * fields.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Microsoft.TeamFoundation.Client;
using Microsoft.TeamFoundation.Server;
using Microsoft.VisualStudio.TeamFoundation;
using Microsoft.VisualStudio.TeamFoundation.WorkItemTracking;
using Microsoft.TeamFoundation.PowerToys.Client.WorkItemTracking.Templates;

using EnvDTE80;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using System.Net.Mail;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Xml;
using System.Text;

namespace TFSQueryExplorer
{
    public partial class QueryExplorer : UserControl
    {
        /// <summary>
        /// Set to true only after LoadUI completes a full build; LoadUI skips the rebuild while it
        /// is true unless asked to force one.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Server for the active Team Explorer project context, set by LoadUI. Its URI is the key
        /// for every settings lookup, and it is passed to every DocumentService call.
        /// </summary>
        private TeamFoundationServer tfs;
        private TeamFoundationServerExt tfsExt;
        /// <summary>
        /// Replaced by a new instance on every rebuild. It holds servers, projects, tags,
        /// favorites, search and mail options, and the code calls Save after each change it makes.
        /// </summary>
        private QueryExplorerSettings settings;
        /// <summary>
        /// Automation object passed to LoadUI; used to fetch the DocumentService by name and to
        /// open documents in the editor.
        /// </summary>
        private DTE2 dte2;
        /// <summary>
        /// Settings entry for the current server URI, assigned in LoadUI's project loop and created
        /// there when missing; CreateQueryMenu reads its projects and LoadUI reads its favorites.
        /// </summary>
        private Server server;

        /// <summary>
        /// Rebuilt by CreateProjectMenu each time a project menu opens, and read later by
        /// templateMenuItem_Click, so a template click uses the store from the most recent menu
        /// build.
        /// </summary>
        TemplateStore templateStore;
        /// <summary>
        /// Resolves project URIs to ProjectInfo, both while loading and when AddQueryToTag needs a
        /// project name.
        /// </summary>
        ICommonStructureService commonStructureService;
        /// <summary>
        /// Backing field of WIS; code that assigns the store goes through the property so the
        /// toolbar state follows it.
        /// </summary>
        WorkItemStore wis;

        /// <summary>
        /// The designer sets up the controls first; the images assigned after it replace the
        /// toolbar images loaded by InitializeComponent.
        /// </summary>
        public QueryExplorer()
        {
            InitializeComponent();

            btnRefresh.Image = Resources.arrow_refresh;
            btnSettings.Image = Resources.wrench;
            btnSearch.Image = Resources.magnifier;
            btnAbout.Image = Resources.information;
            btnConnect.Image = Resources.tfsconnect;
            btnOpenSettingsXml.Image = Resources.page_code;

            // Lets the favorites list accept stored query nodes dragged from the tree; the drag
            // handlers at the end of the class decide which drops are accepted.
            lvFavorites.AllowDrop = true;
        }

        #region Properties

        /// <summary>
        /// A typed character other than space is offered as a mnemonic first and the call stops if
        /// one handles it; a space always goes to the base handling without that check.
        /// </summary>
        protected override bool ProcessDialogChar(char charCode)
        {
            if (charCode != (char)Keys.Space && ProcessMnemonic(charCode))
            {
                return true;
            }
            return base.ProcessDialogChar(charCode);
        }

        public bool Loaded
        {
            get { return loaded; }
            set { loaded = value; }
        }

        /// <summary>
        /// Setting the store also switches the toolbar: refresh, search box, settings and
        /// settings-file buttons are enabled exactly when the store is non-null. The search button
        /// is not included, because its state follows the search text.
        /// </summary>
        public WorkItemStore WIS
        {
            get { return wis; }
            set
            {
                wis = value;
                btnRefresh.Enabled = wis != null;
                txtSearch.Enabled = wis != null;
                btnSettings.Enabled = wis != null;
                btnOpenSettingsXml.Enabled = wis != null;
            }
        }

        #endregion

        #region LoadUI, Tree, Projects and Queries

        /// <summary>
        /// Runs only when nothing has been loaded yet or when force is true (the Refresh button
        /// passes true). Any exception is shown in a message box, and the finally block resets the
        /// cursor on every path. When no server is active, Loaded stays false, so the next call
        /// tries again.
        /// </summary>
        public void LoadUI(DTE2 dte2, bool force)
        {
            if (!loaded || force)
            {
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    // Each rebuild starts from fresh settings and empty controls, so nothing left
                    // from an earlier server or project list remains in the tree or the favorites
                    // list.
                    settings = new QueryExplorerSettings();
                    gbFavorites.Visible = settings.ShowFavorites;
                    tvQueries.Nodes.Clear();
                    lvFavorites.Items.Clear();
                    this.dte2 = dte2;
                    // The Team Foundation extension object is looked up by its automation name;
                    // its active project context tells which server Team Explorer is connected to.
                    tfsExt = dte2.GetObject("Microsoft.VisualStudio.TeamFoundation.TeamFoundationServerExt") as TeamFoundationServerExt;
                    // A null DomainUri means Team Explorer has no active server; then only the
                    // placeholder node is shown and Loaded stays false.
                    if (tfsExt.ActiveProjectContext.DomainUri != null)
                    {
                        tfs = TeamFoundationServerFactory.GetServer(tfsExt.ActiveProjectContext.DomainUri);
                        // The server node is keyed by the server's absolute URI and uses image 0
                        // of ilTree; its children are added by the loop below.
                        TreeNode serverNode = Functions.CreateTreeNode(tfs.Uri.AbsoluteUri, tfs.Name, 0, null);
                        commonStructureService = (ICommonStructureService)tfs.GetService(typeof(ICommonStructureService));
                        // Functions.GetActiveServerProjects returns project URIs for this server.
                        // Each URI is resolved through the structure service into a ProjectInfo,
                        // and that ProjectInfo is shared by the project node and both group nodes.
                        string[] projectUris = Functions.GetActiveServerProjects(tfs.Uri.AbsoluteUri);
                        foreach (string projectUri in projectUris)
                        {
                            ProjectInfo projectInfo = commonStructureService.GetProject(projectUri);
                            ProjectTreeNode projectNode = new ProjectTreeNode(projectInfo);
                            // The literal group texts "Team Queries" and "My Queries" matter
                            // elsewhere: the paste, drop and add-query handlers compare node Text
                            // with them to choose public or private scope.
                            QueryGroupTreeNode queryGroupNode = new QueryGroupTreeNode("Team Queries", projectInfo);
                            QueryGroupTreeNode queryMyGroupNode = new QueryGroupTreeNode("My Queries", projectInfo);

                            //get all queries
                            WIS = tfs.GetService(typeof(WorkItemStore)) as WorkItemStore;
                            // The store was just assigned through the WIS property, once per
                            // project, which also enables the toolbar. The stored queries are read
                            // from the project with the same name as projectInfo.
                            StoredQueryCollection queries = wis.Projects[projectInfo.Name].StoredQueries;
                            foreach (StoredQuery query in queries)
                            {
                                // Public queries go under "Team Queries"; every other scope goes
                                // under "My Queries".
                                if (query.QueryScope == QueryScope.Public)
                                {
                                    queryGroupNode.Nodes.Add(new StoredQueryTreeNode(query, QueryNodeType.StoredQuery));
                                }
                                else
                                {
                                    queryMyGroupNode.Nodes.Add(new StoredQueryTreeNode(query, QueryNodeType.StoredQuery));
                                }
                            }
                            projectNode.Nodes.Add(queryGroupNode);
                            projectNode.Nodes.Add(queryMyGroupNode);
                            // The settings entry for this server is found by URI or else created
                            // and added, so code that later looks up tags and favorites for this
                            // server finds an entry.
                            server = settings.GetServer(tfs.Uri.AbsoluteUri);
                            if (server == null)
                            {
                                server = new Server(tfs.Uri.AbsoluteUri);
                                settings.Servers.Add(server);
                            }
                            // The project's settings entry supplies its tags. When it is null, the
                            // node gets no tag children and its Project property stays unset.
                            Project project = server.GetProject(projectInfo.Uri);
                            if (project != null)
                            {
                                projectNode.Project = project;
                                foreach (QueryTag queryTag in project.Tags)
                                {
                                    // Each top-level tag of the project becomes a subtree built by
                                    // Functions.GetTagNode, placed beside the two query groups.
                                    projectNode.Nodes.Add(Functions.GetTagNode(projectInfo.Name, queryTag, wis));
                                }
                            }

                            serverNode.Nodes.Add(projectNode);
                        }
                        serverNode.Expand();
                        tvQueries.Nodes.Add(serverNode);

                        // Favorites are stored as query GUID strings for the server. Each one is
                        // resolved against the store into a StoredQuery, which goes into the
                        // item's Tag; every favorite handler casts it back from there.
                        foreach (string queryGuidFavorite in server.Favorites)
                        {
                            StoredQuery storedQuery = wis.GetStoredQuery(new Guid(queryGuidFavorite));
                            ListViewItem lvItem = lvFavorites.Items.Add(storedQuery.Name);
                            lvItem.SubItems.Add(storedQuery.Project.Name);
                            lvItem.ToolTipText = storedQuery.Description;
                            // Image 0 is the only image in both favorites image lists, so every
                            // view mode shows the same icon.
                            lvItem.ImageIndex = 0;
                            lvItem.Tag = storedQuery;
                        }

                        // Setting Loaded only here means a failure anywhere above leaves the
                        // control ready to retry on the next LoadUI call.
                        Loaded = true;
                    }
                    else
                    {
                        // Placeholder shown when no server is active; it is a plain TreeNode, so
                        // BeforeLabelEdit refuses to rename it and MouseDown opens no menu for it.
                        tvQueries.Nodes.Add("Please connect to a server using Team Explorer.");
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Shared by the tree, the query menu, favorites and "Open All Queries". The query document
        /// is opened from its GUID string, a results document is built from it, and the results are
        /// shown.
        /// </summary>
        private void ViewQueryResults(string queryGuid)
        {
            DocumentService ds = (DocumentService)dte2.GetObject("Microsoft.VisualStudio.TeamFoundation.WorkItemTracking.DocumentService");
            IQueryDocument document = ds.GetQuery(tfs, queryGuid, this);
            IResultsDocument results = ds.GetResults(document, this);
            ds.ShowResults(results);
        }

        private void tvQueries_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // The exact type test lets both plain and tagged query nodes through, since tagged
                // copies are StoredQueryTreeNode too; tag, group, project and server nodes are
                // ignored.
                if (tvQueries.SelectedNode.GetType() == typeof(StoredQueryTreeNode))
                {
                    ViewQueryResults(((StoredQueryTreeNode)tvQueries.SelectedNode).StoredQuery.QueryGuid.ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns the "Work Item Templates" folder under the user's personal documents folder,
        /// unless the current-user registry key holds a StorePath value naming a directory that
        /// exists; a missing key, a non-string value or a missing directory all fall back to the
        /// default.
        /// </summary>
        private string GetTemplateStorePath()
        {
            string userTemplatePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Work Item Templates");
            // allow override from registry

            Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\VisualStudio\8.0\WorkItemTracking\Template");
            if (k != null)
            {
                string localWitPath = k.GetValue("StorePath") as string;
                if (localWitPath != null && Directory.Exists(localWitPath))
                {
                    return localWitPath;
                }
            }

            return userTemplatePath;
        }

        /// <summary>
        /// Rebuilt each time the project menu opens and reads SelectedNode as a ProjectTreeNode,
        /// which holds because MouseDown selects the clicked project before calling this. The first
        /// submenu lists that project's work item types with the WorkItemType in each item's Tag.
        /// </summary>
        private void CreateProjectMenu()
        {
            #region WorkItem
            addWorkItemToolStripMenuItem.DropDownItems.Clear();
            foreach (WorkItemType workItemType in wis.Projects[((ProjectTreeNode)tvQueries.SelectedNode).ProjectInfo.Name].WorkItemTypes)
            {
                ToolStripMenuItem newMenuItem = new ToolStripMenuItem();
                newMenuItem.Text = workItemType.Name;
                newMenuItem.Tag = workItemType;
                newMenuItem.Click += new EventHandler(witMenuItem_Click);
                addWorkItemToolStripMenuItem.DropDownItems.Add(newMenuItem);
            }
            #endregion

            #region WorkItem from Template
            // Constructing a FileSystemTemplateStoreProvider works as a probe: if it throws,
            // template support is off and the template submenu is not touched.
            bool templateSupport = true;

            try
            {
                FileSystemTemplateStoreProvider fsProvider = new FileSystemTemplateStoreProvider();
            }
            catch
            {
                templateSupport = false;
            }

            if (templateSupport)
            {
                FileSystemTemplateStoreProvider fsProvider = new FileSystemTemplateStoreProvider();
                string witStorePath = GetTemplateStorePath();
                // The store folder is created when missing so the template store has a root
                // directory to read.
                if (!Directory.Exists(witStorePath))
                {
                    Directory.CreateDirectory(witStorePath);
                }

                templateStore = new TemplateStore(fsProvider, witStorePath, "My Templates");

                // The store is asked for template-type items from its root "/"; each result
                // becomes one submenu entry carrying the item in its Tag.
                ITemplateStoreItem[] templates =
                    templateStore.QueryItems("/", null, TemplateItemTypeEnum.Template, true);

                addWorkItemFromTemplateToolStripMenuItem.DropDownItems.Clear();
                foreach (TemplateStoreItem item in templates)
                {
                    ToolStripMenuItem newMenuItem = new ToolStripMenuItem();
                    newMenuItem.Text = item.Name;
                    newMenuItem.Tag = item;
                    newMenuItem.Click += new EventHandler(templateMenuItem_Click);
                    addWorkItemFromTemplateToolStripMenuItem.DropDownItems.Add(newMenuItem);
                }
            }
            #endregion
        }

        /// <summary>
        /// Reads the template item from the clicked entry's Tag and, only when it really is a
        /// template, creates a work item from it through the template command, using the store
        /// built by the latest CreateProjectMenu.
        /// </summary>
        private void templateMenuItem_Click(object sender, EventArgs e)
        {
            ITemplateStoreItem template = (sender as ToolStripMenuItem).Tag as ITemplateStoreItem;
            if (template != null && template.ItemType == TemplateItemTypeEnum.Template)
            {
                Microsoft.VisualStudio.TeamFoundation.PowerToys.TemplateCommand.CreateWorkItem(
                templateStore, template.ParentFolder, template.Name);

            }
        }

        /// <summary>
        /// The clicked entry's Tag holds a WorkItemType; a new work item document of that type is
        /// created in the type's own project and then shown.
        /// </summary>
        private void witMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                DocumentService ds = (DocumentService)dte2.GetObject("Microsoft.VisualStudio.TeamFoundation.WorkItemTracking.DocumentService");
                WorkItemType wit = (WorkItemType)((ToolStripMenuItem)sender).Tag;
                IWorkItemDocument workItem = ds.CreateWorkItem(tfs, wit.Project.Name, wit.Name, this);
                ds.ShowWorkItem(workItem);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Rebuilds the Tag submenu for the selected query from the settings project that matches
        /// the query's project URI, one entry per tag that GetAllTags returns, labelled by the
        /// tag's full path. With no settings project or no tags, the submenu is disabled, which
        /// overrides the enable done in MouseDown.
        /// </summary>
        private void CreateQueryMenu()
        {
            tagToolStripMenuItem.DropDownItems.Clear();
            Project project = server.GetProject(((StoredQueryTreeNode)tvQueries.SelectedNode).StoredQuery.Project.Uri.AbsoluteUri);
            if (project != null)
            {
                List<QueryTag> queryTags = project.GetAllTags();
                if (queryTags.Count > 0)
                {
                    foreach (QueryTag queryTag in queryTags)
                    {
                        ToolStripMenuItem newMenuItem = new ToolStripMenuItem();
                        newMenuItem.Text = queryTag.GetFullPath();
                        newMenuItem.Tag = queryTag;
                        newMenuItem.Click += new EventHandler(tagMenuItem_Click);
                        tagToolStripMenuItem.DropDownItems.Add(newMenuItem);
                    }
                    tagToolStripMenuItem.Enabled = true;
                }
                else
                {
                    tagToolStripMenuItem.Enabled = false;
                }
            }
            else
            {
                tagToolStripMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Adds a query GUID to a tag in the settings project for the given server and project. If
        /// no tag with tagGuid exists, a tag with a fresh GUID is created under parent, added to
        /// the project's tag list, and given a node two levels above the selected query node, which
        /// is the project node. A GUID already in the tag's list is refused with a message and
        /// nothing is saved.
        /// </summary>
        private void AddQueryToTag(string serverUri, string projectUri, string tagGuid, string tagName, string queryGuid, TagParent parent)
        {
            Project project = Functions.GetProject(serverUri, projectUri, settings);
            QueryTag tag = project.GetTag(tagGuid);
            if (tag == null)
            {
                tag = new QueryTag(Guid.NewGuid().ToString(), tagName, parent, projectUri);
                project.Tags.Add(tag);
                TreeNode tagNode = Functions.CreateTreeNode(tag.Guid, tag.Name, 3, tag);
                tvQueries.SelectedNode.Parent.Parent.Nodes.Add(tagNode);
            }

            if (tag.QueryGuids.IndexOf(queryGuid) < 0)
            {
                tag.QueryGuids.Add(queryGuid);

                // The project name comes from the structure service via projectUri, and the stored
                // query is found in that project by GUID.
                StoredQuery storedQuery = wis.Projects[commonStructureService.GetProject(projectUri).Name].StoredQueries[new Guid(queryGuid)];
                // Find with searchAllChildren matches node Name, and tag nodes are named by their
                // tag GUID, so this locates the tag's node anywhere in the tree; the first match
                // is used.
                TreeNode tagNode = tvQueries.Nodes.Find(tagGuid, true)[0];
                tagNode.Nodes.Add(new StoredQueryTreeNode(storedQuery, QueryNodeType.TaggedQuery));

                // Saved only after both the settings list and the tree have the new entry.
                settings.Save();
            }
            else
            {
                MessageBox.Show(string.Format("Query already tagged with '{0}'.", tag.Name), "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The selected node is the query that was right-clicked, and the entry's Tag is the chosen
        /// QueryTag. Its GUID, name and parent are passed on together with the server and project
        /// URIs.
        /// </summary>
        private void tagMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                StoredQuery storedQuery = ((StoredQueryTreeNode)tvQueries.SelectedNode).StoredQuery;
                //get the tag selected
                QueryTag queryTag = (sender as ToolStripMenuItem).Tag as QueryTag;
                AddQueryToTag(tfs.Uri.AbsoluteUri, storedQuery.Project.Uri.AbsoluteUri, queryTag.Guid, queryTag.Name, storedQuery.QueryGuid.ToString(), queryTag.Parent);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void viewResultsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ViewQueryResults(((StoredQueryTreeNode)tvQueries.SelectedNode).StoredQuery.QueryGuid.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens the query in the query editor document instead of running it; used by both the
        /// tree and the favorites menus.
        /// </summary>
        private void ViewQuery(StoredQuery storedQuery)
        {
            DocumentService ds = (DocumentService)dte2.GetObject("Microsoft.VisualStudio.TeamFoundation.WorkItemTracking.DocumentService");
            IQueryDocument document = ds.GetQuery(tfs, storedQuery.QueryGuid.ToString(), this);
            ds.ShowQuery(document);
        }

        private void viewQueryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                StoredQueryTreeNode sqNode = (StoredQueryTreeNode)tvQueries.SelectedNode;
                ViewQuery(sqNode.StoredQuery);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Only right-clicks are handled. The clicked node is selected first, so every menu handler
        /// that reads SelectedNode acts on it. The menu is picked by the node's exact type; the
        /// server node and the placeholder get no menu.
        /// </summary>
        private void tvQueries_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    TreeNode clickedNode = tvQueries.GetNodeAt(e.Location);
                    if (clickedNode != null)
                    {
                        tvQueries.SelectedNode = clickedNode;
                        bool isStoredQueryNode = clickedNode.GetType() == typeof(StoredQueryTreeNode);
                        bool isProjectNode = clickedNode.GetType() == typeof(ProjectTreeNode);
                        bool isTagNode = clickedNode.GetType() == typeof(QueryTagTreeNode);
                        bool isQueryGroupNode = clickedNode.GetType() == typeof(QueryGroupTreeNode);

                        if (isStoredQueryNode)
                        {
                            // Untag is offered only for tagged copies, meaning query nodes placed
                            // under a tag; the other query actions are enabled for any query node.
                            untagToolStripMenuItem.Enabled = isStoredQueryNode && clickedNode.GetType() == typeof(StoredQueryTreeNode) && ((StoredQueryTreeNode)clickedNode).NodeType == QueryNodeType.TaggedQuery;
                            tagToolStripMenuItem.Enabled = isStoredQueryNode && clickedNode.GetType() == typeof(StoredQueryTreeNode);
                            copyToolStripMenuItem.Enabled = isStoredQueryNode && clickedNode.GetType() == typeof(StoredQueryTreeNode);
                            renameToolStripMenuItem.Enabled = isStoredQueryNode && clickedNode.GetType() == typeof(StoredQueryTreeNode);
                            deleteQueryToolStripMenuItem.Enabled = isStoredQueryNode && clickedNode.GetType() == typeof(StoredQueryTreeNode);
                            if (clickedNode.GetType() == typeof(StoredQueryTreeNode))
                            {
                                // CreateQueryMenu may disable the Tag entry again when the project
                                // has no tags.
                                CreateQueryMenu();
                            }
                            cmsQuery.Show(tvQueries.PointToScreen(e.Location));
                        }
                        else if (isProjectNode)
                        {
                            CreateProjectMenu();
                            cmsProject.Show(tvQueries.PointToScreen(e.Location));
                        }
                        else if (isTagNode)
                        {
                            cmsTag.Show(tvQueries.PointToScreen(e.Location));
                        }
                        else if (isQueryGroupNode)
                        {
                            // Paste is enabled only when the clipboard text starts with the marker
                            // written by the Copy handler, so the parser in
                            // pasteToolStripMenuItem_Click sees only its own format.
                            pasteToolStripMenuItem.Enabled = Clipboard.GetText().StartsWith("StoredQueryGuid:");
                            cmsQueriesGroup.Show(tvQueries.PointToScreen(e.Location));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Tags
        /// <summary>
        /// Adds an empty tag node under the selected project or tag node and starts editing its
        /// label. The node has no QueryTag yet; AfterLabelEdit recognises it by that null and
        /// creates the tag.
        /// </summary>
        private void AddNewTag()
        {
            QueryTagTreeNode tagNode = new QueryTagTreeNode();
            tvQueries.SelectedNode.Nodes.Add(tagNode);
            tvQueries.SelectedNode = tagNode;
            tagNode.BeginEdit();
        }

        private void addSubTagToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                AddNewTag();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handles three cases: renaming an existing tag, naming a newly added tag node, and
        /// renaming a stored query on the server. Any exception is shown in a message box.
        /// </summary>
        private void tvQueries_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            try
            {
                #region Tag
                if (e.Node.GetType() == typeof(QueryTagTreeNode))
                {
                    QueryTagTreeNode node = (QueryTagTreeNode)e.Node;
                    if (node.QueryTag != null)
                    {
                        // A null label means the edit was cancelled or left the text unchanged, so
                        // the tag keeps its name and nothing is saved.
                        if (e.Label != null)
                        {
                            node.QueryTag.Name = e.Label;
                            settings.Save();
                        }
                    }
                    else
                    {
                        // A new tag with an empty or null label falls back to the text already on
                        // the node.
                        string tagName = e.Label;
                        if (string.IsNullOrEmpty(tagName))
                        {
                            tagName = e.Node.Text;
                        }

                        TagParent parent = null;
                        // A tag placed directly under a project node belongs to the settings
                        // project for that URI; one placed under another tag belongs to that tag.
                        // Both are TagParent, so the duplicate check and the add below work the
                        // same way.
                        if (e.Node.Parent.GetType() == typeof(ProjectTreeNode))
                        {
                            parent = Functions.GetProject(tfs.Uri.AbsoluteUri, ((ProjectTreeNode)e.Node.Parent).ProjectInfo.Uri, settings);
                        }
                        else
                        {
                            parent = ((QueryTagTreeNode)e.Node.Parent).QueryTag;
                        }

                        // A name already used under the same parent cancels the edit and reopens
                        // it at once, so the user has to pick another name; until then the node
                        // still has no QueryTag.
                        if (parent.TagExists(tagName))
                        {
                            MessageBox.Show("Tag already exists.", "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            e.CancelEdit = true;
                            e.Node.BeginEdit();
                        }
                        else
                        {
                            // The new tag gets a fresh GUID, and the node's Name is set to it so
                            // later key lookups such as Find in AddQueryToTag reach this node.
                            node.QueryTag = new QueryTag(Guid.NewGuid().ToString(), tagName, parent, parent.ProjectUri);
                            node.Name = node.QueryTag.Guid;
                            parent.Tags.Add(node.QueryTag);
                            settings.Save();
                        }
                    }
                }
                #endregion
                #region StoredQuery
                else if ((e.Node.GetType() == typeof(StoredQueryTreeNode)) && (e.Label != null))
                {
                    // A query rename goes to the server through Update. The tagged copies in the
                    // project's tag subtrees are then relabelled so they show the new name too.
                    StoredQueryTreeNode node = (StoredQueryTreeNode)e.Node;
                    StoredQuery sq = node.StoredQuery;
                    sq.Name = e.Label;
                    sq.Update();
                    // A stored query node sits under a query group or a tag, below the project
                    // node at level 1, whose tag subtrees are searched for tagged copies to rename.
                    TreeNode projectNode = e.Node.Parent;
                    while (projectNode.Level > 1)
                    {
                        projectNode = projectNode.Parent;
                    }
                    foreach (TreeNode n in projectNode.Nodes)
                    {
                        if (n.GetType() == typeof(QueryTagTreeNode))
                        {
                            RenameTaggedQueryNodes(n, sq.QueryGuid.ToString(), e.Label);
                        }
                    }
                    settings.Save();
                }
                #endregion
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void addTagToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                AddNewTag();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Query
        /// <summary>
        /// Creates a query document in the named project with a default WIQL statement that selects
        /// ID and title of the current project's work items ordered by ID. publicQuery chooses
        /// between team and personal scope, and the document is shown for editing.
        /// </summary>
        private void CreateQuery(bool publicQuery, string projectName)
        {
            DocumentService ds = (DocumentService)dte2.GetObject("Microsoft.VisualStudio.TeamFoundation.WorkItemTracking.DocumentService");
            IQueryDocument document = ds.CreateQuery(
                tfs,
                projectName,
                publicQuery,
                "SELECT [System.Id], [System.Title] " +
                "FROM WorkItems " +
                "WHERE [System.TeamProject] = @project " +
                "ORDER BY [System.Id]",
                this);
            ds.ShowQuery(document);
        }


        private void addQueryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // From the project menu a new query is always created as a public (team) query.
                CreateQuery(true, ((ProjectTreeNode)tvQueries.SelectedNode).ProjectInfo.Name);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Removes the selected tag from its parent's tag list, which is either the project or a
        /// parent tag, saves, and then removes the tag's node together with its subtree.
        /// </summary>
        private void DeleteTag()
        {
            QueryTag tag = ((QueryTagTreeNode)tvQueries.SelectedNode).QueryTag;
            tag.Parent.Tags.Remove(tag);
            settings.Save();
            tvQueries.SelectedNode.Remove();
        }

        private void deleteTagToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The confirmation comes before the try block, so only a Yes reaches DeleteTag; the
            // Delete key goes through this same prompt.
            if (MessageBox.Show("Are you sure that you want to delete the selected tag?", "Query Explorer", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                try
                {
                    DeleteTag();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// The selected node is a tagged copy, so its parent node is the tag it belongs to. Its
        /// GUID is taken out of that tag's list, the settings are saved and the copy node is
        /// removed.
        /// </summary>
        private void Untag()
        {
            QueryTag tag = ((QueryTagTreeNode)tvQueries.SelectedNode.Parent).QueryTag;
            StoredQuery query = ((StoredQueryTreeNode)tvQueries.SelectedNode).StoredQuery;
            tag.QueryGuids.Remove(query.QueryGuid.ToString());
            settings.Save();
            tvQueries.SelectedNode.Remove();
        }

        private void untagToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Untag();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Drag-Drop Sample
        /// <summary>
        /// Drags start only from stored query nodes, and only with the Copy effect. The data object
        /// carries the node itself, which the drop targets read back by the node type's full name.
        /// </summary>
        private void tvQueries_ItemDrag(object sender, ItemDragEventArgs e)
        {
            try
            {
                TreeNode node = (TreeNode)e.Item;
                if (node != null && node.GetType() == typeof(StoredQueryTreeNode))
                {
                    DoDragDrop(e.Item, DragDropEffects.Copy);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// A drop on a tag node adds the query to that tag unless it is already there. A drop on a
        /// query group copies the query into that group through PasteQuery, with scope taken from
        /// the group's text. Drops elsewhere do nothing, and DragOver has already refused them.
        /// </summary>
        private void tvQueries_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                StoredQuery storedQuery = null;
                if (e.Data.GetDataPresent(typeof(StoredQueryTreeNode).FullName, false))
                {
                    storedQuery = ((StoredQueryTreeNode)e.Data.GetData(typeof(StoredQueryTreeNode).FullName)).StoredQuery;
                }
                if (storedQuery != null)
                {
                    try
                    {
                        // Drag coordinates come in screen space and are converted to the tree's
                        // client space before the hit test.
                        Point p = ((TreeView)sender).PointToClient(new Point(e.X, e.Y));
                        TreeNode node = ((TreeView)sender).GetNodeAt(p);
                        if (node.GetType() == typeof(QueryTagTreeNode))
                        {
                            QueryTag tag = ((QueryTagTreeNode)node).QueryTag;
                            // Duplicates are checked by GUID string, so each query appears at most
                            // once in a tag's list and its subtree.
                            if (tag.QueryGuids.IndexOf(storedQuery.QueryGuid.ToString()) < 0)
                            {
                                tag.QueryGuids.Add(storedQuery.QueryGuid.ToString());
                                StoredQueryTreeNode sqNode = new StoredQueryTreeNode(storedQuery, QueryNodeType.TaggedQuery);
                                node.Nodes.Add(sqNode);
                                // The settings are saved after the node is added; expanding the
                                // tag then shows the new entry.
                                settings.Save();
                                node.Expand();
                            }
                            else
                            {
                                MessageBox.Show(string.Format("Query already tagged with '{0}'.", tag.Name), "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        else if (node.GetType() == typeof(QueryGroupTreeNode))
                        {
                            // then copy
                            QueryGroupTreeNode g = node as QueryGroupTreeNode;

                            QueryScope scope = QueryScope.Public;
                            // The scope follows the group's text, matching how LoadUI built the
                            // groups: "My Queries" means private, anything else public.
                            if (node.Text == "My Queries")
                            {
                                scope = QueryScope.Private;
                            }

                            // PasteQuery returns null when the query isn't found in the group's
                            // project, and then no node is added.
                            StoredQuery q = PasteQuery(storedQuery, g.ProjectInfo, scope);

                            if (q != null)
                            {
                                node.Nodes.Add(new StoredQueryTreeNode(q, QueryNodeType.StoredQuery));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sets the effect while dragging. Copy is allowed only over a tag whose project URI equals
        /// the query's project URI, or over a query group whose project name equals the query's
        /// project name; every other node, empty space or foreign data gets None.
        /// </summary>
        private void tvQueries_DragOver(object sender, DragEventArgs e)
        {
            try
            {
                StoredQuery storedQuery = null;
                if (e.Data.GetDataPresent(typeof(StoredQueryTreeNode).FullName, false))
                {
                    storedQuery = ((StoredQueryTreeNode)e.Data.GetData(typeof(StoredQueryTreeNode).FullName)).StoredQuery;
                }
                if (storedQuery != null)
                {
                    Point p = ((TreeView)sender).PointToClient(new Point(e.X, e.Y));
                    TreeNode node = ((TreeView)sender).GetNodeAt(p);
                    if (node != null)
                    {
                        Type nodeType = node.GetType();
                        if (nodeType == typeof(QueryTagTreeNode) || nodeType == typeof(QueryGroupTreeNode))
                        {
                            if (nodeType == typeof(QueryTagTreeNode))
                            {
                                QueryTagTreeNode tagNode = (QueryTagTreeNode)node;
                                //Check if query is from the same project
                                if (tagNode.QueryTag.ProjectUri == storedQuery.Project.Uri.AbsoluteUri)
                                {
                                    e.Effect = DragDropEffects.Copy;
                                }
                                else
                                {
                                    e.Effect = DragDropEffects.None;
                                }
                            }
                            else if (nodeType == typeof(QueryGroupTreeNode))
                            {
                                QueryGroupTreeNode g = (QueryGroupTreeNode)node;

                                if (g.ProjectInfo.Name == storedQuery.Project.Name)
                                {
                                    e.Effect = DragDropEffects.Copy;
                                }
                                else
                                {
                                    e.Effect = DragDropEffects.None;
                                }
                            }
                        }
                        else
                        {
                            e.Effect = DragDropEffects.None;
                        }
                    }
                    else
                    {
                        e.Effect = DragDropEffects.None;
                    }
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        /// <summary>
        /// Delete on a tag node runs the same confirm-and-delete path as the menu. F2 starts a
        /// label edit on any selected node, and BeforeLabelEdit then refuses nodes that can't be
        /// renamed.
        /// </summary>
        private void tvQueries_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                if (tvQueries.SelectedNode != null && tvQueries.SelectedNode.GetType() == typeof(QueryTagTreeNode))
                {
                    deleteTagToolStripMenuItem.PerformClick();
                }
            }
            else if (e.KeyCode == Keys.F2)
            {
                if (tvQueries.SelectedNode != null)
                {
                    tvQueries.SelectedNode.BeginEdit();
                }
            }
        }

        #region Query Groups (Folders)
        private void addQueryToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // A query group's parent is always its project node, which supplies the project name.
            // The group's text chooses the scope, and any other text creates nothing.
            string projectName = ((ProjectTreeNode)tvQueries.SelectedNode.Parent).ProjectInfo.Name;
            if (tvQueries.SelectedNode.Text == "Team Queries")
            {
                CreateQuery(true, projectName);
            }
            else if (tvQueries.SelectedNode.Text == "My Queries")
            {
                CreateQuery(false, projectName);
            }
        }
        #endregion

        #region QuickSearch

        /// <summary>
        /// Returns the first quick-search mapping whose key equals the given key, ignoring case, or
        /// null when none matches.
        /// </summary>
        private QuickSearchMapping GetMapping(string key)
        {
            foreach (QuickSearchMapping mapping in settings.QuickSearchMappings)
            {
                if (string.Compare(mapping.Key, key, true) == 0)
                {
                    return mapping;
                }
            }
            return null;
        }

        /// <summary>
        /// Splits the text on single spaces; each part must be exactly "key:value" with a known
        /// key, and each match adds the mapping's Name with the value. Example: "t:login a:bob"
        /// with mappings t and a gives two entries and true. "t:login extra" returns false at
        /// "extra", as does an unknown key, a part with two colons, a double space (which yields an
        /// empty part) or empty text.
        /// </summary>
        private bool IsQuickSearchText(string text, out NameValueCollection searchItems)
        {
            searchItems = new NameValueCollection();
            if (!string.IsNullOrEmpty(text))
            {
                string[] textParts = text.Split(' ');
                foreach (string textPart in textParts)
                {
                    string[] keyValue = textPart.Split(':');
                    if (keyValue.Length == 2)
                    {
                        QuickSearchMapping mapping = GetMapping(keyValue[0]);
                        if (mapping != null)
                        {
                            searchItems.Add(mapping.Name, keyValue[1]);
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// A whole number opens that work item directly. Any other text, or a number for which no
        /// document is returned, runs a generated query whose results are shown in a new results
        /// document.
        /// </summary>
        private void SearchWorkItems(string criteria)
        {
            IWorkItemDocument workItem = null;
            int id;
            DocumentService ds = (DocumentService)dte2.GetObject("Microsoft.VisualStudio.TeamFoundation.WorkItemTracking.DocumentService");

            // Single quotes are doubled and double quotes dropped so the text fits inside a quoted
            // WIQL literal; for example O'Neil becomes O''Neil. The trimmed result is also what
            // the numeric ID test sees.
            criteria = criteria.Replace("'", "''").Replace("\"", "").Trim();

            // For example "  1234 " trims to "1234", parses to 1234, and opens work item 1234.
            if (int.TryParse(criteria, out id))
            {
                workItem = ds.GetWorkItem(tfs, id, this);
            }

            if (workItem != null)
            {
                ds.ShowWorkItem(workItem);
            }
            else
            {
                #region Create fields string
                // Builds the select list from the configured result fields. Example: System.Id and
                // System.Title give ", [System.Id], [System.Title]", and removing the first two
                // characters leaves "[System.Id], [System.Title]"; with no fields the string stays
                // empty.
                string fields = string.Empty;
                foreach (string s in settings.ResultFields)
                {
                    fields += ", [" + s + "]";
                }

                if (!string.IsNullOrEmpty(fields))
                {
                    fields = fields.Remove(0, 2);
                }
                #endregion

                #region Create criteria string
                string search = string.Empty;

                NameValueCollection nvc = null;
                // Quick-search form reads the raw box text rather than the cleaned criteria,
                // escapes each value separately, and joins the conditions with AND. Example:
                // "t:login" mapped to System.Title gives "[System.Title] CONTAINS 'login' " after
                // the leading "AND " (four characters) is removed.
                if (IsQuickSearchText(txtSearch.Text, out nvc))
                {
                    foreach (string key in nvc.AllKeys)
                    {
                        search += "AND [" + key + "] CONTAINS '" + nvc[key].Replace("'", "''") + "' ";
                    }
                    if (!string.IsNullOrEmpty(search))
                    {
                        search = search.Remove(0, 4);
                    }
                }
                else
                {
                    // Plain text is matched against every configured search field with OR. With
                    // Title and Description it yields "[Title] CONTAINS 'x' OR [Description]
                    // CONTAINS 'x' " once the leading "OR " (three characters) is removed.
                    foreach (string s in settings.SearchFields)
                    {
                        search += "OR [" + s + "] CONTAINS '" + criteria + "' ";
                    }
                    if (!string.IsNullOrEmpty(search))
                    {
                        search = search.Remove(0, 3);
                    }
                }
                #endregion

                #region Build Query
                // The query template resource receives the field list as argument 0 and the
                // condition as argument 1.
                string queryText = string.Format(Resources.QueryTemplate, fields, search);
                #endregion

                // The search query is created as a non-public query in the first project of the
                // store. Its title shows the criteria with each colon turned into " - ", so
                // "t:login" is titled "Search for t - login".
                IQueryDocument document = ds.CreateQuery(tfs, wis.Projects[0].Name, false, queryText, this);
                document.Name = "Search for " + criteria.Replace(":", " - ");
                IResultsDocument results = ds.GetResults(document, this);
                ds.ShowResults(results);
            }
        }

        #endregion

        #region Search Event Handlers
        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter starts a search only when the box has text; the search button is likewise
            // enabled only with text.
            if (e.KeyCode == Keys.Return && !string.IsNullOrEmpty(txtSearch.Text))
            {
                SearchWorkItems(txtSearch.Text);
            }
        }
        #endregion

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // Refresh forces a full rebuild with the same automation object, clearing and
            // refilling the tree and favorites.
            LoadUI(dte2, true);
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                StoredQuery sq = ((StoredQueryTreeNode)tvQueries.SelectedNode).StoredQuery;
                // The clipboard format is "StoredQueryGuid:{guid}ProjectName:{name}Action:Copy";
                // the paste handler parses it by these literal markers and their lengths.
                Clipboard.SetText(string.Format("StoredQueryGuid:{0}ProjectName:{1}Action:Copy", sq.QueryGuid, sq.Project.Name));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Looks for a query in the project with exactly this name (case-sensitive) in the same
        /// scope; a query of the other scope with the same name does not count.
        /// </summary>
        private bool QueryNameExists(string queryName, string projectName, QueryScope queryScope)
        {
            foreach (StoredQuery sq in wis.Projects[projectName].StoredQueries)
            {
                if ((sq.Name == queryName) && (sq.QueryScope == queryScope))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Keeps adding "Copy of " in front until the name is free in that scope. Example: if "Copy
        /// of Bugs" already exists, "Bugs" becomes "Copy of Copy of Bugs".
        /// </summary>
        private string GetUniqueQueryName(string baseQueryName, string projectName, QueryScope queryScope)
        {
            string query = "Copy of " + baseQueryName;

            while (QueryNameExists(query, projectName, queryScope))
            {
                query = "Copy of " + query;
            }

            return query;
        }

        /// <summary>
        /// The source is looked up by GUID inside the target project, so a query not found there
        /// returns null and no copy is made. In the same scope the original name is surely taken,
        /// so a "Copy of" name is always generated; in the other scope the name is kept unless it
        /// is already used there. The new query copies text and description and is added to the
        /// target project's collection.
        /// </summary>
        private StoredQuery PasteQuery(StoredQuery storedQuery, ProjectInfo targetProject, QueryScope queryScope)
        {
            StoredQuery fromSQ = wis.Projects[targetProject.Name].StoredQueries[storedQuery.QueryGuid];

            if (fromSQ != null)
            {
                string queryName = storedQuery.Name;

                if (fromSQ.QueryScope == queryScope)
                {
                    queryName = GetUniqueQueryName(queryName, targetProject.Name, queryScope);
                }
                else
                {
                    if (QueryNameExists(queryName, targetProject.Name, queryScope))
                    {
                        queryName = GetUniqueQueryName(queryName, targetProject.Name, queryScope);
                    }
                }

                StoredQuery copy = new StoredQuery(queryScope, queryName, storedQuery.QueryText, storedQuery.Description);
                wis.Projects[targetProject.Name].StoredQueries.Add(copy);
                return copy;
            }
            else
            {
                return null;
            }
        }

        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (Clipboard.ContainsText())
                {
                    string copyText = Clipboard.GetText();
                    if (copyText.StartsWith("StoredQueryGuid:"))
                    {
                        // Strips the 16-character "StoredQueryGuid:" marker; the GUID then runs up
                        // to "ProjectName:" (12 characters) and the project name up to "Action:"
                        // (7 characters), and what remains is the action text.
                        copyText = copyText.Remove(0, 16);
                        string queryGuidValue = copyText.Substring(0, copyText.IndexOf("ProjectName:"));
                        copyText = copyText.Remove(0, queryGuidValue.Length + 12);
                        string projectNameValue = copyText.Substring(0, copyText.IndexOf("Action:"));
                        copyText = copyText.Remove(0, projectNameValue.Length + 7);
                        string actionValue = copyText;

                        // The source query is found in the project named on the clipboard. The
                        // target group, which is the selected node, then decides the destination
                        // project and scope.
                        StoredQuery sq = wis.Projects[projectNameValue].StoredQueries[new Guid(queryGuidValue)];
                        if (sq != null)
                        {
                            QueryScope qs = QueryScope.Public;
                            if (tvQueries.SelectedNode.Text == "My Queries")
                            {
                                qs = QueryScope.Private;
                            }
                            StoredQuery copy = PasteQuery(sq, ((QueryGroupTreeNode)tvQueries.SelectedNode).ProjectInfo, qs);
                            if (copy != null)
                            {
                                tvQueries.SelectedNode.Nodes.Add(new StoredQueryTreeNode(copy, QueryNodeType.StoredQuery));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Walks a tag subtree depth-first, descending into child tags. Only tagged copies whose
        /// query GUID matches get the new text; plain query nodes are not touched.
        /// </summary>
        private void RenameTaggedQueryNodes(TreeNode treeNode, string queryGuid, string newName)
        {
            foreach (TreeNode node in treeNode.Nodes)
            {
                if (node.GetType() == typeof(QueryTagTreeNode))
                {
                    RenameTaggedQueryNodes(node, queryGuid, newName);
                }
                else if ((node.GetType() == typeof(StoredQueryTreeNode)) &&
                         (((StoredQueryTreeNode)node).NodeType == QueryNodeType.TaggedQuery))
                {
                    if (((StoredQueryTreeNode)node).StoredQuery.QueryGuid.ToString() == queryGuid)
                    {
                        node.Text = newName;
                    }
                }
            }
        }

        /// <summary>
        /// Removes every query node with the given GUID from a tag subtree, including nested tags,
        /// whatever its node kind.
        /// </summary>
        private void RemoveQueryNodesFromNode(TreeNode treeNode, string queryGuid)
        {
            // Walks backwards, so removing a node does not skip the one after it.
            for (int i = treeNode.Nodes.Count - 1; i >= 0; i--)
            {
                TreeNode node = treeNode.Nodes[i];
                if (node.GetType() == typeof(QueryTagTreeNode))
                {
                    RemoveQueryNodesFromNode(node, queryGuid);
                }
                else if (node.GetType() == typeof(StoredQueryTreeNode) &&
                    ((StoredQueryTreeNode)node).StoredQuery.QueryGuid.ToString() == queryGuid)
                {
                    node.Remove();
                }
            }
        }

        /// <summary>
        /// Removes the query GUID from every tag of the project in the settings, saves, and then
        /// purges the matching nodes from the tag subtrees of the selected node's project.
        /// </summary>
        private void RemoveQueryFromAllTags(string projectUri, string queryGuid)
        {
            // The lookup is by project URI, and gives an empty entry for a project without tags.
            // Tagged-query nodes are removed from the tree below, so settings and tree stay in
            // step.
            List<QueryTag> allQueryTags = Functions.GetProject(tfs.Uri.AbsoluteUri, projectUri, settings).GetAllTags();
            foreach (QueryTag queryTag in allQueryTags)
            {
                if (queryTag.QueryGuids.IndexOf(queryGuid) >= 0)
                {
                    queryTag.QueryGuids.Remove(queryGuid);
                }
            }

            settings.Save();

            // The climb starts from the selected query node's parent and stops at level 1, which
            // is the project node below the server node.
            TreeNode parentNode = tvQueries.SelectedNode.Parent;
            while (parentNode.Level > 1)
            {
                parentNode = parentNode.Parent;
            }

            foreach (TreeNode queryTagNode in parentNode.Nodes)
            {
                if (queryTagNode.GetType() == typeof(QueryTagTreeNode))
                {
                    RemoveQueryNodesFromNode(queryTagNode, queryGuid);
                }
            }
        }

        /// <summary>
        /// Deletes the selected query after confirmation: its favorite entry is removed from
        /// settings and list, its tag references are cleared, it is removed from the project's
        /// stored query collection, and finally its node is removed from the tree.
        /// </summary>
        private void deleteQueryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                StoredQuery sq = ((StoredQueryTreeNode)tvQueries.SelectedNode).StoredQuery;
                if (MessageBox.Show(string.Format("Are you sure that you want to delete the query '{0}'?", sq.Name), "Query Explorer", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // The favorite goes too, so no later load looks the deleted query up.
                    Functions.GetServer(tfs.Uri.AbsoluteUri, settings).Favorites.Remove(sq.QueryGuid.ToString());
                    foreach (ListViewItem item in lvFavorites.Items)
                    {
                        // Favorites hold each GUID at most once, since AddFavorite refuses
                        // duplicates, so the loop stops after the first matching item.
                        if (((StoredQuery)item.Tag).QueryGuid == sq.QueryGuid)
                        {
                            item.Remove();
                            break;
                        }
                    }
                    // Tag references are removed before the server delete, while SelectedNode
                    // still points at the query node that the parent walk relies on. This also
                    // saves the settings.
                    RemoveQueryFromAllTags(sq.Project.Uri.AbsoluteUri, sq.QueryGuid.ToString());
                    sq.Project.StoredQueries.Remove(sq);
                    tvQueries.SelectedNode.Remove();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Plain nodes (server and placeholder), project nodes and query groups can't be renamed;
        /// tag nodes and query nodes can, and AfterLabelEdit applies their new names.
        /// </summary>
        private void tvQueries_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            System.Type nodeType = e.Node.GetType();
            if (nodeType == typeof(TreeNode) || nodeType == typeof(ProjectTreeNode) || nodeType == typeof(QueryGroupTreeNode))
            {
                e.CancelEdit = true;
            }
        }

        private void renameToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // The tag menu's Rename and the query menu's Rename both start a label edit on the
            // node that MouseDown selected.
            tvQueries.SelectedNode.BeginEdit();
        }

        private void renameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            tvQueries.SelectedNode.BeginEdit();
        }

        /// <summary>
        /// The options dialog edits the current settings object and store. After OK, only the
        /// favorites panel visibility is applied right away; the other options are read each time
        /// they are used.
        /// </summary>
        private void btnSettings_Click(object sender, EventArgs e)
        {
            OptionsForm form = new OptionsForm(settings, wis);
            if (form.ShowDialog() == DialogResult.OK)
            {
                gbFavorites.Visible = settings.ShowFavorites;
            }
        }

        #region Quick Search buttton
        private void btnSearch_Click(object sender, EventArgs e)
        {
            SearchWorkItems(txtSearch.Text);
        }

        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            // Keeps the search button enabled only while the box holds text.
            btnSearch.Enabled = !string.IsNullOrEmpty(txtSearch.Text);
        }
        #endregion

        /// <summary>
        /// Opens one results document per GUID in this tag's own list; queries in child tags are
        /// not included.
        /// </summary>
        private void openAllQueriesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            QueryTagTreeNode qtNode = tvQueries.SelectedNode as QueryTagTreeNode;
            foreach (string queryGuid in qtNode.QueryTag.QueryGuids)
            {
                ViewQueryResults(queryGuid);
            }
        }

        private void btnAbout_Click(object sender, EventArgs e)
        {
            // Opens a fixed web address through the shell's default handler.
            System.Diagnostics.Process.Start("http://www.codeplex.com/TFSQueryExplorer");
        }

        #region Show Query Xml
        /// <summary>
        /// Writes the query as an indented UTF-8 XML document with a WorkItemQuery root (Version 1)
        /// holding the server URI, the team project name and the WIQL text. FileMode.Create
        /// replaces any existing file, and an empty query text leaves the Wiql element empty.
        /// </summary>
        private void SaveQueryToFile(StoredQuery storedQuery, string path)
        {
            using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument();
                writer.WriteStartElement("WorkItemQuery");
                writer.WriteAttributeString("Version", "1");
                writer.WriteElementString("TeamFoundationServer", wis.TeamFoundationServer.Uri.AbsoluteUri);
                writer.WriteElementString("TeamProject", storedQuery.Project.Name);
                writer.WriteStartElement("Wiql");
                string q = storedQuery.QueryText;
                if (q.Length > 0)
                {
                    writer.WriteString(q);
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndDocument();
                // Flush pushes the writer's buffered output into the stream before the using block
                // closes the stream.
                writer.Flush();
            }
        }

        /// <summary>
        /// Writes the XML to a temp file named after the query, opens it in a text editor window,
        /// and then deletes the file from disk.
        /// </summary>
        private void ShowQueryXml(StoredQuery storedQuery)
        {
            string path = System.IO.Path.Combine(Environment.GetEnvironmentVariable("TEMP"), storedQuery.Name + ".xml");
            SaveQueryToFile(storedQuery, path);
            dte2.DTE.Documents.Open(path, "Text", false);
            File.Delete(path);
        }

        private void showQueryXmlToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                StoredQuery sq = null;
                if (tvQueries.SelectedNode.GetType() == typeof(StoredQueryTreeNode))
                {
                    sq = ((StoredQueryTreeNode)tvQueries.SelectedNode).StoredQuery;
                }
                if (sq != null)
                {
                    ShowQueryXml(sq);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        /// <summary>
        /// Needs both a sender address and an SMTP server in the settings, otherwise it shows a
        /// message and sends nothing. After the recipient dialog returns OK, the query runs
        /// locally, its results are rendered as an HTML table, and one message goes to every listed
        /// recipient.
        /// </summary>
        private void SendResultsByMail(StoredQuery storedQuery)
        {
            if (!string.IsNullOrEmpty(settings.FromAddress) && !string.IsNullOrEmpty(settings.SmtpServer))
            {
                SendMailForm form = new SendMailForm();
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // The @project and @me macros are replaced by quoted literals with single
                    // quotes doubled before the query runs. Example: project O'Hare gives
                    // 'O''Hare'.
                    string queryText = storedQuery.QueryText.Replace("@project", "'" + storedQuery.Project.Name.Replace("'", "''") + "'").Replace("@me", "'" + tfs.AuthenticatedUserName.Replace("'", "''") + "'");
                    WorkItemCollection workItems = wis.Query(queryText);

                    SmtpClient smtpClient = new SmtpClient(settings.SmtpServer);
                    MailMessage message = new MailMessage();

                    message.From = new MailAddress(settings.FromAddress);
                    message.Subject = string.Format("Query Results for {0} ({1})", storedQuery.Name, storedQuery.Project.Name);
                    message.IsBodyHtml = true;
                    message.Body = Functions.GetQueryHtmlReport(workItems, storedQuery, settings.HtmlReportTableStyle);

                    foreach (string email in form.txtSendTo.Text.Split(';'))
                    {
                        message.To.Add(new MailAddress(email));
                    }

                    smtpClient.Send(message);
                }
            }
            else
            {
                MessageBox.Show("Please fill in email settings before sending mails.", "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void sendResultsByMailToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                StoredQuery sq = ((StoredQueryTreeNode)tvQueries.SelectedNode).StoredQuery;
                SendResultsByMail(sq);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs the query with the same macro replacement as the mail path, writes the HTML report
        /// to a .htm file in the temp folder named after the query, and opens it with the shell's
        /// default handler for that file type.
        /// </summary>
        private void ViewResultsInBrowser(StoredQuery storedQuery)
        {
            string queryText = storedQuery.QueryText.Replace("@project", "'" + storedQuery.Project.Name.Replace("'", "''") + "'").Replace("@me", "'" + tfs.AuthenticatedUserName.Replace("'", "''") + "'");
            WorkItemCollection workItems = wis.Query(queryText);

            string path = Path.Combine(Path.GetTempPath(), storedQuery.Name + ".htm");
            File.WriteAllText(path, Functions.GetQueryHtmlReport(workItems, storedQuery, settings.HtmlReportTableStyle));
            System.Diagnostics.Process.Start(path);
        }

        private void viewResultsInBrowserToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                StoredQuery sq = ((StoredQueryTreeNode)tvQueries.SelectedNode).StoredQuery;
                ViewResultsInBrowser(sq);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// A stored query node dropped on the list becomes a favorite; AddFavorite refuses one that
        /// already exists.
        /// </summary>
        private void lvFavorites_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                StoredQuery storedQuery = null;
                if (e.Data.GetDataPresent(typeof(StoredQueryTreeNode).FullName, false))
                {
                    storedQuery = ((StoredQueryTreeNode)e.Data.GetData(typeof(StoredQueryTreeNode).FullName)).StoredQuery;
                }
                if (storedQuery != null)
                {
                    AddFavorite(storedQuery);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Accepts the drag with Copy only when the data carries a stored query node; anything else
        /// gets None.
        /// </summary>
        private void lvFavorites_DragEnter(object sender, DragEventArgs e)
        {
            try
            {
                StoredQuery storedQuery = null;
                if (e.Data.GetDataPresent(typeof(StoredQueryTreeNode).FullName, false))
                {
                    storedQuery = ((StoredQueryTreeNode)e.Data.GetData(typeof(StoredQueryTreeNode).FullName)).StoredQuery;
                }
                if (storedQuery != null)
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The five view entries behave like radio items: each click clears all of them, sets the
        /// view, and checks the clicked one again, because CheckOnClick alone would let it toggle
        /// off.
        /// </summary>
        private void UncheckMenuItems()
        {
            largeIconsToolStripMenuItem.Checked = false;
            smallIconsToolStripMenuItem.Checked = false;
            listToolStripMenuItem.Checked = false;
            tilesToolStripMenuItem.Checked = false;
            detailsToolStripMenuItem.Checked = false;
        }

        private void largeIconsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UncheckMenuItems();
            lvFavorites.View = View.LargeIcon;
            largeIconsToolStripMenuItem.Checked = true;
        }

        private void smallIconsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UncheckMenuItems();
            lvFavorites.View = View.SmallIcon;
            smallIconsToolStripMenuItem.Checked = true;
        }

        private void listToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UncheckMenuItems();
            lvFavorites.View = View.List;
            listToolStripMenuItem.Checked = true;
        }

        private void tilesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UncheckMenuItems();
            lvFavorites.View = View.Tile;
            tilesToolStripMenuItem.Checked = true;
        }

        private void detailsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UncheckMenuItems();
            lvFavorites.View = View.Details;
            detailsToolStripMenuItem.Checked = true;
        }

        private void lvFavorites_Resize(object sender, EventArgs e)
        {
            // In details view the name column fills the width left after the project column, less
            // 20 pixels. Example: 399 wide with a 142-pixel project column leaves 237 for the
            // name.
            if (lvFavorites.View == View.Details)
            {
                chQueryName.Width = lvFavorites.Width - chProjectName.Width - 20;
            }
        }

        private void lvFavorites_DoubleClick(object sender, EventArgs e)
        {
            // Acts only when exactly one favorite is selected, and opens its results.
            if (lvFavorites.SelectedItems.Count == 1)
            {
                ViewQueryResults(((StoredQuery)lvFavorites.SelectedItems[0].Tag).QueryGuid.ToString());
            }
        }

        /// <summary>
        /// Right-click on an item selects it and opens the favorite menu, which then acts on the
        /// first selected item; right-click on empty space opens the view-mode menu.
        /// </summary>
        private void lvFavorites_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    ListViewItem item = lvFavorites.GetItemAt(e.X, e.Y);
                    if (item != null)
                    {
                        item.Selected = true;
                        cmsFavorite.Show(lvFavorites.PointToScreen(e.Location));
                    }
                    else
                    {
                        cmsFavorites.Show(lvFavorites.PointToScreen(e.Location));
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void favoriteViewResultsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The item's Tag holds the StoredQuery placed there by LoadUI or AddFavorite.
                StoredQuery item = (StoredQuery)lvFavorites.SelectedItems[0].Tag;
                ViewQueryResults(item.QueryGuid.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void favoriteViewQueryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                StoredQuery item = (StoredQuery)lvFavorites.SelectedItems[0].Tag;
                ViewQuery(item);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void favoriteSendResultsByMailToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                StoredQuery item = (StoredQuery)lvFavorites.SelectedItems[0].Tag;
                SendResultsByMail(item);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void favoriteViewResultsInBrowserToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                StoredQuery item = (StoredQuery)lvFavorites.SelectedItems[0].Tag;
                ViewResultsInBrowser(item);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void favoriteShowQueryXmlToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                StoredQuery item = (StoredQuery)lvFavorites.SelectedItems[0].Tag;
                ShowQueryXml(item);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Removes each selected favorite's GUID from the server's settings entry and its item from
        /// the list, then saves once after the loop.
        /// </summary>
        private void deleteFavoriteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (ListViewItem item in lvFavorites.SelectedItems)
                {
                    StoredQuery storedQuery = (StoredQuery)item.Tag;

                    Server server = Functions.GetServer(tfs.Uri.AbsoluteUri, settings);
                    server.Favorites.Remove(storedQuery.QueryGuid.ToString());
                    item.Remove();
                }
                settings.Save();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Favorites are keyed by query GUID string per server; a new GUID is saved and then shown
        /// as a list item laid out the same way LoadUI builds them, while an existing one only
        /// shows a message.
        /// </summary>
        private void AddFavorite(StoredQuery storedQuery)
        {
            Server server = Functions.GetServer(tfs.Uri.AbsoluteUri, settings);
            if (server.Favorites.IndexOf(storedQuery.QueryGuid.ToString()) < 0)
            {
                server.Favorites.Add(storedQuery.QueryGuid.ToString());
                settings.Save();

                ListViewItem lvItem = lvFavorites.Items.Add(storedQuery.Name);
                lvItem.SubItems.Add(storedQuery.Project.Name);
                lvItem.ToolTipText = storedQuery.Description;
                lvItem.ImageIndex = 0;
                lvItem.Tag = storedQuery;
            }
            else
            {
                MessageBox.Show(string.Format("Favorite item for the stored query '{0}' already exists.", storedQuery.Name), "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void addToFavoritesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                StoredQuery sq = ((StoredQueryTreeNode)tvQueries.SelectedNode).StoredQuery;
                AddFavorite(sq);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnOpenSettingsXml_Click(object sender, EventArgs e)
        {
            // Opens the user settings file with the shell's default handler for its file type.
            System.Diagnostics.Process.Start(settings.UserSettingsFile);
        }
    }
}

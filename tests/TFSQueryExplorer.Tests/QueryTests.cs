/*
 * Checks the query tree, favorites and the actions on stored queries and work items against the
 * server data that the Explorer test helper provides. Each test builds an Explorer, sometimes with
 * a settings text from Explorer.Settings; in these calls its arguments are the mail server, the
 * sender, the project tag markup and the favorites markup, in that order. The tests act through
 * clicks, right-clicks, raised handlers and drops. They then read the tree, the favorites list,
 * the Output text, the Messages list, the pipe-separated StoredQueries and report files in the
 * temp folder. Texts flattens a node's children for comparison, and SendTo answers the send-mail
 * dialog.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace TFSQueryExplorer.Tests
{
    /// <summary>The jobs on the server's stored queries and work items.</summary>
    public class QueryTests
    {
        [Fact]
        public void LoadShowsTheServerItsProjectsTheQueriesByScopeAndTheSettingsTagsAndFavorites()
        {
            // Gives Phoenix a Release tag that holds Active Bugs, and adds All Work Items as the
            // one favorite.
            string settings = Explorer.Settings("", "", "<project uri=\"" + Explorer.PhoenixUri + "\"><tags><tag guid=\"t1\" name=\"Release\"><tags /><queries><query guid=\"" + Explorer.ActiveBugs + "\" /></queries></tag></tags></project>",
                "<favorite guid=\"" + Explorer.AllWorkItems + "\"/>");
            using (Explorer explorer = new Explorer(true, settings))
            {
                // The root node is the server, and its children are the projects.
                Assert.Equal("tfs.example", explorer.Tree.Nodes[0].Text);
                Assert.Equal(new string[] { "Phoenix", "Atlas" }, Texts(explorer.Tree.Nodes[0]));
                // Tag groups from the settings come after the two scope groups.
                Assert.Equal(new string[] { "Team Queries", "My Queries", "Release" }, Texts(explorer.Node("Phoenix")));
                Assert.Equal(new string[] { "All Work Items", "Active Bugs" }, Texts(explorer.Node("Phoenix", "Team Queries")));
                Assert.Equal(new string[] { "My Work Items" }, Texts(explorer.Node("Phoenix", "My Queries")));
                Assert.Equal(new string[] { "Active Bugs" }, Texts(explorer.Node("Phoenix", "Release")));
                Assert.Equal(new string[] { "All Work Items" }, Texts(explorer.Node("Atlas", "Team Queries")));
                Assert.Single(explorer.Favorites.Items);
                Assert.Equal("All Work Items", explorer.Favorites.Items[0].Text);
                // The favorite resolves to Phoenix even though Atlas also has an All Work Items
                // query, because favorites are stored by guid.
                Assert.Equal("Phoenix", explorer.Favorites.Items[0].SubItems[1].Text);
                Assert.Empty(explorer.Messages);
            }
        }

        /// <summary>
        /// Returns the text of the node's direct children only, in tree order; a node with no
        /// children gives an empty array.
        /// </summary>
        private static string[] Texts(TreeNode node)
        {
            string[] texts = new string[node.Nodes.Count];
            for (int i = 0; i < texts.Length; i++)
                texts[i] = node.Nodes[i].Text;
            return texts;
        }

        [Fact]
        public void RefreshRereadsTheSettingsFile()
        {
            using (Explorer explorer = new Explorer(true))
            {
                // Replaces the settings file after the Explorer has loaded it, so the Release
                // group can only come from the refresh.
                File.WriteAllText(Explorer.SettingsFile, Explorer.Settings("", "", "<project uri=\"" + Explorer.PhoenixUri + "\"><tags><tag guid=\"t1\" name=\"Release\"><tags /><queries /></tag></tags></project>", ""));
                explorer.Click("btnRefresh");
                Assert.Equal(new string[] { "Team Queries", "My Queries", "Release" }, Texts(explorer.Node("Phoenix")));
                Assert.Empty(explorer.Messages);
            }
        }

        [Fact]
        public void DoubleClickShowsTheResultsOfTheQueryWithProjectAndMe()
        {
            using (Explorer explorer = new Explorer(true))
            {
                explorer.Tree.SelectedNode = explorer.Node("Phoenix", "My Queries", "My Work Items");
                // Calls the handler directly with the node selected, as a double-click would.
                explorer.Raise("tvQueries_DoubleClick", explorer.Tree, EventArgs.Empty);
                // The rows are compared in their exact order, 4, 3, 1, with their state column.
                Assert.Equal("Results: My Work Items\n4 | Write the release notes | Active\n3 | Crash when the cache folder is missing | Closed\n1 | Login fails with an expired password | Active\n",
                    explorer.Output.Replace("\r", ""));
                Assert.Empty(explorer.Messages);
            }
        }

        [Fact]
        public void QueryMenuViewsResultsQueryBrowserReportAndXml()
        {
            using (Explorer explorer = new Explorer(true))
            {
                explorer.Tree.SelectedNode = explorer.Node("Phoenix", "Team Queries", "Active Bugs");
                explorer.Click("viewResultsToolStripMenuItem");
                // Contains is used because several actions in this test write to Output.
                Assert.Contains("Results: Active Bugs\n1 | Login fails with an expired password | Alice Smith\n2 | Report totals are rounded twice | Bob Jones\n", explorer.Output.Replace("\r", ""));

                explorer.Click("viewQueryToolStripMenuItem");
                Assert.Contains("Query: Active Bugs\nSELECT [System.Id], [System.Title], [System.AssignedTo] FROM WorkItems", explorer.Output.Replace("\r", ""));

                // The report is written for the default handler, which Mono here cannot start.
                explorer.Click("viewResultsInBrowserToolStripMenuItem");
                // The browser action writes an .htm file named after the query into the temp
                // folder.
                string html = File.ReadAllText(Path.Combine(Path.GetTempPath(), "Active Bugs.htm"));
                Assert.Contains("<th>Assigned To</th>", html);
                Assert.Contains("<td>Report totals are rounded twice</td>", html);
                // Item 3 is Closed and is not in the Active Bugs results, so it must not appear in
                // the report.
                Assert.DoesNotContain("Crash when the cache folder is missing", html);

                explorer.Click("showQueryXmlToolStripMenuItem");
                Assert.Contains("<TeamFoundationServer>http://tfs.example:8080/</TeamFoundationServer>", explorer.Output);
                Assert.Contains("<TeamProject>Phoenix</TeamProject>", explorer.Output);
                // The query XML is shown in Output and is not written to a temp file.
                Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), "Active Bugs.xml")));
            }
        }

        [Fact]
        public void FavoritesMenuViewsResultsQueryBrowserReportAndXml()
        {
            using (Explorer explorer = new Explorer(true, Explorer.Settings("", "", "", "<favorite guid=\"" + Explorer.ActiveBugs + "\"/>")))
            {
                explorer.Favorites.Items[0].Selected = true;
                explorer.Click("favoriteViewResultsToolStripMenuItem");
                Assert.Contains("Results: Active Bugs\n1 | Login fails", explorer.Output.Replace("\r", ""));
                explorer.Click("favoriteViewQueryToolStripMenuItem");
                Assert.Contains("Query: Active Bugs\nSELECT", explorer.Output.Replace("\r", ""));
                // Deleting the earlier report makes the next read prove that the favorites menu
                // wrote the file itself.
                File.Delete(Path.Combine(Path.GetTempPath(), "Active Bugs.htm"));
                explorer.Click("favoriteViewResultsInBrowserToolStripMenuItem");
                Assert.Contains("<td>Report totals are rounded twice</td>", File.ReadAllText(Path.Combine(Path.GetTempPath(), "Active Bugs.htm")));
                explorer.Click("favoriteShowQueryXmlToolStripMenuItem");
                Assert.Contains("<WorkItemQuery Version=\"1\">", explorer.Output);
            }
        }

        [Fact]
        public void SendResultsByMailSendsTheReportToEachRecipient()
        {
            // A local SmtpServer records what it receives; Received returns that text.
            using (SmtpServer smtp = new SmtpServer())
            using (Explorer explorer = new Explorer(true, Explorer.Settings("localhost", "alice@tfs.example", "", "<favorite guid=\"" + Explorer.ActiveBugs + "\"/>")))
            {
                explorer.Tree.SelectedNode = explorer.Node("Phoenix", "Team Queries", "Active Bugs");
                explorer.OnDialog = new Dialogs.FormHandler(SendTo);
                explorer.Click("sendResultsByMailToolStripMenuItem");
                Assert.Empty(explorer.Messages);
                string mail = smtp.Received();
                // The semicolon-separated recipients become one RCPT command each.
                Assert.Contains("RCPT TO:<bob@tfs.example>", mail);
                Assert.Contains("RCPT TO:<carol@tfs.example>", mail);
                Assert.Contains("Subject: Query Results for Active Bugs (Phoenix)", mail);
                Assert.Contains("td {color:teal}", mail);
                Assert.Contains("Report totals are rounded twice", mail);
            }
        }

        /// <summary>
        /// Answers the send-mail dialog with two recipients and closes it with OK.
        /// </summary>
        private static void SendTo(Form form)
        {
            ((SendMailForm)form).txtSendTo.Text = "bob@tfs.example;carol@tfs.example";
            form.DialogResult = DialogResult.OK;
        }

        [Fact]
        public void SendResultsByMailWithoutMailSettingsShowsTheMessageAndSendsNothing()
        {
            // An empty mail server setting makes the send stop with a message before anything is
            // sent.
            using (SmtpServer smtp = new SmtpServer())
            using (Explorer explorer = new Explorer(true, Explorer.Settings("", "alice@tfs.example", "", "<favorite guid=\"" + Explorer.ActiveBugs + "\"/>")))
            {
                explorer.Favorites.Items[0].Selected = true;
                explorer.OnDialog = new Dialogs.FormHandler(SendTo);
                explorer.Click("favoriteSendResultsByMailToolStripMenuItem");
                Assert.Equal(new string[] { "Please fill in email settings before sending mails." }, explorer.Messages.ToArray());
                // Received returns an empty string when no mail arrived.
                Assert.Equal(string.Empty, smtp.Received());
            }
        }

        [Fact]
        public void AddQueryOpensANewQueryOfTheProjectOrOfTheGroupsScope()
        {
            using (Explorer explorer = new Explorer(true))
            {
                explorer.RightClick(explorer.Node("Phoenix"));
                // On a project node the item is addQueryToolStripMenuItem; on a My Queries group
                // it is addQueryToolStripMenuItem1.
                explorer.Click("addQueryToolStripMenuItem");
                // The new team query is scoped with @project and ordered by id.
                Assert.Contains("Query: New Team Query (Phoenix)\nSELECT [System.Id], [System.Title] FROM WorkItems WHERE [System.TeamProject] = @project ORDER BY [System.Id]\n", explorer.Output.Replace("\r", ""));
                explorer.RightClick(explorer.Node("Atlas", "My Queries"));
                explorer.Click("addQueryToolStripMenuItem1");
                Assert.Contains("Query: New My Query (Atlas)\n", explorer.Output.Replace("\r", ""));
                Assert.Empty(explorer.Messages);
            }
        }

        [Fact]
        public void AddWorkItemOffersTheProjectsTypesAndOpensANewWorkItem()
        {
            using (Explorer explorer = new Explorer(true))
            {
                explorer.RightClick(explorer.Node("Atlas"));
                // The right-click fills the submenu with Atlas's two work item types, so index 1
                // is Requirement.
                ToolStripMenuItem menu = explorer.Get<ToolStripMenuItem>("addWorkItemToolStripMenuItem");
                Assert.Equal(2, menu.DropDownItems.Count);
                Assert.Equal("Requirement", menu.DropDownItems[1].Text);
                menu.DropDownItems[1].PerformClick();
                // The new work item already has the project and type set.
                Assert.Contains("Work item: New Requirement\nSystem.TeamProject: Atlas\nSystem.WorkItemType: Requirement\n", explorer.Output.Replace("\r", ""));
                Assert.Empty(explorer.Messages);
            }
        }

        [Fact]
        public void CopyAndPasteIntoAGroupStoresACopyWithAUniqueName()
        {
            using (Explorer explorer = new Explorer(true))
            {
                explorer.RightClick(explorer.Node("Phoenix", "Team Queries", "All Work Items"));
                explorer.Click("copyToolStripMenuItem");
                explorer.RightClick(explorer.Node("Phoenix", "Team Queries"));
                Assert.True(explorer.Get<ToolStripMenuItem>("pasteToolStripMenuItem").Enabled);
                // Each paste into a group that already holds the name adds "Copy of " until the
                // name is free. The first paste gives "Copy of All Work Items"; the second finds
                // that name taken and gives "Copy of Copy of All Work Items".
                explorer.Click("pasteToolStripMenuItem");
                explorer.Click("pasteToolStripMenuItem");
                Assert.Equal(new string[] { "All Work Items", "Active Bugs", "Copy of All Work Items", "Copy of Copy of All Work Items" }, Texts(explorer.Node("Phoenix", "Team Queries")));
                // Into the other scope the name stays while it is free there.
                explorer.RightClick(explorer.Node("Phoenix", "My Queries"));
                explorer.Click("pasteToolStripMenuItem");
                // My Queries had no All Work Items, so the name is kept there.
                Assert.Equal(new string[] { "My Work Items", "All Work Items" }, Texts(explorer.Node("Phoenix", "My Queries")));
                // The three pasted queries appear in StoredQueries in the order they were pasted.
                Assert.Contains("|Copy of All Work Items|Copy of Copy of All Work Items|All Work Items|", explorer.StoredQueries);
                Assert.Empty(explorer.Messages);
            }
        }

        [Fact]
        public void PasteOfAQueryFromAnotherProjectCopiesNothing()
        {
            using (Explorer explorer = new Explorer(true))
            {
                explorer.RightClick(explorer.Node("Phoenix", "Team Queries", "All Work Items"));
                explorer.Click("copyToolStripMenuItem");
                // Saved to show that the paste into Atlas stores nothing on the server.
                string before = explorer.StoredQueries;
                explorer.RightClick(explorer.Node("Atlas", "Team Queries"));
                explorer.Click("pasteToolStripMenuItem");
                Assert.Equal(before, explorer.StoredQueries);
                Assert.Equal(new string[] { "All Work Items" }, Texts(explorer.Node("Atlas", "Team Queries")));
            }
        }

        [Fact]
        public void DragOntoAGroupStoresACopy()
        {
            using (Explorer explorer = new Explorer(true))
            {
                // Drop takes the dragged node, the target node, the handler to raise and the
                // control it belongs to.
                explorer.Drop(explorer.Node("Atlas", "Team Queries", "All Work Items"), explorer.Node("Atlas", "My Queries"), "tvQueries_DragDrop", explorer.Tree);
                Assert.Equal(new string[] { "Open Requirements", "All Work Items" }, Texts(explorer.Node("Atlas", "My Queries")));
                Assert.EndsWith("|All Work Items|", explorer.StoredQueries);
                Assert.Empty(explorer.Messages);
            }
        }

        [Fact]
        public void RenameUpdatesTheQueryOnTheServer()
        {
            using (Explorer explorer = new Explorer(true))
            {
                TreeNode node = explorer.Node("Phoenix", "Team Queries", "Active Bugs");
                // Raising the label-edit handler with a new label renames the stored query on the
                // server.
                explorer.Raise("tvQueries_AfterLabelEdit", explorer.Tree, new NodeLabelEditEventArgs(node, "Open Bugs"));
                Assert.Contains("|Open Bugs|", explorer.StoredQueries);
                Assert.DoesNotContain("Active Bugs", explorer.StoredQueries);
                Assert.Empty(explorer.Messages);
            }
        }

        [Fact]
        public void SearchOpensAWorkItemByIdOrSearchesByTermsOrText()
        {
            using (Explorer explorer = new Explorer(true))
            {
                ToolStripTextBox search = explorer.Get<ToolStripTextBox>("txtSearch");
                // A number that matches a work item opens that item.
                search.Text = "2";
                explorer.Click("btnSearch");
                Assert.Contains("Work item: Work Item 2\nSystem.Id: 2\nSystem.Title: Report totals are rounded twice\n", explorer.Output.Replace("\r", ""));

                // Terms of the form key:value search the mapped fields; the results show the
                // project, type, assignee and state columns.
                search.Text = "title:the assigned:alice";
                explorer.Click("btnSearch");
                Assert.Contains("Results: Search for title - the assigned - alice\n3 | Crash when the cache folder is missing | Phoenix | Bug | Alice Smith | Closed\n4 | Write the release notes | Phoenix | Task | Alice Smith | Active\n",
                    explorer.Output.Replace("\r", ""));

                // A number that is no work item, and text with a quote, search the search fields.
                search.Text = "42";
                explorer.Click("btnSearch");
                Assert.Contains("Results: Search for 42\n3 | Crash when the cache folder is missing |", explorer.Output.Replace("\r", ""));
                search.Text = "o'brien";
                explorer.Click("btnSearch");
                // The single quote appears doubled in the search title.
                Assert.Contains("Results: Search for o''brien\n2 | Report totals are rounded twice |", explorer.Output.Replace("\r", ""));
                Assert.Empty(explorer.Messages);
            }
        }
    }
}

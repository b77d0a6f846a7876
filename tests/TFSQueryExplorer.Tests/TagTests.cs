/*
 * Drives the explorer window through the tag features and checks three outcomes after each step:
 * the tree nodes, the settings text that stores tags and tagged queries, and the messages shown.
 * Most tests start from Tagged, whose settings give project Phoenix a Release tag holding Active
 * Bugs and a Hotfix sub-tag holding My Work Items; the first test builds its tags by hand instead.
 * Tags are added or renamed through a menu item or key followed by Type, and queries are tagged
 * through a menu entry or a drop onto a tag node.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace TFSQueryExplorer.Tests
{
    /// <summary>The jobs on tags: add, rename, delete, tag, untag, open all, and deleting a tagged query.</summary>
    public class TagTests
    {
        /// <summary>
        /// Each call builds a fresh explorer whose third Settings argument supplies the Phoenix tag
        /// tree used by most tests.
        /// </summary>
        private static Explorer Tagged()
        {
            return new Explorer(true, Explorer.Settings("", "", Explorer.PhoenixTags, ""));
        }

        [Fact]
        public void AddTagAndSubTagRefusesADuplicateName()
        {
            using (Explorer explorer = new Explorer(true))
            {
                explorer.RightClick(explorer.Node("Phoenix"));
                explorer.Click("addTagToolStripMenuItem");
                explorer.Type("Release");
                explorer.RightClick(explorer.Node("Phoenix", "Release"));
                explorer.Click("addSubTagToolStripMenuItem");
                explorer.Type("Hotfix");
                // The tag's guid is expected both as the tree node's Name and as the guid
                // attribute of its tag element in the settings.
                Assert.Contains("<tag guid=\"" + explorer.Node("Phoenix", "Release").Name + "\" name=\"Release\">", Explorer.SettingsText);
                Assert.Contains("name=\"Hotfix\">", Explorer.SettingsText);

                explorer.RightClick(explorer.Node("Phoenix"));
                explorer.Click("addTagToolStripMenuItem");
                explorer.Type("Release");
                // Typing a name already used by a tag shows one refusal; the next Type then
                // supplies a different name, and no further message appears.
                Assert.Equal(new string[] { "Tag already exists." }, explorer.Messages.ToArray());
                explorer.Type("Sprint 2");
                Assert.Single(explorer.Messages);
                // Splitting on the attribute counts its occurrences: one Release tag gives two
                // pieces, while a duplicate would give three.
                Assert.Equal(2, Explorer.SettingsText.Split(new string[] { "name=\"Release\"" }, StringSplitOptions.None).Length);
                Assert.Contains("name=\"Sprint 2\">", Explorer.SettingsText);
            }
        }

        [Fact]
        public void RenameTagWithF2AndDeleteTagWithTheDeleteKey()
        {
            using (Explorer explorer = Tagged())
            {
                // The node is selected directly rather than by right-click, so F2 and Delete must
                // act on the tree's selection.
                explorer.Tree.SelectedNode = explorer.Node("Phoenix", "Release", "Hotfix");
                explorer.Press(Keys.F2);
                explorer.Type("Patch");
                Assert.Contains("name=\"Patch\">", Explorer.SettingsText);
                Assert.DoesNotContain("Hotfix", Explorer.SettingsText);

                explorer.Tree.SelectedNode = explorer.Node("Phoenix", "Release");
                explorer.Press(Keys.Delete);
                Assert.Equal(new string[] { "Are you sure that you want to delete the selected tag?" }, explorer.Messages.ToArray());
                // Deleting Release also removes its Hotfix sub-tag, so no tag element remains and
                // Phoenix is left with its two other child nodes.
                Assert.DoesNotContain("<tag ", Explorer.SettingsText);
                Assert.Equal(2, explorer.Node("Phoenix").Nodes.Count);
            }
        }

        [Fact]
        public void TagFromTheQueryMenuOffersEachTagPath()
        {
            using (Explorer explorer = Tagged())
            {
                explorer.RightClick(explorer.Node("Phoenix", "Team Queries", "All Work Items"));
                ToolStripMenuItem tag = explorer.Get<ToolStripMenuItem>("tagToolStripMenuItem");
                Assert.True(tag.Enabled);
                // Entries are tag paths joined with slashes; the second entry is the sub-tag
                // Hotfix under Release.
                Assert.Equal("Release/Hotfix", tag.DropDownItems[1].Text);
                tag.DropDownItems[1].PerformClick();
                // Tagging writes a self-closing query element carrying the query's guid into the
                // tag's entry in the settings.
                Assert.Contains("<query guid=\"" + Explorer.AllWorkItems + "\" />", Explorer.SettingsText);
                // The new tagged copy acts as one: it can be untagged at once.
                explorer.RightClick(explorer.Node("Phoenix", "Release", "Hotfix", "All Work Items"));
                Assert.True(explorer.Get<ToolStripMenuItem>("untagToolStripMenuItem").Enabled);
                Assert.Empty(explorer.Messages);
            }
        }

        [Fact]
        public void DragOntoATagOfTheProjectTagsTheQuery()
        {
            using (Explorer explorer = Tagged())
            {
                // All Work Items is dragged from Team Queries onto the Release node through the
                // tree's drag-drop handler and should become Release's last child.
                explorer.Drop(explorer.Node("Phoenix", "Team Queries", "All Work Items"), explorer.Node("Phoenix", "Release"), "tvQueries_DragDrop", explorer.Tree);
                Assert.Equal("All Work Items", explorer.Node("Phoenix", "Release").LastNode.Text);
                Assert.Contains("<query guid=\"" + Explorer.AllWorkItems + "\" />", Explorer.SettingsText);
                Assert.Empty(explorer.Messages);
            }
        }

        [Fact]
        public void UntagRemovesTheTaggedCopyOnly()
        {
            using (Explorer explorer = Tagged())
            {
                explorer.RightClick(explorer.Node("Phoenix", "Release", "Active Bugs"));
                Assert.True(explorer.Get<ToolStripMenuItem>("untagToolStripMenuItem").Enabled);
                explorer.Click("untagToolStripMenuItem");
                // Untagging removes the only tagged reference to Active Bugs, so its guid vanishes
                // from the settings and Release keeps just Hotfix.
                Assert.DoesNotContain(Explorer.ActiveBugs, Explorer.SettingsText);
                Assert.Equal(1, explorer.Node("Phoenix", "Release").Nodes.Count);
                // Called only for its lookup: the original under Team Queries must still be there.
                explorer.Node("Phoenix", "Team Queries", "Active Bugs");
                Assert.Empty(explorer.Messages);
            }
        }

        [Fact]
        public void OpenAllQueriesShowsTheResultsOfEachQueryOfTheTag()
        {
            using (Explorer explorer = Tagged())
            {
                explorer.Drop(explorer.Node("Phoenix", "Team Queries", "All Work Items"), explorer.Node("Phoenix", "Release"), "tvQueries_DragDrop", explorer.Tree);
                explorer.RightClick(explorer.Node("Phoenix", "Release"));
                explorer.Click("openAllQueriesToolStripMenuItem");
                // Output is normalized to \n before matching; each result block is a title line
                // followed by rows of id and title.
                Assert.Contains("Results: Active Bugs\n1 | Login fails", explorer.Output.Replace("\r", ""));
                Assert.Contains("Results: All Work Items\n1 | Login fails", explorer.Output.Replace("\r", ""));
                // My Work Items sits under the Hotfix sub-tag, so Open All runs only the queries
                // directly in Release and not those in its sub-tags.
                Assert.DoesNotContain("Results: My Work Items", explorer.Output);
                Assert.Empty(explorer.Messages);
            }
        }

        [Fact]
        public void RenameAQueryRelabelsItsTaggedCopies()
        {
            using (Explorer explorer = Tagged())
            {
                explorer.Tree.SelectedNode = explorer.Node("Phoenix", "My Queries", "My Work Items");
                explorer.Press(Keys.F2);
                explorer.Type("Mine");
                // StoredQueries holds the project's saved queries with names between pipes, so the
                // new name must appear there.
                Assert.Contains("|Mine|", explorer.StoredQueries);
                // The tagged copy under Hotfix is relabelled along with the query.
                Assert.Equal("Mine", explorer.Node("Phoenix", "Release", "Hotfix").Nodes[0].Text);

                // From a tagged copy under a sub-tag: the copy under the tag above follows.
                explorer.Drop(explorer.Node("Phoenix", "My Queries", "Mine"), explorer.Node("Phoenix", "Release"), "tvQueries_DragDrop", explorer.Tree);
                // This rename starts from the copy under Hotfix; both the stored query and the
                // second copy under Release must take the new name.
                explorer.Tree.SelectedNode = explorer.Node("Phoenix", "Release", "Hotfix", "Mine");
                explorer.Press(Keys.F2);
                explorer.Type("Ours");
                Assert.Contains("|Ours|", explorer.StoredQueries);
                explorer.Node("Phoenix", "Release", "Ours");
                Assert.Empty(explorer.Messages);
            }
        }

        [Fact]
        public void DeleteAQueryTakesItOutOfEveryTagAndTheFavoritesThenOffTheServer()
        {
            // The fourth Settings argument marks Active Bugs as a favorite, so the deletion must
            // also clear the favorites list.
            using (Explorer explorer = new Explorer(true, Explorer.Settings("", "", Explorer.PhoenixTags, "<favorite guid=\"" + Explorer.ActiveBugs + "\"/>")))
            {
                // A sub-tag added after the query was tagged follows the query's node in its tag.
                explorer.RightClick(explorer.Node("Phoenix", "Release"));
                explorer.Click("addSubTagToolStripMenuItem");
                explorer.Type("Later");
                // Active Bugs is now tagged twice, once in Release and once in Later.
                explorer.Drop(explorer.Node("Phoenix", "Team Queries", "Active Bugs"), explorer.Node("Phoenix", "Release", "Later"), "tvQueries_DragDrop", explorer.Tree);

                explorer.RightClick(explorer.Node("Phoenix", "Team Queries", "Active Bugs"));
                explorer.Click("deleteQueryToolStripMenuItem");
                Assert.Equal(new string[] { "Are you sure that you want to delete the query 'Active Bugs'?" }, explorer.Messages.ToArray());
                // Nodes.Find with searchAllChildren true matches on node Name, which holds the
                // query guid, so an empty result means every copy has left the tree.
                Assert.Empty(explorer.Tree.Nodes.Find(Explorer.ActiveBugs, true));
                Assert.DoesNotContain(Explorer.ActiveBugs, Explorer.SettingsText);
                Assert.DoesNotContain("Active Bugs", explorer.StoredQueries);
                Assert.Empty(explorer.Favorites.Items);
                explorer.Click("btnRefresh");
                // A refresh afterwards adds no message, so the delete confirmation stays the only
                // one.
                Assert.Single(explorer.Messages);

                // A project without tags.
                explorer.RightClick(explorer.Node("Atlas", "My Queries", "Open Requirements"));
                explorer.Click("deleteQueryToolStripMenuItem");
                // The second confirmation is the only new message; deleting in a project with no
                // tags raises no error.
                Assert.Equal(2, explorer.Messages.Count);
                Assert.Empty(explorer.Node("Atlas", "My Queries").Nodes);
                Assert.DoesNotContain("Open Requirements", explorer.StoredQueries);
            }
        }
    }
}

/*
 * Checks the add-from-template menu against template files kept under the user's documents folder.
 * With no store the menu is empty; once one template file is written, the menu offers it, and
 * clicking it opens a new work item filled from the file's fields.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace TFSQueryExplorer.Tests
{
    public class TemplateTests
    {
        [Fact]
        public void AddWorkItemFromTemplateListsTheStoresTemplatesAndOpensAWorkItemWithTheirValues()
        {
            // The store is deleted first so that the menu starts with no entries, whatever earlier
            // runs left behind.
            string store = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Work Item Templates");
            if (Directory.Exists(store))
                Directory.Delete(store, true);
            using (Explorer explorer = new Explorer(true))
            {
                ToolStripMenuItem menu = explorer.Get<ToolStripMenuItem>("addWorkItemFromTemplateToolStripMenuItem");
                explorer.RightClick(explorer.Node("Phoenix"));
                Assert.Equal(0, menu.DropDownItems.Count);

                Directory.CreateDirectory(Path.Combine(store, "Bugs"));
                // The template sits in a Bugs sub-folder, yet it appears as the single top-level
                // entry, named by the file without its .wt extension.
                File.WriteAllText(Path.Combine(Path.Combine(store, "Bugs"), "Login bug.wt"),
                    "<workItemTemplate server=\"http://tfs.example:8080/\" project=\"Phoenix\" type=\"Bug\">" +
                    "<field name=\"System.Title\">Login fails</field><field name=\"Assigned To\">Bob Jones</field></workItemTemplate>");
                explorer.RightClick(explorer.Node("Phoenix"));
                Assert.Equal(1, menu.DropDownItems.Count);
                Assert.Equal("Login bug", menu.DropDownItems[0].Text);
                menu.DropDownItems[0].PerformClick();
                // The expected output shows the field given as Assigned To written under the
                // reference name System.AssignedTo, after the project and type taken from the
                // template's attributes.
                Assert.Equal("Work item: New Bug\nSystem.TeamProject: Phoenix\nSystem.WorkItemType: Bug\nSystem.Title: Login fails\nSystem.AssignedTo: Bob Jones\n", explorer.Output.Replace("\r", ""));
                Assert.Empty(explorer.Messages);
            }
        }
    }
}

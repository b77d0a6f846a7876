/*
 * Drives the query explorer's main window through the Explorer test helper to check favorites, the
 * favorites view menu, the settings file and the options dialog. Each test opens a new Explorer in
 * a using block, clicks controls by their field names and asserts on the favorites list, the
 * settings text on disk and the messages collected. In the options test, Options is set as the
 * dialog handler before btnSettings is clicked. Options fills the dialog and uses Answer to pass
 * each nested mapping dialog to AddPriority or EditKey; EditKey leaves the field it saw in
 * editedField for the test to check after the dialog closes.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace TFSQueryExplorer.Tests
{
    /// <summary>The jobs on favorites, options and the settings file.</summary>
    public class OptionsTests
    {
        /// <summary>
        /// Written only by EditKey and read after the options dialog closes; xUnit creates a new
        /// class instance for each test, so it starts null in every test.
        /// </summary>
        private string editedField;

        /// <summary>
        /// Finds the field by name through reflection, public or private, so tests can reach
        /// designer controls. An unknown name makes GetField return null and the chained GetValue
        /// throw; a wrong T throws InvalidCastException.
        /// </summary>
        private static T Get<T>(Form form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
        }

        [Fact]
        public void FavoritesAddRefuseADuplicateDeleteAndChangeTheView()
        {
            using (Explorer explorer = new Explorer(true))
            {
                // The right-clicked node becomes the target of the favorites menu item; the second
                // favorite comes from dragging Atlas's All Work Items onto the favorites list.
                explorer.RightClick(explorer.Node("Phoenix", "Team Queries", "Active Bugs"));
                explorer.Click("addToFavoritesToolStripMenuItem");
                explorer.Drop(explorer.Node("Atlas", "Team Queries", "All Work Items"), explorer.Node("Atlas"), "lvFavorites_DragDrop", explorer.Favorites);
                Assert.Equal("Active Bugs", explorer.Favorites.Items[0].Text);
                // The second column holds the project, which tells apart the two projects' queries
                // named All Work Items.
                Assert.Equal("Atlas", explorer.Favorites.Items[1].SubItems[1].Text);
                // Adding a favorite writes it to the settings file at once, keyed by the query's
                // guid.
                Assert.Contains("<favorite guid=\"" + Explorer.ActiveBugs + "\"/>", Explorer.SettingsText);

                // Active Bugs is still the right-clicked node, so this second add is a duplicate:
                // it produces one message and the list stays at two items.
                explorer.Click("addToFavoritesToolStripMenuItem");
                Assert.Equal(new string[] { "Favorite item for the stored query 'Active Bugs' already exists." }, explorer.Messages.ToArray());
                Assert.Equal(2, explorer.Favorites.Items.Count);

                explorer.Favorites.Items[0].Selected = true;
                // Deleting the selected favorite also removes its guid from the settings file.
                explorer.Click("deleteFavoriteToolStripMenuItem");
                Assert.Single(explorer.Favorites.Items);
                Assert.DoesNotContain(Explorer.ActiveBugs, Explorer.SettingsText);

                // Choosing a view checks its own menu item and unchecks the others.
                explorer.Click("detailsToolStripMenuItem");
                Assert.Equal(View.Details, explorer.Favorites.View);
                Assert.True(explorer.Get<ToolStripMenuItem>("detailsToolStripMenuItem").Checked);
                Assert.False(explorer.Get<ToolStripMenuItem>("largeIconsToolStripMenuItem").Checked);
            }
        }

        [Fact]
        public void TheSettingsFileIsWrittenWithDefaultsAndReadBackAfterSave()
        {
            using (Explorer explorer = new Explorer(true))
            {
                // Without a settings argument, the constructed Explorer has already written a
                // default settings file, which is checked here.
                string defaults = Explorer.SettingsText;
                Assert.Contains("<queryExplorerSettings useExistingConnection=\"True\" smtpServer=\"\" fromAddress=\"\" showFavorites=\"True\">", defaults);
                Assert.Contains("<quickSearchMapping name=\"System.Description\" key=\"description\"/>", defaults);
                Assert.Contains("<searchField name=\"System.History\" />", defaults);
                Assert.Contains("<resultField name=\"System.State\" />", defaults);
                Assert.Contains(".reportTitle {font-family:verdana;font-size:14pt;color:#617284;}", defaults);

                explorer.RightClick(explorer.Node("Phoenix", "Team Queries", "Active Bugs"));
                explorer.Click("addToFavoritesToolStripMenuItem");
                // Refresh reads the file again; the single favorite after it shows the add was
                // saved and parses back.
                explorer.Click("btnRefresh");
                Assert.Single(explorer.Favorites.Items);
                Assert.Equal("Active Bugs", explorer.Favorites.Items[0].Text);
                Assert.Empty(explorer.Messages);
            }
        }

        [Fact]
        public void AnUnreadableSettingsFileIsShownAndLeftAsItIs()
        {
            using (Explorer explorer = new Explorer(true, "<queryExplorerSettings>"))
            {
                // The file's error, from the settings and again from the load, and nothing after it.
                Assert.Equal(new string[] { explorer.Messages[0], explorer.Messages[0] }, explorer.Messages.ToArray());
                // The broken file is not overwritten with defaults.
                Assert.Equal("<queryExplorerSettings>", Explorer.SettingsText);
            }
        }

        [Fact]
        public void OptionsEditTheMappingsAndFieldsAndOkSavesThem()
        {
            using (Explorer explorer = new Explorer(true))
            {
                // The handler receives the options form that btnSettings opens, and the click
                // returns once the dialog is closed.
                explorer.OnDialog = new Dialogs.FormHandler(Options);
                explorer.Click("btnSettings");
                string saved = Explorer.SettingsText;
                Assert.Contains("smtpServer=\"localhost\"", saved);
                Assert.Contains("<htmlReportTableStyle>td {color:teal}</htmlReportTableStyle>", saved);
                // The angle brackets of the sender are saved XML-escaped.
                Assert.Contains("fromAddress=\"Team &lt;team@example&gt;\"", saved);
                Assert.Equal("Title", editedField);
                // The edited Title mapping keeps its place with the new key t, and the added
                // Priority mapping comes last. Carriage returns are removed so the check holds
                // with either line ending.
                Assert.Contains("<quickSearchMappings>\n<quickSearchMapping name=\"Title\" key=\"t\"/>\n<quickSearchMapping name=\"History\" key=\"history\"/>\n<quickSearchMapping name=\"State\" key=\"state\"/>\n<quickSearchMapping name=\"Description\" key=\"description\"/>\n<quickSearchMapping name=\"Priority\" key=\"prio\"/>\n</quickSearchMappings>", saved.Replace("\r", ""));
                // Checking Description in the dialog adds System.Description to the search fields.
                Assert.Contains("<searchFields>\n<searchField name=\"System.Title\" />\n<searchField name=\"System.History\" />\n<searchField name=\"System.Description\" />\n</searchFields>", saved.Replace("\r", ""));
                Assert.Contains("<resultField name=\"Microsoft.VSTS.Common.Priority\" />", saved);

                // The saved file loads again, and the edited mapping searches.
                explorer.Click("btnRefresh");
                explorer.Get<ToolStripTextBox>("txtSearch").Text = "t:report prio:2";
                explorer.Click("btnSearch");
                // Both edited keys now work: t maps to Title and prio to Priority, and work item 2
                // matches both terms.
                Assert.Contains("Results: Search for t - report prio - 2\n2 | Report totals are rounded twice |", explorer.Output.Replace("\r", ""));
                Assert.Empty(explorer.Messages);
            }
        }

        private void Options(Form form)
        {
            Get<TextBox>(form, "txtSmtpServer").Text = "localhost";
            Get<TextBox>(form, "txtHtmlReportTableStyle").Text = "td {color:teal}";
            Get<TextBox>(form, "txtFromAddress").Text = "Team <team@example>";
            ListView mappings = Get<ListView>(form, "lvQuickSearchMappings");
            // Moves to the second tab for the mapping buttons; the first tab is selected again
            // before the field lists are used.
            Get<TabControl>(form, "tcSettings").SelectedIndex = 1;

            Answer(Get<Button>(form, "btnAddMapping"), new Dialogs.FormHandler(AddPriority));
            // Editing the first mapping shows Title in the edit dialog, which EditKey records.
            mappings.Items[0].Selected = true;
            Answer(Get<Button>(form, "btnEditMapping"), new Dialogs.FormHandler(EditKey));

            // Clearing the selection first leaves only the third mapping selected, so only it is
            // removed.
            mappings.SelectedItems.Clear();
            mappings.Items[2].Selected = true;
            Get<Button>(form, "btnRemoveMapping").PerformClick();

            Get<TabControl>(form, "tcSettings").SelectedIndex = 0;
            Check(Get<ListView>(form, "lvSearchFields"), "Description");
            Check(Get<ListView>(form, "lvResultFields"), "Priority");
            // OK closes the dialog and saves the settings file that the test reads after Click
            // returns.
            Get<Button>(form, "btnOK").PerformClick();
        }

        /// <summary>Clicks a button of the options dialog, whose own dialog goes to the handler.</summary>
        private static void Answer(Button button, Dialogs.FormHandler handler)
        {
            // The handler is set before the click so it is in place when the button opens its
            // dialog; the using block disposes the Dialogs after the click returns.
            using (Dialogs dialogs = new Dialogs(DialogResult.Yes))
            {
                dialogs.Handler = handler;
                button.PerformClick();
            }
        }

        private static void Check(ListView list, string field)
        {
            // Compares display text, such as "Priority", and checks every item that matches; if
            // none matches, the list is left as it is.
            foreach (ListViewItem item in list.Items)
            {
                if (item.Text == field)
                    item.Checked = true;
            }
        }

        private void AddPriority(Form form)
        {
            // The cast throws InvalidCastException if the handler is given any form other than the
            // add-mapping dialog.
            AddMappingForm mapping = (AddMappingForm)form;
            mapping.cmbFieldName.SelectedItem = "Priority";
            mapping.txtSearchKey.Text = "prio";
            // Setting DialogResult on a modal form closes it with that result, so the new mapping
            // is accepted.
            form.DialogResult = DialogResult.OK;
        }

        private void EditKey(Form form)
        {
            AddMappingForm mapping = (AddMappingForm)form;
            editedField = mapping.cmbFieldName.Text;
            mapping.txtSearchKey.Text = "t";
            // Accepts the edit, so the first mapping's key becomes t.
            form.DialogResult = DialogResult.OK;
        }
    }
}

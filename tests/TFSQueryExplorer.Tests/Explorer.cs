using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TFSQueryExplorer.Tests
{
    /// <summary>
    /// The tool window as the start opens it, on a fresh copy of the shipped server data (or with
    /// no active server) and with the given settings file, or none. What the stand-ins show as
    /// documents is collected in Output.
    /// </summary>
    public class Explorer : IDisposable
    {
        public const string PhoenixUri = "vstfs:///Classification/TeamProject/4b1f0c6e-2d55-4a7c-9a3e-0f1e2d3c4b5a";
        public const string AllWorkItems = "a1d3c3f0-1b2a-4c5d-8e9f-000000000001";
        public const string ActiveBugs = "a1d3c3f0-1b2a-4c5d-8e9f-000000000002";
        public const string MyWorkItems = "a1d3c3f0-1b2a-4c5d-8e9f-000000000003";

        private Form form;
        private QueryExplorer control;
        private string dataFile;
        private StringWriter output = new StringWriter();
        private TextWriter console;
        private Dialogs dialogs;

        static Explorer()
        {
            Environment.SetEnvironmentVariable("TEMP", Path.GetTempPath());
        }

        public Explorer(bool withServer)
            : this(withServer, null)
        {
        }

        public Explorer(bool withServer, string settingsXml)
        {
            dataFile = null;
            if (withServer)
            {
                dataFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server.xml"), dataFile);
            }
            Environment.SetEnvironmentVariable("TFS_SERVER_DATA", dataFile);
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            File.Delete(SettingsFile);
            if (settingsXml != null)
                File.WriteAllText(SettingsFile, settingsXml);
            console = Console.Out;
            Console.SetOut(output);
            dialogs = new Dialogs(DialogResult.Yes);
            form = Start.Program.Open();
            Application.DoEvents();
            control = (QueryExplorer)form.Controls[0];
        }

        public static string SettingsFile
        {
            get { return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TFSQueryExplorer"), "TFSQueryExplorer.xml"); }
        }

        /// <summary>A settings file as the package writes it, with one server's projects and favorites.</summary>
        public static string Settings(string smtpServer, string fromAddress, string projects, string favorites)
        {
            return "<queryExplorerSettings useExistingConnection=\"True\" smtpServer=\"" + smtpServer + "\" fromAddress=\"" + fromAddress + "\" showFavorites=\"True\">" +
                "<htmlReportTableStyle>td {color:teal}</htmlReportTableStyle>" +
                "<quickSearchMappings><quickSearchMapping name=\"System.Title\" key=\"title\"/><quickSearchMapping name=\"System.AssignedTo\" key=\"assigned\"/></quickSearchMappings>" +
                "<searchFields><searchField name=\"System.Title\" /><searchField name=\"System.History\" /></searchFields>" +
                "<resultFields><resultField name=\"System.Id\" /><resultField name=\"System.Title\" /></resultFields>" +
                "<servers><server uri=\"http://tfs.example:8080/\"><projects>" + projects + "</projects><favorites>" + favorites + "</favorites></server></servers>" +
                "</queryExplorerSettings>";
        }

        /// <summary>The Phoenix project's tags in a settings file: "Release" holds Active Bugs and
        /// the sub-tag "Hotfix", which holds My Work Items.</summary>
        public static string PhoenixTags
        {
            get
            {
                return "<project uri=\"" + PhoenixUri + "\"><tags><tag guid=\"t1\" name=\"Release\"><tags>" +
                    "<tag guid=\"t2\" name=\"Hotfix\"><tags /><queries><query guid=\"" + MyWorkItems + "\" /></queries></tag>" +
                    "</tags><queries><query guid=\"" + ActiveBugs + "\" /></queries></tag></tags></project>";
            }
        }

        /// <summary>The settings file as it stands.</summary>
        public static string SettingsText
        {
            get { return File.ReadAllText(SettingsFile); }
        }

        public Form Form
        {
            get { return form; }
        }

        /// <summary>What the stand-ins showed as documents so far.</summary>
        public string Output
        {
            get { return output.ToString(); }
        }

        /// <summary>The texts of the message boxes shown so far; each was answered Yes.</summary>
        public List<string> Messages
        {
            get { return dialogs.Messages; }
        }

        /// <summary>The package's next own dialog goes to this handler.</summary>
        public Dialogs.FormHandler OnDialog
        {
            set { dialogs.Handler = value; }
        }

        public TreeView Tree
        {
            get { return Get<TreeView>("tvQueries"); }
        }

        public ListView Favorites
        {
            get { return Get<ListView>("lvFavorites"); }
        }

        /// <summary>A field of the control, such as a menu item that the designer made.</summary>
        public T Get<T>(string name)
        {
            return (T)typeof(QueryExplorer).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(control);
        }

        /// <summary>Runs one of the control's event handlers, as its control would.</summary>
        public void Raise(string handler, object sender, EventArgs e)
        {
            typeof(QueryExplorer).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { sender, e });
            Application.DoEvents();
        }

        public void Click(string menuItem)
        {
            Get<ToolStripItem>(menuItem).PerformClick();
            Application.DoEvents();
        }

        /// <summary>The node at a path of texts below the server node, such as "Phoenix", "Team Queries".</summary>
        public TreeNode Node(params string[] path)
        {
            TreeNode node = Tree.Nodes[0];
            foreach (string text in path)
            {
                TreeNode child = null;
                foreach (TreeNode candidate in node.Nodes)
                {
                    if (candidate.Text == text)
                        child = candidate;
                }
                Assert.True(child != null, "No node " + text + " under " + node.Text);
                node = child;
            }
            return node;
        }

        public System.Drawing.Point Center(TreeNode node)
        {
            node.EnsureVisible();
            Application.DoEvents();
            return new System.Drawing.Point(node.Bounds.X + node.Bounds.Width / 2, node.Bounds.Y + node.Bounds.Height / 2);
        }

        /// <summary>Selects a node and opens its menu, as a right-click does.</summary>
        public void RightClick(TreeNode node)
        {
            System.Drawing.Point point = Center(node);
            Raise("tvQueries_MouseDown", Tree, new MouseEventArgs(MouseButtons.Right, 1, point.X, point.Y, 0));
        }

        /// <summary>Types a label into the tree's label edit and presses Enter (Mono's label edit box).</summary>
        public void Type(string text)
        {
            BindingFlags field = BindingFlags.Instance | BindingFlags.NonPublic;
            ((TextBox)typeof(TreeView).GetField("edit_text_box", field).GetValue(Tree)).Text = text;
            ((TreeNode)typeof(TreeView).GetField("edit_node", field).GetValue(Tree)).EndEdit(false);
            Application.DoEvents();
        }

        public void Press(Keys key)
        {
            Raise("tvQueries_KeyDown", Tree, new KeyEventArgs(key));
        }

        /// <summary>Drops a query node on another node, as a drag from the tree does.</summary>
        public void Drop(TreeNode query, TreeNode target, string handler, Control onto)
        {
            DataObject data = new DataObject(typeof(StoredQueryTreeNode).FullName, query);
            System.Drawing.Point point = Tree.PointToScreen(Center(target));
            Raise(handler, onto, new DragEventArgs(data, 0, point.X, point.Y, DragDropEffects.Copy, DragDropEffects.None));
        }

        /// <summary>The stored query names in the server's data file.</summary>
        public string StoredQueries
        {
            get
            {
                System.Xml.XmlDocument data = new System.Xml.XmlDocument();
                data.Load(dataFile);
                string names = string.Empty;
                foreach (System.Xml.XmlElement query in data.SelectNodes("//storedQuery"))
                    names += query.GetAttribute("name") + "|";
                return names;
            }
        }

        public void Dispose()
        {
            Console.SetOut(console);
            dialogs.Dispose();
            form.Close();
            form.Dispose();
            Application.DoEvents();
        }
    }

    /// <summary>
    /// Answers the modal dialogs that open while it lives: message boxes get the given answer and
    /// their texts are kept; the package's next own dialog goes to the handler. Dialogs open
    /// before it are left to the one that answers them.
    /// </summary>
    public class Dialogs : IDisposable
    {
        public delegate void FormHandler(Form form);

        private Timer timer = new Timer();
        private DialogResult answer;
        private FormHandler handler;
        private List<string> messages = new List<string>();
        private List<Form> earlier;

        public Dialogs(DialogResult answer)
        {
            this.answer = answer;
            this.earlier = new List<Form>(OpenForms());
            timer.Interval = 50;
            timer.Tick += new EventHandler(Answer);
            timer.Start();
        }

        public List<string> Messages
        {
            get { return messages; }
        }

        public FormHandler Handler
        {
            set { handler = value; }
        }

        private void Answer(object sender, EventArgs e)
        {
            foreach (Form form in new List<Form>(OpenForms()))
            {
                if (!form.Modal || !form.Visible || earlier.Contains(form))
                    continue;
                if (form.GetType().Name == "MessageBoxForm")
                {
                    messages.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form));
                    form.DialogResult = answer;
                }
                else if (handler != null)
                {
                    FormHandler once = handler;
                    handler = null;
                    once(form);
                }
            }
        }

        private static IEnumerable<Form> OpenForms()
        {
            foreach (Form form in Application.OpenForms)
                yield return form;
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }
}

using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TFSQueryExplorer.Tests
{
    /// <summary>
    /// The tool window as the start opens it, on a fresh copy of the shipped server data (or with
    /// no active server) and with no settings file.
    /// </summary>
    public class Explorer : IDisposable
    {
        private Form form;
        private QueryExplorer control;
        private string dataFile;

        public Explorer(bool withServer)
        {
            dataFile = null;
            if (withServer)
            {
                dataFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server.xml"), dataFile);
            }
            Environment.SetEnvironmentVariable("TFS_SERVER_DATA", dataFile);
            if (File.Exists(SettingsFile))
                File.Delete(SettingsFile);
            form = Start.Program.Open();
            Application.DoEvents();
            control = (QueryExplorer)form.Controls[0];
        }

        public static string SettingsFile
        {
            get { return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TFSQueryExplorer"), "TFSQueryExplorer.xml"); }
        }

        public Form Form
        {
            get { return form; }
        }

        public string DataFile
        {
            get { return dataFile; }
        }

        public TreeView Tree
        {
            get { return Get<TreeView>("tvQueries"); }
        }

        /// <summary>A field of the control, such as a menu item that the designer made.</summary>
        public T Get<T>(string name)
        {
            return (T)typeof(QueryExplorer).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(control);
        }

        public void Dispose()
        {
            form.Close();
            form.Dispose();
            Application.DoEvents();
        }
    }
}

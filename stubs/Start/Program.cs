// Stand-in for Visual Studio's start: sites the real TFSQueryExplorer package with the services it
// asks for (so its Initialize runs), runs its command 257 as the View menu would, and runs the tool
// window's message loop until it is closed. Like the .NET Framework, it shows an exception that a
// handler leaves uncaught in a ThreadExceptionDialog, so the window stays open (Abort ends it).
using System;
using System.ComponentModel.Design;
using System.Threading;
using System.Windows.Forms;
using EnvDTE80;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace Start
{
    public static class Program
    {
        /// <summary>Starts the package and shows its tool window; gives the window's form.</summary>
        public static Form Open()
        {
            ServiceContainer services = new ServiceContainer();
            OleMenuCommandService commands = new OleMenuCommandService(services);
            services.AddService(typeof(IMenuCommandService), commands);
            services.AddService(typeof(SDTE), new DTE2());

            TFSQueryExplorer.TFSQueryExplorer package = new TFSQueryExplorer.TFSQueryExplorer();
            package.SetSite(services);
            commands.GlobalInvoke(new CommandID(new Guid("e313617e-898c-4d06-a01d-b94dbc83b3f0"), 257));
            return ((WindowFrame)package.FindToolWindow(typeof(TFSQueryExplorer.QueryExplorerWindow), 0, false).Frame).Form;
        }

        [STAThread]
        public static void Main()
        {
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            Application.Run(Open());
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            if (new ThreadExceptionDialog(e.Exception).ShowDialog() == DialogResult.Abort)
            {
                Application.Exit();
            }
        }
    }
}

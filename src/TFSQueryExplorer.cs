using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using System.Globalization;
using Microsoft.Win32;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using EnvDTE;
using EnvDTE80;

namespace TFSQueryExplorer
{
    /// <summary>
    /// This is the class that implements the package exposed by this assembly.
    /// </summary>
    [PackageRegistration(UseManagedResourcesOnly = true)]
    [ProvideMenuResource(1000, 1)]
    [ProvideToolWindow(typeof(QueryExplorerWindow))]
    [ProvideLoadKey("Standard", "1.0", "TFSQueryExplorer", "extensions@querytools.example", 1)]
    [InstalledProductRegistration(false, "#110", "#112", "1.0", IconResourceID = 400)]
    [DefaultRegistryRoot("Software\\Microsoft\\VisualStudio\\8.0")]
    [Guid(GuidList.guidTFSQueryExplorerPkgString)]
    public sealed class TFSQueryExplorer : Package
    {
        #region Fields (3) 

        private const int bitmapResourceID = 300;
        private DTE2 dte2;
        private QueryExplorerWindow window = null;

        #endregion Fields 

        #region Constructors (1) 

        public TFSQueryExplorer()
        {
            Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "Entering constructor for: {0}", this.ToString()));
        } 

        #endregion Constructors 

        #region Private Methods (1) 

        /// <summary>
        /// Bound to command 257 in Initialize; shows the single tool window, creating it if needed.
        /// </summary>
        private void ShowToolWindow(object sender, EventArgs e)
        {
            // Get the instance number 0 of this tool window. This window is single instance so this instance
            // is actually the only one.
            // The last flag is set to true so that if the tool window does not exists it will be created.
            ToolWindowPane window = this.FindToolWindow(typeof(QueryExplorerWindow), 0, true);

            // A window without a frame cannot be shown, so failure is reported as a COM exception.
            if ((null == window) || (null == window.Frame))
            {
                throw new COMException(Resources.CanNotCreateWindow);
            }

            IVsWindowFrame windowFrame = (IVsWindowFrame)window.Frame;
            // Converts a failing HRESULT from Show into an exception instead of ignoring it.
            Microsoft.VisualStudio.ErrorHandler.ThrowOnFailure(windowFrame.Show());
        }

        #endregion Private Methods 

        #region Protected Methods (2) 

        /// <summary>
        /// Order matters: the command is registered first, then DTE is fetched, then the window is
        /// created so it can receive DTE.
        /// </summary>
        protected override void Initialize()
        {
            Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "Entering Initialize() of: {0}", this.ToString()));
            base.Initialize();

            OleMenuCommandService mcs = GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
            if (null != mcs)
            {
                CommandID toolwndCommandID = new CommandID(GuidList.guidTFSQueryExplorerCmdSet, (int)PkgCmdIDList.cmdidTFSQueryExplorer);
                MenuCommand toolResult = new MenuCommand(new EventHandler(ShowToolWindow), toolwndCommandID);
                mcs.AddCommand(toolResult);
            }

            // Without DTE the window cannot load its contents, so initialization stops here.
            dte2 = GetService(typeof(SDTE)) as DTE2;
            if (dte2 == null)
                throw new NullReferenceException("DTE is null");
            // Passing true creates the window now, so window is set before InitializeToolWindow
            // uses it.
            window = (QueryExplorerWindow)this.FindToolWindow(typeof(QueryExplorerWindow), 0, true); // Need to call FindToolWindow to retrieve actual window
            InitializeToolWindow();
        }

        private void InitializeToolWindow()
        {
            window.InitializeDTE(dte2);
        }

        #endregion Protected Methods 
    }
}

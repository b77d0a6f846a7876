using System;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using System.Windows.Forms;
using EnvDTE;
using EnvDTE80;
using Microsoft.Win32;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace TFSQueryExplorer
{
    /// <summary>
    /// Must match guidToolWindowPersistanceString in GuidList, which names the same window.
    /// </summary>
    [Guid("7ffb992c-4cd0-4840-90df-00bfa813d445")]
    public class QueryExplorerWindow : ToolWindowPane
    {
        private QueryExplorer control;
        private DTE2 dte2;
        private Events events;
        private WindowEvents windowEvents;

        /// <summary>
        /// The control is built here so Window can return it as soon as the shell asks.
        /// </summary>
        public QueryExplorerWindow() : base(null)
        {
            this.Caption = Resources.ToolWindowTitle;
            this.BitmapResourceID = 301;
            this.BitmapIndex = 1;
            this.control = new QueryExplorer();
        }

        public override IWin32Window Window
        {
            get
            {
                return (IWin32Window)this.control;
            }
        }

        /// <summary>
        /// Matching is by literal caption, so it must equal the window's title text or no load
        /// happens.
        /// </summary>
        private void windowEvents_WindowCreated(Window Window)
        {
            if (Window.Caption == "Query Explorer")
                this.control.LoadUI(this.dte2, false);
        }

        /// <summary>
        /// Reloads on every activation of this window, so contents refresh each time it gains
        /// focus.
        /// </summary>
        private void windowEvents_WindowActivated(Window GotFocus, Window LostFocus)
        {
            if (GotFocus.Caption == "Query Explorer")
                this.control.LoadUI(this.dte2, false);
        }
    }
}

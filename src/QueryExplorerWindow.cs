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
    /// Takes its persistence guid from GuidList.
    /// </summary>
    [Guid(GuidList.guidToolWindowPersistanceString)]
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
                return this.control;
            }
        }

        /// <summary>
        /// Keeps DTE and listens to its window events, so the control loads when this window is
        /// created or activated.
        /// </summary>
        public void InitializeDTE(DTE2 dte2)
        {
            this.dte2 = dte2;
            this.events = dte2.Events;
            this.windowEvents = this.events.get_WindowEvents(null);
            this.windowEvents.WindowCreated += new _dispWindowEvents_WindowCreatedEventHandler(windowEvents_WindowCreated);
            this.windowEvents.WindowActivated += new _dispWindowEvents_WindowActivatedEventHandler(windowEvents_WindowActivated);
        }

        /// <summary>
        /// Matching is by caption, which is the window's title text.
        /// </summary>
        private void windowEvents_WindowCreated(Window Window)
        {
            if (Window.Caption == Resources.ToolWindowTitle)
                this.control.LoadUI(this.dte2, false);
        }

        /// <summary>
        /// Reloads on every activation of this window, so contents refresh each time it gains
        /// focus.
        /// </summary>
        private void windowEvents_WindowActivated(Window GotFocus, Window LostFocus)
        {
            if (GotFocus.Caption == Resources.ToolWindowTitle)
                this.control.LoadUI(this.dte2, false);
        }
    }
}

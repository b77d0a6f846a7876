// Stand-in for Visual Studio (Microsoft.VisualStudio.Shell, .Shell.Interop, Microsoft.VisualStudio,
// EnvDTE, EnvDTE80): only the members that the package calls. A tool window's frame shows the pane's
// control in a top-level form and raises the DTE's window events; DTE serves the Team Explorer
// stand-ins by name and shows opened documents as plain text on standard output.
using System;
using System.ComponentModel.Design;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.VisualStudio.Shell
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PackageRegistrationAttribute : Attribute
    {
        private bool useManagedResourcesOnly;

        public bool UseManagedResourcesOnly
        {
            get { return useManagedResourcesOnly; }
            set { useManagedResourcesOnly = value; }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ProvideMenuResourceAttribute : Attribute
    {
        public ProvideMenuResourceAttribute(int resourceID, int version)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ProvideToolWindowAttribute : Attribute
    {
        public ProvideToolWindowAttribute(Type toolType)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ProvideLoadKeyAttribute : Attribute
    {
        public ProvideLoadKeyAttribute(string minimumEdition, string productVersion, string productName, string companyName, int resourceId)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class InstalledProductRegistrationAttribute : Attribute
    {
        private int iconResourceID;

        public InstalledProductRegistrationAttribute(bool useInterface, string productName, string productDetails, string productId)
        {
        }

        public int IconResourceID
        {
            get { return iconResourceID; }
            set { iconResourceID = value; }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultRegistryRootAttribute : Attribute
    {
        public DefaultRegistryRootAttribute(string root)
        {
        }
    }

    public class OleMenuCommandService : MenuCommandService
    {
        public OleMenuCommandService(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }
    }

    /// <summary>
    /// Sited by the shell with its services; SetSite runs Initialize.
    /// </summary>
    public abstract class Package
    {
        private IServiceProvider site;
        private System.Collections.Generic.Dictionary<Type, ToolWindowPane> toolWindows = new System.Collections.Generic.Dictionary<Type, ToolWindowPane>();

        public void SetSite(IServiceProvider site)
        {
            this.site = site;
            Initialize();
        }

        protected virtual void Initialize()
        {
        }

        protected object GetService(Type serviceType)
        {
            return site.GetService(serviceType);
        }

        /// <summary>
        /// Tool windows are single instance here: the pane is made once, with its frame.
        /// </summary>
        public ToolWindowPane FindToolWindow(Type toolWindowType, int id, bool create)
        {
            ToolWindowPane pane;
            if (!toolWindows.TryGetValue(toolWindowType, out pane) && create)
            {
                pane = (ToolWindowPane)Activator.CreateInstance(toolWindowType);
                pane.Frame = new WindowFrame(pane, (EnvDTE80.DTE2)GetService(typeof(Interop.SDTE)));
                toolWindows.Add(toolWindowType, pane);
            }
            return pane;
        }
    }

    public class ToolWindowPane
    {
        private string caption;
        private int bitmapResourceID;
        private int bitmapIndex;
        private object frame;

        public ToolWindowPane(IServiceProvider provider)
        {
        }

        public string Caption
        {
            get { return caption; }
            set { caption = value; }
        }

        public int BitmapResourceID
        {
            get { return bitmapResourceID; }
            set { bitmapResourceID = value; }
        }

        public int BitmapIndex
        {
            get { return bitmapIndex; }
            set { bitmapIndex = value; }
        }

        public virtual IWin32Window Window
        {
            get { return null; }
        }

        public object Frame
        {
            get { return frame; }
            set { frame = value; }
        }
    }

    /// <summary>
    /// Shows the pane's control in a form titled with its caption; raises WindowCreated on the
    /// first Show and WindowActivated whenever the form is activated.
    /// </summary>
    public class WindowFrame : Interop.IVsWindowFrame
    {
        private ToolWindowPane pane;
        private EnvDTE80.DTE2 dte;
        private Form form;

        public WindowFrame(ToolWindowPane pane, EnvDTE80.DTE2 dte)
        {
            this.pane = pane;
            this.dte = dte;
        }

        public Form Form
        {
            get { return form; }
        }

        public int Show()
        {
            if (form == null)
            {
                form = new Form();
                form.Text = pane.Caption;
                form.Size = new System.Drawing.Size(420, 560);
                Control control = (Control)pane.Window;
                control.Dock = DockStyle.Fill;
                form.Controls.Add(control);
                EnvDTE.Window window = new EnvDTE.Window(pane.Caption);
                // LostFocus is always null in this stub, whereas Visual Studio passes the window
                // that had the focus before.
                form.Activated += delegate { dte.Events.WindowEvents.OnWindowActivated(window, null); };
                form.Show();
                dte.Events.WindowEvents.OnWindowCreated(window);
            }
            form.Activate();
            return 0;
        }
    }
}

namespace Microsoft.VisualStudio.Shell.Interop
{
    public interface IVsWindowFrame
    {
        int Show();
    }

    /// <summary>The service type under which the shell serves its DTE.</summary>
    public interface SDTE
    {
    }
}

namespace Microsoft.VisualStudio
{
    public static class ErrorHandler
    {
        public static int ThrowOnFailure(int hr)
        {
            if (hr < 0)
                System.Runtime.InteropServices.Marshal.ThrowExceptionForHR(hr);
            return hr;
        }
    }
}

namespace EnvDTE
{
    public delegate void _dispWindowEvents_WindowCreatedEventHandler(Window Window);
    public delegate void _dispWindowEvents_WindowActivatedEventHandler(Window GotFocus, Window LostFocus);

    public class Window
    {
        private string caption;

        public Window(string caption)
        {
            this.caption = caption;
        }

        public string Caption
        {
            get { return caption; }
        }
    }

    public class WindowEvents
    {
        public event _dispWindowEvents_WindowCreatedEventHandler WindowCreated;
        public event _dispWindowEvents_WindowActivatedEventHandler WindowActivated;

        internal void OnWindowCreated(Window window)
        {
            if (WindowCreated != null)
                WindowCreated(window);
        }

        internal void OnWindowActivated(Window gotFocus, Window lostFocus)
        {
            if (WindowActivated != null)
                WindowActivated(gotFocus, lostFocus);
        }
    }

    public class Events
    {
        private WindowEvents windowEvents = new WindowEvents();

        internal WindowEvents WindowEvents
        {
            get { return windowEvents; }
        }

        /// <summary>
        /// The filter is ignored, so handlers get events for every frame; in Visual Studio, a
        /// WindowEvents object obtained with a filter raises events only for that window.
        /// </summary>
        public WindowEvents get_WindowEvents(Window WindowFilter)
        {
            return windowEvents;
        }
    }

    public class Documents
    {
        /// <summary>
        /// Reads the file at once, as its caller deletes it next, and shows its text.
        /// </summary>
        public object Open(string PathName, string Kind, bool ReadOnly)
        {
            // No editor is opened and null is returned, whereas Visual Studio opens the file in a
            // document window and returns its Document object.
            Console.WriteLine(Path.GetFileName(PathName));
            Console.WriteLine(File.ReadAllText(PathName));
            return null;
        }
    }

    public class DTE
    {
        private Events events = new Events();
        private Documents documents = new Documents();

        public Events Events
        {
            get { return events; }
        }

        public Documents Documents
        {
            get { return documents; }
        }
    }
}

namespace EnvDTE80
{
    public class DTE2 : EnvDTE.DTE, Microsoft.VisualStudio.Shell.Interop.SDTE
    {
        private Microsoft.VisualStudio.TeamFoundation.TeamFoundationServerExt serverExt = new Microsoft.VisualStudio.TeamFoundation.TeamFoundationServerExt();
        private Microsoft.VisualStudio.TeamFoundation.WorkItemTracking.DocumentService documentService = new Microsoft.VisualStudio.TeamFoundation.WorkItemTracking.DocumentService();

        public EnvDTE.DTE DTE
        {
            get { return this; }
        }

        public object GetObject(string Name)
        {
            if (Name == "Microsoft.VisualStudio.TeamFoundation.TeamFoundationServerExt")
                return serverExt;
            if (Name == "Microsoft.VisualStudio.TeamFoundation.WorkItemTracking.DocumentService")
                return documentService;
            throw new ArgumentException("No object named " + Name);
        }
    }
}

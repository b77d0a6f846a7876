using System;

namespace TFSQueryExplorer
{
    /// <summary>
    /// Helper class that exposes all GUIDs used across VS Package.
    /// </summary>
    internal static class GuidList
    {
        #region Fields (6) 

        /// <summary>
        /// Parsed once from the string constants below, which attributes need because they accept
        /// only constants.
        /// </summary>
        public static readonly Guid guidTFSQueryExplorerPkg = new Guid(guidTFSQueryExplorerPkgString);
        public static readonly Guid guidTFSQueryExplorerCmdSet = new Guid(guidTFSQueryExplorerCmdSetString);
        public static readonly Guid guidToolWindowPersistance = new Guid(guidToolWindowPersistanceString);

        public const string guidTFSQueryExplorerPkgString = "2a32c0da-7014-4fdb-b28d-9eed05023b40";
        public const string guidTFSQueryExplorerCmdSetString = "e313617e-898c-4d06-a01d-b94dbc83b3f0";
        /// <summary>
        /// The Guid attribute on QueryExplorerWindow names this constant.
        /// </summary>
        public const string guidToolWindowPersistanceString = "7ffb992c-4cd0-4840-90df-00bfa813d445";

        #endregion Fields 
    };
}

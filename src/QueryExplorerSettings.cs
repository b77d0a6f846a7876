/*
 * Holds the user's explorer settings in memory and persists them as XML under the local
 * application data folder. The constructor creates empty lists, then LoadXml writes a default file
 * if needed and parses it into xmlDocument. LoadSettings then copies that document into the
 * fields, so this order is required. After loading, the document is not consulted again: callers
 * change the properties and lists, and Save builds a fresh file from them as text. Each server's
 * projects carry QueryTag trees, which GetTag reads and WriteTagTags writes, both recursively.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;

namespace TFSQueryExplorer
{
    public class QueryExplorerSettings
    {
        /// <summary>
        /// Parsed file contents as of construction; Save writes the file directly and never updates
        /// this document.
        /// </summary>
        XmlDocument xmlDocument;

        string userSettingsFile;
        private bool useExistingConnection;
        private string smtpServer;
        private string fromAddress;
        private bool showFavorites;
        private string htmlReportTableStyle;
        private List<QuickSearchMapping> quickSearchMappings;
        private List<string> searchFields;
        private List<string> resultFields;

        /// <summary>
        /// Server entries with their tagged projects and favorites; Functions.GetServer and
        /// Functions.GetProject append to this list.
        /// </summary>
        private List<Server> servers;

        public QueryExplorerSettings()
        {
            // LocalApplicationData is per-user and non-roaming, unlike the ApplicationData folder
            // that Functions.GetActiveServerProjects reads.
            userSettingsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"TFSQueryExplorer\TFSQueryExplorer.xml");
            quickSearchMappings = new List<QuickSearchMapping>();
            servers = new List<Server>();
            searchFields = new List<string>();
            resultFields = new List<string>();

            xmlDocument = new XmlDocument();

            // LoadSettings reads only from xmlDocument and appends to the lists created above, so
            // it must follow LoadXml.
            LoadXml();
            LoadSettings();

        }
        public string UserSettingsFile
        {
            get { return userSettingsFile; }
        }

        public bool UseExistingConnection
        {
            get { return useExistingConnection; }
            set { useExistingConnection = value; }
        }

        public string SmtpServer
        {
            get { return smtpServer; }
            set { smtpServer = value; }
        }

        public string FromAddress
        {
            get { return fromAddress; }
            set { fromAddress = value; }
        }

        public bool ShowFavorites
        {
            get { return showFavorites; }
            set { showFavorites = value; }
        }

        public string HtmlReportTableStyle
        {
            get { return htmlReportTableStyle; }
            set { htmlReportTableStyle = value; }
        }

        public List<QuickSearchMapping> QuickSearchMappings
        {
            get { return quickSearchMappings; }
            set { quickSearchMappings = value; }
        }

        public List<string> SearchFields
        {
            get { return searchFields; }
            set { searchFields = value; }
        }

        public List<string> ResultFields
        {
            get { return resultFields; }
            set { resultFields = value; }
        }

        public List<Server> Servers
        {
            get { return servers; }
            set { servers = value; }
        }

        /// <summary>
        /// Writes a default file when none exists, then loads it. Any failure is shown in a message
        /// box and thrown on, so no settings are built from an empty document.
        /// </summary>
        private void LoadXml()
        {

            try
            {
                // The directory is created first because StreamWriter cannot open a file in a
                // missing folder. The default lists five quick-search mappings, two search fields,
                // six result fields and no servers.
                if (!File.Exists(userSettingsFile))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(userSettingsFile));
                    StreamWriter xmlfile = new StreamWriter(userSettingsFile);

                    try
                    {
                        xmlfile.WriteLine("<queryExplorerSettings useExistingConnection=\"True\" smtpServer=\"\" fromAddress=\"\" showFavorites=\"True\">");
                        xmlfile.WriteLine("<htmlReportTableStyle>{0}</htmlReportTableStyle>", Resources.CssStyle);
                        xmlfile.WriteLine("<quickSearchMappings>");
                        xmlfile.WriteLine("<quickSearchMapping name=\"System.Title\" key=\"title\"/>");
                        xmlfile.WriteLine("<quickSearchMapping name=\"System.History\" key=\"history\"/>");
                        xmlfile.WriteLine("<quickSearchMapping name=\"System.AssignedTo\" key=\"assigned\"/>");
                        xmlfile.WriteLine("<quickSearchMapping name=\"System.State\" key=\"state\"/>");
                        xmlfile.WriteLine("<quickSearchMapping name=\"System.Description\" key=\"description\"/>");
                        xmlfile.WriteLine("</quickSearchMappings>");
                        xmlfile.WriteLine("<searchFields>");
                        xmlfile.WriteLine("<searchField name=\"System.Title\" />");
                        xmlfile.WriteLine("<searchField name=\"System.History\" />");
                        xmlfile.WriteLine("</searchFields>");
                        xmlfile.WriteLine("<resultFields>");
                        xmlfile.WriteLine("<resultField name=\"System.Id\" />");
                        xmlfile.WriteLine("<resultField name=\"System.Title\" />");
                        xmlfile.WriteLine("<resultField name=\"System.TeamProject\" />");
                        xmlfile.WriteLine("<resultField name=\"System.WorkItemType\" />");
                        xmlfile.WriteLine("<resultField name=\"System.AssignedTo\" />");
                        xmlfile.WriteLine("<resultField name=\"System.State\" />");
                        xmlfile.WriteLine("</resultFields>");
                        xmlfile.WriteLine("<servers>");
                        xmlfile.WriteLine("</servers>");
                        xmlfile.WriteLine("</queryExplorerSettings>");
                    }
                    finally
                    {
                        // Closing in finally flushes and releases the new file before
                        // xmlDocument.Load reads it back.
                        xmlfile.Close();
                    }
                }
                xmlDocument.Load(userSettingsFile);
            }
            catch (Exception e)
            {
                // Shows the error and then rethrows it, so the constructor fails instead of
                // returning a half-filled object.
                MessageBox.Show(e.Message, "Query Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);                
                throw;
            }
        }

        /// <summary>
        /// Exact, case-sensitive string match. Returns the first server with this Uri, or null,
        /// which Functions.GetServer uses to decide whether to add one.
        /// </summary>
        public Server GetServer(string uri)
        {
            foreach (Server server in servers)
            {
                if (server.Uri == uri)
                {                   
                    return server;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a QueryTag from a tag element and recurses into its nested tags, passing the new
        /// tag as the parent of each child. Every tag copies its ProjectUri from its parent. Each
        /// tag element needs guid and name attributes and both tags and queries child elements,
        /// even when they are empty, which is the shape WriteTagTags writes.
        /// </summary>
        private QueryTag GetTag(XmlNode tagXmlNode, TagParent parent)
        {
            QueryTag tag = new QueryTag(tagXmlNode.Attributes["guid"].Value, tagXmlNode.Attributes["name"].Value, parent, parent.ProjectUri);

            XmlNodeList tagTagNodes = tagXmlNode.SelectSingleNode("tags").SelectNodes("tag");

            foreach (XmlNode tagTagNode in tagTagNodes)
            {
                tag.Tags.Add(GetTag(tagTagNode, tag));
            }

            XmlNodeList tagQueryNodes = tagXmlNode.SelectSingleNode("queries").SelectNodes("query");

            foreach (XmlNode tagQueryNode in tagQueryNodes)
            {
                tag.QueryGuids.Add(tagQueryNode.Attributes["guid"].Value);
            }
            return tag;
        }
        /// <summary>
        /// Every root attribute and the htmlReportTableStyle element must be present; a missing one
        /// throws here.
        /// </summary>
        private void LoadSettings()
        {
            // Boolean.Parse accepts True or False in any letter case, matching the bool.ToString
            // text Save writes. Any other value throws FormatException.
            useExistingConnection = Boolean.Parse(xmlDocument.DocumentElement.Attributes["useExistingConnection"].Value);
            smtpServer = xmlDocument.DocumentElement.Attributes["smtpServer"].Value;
            fromAddress = xmlDocument.DocumentElement.Attributes["fromAddress"].Value;
            showFavorites = Boolean.Parse(xmlDocument.DocumentElement.Attributes["showFavorites"].Value);

            // InnerText decodes entities, undoing the escaping Save applies to the style.
            htmlReportTableStyle = xmlDocument.DocumentElement.SelectSingleNode("htmlReportTableStyle").InnerText;

            // These absolute paths tolerate a missing list element: with no match, SelectNodes
            // gives an empty list and the field stays empty.
            XmlNodeList quickSearchMappingsXml = xmlDocument.SelectNodes("//queryExplorerSettings/quickSearchMappings/quickSearchMapping");

            foreach (XmlNode quickSearchMappingXml in quickSearchMappingsXml)
            {
                quickSearchMappings.Add(new QuickSearchMapping(
                    quickSearchMappingXml.Attributes["name"].Value, quickSearchMappingXml.Attributes["key"].Value));
            }

            XmlNodeList searchFieldsXml = xmlDocument.SelectNodes("//queryExplorerSettings/searchFields/searchField");

            foreach (XmlNode searchFieldXml in searchFieldsXml)
            {
                searchFields.Add(searchFieldXml.Attributes["name"].Value);
            }

            XmlNodeList resultFieldsXml = xmlDocument.SelectNodes("//queryExplorerSettings/resultFields/resultField");

            foreach (XmlNode resultFieldXml in resultFieldsXml)
            {
                resultFields.Add(resultFieldXml.Attributes["name"].Value);
            }

            // Inside each server, the projects and favorites elements are required, as is every
            // project's tags element. SelectSingleNode returns null for a missing element, and the
            // SelectNodes call on it then throws.
            XmlNodeList serversXml = xmlDocument.SelectNodes("//queryExplorerSettings/servers/server");
            foreach (XmlNode serverXml in serversXml)
            {
                Server server = new Server(serverXml.Attributes["uri"].Value);

                XmlNodeList projectsXml = serverXml.SelectSingleNode("projects").SelectNodes("project");

                foreach(XmlNode projectXml in projectsXml)
                {
                    Project project = new Project(projectXml.Attributes["uri"].Value);

                    XmlNodeList tags = projectXml.SelectSingleNode("tags").SelectNodes("tag");

                    foreach (XmlNode tag in tags)
                    {
                        // The Project is passed as the TagParent of its top-level tags, so those
                        // tags take their ProjectUri from it.
                        project.Tags.Add(GetTag(tag,project));
                    }
                    server.Projects.Add(project);
                }

                XmlNodeList favoritesXml = serverXml.SelectSingleNode("favorites").SelectNodes("favorite");
                foreach (XmlNode favoriteXml in favoritesXml)
                {
                    server.Favorites.Add(favoriteXml.Attributes["guid"].Value);
                }
                servers.Add(server);
            }
                    
        }

        /// <summary>
        /// Writes one tag and its subtree in the shape GetTag reads: child tags inside tags, then
        /// query GUIDs inside queries, with both wrappers written even when empty. Only the name is
        /// escaped. The format string takes the guid as argument 1 and the name as argument 0.
        /// </summary>
        private void WriteTagTags(StreamWriter streamWriter, QueryTag tag)
        {
            streamWriter.WriteLine("<tag guid=\"{1}\" name=\"{0}\">", System.Security.SecurityElement.Escape(tag.Name), tag.Guid);
            streamWriter.WriteLine("<tags>");
            foreach (QueryTag subTag in tag.Tags)
            {
                WriteTagTags(streamWriter,subTag);
            }
            streamWriter.WriteLine("</tags>");
            streamWriter.WriteLine("<queries>");
            foreach (string tagquery in tag.QueryGuids)
            {
                streamWriter.WriteLine("<query guid=\"{0}\" />", tagquery);
            }
            streamWriter.WriteLine("</queries>");
            streamWriter.WriteLine("</tag>");
        }

        /// <summary>
        /// Rewrites the whole file from memory, so anything not held in these fields is lost. SMTP
        /// server, sender, table style and mapping values are escaped; field names are written as
        /// stored.
        /// </summary>
        public void Save()
        {
            // This StreamWriter constructor overwrites an existing file, so the previous contents
            // are discarded once it opens.
            StreamWriter streamWriter = new StreamWriter(userSettingsFile);

            try
            {

                // bool.ToString writes True or False, which Boolean.Parse in LoadSettings reads
                // back.
                streamWriter.WriteLine("<queryExplorerSettings useExistingConnection=\"{0}\" smtpServer=\"{1}\" fromAddress=\"{2}\" showFavorites=\"{3}\">", useExistingConnection.ToString(), System.Security.SecurityElement.Escape(smtpServer), System.Security.SecurityElement.Escape(fromAddress), showFavorites.ToString());
                streamWriter.WriteLine("<htmlReportTableStyle>{0}</htmlReportTableStyle>", System.Security.SecurityElement.Escape(htmlReportTableStyle));
                streamWriter.WriteLine("<quickSearchMappings>");
                foreach (QuickSearchMapping map in quickSearchMappings)
                {
                    streamWriter.WriteLine("<quickSearchMapping name=\"{0}\" key=\"{1}\"/>", System.Security.SecurityElement.Escape(map.Name), System.Security.SecurityElement.Escape(map.Key));
                }   
                streamWriter.WriteLine("</quickSearchMappings>");

                streamWriter.WriteLine("<searchFields>");
                foreach (string search in searchFields)
                {
                    streamWriter.WriteLine("<searchField name=\"{0}\" />", search);
                }
                streamWriter.WriteLine("</searchFields>");

                streamWriter.WriteLine("<resultFields>");
                foreach (string result in resultFields)
                {
                    streamWriter.WriteLine("<resultField name=\"{0}\" />", result);
                }
                streamWriter.WriteLine("</resultFields>");

                // Each server is wrapped in its own servers element. LoadSettings' path
                // //queryExplorerSettings/servers/server matches server elements under every such
                // wrapper, so all of them load back. With no servers, no servers element is
                // written at all.
                foreach (Server server in servers)
                {
                    streamWriter.WriteLine("<servers>");
                    streamWriter.WriteLine("<server uri=\"{0}\">", server.Uri);
                    streamWriter.WriteLine("<projects>");
                    foreach (Project project in server.Projects)
                    {
                        // Projects without tags are skipped, so after a reload they are absent
                        // until Functions.GetProject recreates them.
                        if (project.Tags.Count > 0)
                        {
                            streamWriter.WriteLine("<project uri=\"{0}\">", project.ProjectUri);
                            streamWriter.WriteLine("<tags>");
                            foreach (QueryTag tag in project.Tags)
                            {
                                WriteTagTags(streamWriter, tag);
                            }
                            streamWriter.WriteLine("</tags>");
                            streamWriter.WriteLine("</project>");
                        }
                    }
                    
                    streamWriter.WriteLine("</projects>");
                    streamWriter.WriteLine("<favorites>");
                    foreach (string favorite in server.Favorites)
                    {
                        streamWriter.WriteLine("<favorite guid=\"{0}\"/>", favorite);
                    }
                    streamWriter.WriteLine("</favorites>");
                    streamWriter.WriteLine("</server>");
                    streamWriter.WriteLine("</servers>");
                }
             
                streamWriter.WriteLine("</queryExplorerSettings>");
            }
            finally
            {
                // Closing flushes the buffered text to disk and releases the file, even when a
                // write above throws.
                streamWriter.Close();
            }           
        }
    }
}

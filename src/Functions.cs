/*
 * Static helpers used across the explorer. They read a server's project URIs from the Team
 * Explorer config file, build Windows Forms tree nodes, and turn a QueryTag hierarchy into nested
 * nodes. They also find or add Server and Project entries in a QueryExplorerSettings instance and
 * render query results as HTML. GetProject goes through GetServer, so a project under an unknown
 * server adds both entries to the in-memory settings lists. Those entries reach disk only when
 * QueryExplorerSettings.Save runs.
 */
using EnvDTE80;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace TFSQueryExplorer
{
    public static class Functions
    {
        /// <summary>
        /// Loads the per-user Team Explorer config file under the roaming application data folder.
        /// It returns the uri attribute of each project child of the server element whose url
        /// equals serverUri, in document order. The file and a matching server element must exist,
        /// since SelectSingleNode returns null when none matches. An empty array means the server
        /// was found but has no project children.
        /// </summary>
        public static string[] GetActiveServerProjects(string serverUri)
        {
            string userSettings = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Microsoft\VisualStudio\8.0\Team Explorer\TeamExplorer.Config");

            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(userSettings);

            XmlNode serverXmlNode = xmlDocument.SelectSingleNode(string.Format("//server_list/server[@url='{0}']", serverUri));
            
            XmlNodeList projectsXml = serverXmlNode.SelectNodes("project");

            List<string> projectUris = new List<string>();

            foreach (XmlNode projectXml in projectsXml)
            {
                projectUris.Add(projectXml.Attributes["uri"].Value);
            }

            return projectUris.ToArray();
        }

        /// <summary>
        /// ImageIndex and SelectedImageIndex get the same value, so the icon stays the same when
        /// the node is selected. Name is the key that TreeNodeCollection key lookups use.
        /// </summary>
        public static TreeNode CreateTreeNode(string key, string text, int imageIndex, object tag)
        {
            TreeNode node = new TreeNode();
            node.Name = key;
            node.ImageIndex = imageIndex;
            node.SelectedImageIndex = imageIndex;
            node.Text = text;
            node.Tag = tag;
            
            return node;
        }

        /// <summary>
        /// Builds the subtree depth-first. Child tags become child nodes first, followed by one
        /// TaggedQuery node for each query GUID. Each GUID is resolved through the named project's
        /// StoredQueries, so every string must parse as a Guid.
        /// </summary>
        public static QueryTagTreeNode GetTagNode(string projectName, QueryTag tag, WorkItemStore wis) 
        {
            QueryTagTreeNode tagNode = new QueryTagTreeNode(tag);
                    
                    
            foreach (QueryTag subTag in tag.Tags)
            {
                tagNode.Nodes.Add(GetTagNode(projectName, subTag, wis));
            }

            foreach (string queryGuid in tag.QueryGuids)
            {
                StoredQuery storedQuery = wis.Projects[projectName].StoredQueries[new Guid(queryGuid)];
                tagNode.Nodes.Add(new StoredQueryTreeNode(storedQuery,QueryNodeType.TaggedQuery));
            }

            return tagNode;
        
        }

        /// <summary>
        /// Find-or-add: returns the settings entry for uri, or creates and registers an empty
        /// Server. Repeated calls with the same uri therefore return the same object.
        /// </summary>
        public static Server GetServer(string uri, QueryExplorerSettings settings)
        {
            Server server = settings.GetServer(uri);
                        
            if (server == null)
            {
                server = new Server(uri);
                settings.Servers.Add(server);
            }

            return server;        
        }

        public static Project GetProject(string serverUri, string projectUri, QueryExplorerSettings settings)
        {           
            Server server = GetServer(serverUri,settings);
            Project project = server.GetProject(projectUri);

            if (project == null)
            {
                project = new Project(projectUri);
                server.Projects.Add(project);            
            }
            return project;
        }

        /// <summary>
        /// Builds a standalone HTML page, styled with the given style sheet, with one column per
        /// display field. A field a work item lacks gives an empty red cell instead of aborting the
        /// report.
        /// </summary>
        public static string GetQueryHtmlReport(WorkItemCollection result, StoredQuery storedQuery, string style)
        {          
            StringBuilder html = new StringBuilder();
                        
            html.AppendLine(string.Format("<html><head><style type=\"text/css\">{0}</style><title>Query {1} Results</title></head><body>", style, HtmlEncode(storedQuery.Name)));
            html.AppendLine(string.Format("<div class=\"reportTitle\">Query {0} Results ({1})</div><br>", HtmlEncode(storedQuery.Name), HtmlEncode(storedQuery.Project.Name)));

            html.AppendLine("<table>");
            html.AppendLine("<tr>");

            foreach (FieldDefinition field in result.DisplayFields)
            {
                html.AppendLine(string.Format("<th>{0}</th>", HtmlEncode(field.Name)));
            }
            html.AppendLine("</tr>");

            foreach (WorkItem row in result)
            {
                html.AppendLine("<tr>");
                foreach (FieldDefinition field in result.DisplayFields)
                {
                    try
                    {
                        // A display field missing on this work item throws
                        // FieldDefinitionNotExistException. Catching it per cell keeps every row's
                        // cell count equal to the header count.
                        html.AppendLine(string.Format("<td>{0}</td>", HtmlEncode(row[field.ReferenceName])));
                    }
                    catch (FieldDefinitionNotExistException)
                    {
                        html.AppendLine("<td><font color=\"red\">&nbsp;</font></td>");
                    }
                }
                html.AppendLine("</tr>");
            }
            html.AppendLine("</table></body></html>");
            return html.ToString();

        }//end GetQueryHtmlReport()

        /// <summary>
        /// Null or empty values give an empty string; anything else is converted and its five
        /// HTML-special characters are replaced. The ampersand goes first so later replacements are
        /// not escaped again: "&lt;" becomes "&amp;lt;", not "&amp;amp;lt;".
        /// </summary>
        private static string HtmlEncode(object value)
        {
            string text = Convert.ToString(value);
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&#39;");
        }
    }
}

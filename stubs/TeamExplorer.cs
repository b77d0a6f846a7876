// Stand-in for Team Explorer (Microsoft.VisualStudio.TeamFoundation and .WorkItemTracking): only the
// members that the package calls. The active server is the data file that the setting
// TFS_SERVER_DATA names (none when unset); connecting to it writes TeamExplorer.Config as Team
// Explorer does. Documents are shown as plain text on standard output.
using System;
using System.IO;
using System.Xml;
using Microsoft.TeamFoundation.Client;
using Microsoft.TeamFoundation.WorkItemTracking.Client;

namespace Microsoft.VisualStudio.TeamFoundation
{
    public class ProjectContextExt
    {
        private string domainUri;

        internal ProjectContextExt(string domainUri)
        {
            this.domainUri = domainUri;
        }

        /// <summary>The active server's URI; null when Team Explorer is not connected.</summary>
        public string DomainUri
        {
            get { return domainUri; }
        }
    }

    public class TeamFoundationServerExt
    {
        private ProjectContextExt activeProjectContext;

        /// <summary>
        /// The library's instance follows the connection made in the IDE. This stub reads
        /// TFS_SERVER_DATA once, here, so a later change of the setting is not seen.
        /// </summary>
        public TeamFoundationServerExt()
        {
            string dataFile = Environment.GetEnvironmentVariable("TFS_SERVER_DATA");
            string domainUri = null;
            if (!string.IsNullOrEmpty(dataFile))
            {
                TeamFoundationServer server = TeamFoundationServerFactory.Connect(dataFile);
                domainUri = server.Uri.AbsoluteUri;
                WriteConfig(server);
            }
            activeProjectContext = new ProjectContextExt(domainUri);
        }

        public ProjectContextExt ActiveProjectContext
        {
            get { return activeProjectContext; }
        }

        /// <summary>Lists the server's projects in TeamExplorer.Config under the user's application data.</summary>
        private static void WriteConfig(TeamFoundationServer server)
        {
            string folder = Path.Combine(Path.Combine(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft"), "VisualStudio"), "8.0"), "Team Explorer");
            Directory.CreateDirectory(folder);
            XmlDocument config = new XmlDocument();
            XmlElement serverElement = (XmlElement)config.AppendChild(config.CreateElement("server_list")).AppendChild(config.CreateElement("server"));
            serverElement.SetAttribute("url", server.Uri.AbsoluteUri);
            foreach (Project project in ((WorkItemStore)server.GetService(typeof(WorkItemStore))).Projects)
            {
                ((XmlElement)serverElement.AppendChild(config.CreateElement("project"))).SetAttribute("uri", project.Uri.AbsoluteUri);
            }
            config.Save(Path.Combine(folder, "TeamExplorer.Config"));
        }
    }
}

namespace Microsoft.VisualStudio.TeamFoundation.WorkItemTracking
{
    public interface IQueryDocument
    {
        string Name { get; set; }
    }

    public interface IResultsDocument
    {
    }

    public interface IWorkItemDocument
    {
    }

    internal class QueryDocument : IQueryDocument
    {
        public string Name;
        public string ProjectName;
        public string QueryText;
        public WorkItemStore Store;

        string IQueryDocument.Name
        {
            get { return Name; }
            set { Name = value; }
        }
    }

    internal class ResultsDocument : IResultsDocument
    {
        public string Name;
        public WorkItemCollection WorkItems;
    }

    internal class WorkItemDocument : IWorkItemDocument
    {
        public string Name;
        public WorkItem WorkItem;
    }

    public class DocumentService
    {
        private static WorkItemStore Store(TeamFoundationServer tfs)
        {
            return (WorkItemStore)tfs.GetService(typeof(WorkItemStore));
        }

        private static QueryDocument NewQueryDocument(string name, string projectName, string queryText, WorkItemStore store)
        {
            QueryDocument document = new QueryDocument();
            document.Name = name;
            document.ProjectName = projectName;
            document.QueryText = queryText;
            document.Store = store;
            return document;
        }

        public IQueryDocument GetQuery(TeamFoundationServer tfs, string queryGuid, object caller)
        {
            WorkItemStore store = Store(tfs);
            StoredQuery query = store.GetStoredQuery(new Guid(queryGuid));
            return NewQueryDocument(query.Name, query.Project.Name, query.QueryText, store);
        }

        public IQueryDocument CreateQuery(TeamFoundationServer tfs, string projectName, bool isPublic, string queryText, object caller)
        {
            return NewQueryDocument((isPublic ? "New Team Query" : "New My Query") + " (" + projectName + ")", projectName, queryText, Store(tfs));
        }

        public IResultsDocument GetResults(IQueryDocument document, object caller)
        {
            QueryDocument query = (QueryDocument)document;
            ResultsDocument results = new ResultsDocument();
            results.Name = query.Name;
            results.WorkItems = query.Store.Query(query.QueryText, query.ProjectName);
            return results;
        }

        public void ShowResults(IResultsDocument document)
        {
            ResultsDocument results = (ResultsDocument)document;
            Console.WriteLine("Results: " + results.Name);
            foreach (WorkItem workItem in results.WorkItems)
            {
                string line = string.Empty;
                foreach (FieldDefinition field in results.WorkItems.DisplayFields)
                {
                    line += (line.Length > 0 ? " | " : string.Empty) + workItem[field.ReferenceName];
                }
                Console.WriteLine(line);
            }
        }

        public void ShowQuery(IQueryDocument document)
        {
            QueryDocument query = (QueryDocument)document;
            Console.WriteLine("Query: " + query.Name);
            Console.WriteLine(query.QueryText);
        }

        public IWorkItemDocument CreateWorkItem(TeamFoundationServer tfs, string projectName, string workItemTypeName, object caller)
        {
            WorkItem workItem = Store(tfs).NewWorkItem();
            workItem["System.TeamProject"] = projectName;
            workItem["System.WorkItemType"] = workItemTypeName;
            return NewWorkItemDocument("New " + workItemTypeName, workItem);
        }

        /// <summary>Null when the store has no work item with this id.</summary>
        public IWorkItemDocument GetWorkItem(TeamFoundationServer tfs, int id, object caller)
        {
            WorkItem workItem = Store(tfs).GetWorkItem(id);
            return workItem == null ? null : NewWorkItemDocument("Work Item " + id, workItem);
        }

        internal static IWorkItemDocument NewWorkItemDocument(string name, WorkItem workItem)
        {
            WorkItemDocument document = new WorkItemDocument();
            document.Name = name;
            document.WorkItem = workItem;
            return document;
        }

        public void ShowWorkItem(IWorkItemDocument document)
        {
            WorkItemDocument workItem = (WorkItemDocument)document;
            Console.WriteLine("Work item: " + workItem.Name);
            foreach (System.Collections.Generic.KeyValuePair<string, string> value in workItem.WorkItem.Values)
            {
                Console.WriteLine(value.Key + ": " + value.Value);
            }
        }
    }
}

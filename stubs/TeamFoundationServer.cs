// Stand-in for the Team Foundation Server client (Microsoft.TeamFoundation.Client, .Server and
// .WorkItemTracking.Client): only the members that the package calls. The server's store is one XML
// data file (see stubs/Server.xml): its URI, name and user, the field definitions and, per project,
// its work item types, stored queries and work items. Stored-query changes are written back to it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Microsoft.TeamFoundation.Server;
using Microsoft.TeamFoundation.WorkItemTracking.Client;

namespace Microsoft.TeamFoundation.Client
{
    public static class TeamFoundationServerFactory
    {
        private static Dictionary<string, TeamFoundationServer> servers = new Dictionary<string, TeamFoundationServer>();

        public static TeamFoundationServer GetServer(string url)
        {
            TeamFoundationServer server;
            // Only a server that Connect has loaded from a data file is found here; any other URL
            // throws InvalidOperationException. The real factory instead creates and caches a
            // server object for any URL without contacting it.
            if (!servers.TryGetValue(new Uri(url).AbsoluteUri, out server))
                throw new InvalidOperationException("Unable to connect to the Team Foundation Server " + url + ".");
            return server;
        }

        /// <summary>Loads a server's data file, as Team Explorer's connect does.</summary>
        internal static TeamFoundationServer Connect(string dataFile)
        {
            TeamFoundationServer server = new TeamFoundationServer(dataFile);
            servers[server.Uri.AbsoluteUri] = server;
            return server;
        }
    }

    public class TeamFoundationServer
    {
        private Uri uri;
        private string name;
        private string user;
        private WorkItemStore store;

        internal TeamFoundationServer(string dataFile)
        {
            XmlDocument data = new XmlDocument();
            data.Load(dataFile);
            uri = new Uri(data.DocumentElement.GetAttribute("uri"));
            name = data.DocumentElement.GetAttribute("name");
            user = data.DocumentElement.GetAttribute("user");
            store = new WorkItemStore(this, data, dataFile);
        }

        public Uri Uri
        {
            get { return uri; }
        }

        public string Name
        {
            get { return name; }
        }

        public string AuthenticatedUserName
        {
            get { return user; }
        }

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(WorkItemStore))
                return store;
            if (serviceType == typeof(ICommonStructureService))
                return new CommonStructureService(store);
            return null;
        }
    }
}

namespace Microsoft.TeamFoundation.Server
{
    public interface ICommonStructureService
    {
        ProjectInfo GetProject(string projectUri);
    }

    public class ProjectInfo
    {
        private string name;
        private string uri;

        public ProjectInfo(string name, string uri)
        {
            this.name = name;
            this.uri = uri;
        }

        public string Name
        {
            get { return name; }
        }

        public string Uri
        {
            get { return uri; }
        }
    }

    internal class CommonStructureService : ICommonStructureService
    {
        private WorkItemStore store;

        public CommonStructureService(WorkItemStore store)
        {
            this.store = store;
        }

        public ProjectInfo GetProject(string projectUri)
        {
            foreach (Project project in store.Projects)
            {
                if (project.Uri.AbsoluteUri == projectUri)
                    return new ProjectInfo(project.Name, project.Uri.AbsoluteUri);
            }
            throw new ArgumentException("The project " + projectUri + " does not exist.");
        }
    }
}

namespace Microsoft.TeamFoundation.WorkItemTracking.Client
{
    public enum QueryScope
    {
        Public,
        Private
    }

    public enum FieldType
    {
        String,
        Integer,
        DateTime,
        PlainText,
        Html,
        TreePath,
        History,
        Double,
        Guid,
        Boolean
    }

    public class FieldDefinitionNotExistException : Exception
    {
        public FieldDefinitionNotExistException(string field)
            : base("No field named " + field + " in the server data.")
        {
        }
    }

    public class FieldDefinition
    {
        private string name;
        private string referenceName;
        private FieldType fieldType;

        internal FieldDefinition(string name, string referenceName, FieldType fieldType)
        {
            this.name = name;
            this.referenceName = referenceName;
            this.fieldType = fieldType;
        }

        public string Name
        {
            get { return name; }
        }

        public string ReferenceName
        {
            get { return referenceName; }
        }

        public FieldType FieldType
        {
            get { return fieldType; }
        }
    }

    public class FieldDefinitionCollection : IEnumerable
    {
        private List<FieldDefinition> fields = new List<FieldDefinition>();

        internal void Add(FieldDefinition field)
        {
            fields.Add(field);
        }

        /// <summary>By reference name or by name, any case.</summary>
        public FieldDefinition this[string name]
        {
            get
            {
                foreach (FieldDefinition field in fields)
                {
                    if (string.Compare(field.ReferenceName, name, true) == 0 || string.Compare(field.Name, name, true) == 0)
                        return field;
                }
                throw new FieldDefinitionNotExistException(name);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return fields.GetEnumerator();
        }
    }

    public class WorkItemType
    {
        private string name;
        private Project project;

        internal WorkItemType(string name, Project project)
        {
            this.name = name;
            this.project = project;
        }

        public string Name
        {
            get { return name; }
        }

        public Project Project
        {
            get { return project; }
        }
    }

    public class WorkItem
    {
        private WorkItemStore store;
        private Dictionary<string, string> values = new Dictionary<string, string>();

        internal WorkItem(WorkItemStore store)
        {
            this.store = store;
        }

        /// <summary>A field the store does not define throws; one the item lacks gives null.</summary>
        public object this[string name]
        {
            get
            {
                string value;
                values.TryGetValue(store.FieldDefinitions[name].ReferenceName, out value);
                return value;
            }
            // This stub keeps every value as a string, so the getter returns a string even for
            // System.Id, where the real WorkItem returns a typed value such as an int.
            set { values[store.FieldDefinitions[name].ReferenceName] = Convert.ToString(value); }
        }

        internal IEnumerable<KeyValuePair<string, string>> Values
        {
            get { return values; }
        }
    }

    public class WorkItemCollection : IEnumerable
    {
        private List<FieldDefinition> displayFields;
        private List<WorkItem> workItems;

        internal WorkItemCollection(List<FieldDefinition> displayFields, List<WorkItem> workItems)
        {
            this.displayFields = displayFields;
            this.workItems = workItems;
        }

        public List<FieldDefinition> DisplayFields
        {
            get { return displayFields; }
        }

        public IEnumerator GetEnumerator()
        {
            return workItems.GetEnumerator();
        }
    }

    public class StoredQuery
    {
        private QueryScope queryScope;
        private string name;
        private string queryText;
        private string description;
        private Guid queryGuid;
        private Project project;
        private XmlElement element;

        public StoredQuery(QueryScope queryScope, string name, string queryText, string description)
        {
            this.queryScope = queryScope;
            this.name = name;
            this.queryText = queryText;
            this.description = description;
        }

        internal StoredQuery(XmlElement element, Project project)
            : this((QueryScope)Enum.Parse(typeof(QueryScope), element.GetAttribute("scope")), element.GetAttribute("name"), element.InnerText, element.GetAttribute("description"))
        {
            this.queryGuid = new Guid(element.GetAttribute("guid"));
            this.element = element;
            this.project = project;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public Guid QueryGuid
        {
            get { return queryGuid; }
        }

        public QueryScope QueryScope
        {
            get { return queryScope; }
        }

        public string QueryText
        {
            get { return queryText; }
        }

        public string Description
        {
            get { return description; }
        }

        public Project Project
        {
            get { return project; }
        }

        /// <summary>Writes the query's name, text and description to the server.</summary>
        public void Update()
        {
            element.SetAttribute("name", name);
            element.SetAttribute("description", description);
            element.InnerText = queryText;
            project.Store.Save();
        }

        internal void Attach(XmlElement element, Project project)
        {
            this.queryGuid = Guid.NewGuid();
            this.element = element;
            this.project = project;
            element.SetAttribute("guid", queryGuid.ToString());
            element.SetAttribute("scope", queryScope.ToString());
            Update();
        }

        internal XmlElement Element
        {
            get { return element; }
        }
    }

    public class StoredQueryCollection : IEnumerable
    {
        private Project project;
        private List<StoredQuery> queries = new List<StoredQuery>();

        internal StoredQueryCollection(Project project)
        {
            this.project = project;
        }

        /// <summary>Null when the project has no query with this guid.</summary>
        public StoredQuery this[Guid queryGuid]
        {
            get
            {
                foreach (StoredQuery query in queries)
                {
                    if (query.QueryGuid == queryGuid)
                        return query;
                }
                return null;
            }
        }

        internal void Load(XmlElement element)
        {
            queries.Add(new StoredQuery(element, project));
        }

        /// <summary>Stores a new query on the server, where it gets its guid.</summary>
        public void Add(StoredQuery query)
        {
            XmlElement element = project.Element.OwnerDocument.CreateElement("storedQuery");
            project.Element.AppendChild(element);
            queries.Add(query);
            query.Attach(element, project);
        }

        public void Remove(StoredQuery query)
        {
            queries.Remove(query);
            query.Element.ParentNode.RemoveChild(query.Element);
            project.Store.Save();
        }

        public IEnumerator GetEnumerator()
        {
            return queries.GetEnumerator();
        }
    }

    public class Project
    {
        private WorkItemStore store;
        private XmlElement element;
        private Uri uri;
        private StoredQueryCollection storedQueries;
        private List<WorkItemType> workItemTypes = new List<WorkItemType>();

        internal Project(WorkItemStore store, XmlElement element)
        {
            this.store = store;
            this.element = element;
            this.uri = new Uri(element.GetAttribute("uri"));
            this.storedQueries = new StoredQueryCollection(this);
            foreach (XmlElement child in element.SelectNodes("workItemType"))
                workItemTypes.Add(new WorkItemType(child.GetAttribute("name"), this));
            foreach (XmlElement child in element.SelectNodes("storedQuery"))
                storedQueries.Load(child);
        }

        public string Name
        {
            get { return element.GetAttribute("name"); }
        }

        public Uri Uri
        {
            get { return uri; }
        }

        public StoredQueryCollection StoredQueries
        {
            get { return storedQueries; }
        }

        public List<WorkItemType> WorkItemTypes
        {
            get { return workItemTypes; }
        }

        internal WorkItemStore Store
        {
            get { return store; }
        }

        internal XmlElement Element
        {
            get { return element; }
        }
    }

    public class ProjectCollection : IEnumerable
    {
        private List<Project> projects = new List<Project>();

        internal void Add(Project project)
        {
            projects.Add(project);
        }

        public Project this[int index]
        {
            get { return projects[index]; }
        }

        public Project this[string name]
        {
            get
            {
                foreach (Project project in projects)
                {
                    if (string.Compare(project.Name, name, true) == 0)
                        return project;
                }
                throw new ArgumentException("The project " + name + " does not exist.");
            }
        }

        public IEnumerator GetEnumerator()
        {
            return projects.GetEnumerator();
        }
    }

    public class WorkItemStore
    {
        private Microsoft.TeamFoundation.Client.TeamFoundationServer server;
        private XmlDocument data;
        private string dataFile;
        private FieldDefinitionCollection fieldDefinitions = new FieldDefinitionCollection();
        private ProjectCollection projects = new ProjectCollection();
        private List<WorkItem> workItems = new List<WorkItem>();

        internal WorkItemStore(Microsoft.TeamFoundation.Client.TeamFoundationServer server, XmlDocument data, string dataFile)
        {
            this.server = server;
            this.data = data;
            this.dataFile = dataFile;
            foreach (XmlElement field in data.SelectNodes("/server/fieldDefinitions/field"))
            {
                fieldDefinitions.Add(new FieldDefinition(field.GetAttribute("name"), field.GetAttribute("referenceName"),
                    (FieldType)Enum.Parse(typeof(FieldType), field.GetAttribute("type"))));
            }
            foreach (XmlElement project in data.SelectNodes("/server/project"))
            {
                projects.Add(new Project(this, project));
                foreach (XmlElement item in project.SelectNodes("workItem"))
                {
                    WorkItem workItem = new WorkItem(this);
                    foreach (XmlAttribute value in item.Attributes)
                        workItem[value.Name] = value.Value;
                    workItems.Add(workItem);
                }
            }
        }

        public Microsoft.TeamFoundation.Client.TeamFoundationServer TeamFoundationServer
        {
            get { return server; }
        }

        public ProjectCollection Projects
        {
            get { return projects; }
        }

        public FieldDefinitionCollection FieldDefinitions
        {
            get { return fieldDefinitions; }
        }

        public StoredQuery GetStoredQuery(Guid queryGuid)
        {
            foreach (Project project in projects)
            {
                StoredQuery query = project.StoredQueries[queryGuid];
                if (query != null)
                    return query;
            }
            throw new ArgumentException("No stored query with guid " + queryGuid + ".");
        }

        public WorkItemCollection Query(string wiql)
        {
            return Query(wiql, null);
        }

        /// <summary>Runs a query, with @project as the given project and @me as the server's user.</summary>
        internal WorkItemCollection Query(string wiql, string projectName)
        {
            return new Wiql(this, wiql, projectName, server.AuthenticatedUserName).Run(workItems);
        }

        internal WorkItem GetWorkItem(int id)
        {
            foreach (WorkItem workItem in workItems)
            {
                if (Convert.ToString(workItem["System.Id"]) == id.ToString())
                    return workItem;
            }
            // In this stub an id with no work item gives null, whereas the real
            // WorkItemStore.GetWorkItem throws for an item that does not exist.
            return null;
        }

        internal WorkItem NewWorkItem()
        {
            return new WorkItem(this);
        }

        internal void Save()
        {
            data.Save(dataFile);
        }
    }
}

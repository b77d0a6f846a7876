// Stand-in for the Power Tools work item templates (Microsoft.TeamFoundation.PowerToys.Client.
// WorkItemTracking.Templates and Microsoft.VisualStudio.TeamFoundation.PowerToys): only the members
// that the package calls. A template is a file "<name>.wt" in the store folder or a subfolder:
//   <workItemTemplate server="http://..." project="Phoenix" type="Bug">
//     <field name="System.Title">Crash on start</field>
//   </workItemTemplate>
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Microsoft.TeamFoundation.Client;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using Microsoft.VisualStudio.TeamFoundation.WorkItemTracking;

namespace Microsoft.TeamFoundation.PowerToys.Client.WorkItemTracking.Templates
{
    public enum TemplateItemTypeEnum
    {
        Folder,
        Template
    }

    public interface ITemplateStoreItem
    {
        string Name { get; }
        string ParentFolder { get; }
        TemplateItemTypeEnum ItemType { get; }
    }

    public class TemplateStoreItem : ITemplateStoreItem
    {
        private string name;
        private string parentFolder;
        private TemplateItemTypeEnum itemType;

        internal TemplateStoreItem(string name, string parentFolder, TemplateItemTypeEnum itemType)
        {
            this.name = name;
            this.parentFolder = parentFolder;
            this.itemType = itemType;
        }

        public string Name
        {
            get { return name; }
        }

        /// <summary>The folder within the store, such as "/" or "/Bugs".</summary>
        public string ParentFolder
        {
            get { return parentFolder; }
        }

        public TemplateItemTypeEnum ItemType
        {
            get { return itemType; }
        }
    }

    public class FileSystemTemplateStoreProvider
    {
    }

    public class TemplateStore
    {
        private string folder;

        public TemplateStore(FileSystemTemplateStoreProvider provider, string folder, string name)
        {
            this.folder = folder;
        }

        /// <summary>The items of one type in a store folder, and in its subfolders when recursive.</summary>
        public ITemplateStoreItem[] QueryItems(string storeFolder, string filter, TemplateItemTypeEnum itemType, bool recursive)
        {
            List<ITemplateStoreItem> items = new List<ITemplateStoreItem>();
            string path = Path.Combine(folder, storeFolder.Trim('/'));
            if (itemType == TemplateItemTypeEnum.Template)
            {
                foreach (string file in Directory.GetFiles(path, "*.wt"))
                    items.Add(new TemplateStoreItem(Path.GetFileNameWithoutExtension(file), storeFolder, itemType));
            }
            foreach (string directory in Directory.GetDirectories(path))
            {
                string child = storeFolder.TrimEnd('/') + "/" + Path.GetFileName(directory);
                if (itemType == TemplateItemTypeEnum.Folder)
                    items.Add(new TemplateStoreItem(Path.GetFileName(directory), storeFolder, itemType));
                if (recursive)
                    items.AddRange(QueryItems(child, filter, itemType, true));
            }
            return items.ToArray();
        }

        internal string GetFile(string storeFolder, string name)
        {
            return Path.Combine(Path.Combine(folder, storeFolder.Trim('/')), name + ".wt");
        }
    }
}

namespace Microsoft.VisualStudio.TeamFoundation.PowerToys
{
    using Microsoft.TeamFoundation.PowerToys.Client.WorkItemTracking.Templates;

    public static class TemplateCommand
    {
        /// <summary>Opens a new work item of the template's type and project, with its field values.</summary>
        public static void CreateWorkItem(TemplateStore store, string storeFolder, string name)
        {
            XmlDocument template = new XmlDocument();
            template.Load(store.GetFile(storeFolder, name));
            XmlElement root = template.DocumentElement;
            TeamFoundationServer server = TeamFoundationServerFactory.GetServer(root.GetAttribute("server"));
            DocumentService documents = new DocumentService();
            IWorkItemDocument document = documents.CreateWorkItem(server, root.GetAttribute("project"), root.GetAttribute("type"), null);
            WorkItem workItem = ((WorkItemDocument)document).WorkItem;
            foreach (XmlElement field in root.SelectNodes("field"))
                workItem[field.GetAttribute("name")] = field.InnerText;
            documents.ShowWorkItem(document);
        }
    }
}

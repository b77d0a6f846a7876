/*
 * A TagParent whose string constructor stores the given project URI in the inherited projectUri
 * field.
 */
using System.Xml.Serialization;

namespace TFSQueryExplorer
{
    public class Project : TagParent
    {
        public Project()
        {
        }

        public Project(string projectUri)
            : this()
        {
            this.projectUri = projectUri;
        }
    }
}

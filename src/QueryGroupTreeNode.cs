/*
 * Tree node for a named group of queries in a project. The display text doubles as the Name key,
 * and unlike ProjectTreeNode the ProjectInfo can be replaced after construction.
 */
using System.Windows.Forms;

namespace TFSQueryExplorer
{
    public class QueryGroupTreeNode : TreeNode
    {
        Microsoft.TeamFoundation.Server.ProjectInfo projectInfo;

        public QueryGroupTreeNode(string text, Microsoft.TeamFoundation.Server.ProjectInfo projectInfo)
            : base(text, 2, 2)
        {
            this.Name = text;
            this.projectInfo = projectInfo;
        }

        public Microsoft.TeamFoundation.Server.ProjectInfo ProjectInfo
        {
            get { return projectInfo; }
            set { projectInfo = value; }
        }
    }
}

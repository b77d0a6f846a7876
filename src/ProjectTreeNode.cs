/*
 * Tree node for a team project, showing the project name and keyed by the project URI. It keeps
 * the ProjectInfo it was built from, plus a settings Project that the two-argument constructor or
 * the setter supplies.
 */
using System;
using System.Windows.Forms;

namespace TFSQueryExplorer
{
    public class ProjectTreeNode : TreeNode
    {
        Microsoft.TeamFoundation.Server.ProjectInfo projectInfo;
        Project project;

        public ProjectTreeNode(Microsoft.TeamFoundation.Server.ProjectInfo projectInfo)
            : base(projectInfo.Name, 1, 1)
        {
            this.Name = projectInfo.Uri;
            this.projectInfo = projectInfo;
        }

        public ProjectTreeNode(Microsoft.TeamFoundation.Server.ProjectInfo projectInfo, Project project)
            : this(projectInfo)
        {
            this.project = project;
        }

        public Microsoft.TeamFoundation.Server.ProjectInfo ProjectInfo
        {
            get { return projectInfo; }
        }

        public Project Project {   
            get { return project; }
            set { project = value; }
        }
    }
}

/*
 * Tree node for a QueryTag, keyed by the tag's GUID. The parameterless constructor gives a "New
 * Tag" node with no tag and no key until QueryTag is set.
 */
using System;
using System.Windows.Forms;

namespace TFSQueryExplorer
{
    public class QueryTagTreeNode : TreeNode
    {
        QueryTag queryTag;

        public QueryTagTreeNode() : base("New Tag",5, 5)
        {
        }

        public QueryTagTreeNode(QueryTag tag) : base (tag.Name, 5, 5)
        {
            this.Name = tag.Guid;
            this.queryTag = tag;
        }

        public QueryTag QueryTag
        {
            get { return queryTag; }
            set { queryTag = value; }
        }
    }
}

/*
 * Tree node for a stored work item query, showing its name and keyed by its QueryGuid string for
 * key lookups. NodeType records the context the node was built for, such as TaggedQuery when
 * Functions.GetTagNode creates it from a tag.
 */
using System.Windows.Forms;
using Microsoft.TeamFoundation.WorkItemTracking.Client;

namespace TFSQueryExplorer
{
    public class StoredQueryTreeNode : TreeNode
    {
        StoredQuery storedQuery;
        QueryNodeType nodeType;

        public StoredQueryTreeNode(StoredQuery storedQuery, QueryNodeType nodeType)
            : base(storedQuery.Name,4, 4)
        {
            this.Name = storedQuery.QueryGuid.ToString();
            this.StoredQuery = storedQuery;
            this.NodeType = nodeType;
        }

        public StoredQuery StoredQuery
        {
            get { return storedQuery; }
            set { storedQuery = value; }
        }

        public QueryNodeType NodeType
        {
            get { return nodeType; }
            set { nodeType = value; }
        }
    }
}

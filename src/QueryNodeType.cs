/*
 * Distinguishes the two kinds of query node: stored queries and tagged queries.
 */
using System.Windows.Forms;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using Microsoft.TeamFoundation.Client;

namespace TFSQueryExplorer
{
    public enum QueryNodeType
    {
        StoredQuery,
        TaggedQuery
    }
}

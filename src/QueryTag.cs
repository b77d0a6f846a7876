/*
 * Represents one tag in a tag tree, adding an identifier and a list of query identifier strings to
 * the name, parent, project and child tags kept by TagParent.
 */
using System;
using System.Collections.Generic;
using TFSQueryExplorer;

namespace TFSQueryExplorer
{
    public class QueryTag : TagParent
    {
        #region Fields (2) 

        private string guid;
        private List<string> queryGuids;

        #endregion Fields 

        #region Constructors (2) 

        public QueryTag()
        {
            queryGuids = new List<string>();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the query list is created; the base
        /// constructor also runs and creates the empty child tag list.
        /// </summary>
        public QueryTag(string guid, string name, TagParent parent, string projectUri)
            : this()
        {
            this.guid = guid;
            this.name = name;
            this.parent = parent;
            this.projectUri = projectUri;
        }

        #endregion Constructors 

        #region Properties (2) 

        public string Guid
        {
            get { return guid; }
            set { guid = value; }
        }

        public List<String> QueryGuids
        {
            get{return queryGuids;}
            set{queryGuids = value;}
        }

        #endregion Properties 
    }
}

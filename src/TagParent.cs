/*
 * Holds a named node's child tags and parent link, forming a tree in which tags nest under tags
 * and the chain of parents ends at a Project. GetAllTags flattens the subtree depth-first through
 * recursive GetTagTags, GetTag searches that flattened list, and GetFullPath walks parents upward.
 */
using System;
using System.Collections.Generic;
using TFSQueryExplorer;

namespace TFSQueryExplorer
{
    public class TagParent
    {
        #region Fields (4) 

        protected string name;
        protected List<QueryTag> tags;
        protected TagParent parent;
        protected string projectUri;

        #endregion Fields 

        #region Constructors (1) 

        public TagParent()
        {
            tags = new List<QueryTag>();
        }

        #endregion Constructors 

        #region Public Methods (2) 

        /// <summary>
        /// Checks only direct children, not deeper descendants, comparing names with exact
        /// case-sensitive string equality.
        /// </summary>
        public bool TagExists(string name)
        {
            foreach (QueryTag tag in tags)
            {
                if (tag.Name == name)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Searches the whole flattened subtree, so a tag at any depth matches; the first match in
        /// depth-first order wins, and null means none matched.
        /// </summary>
        public QueryTag GetTag(string guid)
        {
            List<QueryTag> tags = GetAllTags();

            foreach (QueryTag tag in tags)
            {
                if (tag.Guid == guid)
                    return tag;
            }

            return null;
        }

        #endregion Public Methods 

        #region Private Methods (1) 

        /// <summary>
        /// Returns every descendant of the given tag, each child placed before its own descendants.
        /// </summary>
        private QueryTag[] GetTagTags(QueryTag tag)
        {
            List<QueryTag> list = new List<QueryTag>();

            foreach (QueryTag t in tag.Tags)
            {
                list.Add(t);
                list.AddRange(GetTagTags(t));
            }

            return list.ToArray();
        }

        #endregion Private Methods 

        #region Properties (7) 

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public List<QueryTag> Tags
        {
            get{return tags;}
            set{tags = value;}
        }

        public List<QueryTag> GetAllTags()
        {
            List<QueryTag> tags = new List<QueryTag>();

            foreach (QueryTag tag in this.tags)
            {
                tags.Add(tag);
                tags.AddRange(this.GetTagTags(tag));
            }

            return tags;
        }

        public TagParent Parent
        {
            get{return parent;}
            set{parent = value;}
        }

        /// <summary>
        /// Stops at the first ancestor whose exact type is Project and leaves its name out; for
        /// example, tag "Bugs" under tag "Team" under a Project gives "Team/Bugs".
        /// </summary>
        public string GetFullPath()
        {
            string path = name;
            TagParent tag = parent;

            while (tag.GetType() != typeof(Project))
            {
                path = tag.Name + "/" + path;
                tag = tag.Parent;
            }

            return path;
        }

        public string ProjectUri
        {
            get { return projectUri; }
            set { projectUri = value; }
        }

        #endregion Properties 
    }
}

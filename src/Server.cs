/*
 * Settings record for one server: its URI, the projects holding tag trees, and favorite query
 * GUIDs kept as strings. Both lists are created by every constructor, so callers can add to them
 * at once.
 */
using System;
using System.Collections.Generic;

namespace TFSQueryExplorer
{
    public class Server
    {
        string uri;
        List<Project> projects;
        List<string> favorites;

        public Server()
        {
            projects = new List<Project>();
            favorites = new List<string>();
        }

        public Server(string uri) : this()
        {           
            this.uri = uri;
        }

        public string Uri
        {
            get { return uri; }
            set { uri = value; }
        }

        /// <summary>
        /// Linear search using exact, case-sensitive comparison of ProjectUri. It returns the first
        /// match or null, and Functions.GetProject adds a new Project on null.
        /// </summary>
        public Project GetProject(string uri)
        {
            foreach (Project project in projects)
            {
                if (project.ProjectUri == uri)
                {
                    return project;                   
                }
            }
            return null;
        }

        public List<Project> Projects
        {
            get {return projects;}
            set {projects = value;}
        }

        public List<string> Favorites
        {
            get { return favorites; }
            set { favorites = value; }
        }
    }
}

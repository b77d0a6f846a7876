/*
 * One quick-search pair stored in the settings file. The defaults pair a field reference name such
 * as System.Title with a short key such as title.
 */
namespace TFSQueryExplorer
{
    public class QuickSearchMapping
    {
        private string name;
        private string key;

        public QuickSearchMapping(string name, string key)
        {
            this.name = name;
            this.key = key;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Key
        {
            get { return key; }
            set { key = value; }
        }
    }
}

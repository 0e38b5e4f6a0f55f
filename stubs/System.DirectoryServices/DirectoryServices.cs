// Stand-in for ADSI and the ADAM directory, which Mono can't reach: the JSON file named by
// ADAM_DIRECTORY, a list of entries of attribute name to values.
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Entry = System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<object>>;

namespace System.DirectoryServices
{
    public class SearchResult
    {
        public Entry Properties { get; set; }
    }

    public class DirectorySearcher : ComponentModel.Component
    {
        private readonly string filter;

        /// <summary>
        /// propertiesToLoad is ignored, so every attribute comes back, whereas the real searcher
        /// loads only those listed.
        /// </summary>
        public DirectorySearcher(string filter, string[] propertiesToLoad)
        {
            this.filter = filter;
        }

        public int PageSize { get; set; }

        public SearchResult FindOne()
        {
            // This stub understands only a single (name=value) filter with an exact value match,
            // not full LDAP filter syntax.
            var pair = filter.Trim('(', ')').Split(new[] { '=' }, 2);
            var entry = DirectoryEntry.Load().FirstOrDefault(e => e.TryGetValue(pair[0], out var values) && values.Contains(pair[1]));
            return entry == null ? null : new SearchResult { Properties = entry };
        }
    }

    public class DirectoryEntry : ComponentModel.Component
    {
        private readonly string path;

        public DirectoryEntry(string path)
        {
            this.path = path;
            Properties = Load().First(e => e["ADsPath"].Contains(path));
        }

        public Entry Properties { get; }

        public object Invoke(string methodName, params object[] args)
        {
            if (methodName != "SetPassword")
            {
                throw new NotSupportedException(methodName);
            }

            Properties["userPassword"] = new List<object> { args[0] };
            return null;
        }

        public void CommitChanges()
        {
            var entries = Load();
            entries[entries.FindIndex(e => e["ADsPath"].Contains(path))] = Properties;
            File.WriteAllText(Environment.GetEnvironmentVariable("ADAM_DIRECTORY"), JsonConvert.SerializeObject(entries));
        }

        internal static List<Entry> Load()
        {
            return JsonConvert.DeserializeObject<List<Entry>>(File.ReadAllText(Environment.GetEnvironmentVariable("ADAM_DIRECTORY")));
        }
    }
}

// Stand-in for the framework's System.Management (WMI), which throws under Mono: only the
// members Wmi.cs calls, answering queries from the text repository named by WMI_REPOSITORIO,
// read at each query. A line [<namespace>:<Class>] starts an instance, each following
// Property=Value line is one of its properties, and other lines are ignored.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ConnectionOptions { }

    public class ManagementScope
    {
        internal readonly string Namespace;

        public ManagementScope(string path, ConnectionOptions options) { Namespace = path.Replace(@"\\.\", ""); }

        public void Connect() { }
    }

    public class ObjectQuery
    {
        internal readonly string Text;

        public ObjectQuery(string query) { Text = query; }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly ManagementScope scope;
        private readonly ObjectQuery query;

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            this.scope = scope;
            this.query = query;
        }

        // Devolve as instancias da classe depois de FROM no namespace do escopo.
        public ManagementObjectCollection Get()
        {
            string classe = Regex.Match(query.Text, @"\bFROM\s+(\w+)", RegexOptions.IgnoreCase).Groups[1].Value;
            string cabecalho = "[" + scope.Namespace + ":" + classe + "]";
            ManagementObjectCollection col = new ManagementObjectCollection();
            ManagementBaseObject atual = null;
            foreach (string linha in File.ReadAllLines(Environment.GetEnvironmentVariable("WMI_REPOSITORIO")))
            {
                string l = linha.Trim();
                int igual = l.IndexOf('=');
                if (l.StartsWith("[") && l.EndsWith("]"))
                {
                    atual = string.Equals(l, cabecalho, StringComparison.OrdinalIgnoreCase) ? new ManagementBaseObject() : null;
                    if (atual != null) col.Objetos.Add(atual);
                }
                else if (atual != null && igual > 0)
                    atual.Properties.Add(new PropertyData { Name = l.Substring(0, igual), Value = l.Substring(igual + 1) });
            }
            return col;
        }

        public void Dispose() { }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        internal readonly List<ManagementBaseObject> Objetos = new List<ManagementBaseObject>();

        public IEnumerator GetEnumerator() { return Objetos.GetEnumerator(); }

        public void Dispose() { }
    }

    public class ManagementBaseObject
    {
        public readonly List<PropertyData> Properties = new List<PropertyData>();

        public void Dispose() { }
    }

    public class PropertyData
    {
        public string Name;
        public object Value;
    }
}

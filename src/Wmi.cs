/*
 * Runs WQL queries against a WMI namespace and copies each result object into a case-insensitive
 * property dictionary, so callers work with plain values once the WMI objects are released. The
 * Get helpers read those dictionaries and return null, not an exception, for missing, null or
 * unconvertible entries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Management;

namespace MonitorPC
{
    // Consultas WMI.
    internal static class Wmi
    {
        // Executa um WQL e devolve uma lista de dicionarios (propriedade -> valor) por objeto retornado.
        public static List<Dictionary<string, object>> Query(string scope, string query)
        {
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            try
            {
                // Connect throws when the namespace cannot be reached or access is denied; the
                // outer catch absorbs that and the empty list is returned.
                ManagementScope sc = new ManagementScope(scope, new ConnectionOptions());
                sc.Connect();
                using (ManagementObjectSearcher s = new ManagementObjectSearcher(sc, new ObjectQuery(query)))
                using (ManagementObjectCollection col = s.Get())
                    foreach (ManagementBaseObject o in col)
                    {
                        Dictionary<string, object> row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                        foreach (PropertyData pd in o.Properties)
                        {
                            // A property whose value cannot be read is left out of the row instead
                            // of failing the whole object.
                            try { row[pd.Name] = pd.Value; } catch { }
                        }
                        rows.Add(row);
                        o.Dispose();
                    }
            }
            catch { /* WMI ausente ou negado: devolve o que tiver */ }
            return rows;
        }

        public static List<Dictionary<string, object>> Cim(string query)
        {
            // Targets the root\cimv2 namespace on the local machine.
            return Query(@"\\.\root\cimv2", query);
        }

        // Leitura segura de propriedades nullable do WMI.
        public static string GetString(Dictionary<string, object> d, string key)
        {
            object v;
            if (d != null && d.TryGetValue(key, out v) && v != null)
            {
                string strV = v as string;
                if (strV != null) return strV.Trim();

                // Array values are flattened into one comma-separated string, so {"a","b"} gives
                // "a, b"; unlike scalar values, the elements are not trimmed.
                Array arr = v as Array;
                if (arr != null)
                {
                    List<string> itens = new List<string>();
                    foreach (object it in arr)
                        itens.Add(Convert.ToString(it, CultureInfo.InvariantCulture));
                    return string.Join(", ", itens.ToArray());
                }
                return Convert.ToString(v, CultureInfo.InvariantCulture).Trim();
            }
            return null;
        }

        public static double? GetNumber(Dictionary<string, object> d, string key)
        {
            object v;
            if (d != null && d.TryGetValue(key, out v) && v != null)
            {
                // Boxed numeric types convert directly and strings are parsed with the invariant
                // culture; anything that fails to convert yields null.
                try { return Convert.ToDouble(v, CultureInfo.InvariantCulture); } catch { }
            }
            return null;
        }

        public static bool? GetBool(Dictionary<string, object> d, string key)
        {
            object v;
            if (d != null && d.TryGetValue(key, out v) && v != null)
            {
                // Numbers convert as true when nonzero, and strings only as "true" or "false" in
                // any case; other text yields null.
                try { return Convert.ToBoolean(v); } catch { }
            }
            return null;
        }
    }
}

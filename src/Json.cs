/*
 * Builds JSON text by string concatenation: Str and Num encode single values, the Pair helpers
 * join a quoted key to an encoded value, and Obj and Arr wrap already encoded pieces without
 * escaping them again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace MonitorPC
{
    // Construtor minimalista de JSON.
    internal static class Json
    {
        public static string Str(string s)
        {
            if (s == null) return "null";
            StringBuilder b = new StringBuilder(s.Length + 8);
            b.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': b.Append("\\\""); break;
                    case '\\': b.Append("\\\\"); break;
                    case '\n': b.Append("\\n"); break;
                    case '\r': b.Append("\\r"); break;
                    case '\t': b.Append("\\t"); break;
                    default:
                        if (c < 0x20 || c == 0x7f) b.Append("\\u").Append(((int)c).ToString("x4"));
                        else b.Append(c);
                        break;
                }
            }
            b.Append('"');
            return b.ToString();
        }

        public static string Num(double? v)
        {
            // NaN and infinities have no JSON form, so they are written as null, like a missing
            // value.
            if (v == null || double.IsNaN(v.Value) || double.IsInfinity(v.Value)) return "null";
            // Rounds to three decimals and formats with the invariant culture so the separator is
            // a dot; 2.34567 gives 2.346 and 5.0 gives 5.
            return Math.Round(v.Value, 3).ToString("0.###", CultureInfo.InvariantCulture);
        }

        public static string PairRaw(string k, string rawJson) { return Str(k) + ":" + rawJson; }
        public static string PairString(string k, string v) { return Str(k) + ":" + Str(v); }
        public static string PairNumber(string k, double? v) { return Str(k) + ":" + Num(v); }
        public static string PairBool(string k, bool v) { return Str(k) + ":" + (v ? "true" : "false"); }

        public static string Obj(params string[] pairs)
        {
            List<string> nonEmpty = new List<string>();
            // Null or empty pairs are dropped, so callers can pass optional fields as empty
            // strings without leaving stray commas.
            foreach (string p in pairs) if (!string.IsNullOrEmpty(p)) nonEmpty.Add(p);
            return "{" + string.Join(",", nonEmpty.ToArray()) + "}";
        }

        public static string Arr(IEnumerable<string> items)
        {
            return "[" + string.Join(",", items.ToArray()) + "]";
        }
    }
}

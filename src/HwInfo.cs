/*
 * Holds one hardware item's sensor list and picks sensors by type plus exact name, name fragment,
 * first occurrence or highest value. Every lookup returns null when nothing matches, and
 * SensorValue turns that into a null reading.
 */
using System;
using System.Collections.Generic;

namespace MonitorPC
{
    // Estruturas de sensores do LibreHardwareMonitor.
    internal class HwInfo
    {
        public string Name = "";
        public string Type = "";
        public string Id = "";
        public int Index = -1;
        public List<Sensor> Sensors = new List<Sensor>();

        /// <summary>
        /// Names are tried in the order given, so an earlier name wins even if a later name's
        /// sensor comes first in the list. Type matching is case-sensitive and name matching is
        /// not.
        /// </summary>
        public Sensor Find(string type, params string[] names)
        {
            foreach (string n in names)
                foreach (Sensor s in Sensors)
                    if (s.Type == type && string.Equals(s.Name, n, StringComparison.OrdinalIgnoreCase)) return s;
            return null;
        }

        /// <summary>
        /// Like Find, but a sensor matches when its name contains the fragment; sensors with a null
        /// name are skipped.
        /// </summary>
        public Sensor FindLike(string type, params string[] fragments)
        {
            foreach (string f in fragments)
                foreach (Sensor s in Sensors)
                    if (s.Type == type && s.Name != null && s.Name.IndexOf(f, StringComparison.OrdinalIgnoreCase) >= 0) return s;
            return null;
        }

        public Sensor FirstOf(string type)
        {
            foreach (Sensor s in Sensors) if (s.Type == type) return s;
            return null;
        }

        /// <summary>
        /// A null filter accepts every sensor of the type, and on equal values the earlier sensor
        /// is kept because only a strictly greater value replaces best.
        /// </summary>
        public Sensor MaxOf(string type, Func<Sensor, bool> filter)
        {
            Sensor best = null;
            foreach (Sensor s in Sensors)
            {
                if (s.Type != type) continue;
                if (filter != null && !filter(s)) continue;
                if (best == null || s.Value > best.Value) best = s;
            }
            return best;
        }

        public List<Sensor> AllOf(string type)
        {
            List<Sensor> l = new List<Sensor>();
            foreach (Sensor s in Sensors) if (s.Type == type) l.Add(s);
            return l;
        }

        public static double? SensorValue(Sensor s) { return s == null ? (double?)null : s.Value; }
    }

    internal class Sensor
    {
        public string Name = "";
        public string Type = "";
        public float Value;
    }
}

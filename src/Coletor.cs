/*
 * Builds one JSON snapshot of the machine. Hardware items and their sensors come from the
 * LibreHardwareMonitor WMI namespace, and OS, processor and network adapter data come from plain
 * WMI queries; all of it is nested into objects and arrays through the Json helpers.
 * CarregarHardware runs first because the GPU, disk and fan sections and the CPU load and
 * temperature are all read from its list. When WMI yields nothing, WMI-backed fields come out null
 * and the arrays empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MonitorPC
{
    // Leitura da maquina (WMI e sensores do LibreHardwareMonitor) em JSON.
    internal static class Coletor
    {
        public static string Coletar()
        {
            List<HwInfo> hardware = CarregarHardware();
            Dictionary<string, object> so = Wmi.Cim("SELECT * FROM Win32_OperatingSystem").FirstOrDefault();
            Dictionary<string, object> proc = Wmi.Cim("SELECT * FROM Win32_Processor").FirstOrDefault();
            // An empty HwInfo lets cpu.Find and cpu.MaxOf run when no CPU is listed; carga and
            // temperatura then come out null.
            HwInfo cpu = hardware.Find(h => h.Type == "Cpu") ?? new HwInfo();

            List<string> gpus = new List<string>();
            List<string> discos = new List<string>();
            List<string> ventoinhas = new List<string>();
            foreach (HwInfo h in hardware)
            {
                // The ordinal prefix match takes every hardware type starting with Gpu; indice is
                // the position CarregarHardware counted within that exact type.
                if (h.Type.StartsWith("Gpu", StringComparison.Ordinal))
                    gpus.Add(Json.Obj(
                        Json.PairNumber("indice", h.Index),
                        Json.PairString("nome", h.Name),
                        Json.PairNumber("carga", HwInfo.SensorValue(h.Find("Load", "GPU Core"))),
                        Json.PairNumber("temperatura", HwInfo.SensorValue(h.Find("Temperature", "GPU Core"))),
                        Json.PairNumber("memoriaUsada", HwInfo.SensorValue(h.FindLike("SmallData", "Memory Used")))));
                if (h.Type == "Storage")
                    discos.Add(Json.Obj(
                        Json.PairString("nome", h.Name),
                        Json.PairNumber("temperatura", HwInfo.SensorValue(h.FirstOf("Temperature"))),
                        Json.PairNumber("uso", HwInfo.SensorValue(h.Find("Load", "Used Space")))));
                // Fans are gathered from every hardware item, in hardware order and then sensor
                // order, so in the repository test GPU Fan precedes Fan #1.
                foreach (Sensor s in h.AllOf("Fan"))
                    ventoinhas.Add(Json.Obj(Json.PairString("nome", s.Name), Json.PairNumber("rpm", HwInfo.SensorValue(s))));
            }

            List<string> redes = new List<string>();
            // Every adapter configuration is listed, enabled or not; ativa is true only when
            // IPEnabled converts to true, and GetString flattens the IPAddress array into one
            // string.
            foreach (Dictionary<string, object> r in Wmi.Cim("SELECT * FROM Win32_NetworkAdapterConfiguration"))
                redes.Add(Json.Obj(
                    Json.PairString("nome", Wmi.GetString(r, "Description")),
                    Json.PairBool("ativa", Wmi.GetBool(r, "IPEnabled") == true),
                    Json.PairString("ip", Wmi.GetString(r, "IPAddress"))));

            // CPU temperature prefers the named package sensors and falls back to the hottest CPU
            // Temperature sensor only when neither exists.
            return Json.Obj(
                Json.PairString("maquina", Environment.MachineName),
                Json.PairRaw("sistema", Json.Obj(
                    Json.PairString("nome", Wmi.GetString(so, "Caption")),
                    Json.PairNumber("memoriaTotalKB", Wmi.GetNumber(so, "TotalVisibleMemorySize")),
                    Json.PairNumber("memoriaLivreKB", Wmi.GetNumber(so, "FreePhysicalMemory")))),
                Json.PairRaw("cpu", Json.Obj(
                    Json.PairString("nome", Wmi.GetString(proc, "Name")),
                    Json.PairNumber("nucleos", Wmi.GetNumber(proc, "NumberOfCores")),
                    Json.PairNumber("carga", HwInfo.SensorValue(cpu.Find("Load", "CPU Total"))),
                    Json.PairNumber("temperatura", HwInfo.SensorValue(
                        cpu.Find("Temperature", "CPU Package", "Core (Tctl/Tdie)") ?? cpu.MaxOf("Temperature", null))))),
                Json.PairRaw("gpus", Json.Arr(gpus)),
                Json.PairRaw("discos", Json.Arr(discos)),
                Json.PairRaw("redes", Json.Arr(redes)),
                Json.PairRaw("ventoinhas", Json.Arr(ventoinhas)));
        }

        // Hardware e sensores que o LibreHardwareMonitor publica no WMI; lista vazia quando ele
        // nao esta rodando.
        private static List<HwInfo> CarregarHardware()
        {
            const string escopo = @"\\.\root\LibreHardwareMonitor";
            List<HwInfo> hardware = new List<HwInfo>();
            // Hardware is loaded before sensors because each sensor is attached by matching its
            // Parent to an already loaded Identifier.
            foreach (Dictionary<string, object> d in Wmi.Query(escopo, "SELECT * FROM Hardware"))
            {
                HwInfo h = new HwInfo();
                h.Name = Wmi.GetString(d, "Name");
                h.Type = Wmi.GetString(d, "HardwareType");
                h.Id = Wmi.GetString(d, "Identifier");
                // Posicao entre os do mesmo tipo: a primeira GPU e 0.
                h.Index = hardware.Count(x => x.Type == h.Type);
                hardware.Add(h);
            }
            foreach (Dictionary<string, object> d in Wmi.Query(escopo, "SELECT * FROM Sensor"))
            {
                Sensor s = new Sensor();
                s.Name = Wmi.GetString(d, "Name");
                s.Type = Wmi.GetString(d, "SensorType");
                // Sem valor vira NaN, que Json.Num escreve como null.
                s.Value = (float)(Wmi.GetNumber(d, "Value") ?? double.NaN);
                string pai = Wmi.GetString(d, "Parent");
                // A sensor goes to every item whose Id equals Parent; a sensor whose parent is not
                // listed is dropped.
                foreach (HwInfo h in hardware) if (h.Id == pai) h.Sensors.Add(s);
            }
            return hardware;
        }
    }
}

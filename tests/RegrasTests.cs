/*
 * Unit tests for JSON formatting, sensor lookup in HwInfo and WMI value conversion, each building
 * its input by hand with no WMI query.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Xunit;

namespace MonitorPC.Tests
{
    public class JsonTests
    {
        [Fact]
        public void Num_ArredondaComPontoInvarianteENullSemNumero()
        {
            CultureInfo antes = Thread.CurrentThread.CurrentCulture;
            // pt-BR uses a comma as decimal separator, so these asserts show Num writes a point
            // regardless of culture; 12.34567 becomes 12.346 and 5.0 loses its fraction.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            try
            {
                Assert.Equal("12.346", Json.Num(12.34567));
                Assert.Equal("5", Json.Num(5.0));
            }
            finally { Thread.CurrentThread.CurrentCulture = antes; }
            // Values with no JSON number form, NaN, infinity and null, all become the literal
            // null.
            Assert.Equal("null", Json.Num(double.NaN));
            Assert.Equal("null", Json.Num(double.PositiveInfinity));
            Assert.Equal("null", Json.Num(null));
        }

        [Fact]
        public void Str_EscapaEObj_DescartaParesVazios()
        {
            Assert.Equal("\"a\\\"b\\\\c\\n\\t\\u0001\"", Json.Str("a\"b\\c\n\t\u0001"));
            // Null and empty pairs are skipped, leaving no stray commas between a and b.
            Assert.Equal("{\"a\":1,\"b\":true}", Json.Obj(Json.PairNumber("a", 1), null, "", Json.PairBool("b", true)));
        }
    }

    public class HwInfoTests
    {
        private static Sensor S(string type, string name, float value)
        {
            return new Sensor { Type = type, Name = name, Value = value };
        }

        [Fact]
        public void Find_e_FindLike_SeguemAOrdemDosNomesSemCaixa()
        {
            HwInfo h = new HwInfo();
            h.Sensors.Add(S("Temperature", null, 1));
            h.Sensors.Add(S("Temperature", "Core Max", 2));
            h.Sensors.Add(S("Load", "cpu package", 3));
            // A null name, a matching name on the wrong type and an earlier Core Max check that
            // lookup filters by type and tries names in order.
            h.Sensors.Add(S("Temperature", "cpu package", 4));

            Assert.Equal(4, h.Find("Temperature", "CPU Package", "Core Max").Value);
            Assert.Equal(4, h.FindLike("Temperature", "PACKAGE", "Core").Value);
            Assert.Null(h.Find("Temperature", "Outro"));
        }

        [Fact]
        public void MaxOf_MantemOPrimeiroNoEmpateEAplicaOFiltro()
        {
            HwInfo h = new HwInfo();
            h.Sensors.Add(S("Temperature", "a", 50));
            h.Sensors.Add(S("Temperature", "b", 70));
            h.Sensors.Add(S("Temperature", "c", 70));
            h.Sensors.Add(S("Load", "d", 99));

            // b and c tie at 70, so the first one is kept; the Load sensor at 99 is ignored by
            // type.
            Assert.Equal("b", h.MaxOf("Temperature", null).Name);
            Assert.Equal("a", h.MaxOf("Temperature", s => s.Name == "a").Name);
        }
    }

    public class WmiTests
    {
        [Fact]
        public void Get_AchataArraysENullQuandoNaoConverte()
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            d["IPAddress"] = new string[] { "10.0.0.1", "fe80::1" };
            d["Texto"] = "abc";

            // The string array is joined with a comma and a space, the form IPAddress takes in the
            // JSON output.
            Assert.Equal("10.0.0.1, fe80::1", Wmi.GetString(d, "IPAddress"));
            Assert.Null(Wmi.GetNumber(d, "Texto"));
            Assert.Null(Wmi.GetBool(d, "Texto"));
        }
    }
}

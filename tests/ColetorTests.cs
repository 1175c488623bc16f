/*
 * Checks Coletar end to end against the text repository named by WMI_REPOSITORIO. One test goes
 * through ServicoGuardiao.Gravar and reads back the file it writes, and the other points at a
 * missing file. Expected output is compared as one exact string, so key order, number formatting
 * and array order all count.
 */
using System;
using System.IO;
using Xunit;

namespace MonitorPC.Tests
{
    // As duas leituras ficam numa classe so: WMI_REPOSITORIO vale para o processo inteiro.
    public class ColetorTests
    {
        [Fact]
        public void Gravar_EscreveALeituraDoRepositorio()
        {
            string pasta = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs four folders from the test output directory to the repository file; the
            // variable is read at each query, so setting it right before the call is enough.
            Environment.SetEnvironmentVariable("WMI_REPOSITORIO", Path.Combine(pasta, "..", "..", "..", "..", "stubs", "repositorio.txt"));
            // Gravar writes MonitorPC.json into the same base directory, which the assertion reads
            // back.
            new ServicoGuardiao().Gravar();

            // "CPU Package" vence "Core (Tctl/Tdie)", que vem antes, e "Core #1", o mais quente.
            Assert.Equal("{\"maquina\":" + Json.Str(Environment.MachineName) +
                ",\"sistema\":{\"nome\":\"Microsoft Windows 10 Pro\",\"memoriaTotalKB\":16711680,\"memoriaLivreKB\":8355840}" +
                ",\"cpu\":{\"nome\":\"AMD Ryzen 7 5800X 8-Core Processor\",\"nucleos\":8,\"carga\":12.5,\"temperatura\":54.75}" +
                ",\"gpus\":[{\"indice\":0,\"nome\":\"NVIDIA GeForce RTX 3070\",\"carga\":37,\"temperatura\":52,\"memoriaUsada\":2048}]" +
                ",\"discos\":[{\"nome\":\"Samsung SSD 980 1TB\",\"temperatura\":41,\"uso\":63.125}]" +
                ",\"redes\":[{\"nome\":\"Intel(R) Ethernet Controller I225-V\",\"ativa\":true,\"ip\":\"192.0.2.10, fe80::1\"}" +
                ",{\"nome\":\"WAN Miniport (IP)\",\"ativa\":false,\"ip\":null}]" +
                ",\"ventoinhas\":[{\"nome\":\"GPU Fan\",\"rpm\":1500},{\"nome\":\"Fan #1\",\"rpm\":1180}]}",
                File.ReadAllText(Path.Combine(pasta, "MonitorPC.json")));
        }

        [Fact]
        public void Coletar_SemWmiDevolveNullsEListasVazias()
        {
            // With no readable repository only maquina keeps a value; every WMI-backed field is
            // null and every list empty.
            Environment.SetEnvironmentVariable("WMI_REPOSITORIO", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "inexistente.txt"));

            Assert.Equal("{\"maquina\":" + Json.Str(Environment.MachineName) +
                ",\"sistema\":{\"nome\":null,\"memoriaTotalKB\":null,\"memoriaLivreKB\":null}" +
                ",\"cpu\":{\"nome\":null,\"nucleos\":null,\"carga\":null,\"temperatura\":null}" +
                ",\"gpus\":[],\"discos\":[],\"redes\":[],\"ventoinhas\":[]}",
                Coletor.Coletar());
        }
    }
}

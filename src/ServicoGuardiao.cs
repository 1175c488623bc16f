using System;
using System.IO;
using System.ServiceProcess;
using System.Threading;

namespace MonitorPC
{
    // Servico que grava a leitura da maquina em MonitorPC.json, na hora e depois a cada 5 segundos.
    internal class ServicoGuardiao : ServiceBase
    {
        private Timer timer;

        public ServicoGuardiao() { ServiceName = "MonitorPC"; }

        protected override void OnStart(string[] args)
        {
            timer = new Timer(delegate { Gravar(); }, null, 0, 5000);
        }

        protected override void OnStop()
        {
            timer.Dispose();
        }

        /// <summary>
        /// Replaces MonitorPC.json, beside the executable, with the current reading.
        /// </summary>
        internal void Gravar()
        {
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MonitorPC.json"), Coletor.Coletar());
        }
    }
}

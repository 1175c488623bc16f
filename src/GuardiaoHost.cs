/*
 * Hands control to the service runtime, which runs ServicoGuardiao.
 */
using System.ServiceProcess;

namespace MonitorPC
{
    internal static class GuardiaoHost
    {
        public static void Rodar()
        {
            ServiceBase.Run(new ServicoGuardiao());
        }
    }
}

/*
 * Starts the program by handing control straight to GuardiaoHost.Rodar.
 */
namespace MonitorPC
{
    internal static class Program
    {
        private static void Main()
        {
            GuardiaoHost.Rodar();
        }
    }
}

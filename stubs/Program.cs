// Starts the stand-in for the remote messaging service: mono MessagingServiceStub.exe [prefix]
using System;
using System.Threading;

namespace SYRIVO.Sdk.Stubs
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://localhost:8085/";
            using (new MessagingServiceStub(prefix))
            {
                Console.WriteLine("Messaging service stand-in serving " + prefix);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}

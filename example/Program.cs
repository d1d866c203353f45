/*
 * Builds one invoker for the "Example" configuration and prints what it returns for an echo, an
 * echo with caller parameters, a vault command and an unknown command.
 */
using EAPCADCmdInvokeHelper;
using System;

namespace EAPCADCmdInvokeExample
{
    internal class Program
    {
        private static void Main()
        {
            EAPCmdInvoker _invoker = new EAPCmdInvoker("Example", true);
            Console.WriteLine("Echo: " + _invoker.Invoke("Echo"));
            // The second argument is a JSON object of caller parameters for this call.
            Console.WriteLine("Echo with caller parameters: " + _invoker.Invoke("Echo", "{\"name\":\"caller\",\"layer\":\"0\"}"));
            Console.WriteLine("Vault (Exe): \"" + _invoker.Invoke("Vault", "{\"mode\":\"check in\"}") + "\"");
            Console.WriteLine("Unknown command: \"" + _invoker.Invoke("Unknown") + "\"");
        }
    }
}

/*
 * A plain stand-in for Windows' regasm.exe, which this machine (with no COM registry) lacks. Given
 * "/codebase ASSEMBLY", it loads the assembly and, for each public COM-visible class with a ProgId,
 * prints its ProgId, its Guid (the CLSID) and the codebase, and records them as one tab-separated
 * line in registry.tsv in the current directory.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Evmeria.StandIn.RegAsm
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string path = Path.GetFullPath(args[args.Length - 1]);
            string codebase = args.Contains("/codebase") ? path : string.Empty;
            Assembly assembly = Assembly.LoadFrom(path);
            ComVisibleAttribute assemblyVisible = assembly.GetCustomAttribute<ComVisibleAttribute>();
            foreach (Type type in assembly.GetExportedTypes().Where(t => t.IsClass))
            {
                ComVisibleAttribute visible = type.GetCustomAttribute<ComVisibleAttribute>() ?? assemblyVisible;
                ProgIdAttribute progId = type.GetCustomAttribute<ProgIdAttribute>();
                if (progId == null || (visible != null && !visible.Value)) continue;
                string clsid = "{" + type.GUID.ToString().ToUpperInvariant() + "}";
                Console.WriteLine("Registered {0} as CLSID {1}, codebase {2}", progId.Value, clsid, codebase);
                File.AppendAllText("registry.tsv", string.Join("\t", progId.Value, clsid, codebase) + Environment.NewLine);
            }
        }
    }
}

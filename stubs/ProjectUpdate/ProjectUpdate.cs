// Stand-in for the separate updater program ProjectUpdate.exe (not the real updater): it does no
// update, it only records how it was started in ProjectUpdate.log beside itself.
using System;
using System.IO;

namespace ProjectUpdate
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProjectUpdate.log");
            File.AppendAllText(log, DateTime.Now.ToString("s") + "\tstarted in " + Environment.CurrentDirectory
                + "\targs: " + string.Join(" ", args) + Environment.NewLine);
        }
    }
}

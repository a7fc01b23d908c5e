using System;
using System.IO;
using System.Reflection;
using Comm;
using Comm.Tables;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Mitara.Tests
{
    /// <summary>
    /// The program folder of the tests (LocalPath.RootPath, the test bin folder) laid anew with the
    /// sample unit's settings; the server stand-in and MariaDB are started by test.sh.
    /// </summary>
    internal static class TestEnv
    {
        public const string UnitGuid = "3f2b6c1e-8d4a-4c5b-9e7f-0a1b2c3d4e5f";
        public static readonly string ServerUrl = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("DSCS_PORT") ?? "8085") + "/";
        public static readonly string ServerData = Environment.GetEnvironmentVariable("DSCS_DATA") ?? "/tmp/mitara-dscs-data";

        public static string Repo
        {
            get
            {
                string dir = LocalPath.RootPath;
                while (!Directory.Exists(Path.Combine(dir, "samples")))
                    dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
                return dir;
            }
        }

        /// <summary>Clears Setting, Data, History and Log and puts the sample client settings back.</summary>
        public static void ResetClient()
        {
            foreach (string dir in new[] { LocalPath.SettingPath, LocalPath.DataPath, LocalPath.HistoryPath, LocalPath.LogPath })
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
            Directory.CreateDirectory(LocalPath.SettingPath);
            foreach (string file in Directory.GetFiles(Path.Combine(Repo, "samples", "client", "Setting")))
                File.Copy(file, LocalPath.SettingPath + Path.GetFileName(file));
        }

        /// <summary>A fresh program folder whose unit has downloaded its settings from the server.</summary>
        public static Company SyncedUnit()
        {
            ResetClient();
            Company c = new Company(UnitGuid);
            Assert.True(c.CheckIsOnLine(true));
            return c;
        }

        /// <summary>One run of a worker's task, as its thread would make it.</summary>
        public static void RunOnce(ThreadTaskBase task)
        {
            typeof(ThreadTaskBase).GetMethod("TaskWorkFunc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(task, null);
        }
    }
}

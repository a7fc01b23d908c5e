using System;
using System.IO;
using System.Text;
using System.Threading;
using Comm;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using Xunit;

namespace Mitara.Tests
{
    /// <summary>Comm's archive calls and the calls that need Windows programs (their stand-ins in stubs/).</summary>
    public class ZipTests
    {
        private static string NewDir()
        {
            // The Guid in "N" form (32 hex digits, no hyphens) gives each call its own folder.
            string dir = Path.Combine(Path.GetTempPath(), "ziptest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void RarRoundTripThroughWinRarStandIn()
        {
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\WinRAR.exe", false);
            Assert.False(ZIP.Exists());
            // The path is stored as the key's default value, named by the empty string.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\WinRAR.exe"))
                key.SetValue("", Path.Combine(TestEnv.Repo, "stubs", "winrar", "winrar"));
            Assert.True(ZIP.Exists());
            string work = NewDir(), folder = Path.Combine(work, "rows");
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.WriteAllText(Path.Combine(folder, "sub", "a.txt"), "行数据 1");

            // The folder holds a subfolder and is packed with password pw; the file comes back
            // under out/rows/sub, so the archive keeps the folder's own name at its top.
            ZIP.CompressRAR(folder, work, "rows.rar", "pw");
            Assert.True(File.Exists(Path.Combine(work, "rows.rar")));
            string target = Path.Combine(work, "out");
            Assert.Equal(target, ZIP.unCompressRAR(target, work, "rows.rar", "pw"));
            Assert.Equal("行数据 1", File.ReadAllText(Path.Combine(target, "rows", "sub", "a.txt")));
        }

        [Fact]
        public void CmdRunsTheCommandThroughCmdStandIn()
        {
            Environment.SetEnvironmentVariable("PATH", Path.Combine(TestEnv.Repo, "stubs", "cmd") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            string file = Path.Combine(NewDir(), "made-by-cmd.txt");
            // more output than a pipe holds comes first
            cmd.Cmd("seq 1 100000; echo hello > \"" + file + "\"", "Y");
            // Polls up to 50 times at 100 ms, about five seconds, then waits 200 ms more so the
            // write is done before reading.
            for (int i = 0; i < 50 && !File.Exists(file); i++) Thread.Sleep(100);
            Thread.Sleep(200);
            Assert.Equal("hello", File.ReadAllText(file).Trim());
        }

        [Fact]
        public void FolderZipRoundTrip()
        {
            string src = NewDir(), zip = Path.Combine(NewDir(), "all.zip"), dest = NewDir();
            File.WriteAllText(Path.Combine(src, "a.gz"), "first");
            File.WriteAllText(Path.Combine(src, "b.gz"), "second");
            File.WriteAllText(Path.Combine(src, "c.txt"), "not zipped");
            // an archive that cannot be written keeps the sources
            Assert.False(ZIP.ZipFile(src, "/dev/full", ""));
            Assert.Equal(3, Directory.GetFiles(src).Length);

            Assert.True(ZIP.ZipFile(src, zip, "pw"));
            // After a good archive the two .gz files have been taken and removed from the source
            // folder, while c.txt stays.
            Assert.Equal(new[] { "c.txt" }, Array.ConvertAll(Directory.GetFiles(src), Path.GetFileName));
            // A wrong password is reported through the "1;" prefix of the result, not by an
            // exception.
            Assert.StartsWith("1;", ZIP.unZipFile(zip, dest, "other"));
            Assert.False(ZIP.unZipFile(zip, dest, "pw").StartsWith("1;"));
            Assert.Equal("first", File.ReadAllText(Path.Combine(dest, "a.gz")));
            Assert.Equal("second", File.ReadAllText(Path.Combine(dest, "b.gz")));
        }

        [Fact]
        public void UnZipRefusesEntryOutsideItsFolder()
        {
            // Joined as is to dest, the entry ../escaped.txt would land in work beside dest;
            // unZipFile must report "1;" and write nothing there.
            string work = NewDir(), zip = Path.Combine(work, "evil.zip"), dest = Path.Combine(work, "dest");
            using (ZipOutputStream s = new ZipOutputStream(File.Create(zip)))
            {
                s.PutNextEntry(new ZipEntry("../escaped.txt"));
                byte[] data = Encoding.UTF8.GetBytes("x");
                s.Write(data, 0, data.Length);
            }
            Assert.StartsWith("1;", ZIP.unZipFile(zip, dest, ""));
            Assert.False(File.Exists(Path.Combine(work, "escaped.txt")));
        }

        [Fact]
        public void SingleFileZipRoundTripWithPassword()
        {
            string work = NewDir(), src = Path.Combine(work, "big.txt"), zip = Path.Combine(work, "big.zip"), back = Path.Combine(work, "back.txt");
            string text = new string('x', 50000) + "end";
            File.WriteAllText(src, text);
            ZIP.ZipsingleFile(src, zip, 6, "secret");
            // Unlike unZipFile, a wrong password here throws.
            Assert.ThrowsAny<Exception>(() => ZIP.UnZipSingleFile(zip, work, Path.Combine(work, "wrong.txt"), "other"));
            ZIP.UnZipSingleFile(zip, work, back, "secret");
            Assert.Equal(text, File.ReadAllText(back));
            // A bare file name as target is written into the folder given as the second argument,
            // here work.
            ZIP.UnZipSingleFile(zip, work, "plain.txt", "secret");
            Assert.Equal(text, File.ReadAllText(Path.Combine(work, "plain.txt")));
        }

        [Fact]
        public void GZipRoundTrip()
        {
            string work = NewDir(), src = Path.Combine(work, "a.txt"), gz = Path.Combine(work, "a.gz"), back = Path.Combine(work, "b.txt");
            File.WriteAllText(src, "压缩 " + new string('y', 3000));
            // gz is first filled with 10,000 bytes while the source is 3,007 bytes in UTF-8 (two
            // 3-byte characters, a space and 3,000 y), so the size check passes only if
            // CompressFile replaced the old content instead of adding to it.
            File.WriteAllText(gz, new string('z', 10000));
            ZIP.CompressFile(src, gz, "");
            Assert.True(new FileInfo(gz).Length < new FileInfo(src).Length);
            ZIP.UnCompressStringToFile(gz, back);
            Assert.Equal(File.ReadAllBytes(src), File.ReadAllBytes(back));
        }
    }
}

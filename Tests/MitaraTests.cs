using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Comm;
using Comm.Tables;
using DCS.Common;
using DCS.Interface;
using ICSharpCode.SharpZipLib.Zip;
using Mitara.Collect;
using Xunit;

namespace Mitara.Tests
{
    /// <summary>The program's jobs through its own workers, against MariaDB and the server stand-in.</summary>
    public class MitaraTests
    {
        /// <summary>
        /// The unit's SDCDQSFN settings file, which the tests edit column by column, such as the
        /// time held in SDCDQSFN_CJSJ.
        /// </summary>
        private static string Qsfn { get { return LocalPath.GetSettingPath(TestEnv.UnitGuid, "SDCDQSFN"); } }
        /// <summary>
        /// Built by plain concatenation, so LocalPath.DataPath must end with a directory separator
        /// for this to name a subfolder.
        /// </summary>
        private static string DataDir { get { return LocalPath.DataPath + TestEnv.UnitGuid; } }

        private static string[] Collected()
        {
            // A missing folder gives an empty array, so Single() and Assert.Empty still work
            // before any worker has created it.
            return Directory.Exists(DataDir) ? Directory.GetFiles(DataDir, "*.rar") : new string[0];
        }

        /// <summary>
        /// Returns the archive's DataFileInfo, read as XML from the entry named by
        /// ZipWriter.InfoEntryName, and hands back the UTF-8 text of the data entry in rows; with
        /// several data entries each read overwrites rows, so only the last survives.
        /// </summary>
        private static DataFileInfo ReadDataFile(string rar, out string rows)
        {
            using (ZipFile zf = new ZipFile(rar))
            {
                // Set before the loop so an archive holding only the info entry yields an empty
                // string.
                rows = "";
                foreach (ZipEntry entry in zf)
                    if (entry.Name != ZipWriter.InfoEntryName)
                        using (StreamReader r = new StreamReader(zf.GetInputStream(entry), Encoding.UTF8))
                            rows = r.ReadToEnd();
                using (StreamReader r = new StreamReader(zf.GetInputStream(zf.GetEntry(ZipWriter.InfoEntryName)), Encoding.UTF8))
                    return Serializer.DeXmlSerialize<DataFileInfo>(r.ReadToEnd());
            }
        }

        /// <summary>
        /// Sets the schedule time to the current minute and runs the date-time judge once. One
        /// collection pass must then write a single archive for yesterday with two rows, and the
        /// table log must record that file as completed.
        /// </summary>
        [Fact]
        public void ScheduledCollectionWritesTheRows()
        {
            TestEnv.SyncedUnit();
            CollectDateTimeJudge judge = new CollectDateTimeJudge();
            string now;
            // The loop repeats when the minute rolls over during a pass: written as 09:59 with the
            // clock at 10:00 when the judge finishes, the check compares 10:00 with 09:59 and
            // writes 10:00 again, so the last pass ran with the setting equal to the clock.
            do
            {
                now = DateTime.Now.ToString("HH:mm");
                XMLController.addColByFile(Qsfn, "SDCDQSFN_CJSJ", now);
                TestEnv.RunOnce(judge);
            } while (now != DateTime.Now.ToString("HH:mm"));
            TestEnv.RunOnce(Collection.CollectionThread);

            string rows;
            DataFileInfo info = ReadDataFile(Collected().Single(), out rows);
            string yesterday = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");
            Assert.Equal(yesterday, info.QSRQ);
            Assert.Equal(2, info.RecCount);
            Assert.Equal("djbh", info.Fields[0].FieldName);
            // Fields in a row are separated by NUL characters; the date is yyyyMMdd here but
            // yyyy-MM-dd in the info's QSRQ.
            Assert.StartsWith("XS001\0" + DateTime.Today.AddDays(-1).ToString("yyyyMMdd") + "\0SP01\0", rows);
            Assert.Contains("XS002\0", rows);
            // The log is matched on the archive's file name together with the exact completion
            // message, so different wording fails.
            Assert.Contains(TableLogBuffer.BufferObj.GetLogs(), l => l.FileName == Path.GetFileName(Collected()[0]) && l.CollectErrMsg == "采集完成！");
        }

        [Fact]
        public void UploadLandsOnServerAndMovesToHistory()
        {
            TestEnv.ResetClient();
            Directory.CreateDirectory(DataDir);
            // A new Guid in the content keeps a file left by an earlier run from passing the
            // comparison below.
            byte[] content = Encoding.UTF8.GetBytes("collected file " + Guid.NewGuid());
            File.WriteAllBytes(Path.Combine(DataDir, "sent.rar"), content);

            TestEnv.RunOnce(SendData.SendDataThread);

            Assert.Equal(content, File.ReadAllBytes(Path.Combine(TestEnv.ServerData, "uploads", "DEMO01", "sent.rar")));
            Assert.Empty(Collected());
            Assert.True(File.Exists(Path.Combine(LocalPath.HistoryPath + TestEnv.UnitGuid, "sent.rar")));
        }

        /// <summary>
        /// A pending task (STATUS 1) for DEMO01 dated three days back is put in tasks.xml. The task
        /// worker picks it up and the collection pass writes one archive for that day, named from
        /// ServerTask, with the single row XS003. The task's status is then written back as 0.
        /// </summary>
        [Fact]
        public void ImmediateTaskIsCollectedAndReported()
        {
            TestEnv.SyncedUnit();
            string tasksFile = Path.Combine(TestEnv.ServerData, "tasks.xml");
            DataTable tasks = new DataTable("Task");
            foreach (string col in new[] { "PZID", "SDCDDWZTXXPZ_CJFABH", "SDCDDWZTXXPZ_RWLX", "SDCDDWZTXXPZ_LJSCSJ", "STATUS" })
                tasks.Columns.Add(col);
            tasks.Rows.Add("DEMO01", "FA01", "3", DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd"), "1");
            tasks.WriteXml(tasksFile, XmlWriteMode.WriteSchema);

            TestEnv.RunOnce(CollectionImmediateTask.ThreadObj);
            TestEnv.RunOnce(Collection.CollectionThread);

            string rows;
            DataFileInfo info = ReadDataFile(Collected().Single(), out rows);
            Assert.Equal(DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd"), info.QSRQ);
            Assert.StartsWith("ServerTask", info.SourceFileName);
            Assert.Equal(1, info.RecCount);
            Assert.StartsWith("XS003\0", rows);
            DataSet back = new DataSet();
            back.ReadXml(tasksFile);
            Assert.Equal("0", back.Tables[0].Rows[0]["STATUS"]);
        }

        /// <summary>
        /// Starts the unit three days back and checks the missed-day warning. It lists missed days
        /// without collecting them, and a day whose log is deleted drops out of the next warning.
        /// Once SDCDCJDX_CANMISS is 0, the checker's log empties and a collection pass writes one
        /// archive per day still listed.
        /// </summary>
        [Fact]
        public void MissedCollectionsAreWarnedDismissedAndRequeued()
        {
            TestEnv.SyncedUnit();
            TableLogBuffer.BufferObj.DeleteAll();
            XMLController.addColByFile(Qsfn, "SDCDQSFN_KSSJ", DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd"));
            XMLController.addColByFile(Qsfn, "SDCDQSFN_CJSJ", "8点");
            DataTable warned = null;
            // The handler keeps the table from the latest event, so each assertion below reads the
            // table of the last WarningForm call.
            ShowWarningForm handler = (dt, skin) => warned = dt;
            WarningThread.ThreadObj.ShowWarningFormEvent += handler;
            try
            {
                // asked by the user before the thread's first run, with a time not in HH:mm form
                WarningThread.ThreadObj._ls = null;
                // The call must still list missed days, so neither a null _ls nor an unparsable
                // time may stop the check.
                WarningThread.ThreadObj.WarningForm(true);
                Assert.NotEmpty(warned.Rows);

                XMLController.addColByFile(Qsfn, "SDCDQSFN_CJSJ", "00:00");
                WarningThread.ThreadObj._ls = new LocalSet();
                WarningThread.ThreadObj.WarningForm(false);
                // four days expected (today-3 to today); days that other tests collected are not missed
                int missed = warned.Rows.Count;
                // Two is the floor: of four expected days, the scheduled and immediate-task tests
                // collect one day each, leaving two.
                Assert.InRange(missed, 2, 4);
                foreach (DataRow row in warned.Rows)
                    Assert.InRange(PubFunc.FormatDate(row["QSRQ"].ToString()), DateTime.Today.AddDays(-4), DateTime.Today.AddDays(-1));
                Assert.Empty(Collected());

                // Dismisses the first listed day: its log is built from the row and deleted, so
                // the next warning has one row fewer.
                CollectDataUnitCheckor.BufferObj.DeleteLog(new DLog(warned.Rows[0]));
                WarningThread.ThreadObj.WarningForm(false);
                Assert.Equal(missed - 1, warned.Rows.Count);

                XMLController.addColByFile(LocalPath.GetSettingPath(TestEnv.UnitGuid, "SDCDCJDX"), "SDCDCJDX_CANMISS", "0");
                CollectDataUnitCheckor.BufferObj.CheckCollectInfo();
                Assert.Equal(0, CollectDataUnitCheckor.BufferObj.GetLogTable().Rows.Count);
                TestEnv.RunOnce(Collection.CollectionThread);
                // One archive per day still listed: with three missed and one dismissed, two
                // archives.
                Assert.Equal(missed - 1, Collected().Length);
            }
            finally
            {
                // The event and the checker's buffer belong to static singletons, so they are
                // undone here even when an assertion fails.
                WarningThread.ThreadObj.ShowWarningFormEvent -= handler;
                CollectDataUnitCheckor.BufferObj.DeleteAll();
            }
        }

        [Fact]
        public void ServerSyncReportsVersionAndCollectTimes()
        {
            TestEnv.SyncedUnit();
            CollectionDownAndUploadInfo.ThreadObj.VersionInfo = "9.8.7.6";
            TestEnv.RunOnce(CollectionDownAndUploadInfo.ThreadObj);
            string reports = File.ReadAllText(Path.Combine(TestEnv.ServerData, "reports.txt"));
            Assert.Contains("DEMO01\tClientVersion\t9.8.7.6", reports);
            Assert.Contains("DEMO01\tCollectTime\tJX001\t示例经销商\t08:00", reports);
        }

        /// <summary>
        /// The local updater is first overwritten with text, so equal bytes afterwards show
        /// updateProjectForm fetched the copy served from stubs/dscs-server/site/Update.
        /// </summary>
        [Fact]
        public void UpdaterIsBroughtUpToDateFromServer()
        {
            string local = Path.Combine(Application.StartupPath, "ProjectUpdate.exe");
            File.WriteAllText(local, "old updater");
            new UpdateHelp().updateProjectForm("ProjectUpdate.exe", PubFunc.DealUrl(TestEnv.ServerUrl));
            Assert.Equal(File.ReadAllBytes(Path.Combine(TestEnv.Repo, "stubs", "dscs-server", "site", "Update", "ProjectUpdate.exe")), File.ReadAllBytes(local));
            Assert.IsType<System.Drawing.Icon>(new System.ComponentModel.ComponentResourceManager(typeof(frmUpdate)).GetObject("$this.Icon"));
        }

        /// <summary>
        /// With ten kept days, files last written eleven days back are removed while one written
        /// ten days back stays, so only files strictly older than the kept days go.
        /// </summary>
        [Fact]
        public void MaintenancePurgesOnlyOlderThanKeptDays()
        {
            TestEnv.ResetClient();
            string history = LocalPath.HistoryPath + TestEnv.UnitGuid;
            Directory.CreateDirectory(history);
            Directory.CreateDirectory(LocalPath.LogPath);
            string oldFile = Path.Combine(history, "old.rar"), newFile = Path.Combine(history, "new.rar");
            string oldLog = LocalPath.LogPath + "20000101.txt";
            foreach (string f in new[] { oldFile, newFile, oldLog })
                File.WriteAllText(f, "x");
            File.SetLastWriteTime(oldFile, DateTime.Today.AddDays(-11));
            File.SetLastWriteTime(oldLog, DateTime.Today.AddDays(-11));
            File.SetLastWriteTime(newFile, DateTime.Today.AddDays(-10));

            TheadBackRun.ThreadObj.SetBackupDay("10");
            TestEnv.RunOnce(TheadBackRun.ThreadObj);

            Assert.False(File.Exists(oldFile));
            Assert.False(File.Exists(oldLog));
            Assert.True(File.Exists(newFile));
        }

        /// <summary>
        /// Runs the main window on its own STA thread, as Windows Forms requires. When shown, the
        /// window records whether six workers are alive, writes a marker through the text log
        /// buffer and closes. The text log worker must then have stopped, with the marker written
        /// to today's log.
        /// </summary>
        [Fact]
        public void MainWindowStartsWorkersAndFlushesLogsOnClose()
        {
            TestEnv.ResetClient();
            bool[] alive = null;
            Exception error = null;
            Thread ui = new Thread(() =>
            {
                try
                {
                    frmMain form = new frmMain();
                    form.Shown += (s, e) =>
                    {
                        alive = new[] { TxtLogBuffer.BufferObj.IsAlive, TableLogBuffer.BufferObj.IsAlive, Collection.CollectionThread.IsAlive,
                            SendData.SendDataThread.IsAlive, WarningThread.ThreadObj.IsAlive, CollectDataUnitCheckor.BufferObj.IsAlive };
                        TxtLogBuffer.BufferObj.Write("window test", "marker-of-the-window-test");
                        form.Close();
                    };
                    Application.Run(form);
                }
                catch (Exception e) { error = e; }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // The one-minute limit turns a window that never closes into a failure instead of a
            // hang.
            Assert.True(ui.Join(60000));
            // Exceptions on the window thread are caught into error and checked here, since they
            // would not reach the test otherwise.
            Assert.Null(error);
            Assert.Equal(new[] { true, true, true, true, true, true }, alive);
            Assert.False(TxtLogBuffer.BufferObj.IsAlive);
            // Today's log is named yyyyMMdd.txt and read as UTF-16 (Encoding.Unicode).
            Assert.Contains("marker-of-the-window-test", File.ReadAllText(LocalPath.LogPath + DateTime.Today.ToString("yyyyMMdd") + ".txt", Encoding.Unicode));
            Assert.True(File.Exists(LocalPath.GetPath("Setting", "", "LocalSet")));
        }
    }
}

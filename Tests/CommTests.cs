/*
 * Tests the Comm layer with xUnit: syncing settings and checking a login, collect scheme filters,
 * a local settings round trip, start-with-system entries and log buffers. It also tests that
 * ThreadTaskBase runs again after an error and stops at once, date helpers, and mail sent to an
 * SMTP listener on the loopback address. Several tests share client files through TestEnv, so they
 * depend on ResetClient or SyncedUnit to put them in a known state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Comm;
using Comm.Tables;
using Xunit;

namespace Mitara.Tests
{
    public class CommTests
    {
        [Fact]
        public void SyncWritesServerTablesAndWrongPasswordGetsNone()
        {
            // After a sync, the unit's SDCDQSFN and SDCDCJDX setting files exist.
            TestEnv.SyncedUnit();
            Assert.True(File.Exists(LocalPath.GetSettingPath(TestEnv.UnitGuid, "SDCDQSFN")));
            Assert.True(File.Exists(LocalPath.GetSettingPath(TestEnv.UnitGuid, "SDCDCJDX")));

            TestEnv.ResetClient();
            // The DLMM column of Config is set, on every row, to the encryption of a different
            // password. After the reset and CheckIsOnLine(true), which still returns true, the
            // test asserts the SDCDQSFN file is absent.
            XMLController.addColByFile(LocalPath.GetPath("Setting", "", "Config"), "DLMM", Company.LocalAES.AESEncrypt("wrong"));
            Assert.True(new Company(TestEnv.UnitGuid).CheckIsOnLine(true));
            Assert.False(File.Exists(LocalPath.GetSettingPath(TestEnv.UnitGuid, "SDCDQSFN")));
        }

        [Fact]
        public void SchemeFiltersAndDataSource()
        {
            Company c = TestEnv.SyncedUnit();
            // The synced unit has one collect scheme, and the query text of its first collect
            // object starts with "select".
            c.getCollectScheme(true);
            Assert.Single(c.CollectScheme);
            Assert.Equal("select", c.CollectScheme[0].CJDXLIST[0].SDCDCJDX_QCLNR.Substring(0, 6));

            // The scheme is kept with WT01 and JXS01 but dropped when the second list holds only
            // OTHER.
            c.getCollectScheme(new List<string> { "WT01" }, new List<string> { "JXS01" });
            Assert.Single(c.CollectScheme);
            c.getCollectScheme(new List<string> { "WT01" }, new List<string> { "OTHER" });
            Assert.Empty(c.CollectScheme);
            // UseDataSource is true for JXS01 and false for the similar code JX001.
            Assert.True(c.UseDataSource("JXS01"));
            Assert.False(c.UseDataSource("JX001"));
        }

        [Fact]
        public void LocalSetRoundTripKeepsMailPasswordEncrypted()
        {
            TestEnv.ResetClient();
            // a settings file of an older version, without ISAUTORUN
            MSet.createLocalSet();
            string path = LocalPath.GetPath("Setting", "", "LocalSet");
            System.Data.DataSet old = XMLController.XmlToDataTableByFile(path);
            // The ISAUTORUN column is removed, so saveLocalSet must cope with a file that lacks
            // it.
            old.Tables[0].Columns.Remove("ISAUTORUN");
            XMLController.DataTable2XML(path, old.Tables[0]);
            MSet.saveLocalSet(new Dictionary<string, string> {
                { "SMAILPASSWORD", Company.LocalAES.AESEncrypt("mail-secret") }, { "WARNINGTIME", "120" }, { "ISAUTOCOLLECT", "false" }, { "ISAUTORUN", "false" } });
            // The file must not contain the plain mail password, while LocalSet reads it back
            // decrypted. LOOKANDFEEL, which was not in the saved values, reads as "Blue".
            Assert.DoesNotContain("mail-secret", File.ReadAllText(LocalPath.GetPath("Setting", "", "LocalSet")));
            LocalSet ls = new LocalSet();
            Assert.Equal("mail-secret", ls._SMAILPASSWORD);
            Assert.Equal("120", ls._WARNINGTIME);
            Assert.Equal("false", ls._ISAUTOCOLLECT);
            Assert.Equal("false", ls._ISAUTORUN);
            Assert.Equal("Blue", ls._LOOKANDFEEL);
        }

        [Fact]
        public void StartWithSystemEntryIsWrittenAndRemoved()
        {
            // setAotuStateBar gives "true" while the entry exists and "" after it is removed. A
            // second delete returns false.
            Assert.True(Mconfig.SetAutoRun("RaltafenGSSDCDTEST", "/opt/Mitara.exe"));
            Assert.Equal("true", Mconfig.setAotuStateBar("TEST"));
            Assert.True(Mconfig.DeleteAutoRun("RaltafenGSSDCDTEST"));
            Assert.Equal("", Mconfig.setAotuStateBar("TEST"));
            Assert.False(Mconfig.DeleteAutoRun("RaltafenGSSDCDTEST"));
        }

        [Fact]
        public void LogBuffersFlushOnStopAndReadBack()
        {
            TestEnv.ResetClient();
            TxtLogBuffer txt = new TxtLogBuffer();
            txt.Write("header", "body text");
            // Stop writes out what is buffered, so GetLog finds the text.
            txt.Stop();
            Assert.Contains("body text", txt.GetLog());

            TableLogBuffer table = new TableLogBuffer();
            // Two writes for the same file and unit, with "0" and then "1", read back as one
            // record carrying both the collect message and the send message.
            table.WriteLog(new DLog { FileName = "a.rar", CompanyLocalGuid = TestEnv.UnitGuid, CollectErrMsg = "采集完成！" }, "0");
            table.WriteLog(new DLog { FileName = "a.rar", CompanyLocalGuid = TestEnv.UnitGuid, SendErrMsg = "上传成功！" }, "1");
            table.Stop();
            List<DLog> back = new TableLogBuffer().GetLogs();
            Assert.Single(back);
            Assert.Equal("上传成功！", back[0].SendErrMsg);
            Assert.Equal("采集完成！", back[0].CollectErrMsg);
        }

        /// <summary>
        /// This task throws on its first run only. Runs is changed with Interlocked because the
        /// test thread reads it while the worker increments it.
        /// </summary>
        private class FailingOnce : ThreadTaskBase
        {
            public int Runs;
            public FailingOnce() { Interval = 1; TaskName = "failing-once"; }
            protected override void TaskWorkFunc()
            {
                if (Interlocked.Increment(ref Runs) == 1)
                    throw new InvalidOperationException("first run fails");
            }
        }

        [Fact]
        public void ThreadRunsAgainAfterAnErrorAndStopsAtOnce()
        {
            string logged = "";
            TxtLogBufferAddLogEvent handler = s => logged += s;
            TxtLogBuffer.BufferObj.AddLogEvent += handler;
            FailingOnce task = new FailingOnce();
            task.Start();
            // The test waits up to 5 s (50 × 100 ms) for the second run, which comes about 1 s
            // after the failed first one.
            for (int i = 0; i < 50 && task.Runs < 2; i++) Thread.Sleep(100);
            // A one-hour Interval makes the next wait long. The 1.2 s sleep lets any wait begun
            // with the old 1 s value finish, so Stop has to wake a long wait.
            task.Interval = 3600;
            Thread.Sleep(1200);
            task.Stop();
            // If this count has not changed 300 ms later, Stop ended the wait and no further run
            // started.
            int runs = task.Runs;
            Thread.Sleep(300);
            TxtLogBuffer.BufferObj.AddLogEvent -= handler;
            Assert.True(runs >= 2);
            Assert.Equal(runs, task.Runs);
            // The exception text reaches TxtLogBuffer's AddLogEvent through the catch in Run.
            Assert.Contains("first run fails", logged);
        }

        [Fact]
        public void DateRules()
        {
            // FormatDate accepts yyyyMMdd and yyyy-MM-dd, and gives DateTime.MinValue for a day
            // that does not exist, such as 30 February.
            Assert.Equal(new DateTime(2026, 12, 14), PubFunc.FormatDate("20261214"));
            Assert.Equal(new DateTime(2026, 2, 3), PubFunc.FormatDate("2026-02-03"));
            Assert.Equal(DateTime.MinValue, PubFunc.FormatDate("2026-02-30"));
            Assert.True(PubFunc.CompareVersion("1.0.0.9", "1.0.1.0"));
            Assert.False(PubFunc.CompareVersion("1.2.0", "1.1.9"));
            // Day 31 of the previous month becomes 30 November, the last day that month has.
            // Monday a week back from Monday 14 December is 7 December.
            Assert.Equal(new DateTime(2026, 11, 30), new DateTime(2026, 12, 14).GetMonthUpOfDate(31, -1));
            Assert.Equal(new DateTime(2026, 12, 7), new DateTime(2026, 12, 14).GetWeekUpOfDate(DayOfWeek.Monday, -1));

            DateAnalysis da = new DateAnalysis(PubFunc.DealUrl(TestEnv.ServerUrl), "", "");
            // Each date expression has four comma-separated parts. The SERVERDAY expression with
            // -1, D, DAY is expected to give yesterday as yyyyMMdd. From Wednesday 27 June 2012,
            // WEEKSTARTDATE gives Monday 25 June.
            Assert.Equal(DateTime.Today.AddDays(-1).ToString("yyyyMMdd"), da.getDate("<DATE>SERVERDAY,-1,D,DAY</DATE>"));
            Assert.Equal("20120625", da.getDate("<DATE>20120627,0,D,WEEKSTARTDATE</DATE>"));
            // a Sunday ends its week
            Assert.Equal("20120625", da.getDate("<DATE>20120701,0,D,WEEKSTARTDATE</DATE>"));
            // Sunday 1 July 2012 is its own week's end date.
            Assert.Equal("20120701", da.getDate("<DATE>20120701,0,D,WEEKENDDATE</DATE>"));
            // Both assertions expect 1: one for 47 hours counted in days, and one for 59 days
            // counted in months.
            Assert.Equal(1, DateController.DateDiff(DateInterval.Day, DateTime.Today, DateTime.Today.AddHours(47)));
            Assert.Equal(1, DateController.DateDiff(DateInterval.Month, DateTime.Today, DateTime.Today.AddDays(59)));
        }

        [Fact]
        public void MailReachesSmtpServer()
        {
            // Port 0 lets the OS pick a free port. The server thread takes two connections, one
            // for each mail sent below.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            StringBuilder received = new StringBuilder();
            Thread server = new Thread(() => ServeSmtp(listener, received, 2));
            server.Start();
            LocalSet ls = new LocalSet();
            ls._SMAIL = "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            ls._SMAILUSER = "sender@example.com";
            ls._SMAILPASSWORD = "pw";
            ls._RMAIL = "receiver@example.com";
            // sendMailTest returns "true" when the exchange with the server succeeds.
            Assert.Equal("true", Other.sendMailTest(ls, "test"));
            System.Data.DataTable dt = new System.Data.DataTable();
            foreach (string col in new[] { "CompanyName", "DistributorName", "CJDXMC", "QSRQ", "JSRQ", "DCDate" })
                dt.Columns.Add(col);
            dt.Rows.Add("Unit-A", "Distributor-B", "Object-C", "2026-12-01", "2026-12-02", "20261203");
            Other.sendMail(ls, dt);
            // The join is capped at 10 s so a stuck exchange cannot hang the test.
            server.Join(10000);
            listener.Stop();
            string all = received.ToString();
            Assert.Contains("RCPT TO:<receiver@example.com>", all);
            // The body of the last message, after its DATA line, is decoded before the distributor
            // name is looked for.
            Assert.Contains("Distributor-B", Decode(all.Substring(all.LastIndexOf("DATA"))));
            // Once the listener has stopped, sendMailTest returns something other than "true".
            Assert.NotEqual("true", Other.sendMailTest(ls, "test"));
        }

        /// <summary>
        /// Takes the text after the first blank line, which ends the headers, up to the line
        /// holding only ".". It joins the lines and decodes them as Base64 UTF-8, and falls back to
        /// the raw text when that is not Base64.
        /// </summary>
        private static string Decode(string message)
        {
            message = message.Replace("\r\n", "\n");
            string text = message.Substring(message.IndexOf("\n\n") + 2);
            text = text.Substring(0, text.IndexOf("\n.\n"));
            try { return Encoding.UTF8.GetString(Convert.FromBase64String(text.Replace("\n", ""))); }
            catch (FormatException) { return text; }
        }

        /// <summary>A minimal SMTP listener: answers each command and records what it is sent.</summary>
        private static void ServeSmtp(TcpListener listener, StringBuilder received, int mails)
        {
            for (int m = 0; m < mails; m++)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream ns = client.GetStream())
                {
                    StreamReader r = new StreamReader(ns, Encoding.ASCII);
                    StreamWriter w = new StreamWriter(ns, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
                    // 220 is the SMTP greeting a client waits for before it sends EHLO.
                    w.WriteLine("220 localhost");
                    string line;
                    while ((line = r.ReadLine()) != null)
                    {
                        received.AppendLine(line);
                        // After DATA the server replies 354 and records body lines until a lone
                        // "." line, then confirms with 250.
                        if (line.StartsWith("DATA"))
                        {
                            w.WriteLine("354 go on");
                            while ((line = r.ReadLine()) != null && line != ".")
                                received.AppendLine(line);
                            received.AppendLine(".");
                            w.WriteLine("250 queued");
                        }
                        else if (line.StartsWith("QUIT")) { w.WriteLine("221 bye"); break; }
                        else if (line.StartsWith("EHLO")) w.WriteLine("250 localhost");
                        else w.WriteLine("250 ok");
                    }
                }
            }
        }
    }
}

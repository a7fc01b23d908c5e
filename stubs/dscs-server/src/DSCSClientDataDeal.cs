// Stand-in for the collection server's web service (not the real server): one web method per
// call the client makes, doing the work from files in its data folder:
//   accounts.xml            table Account: PZID, DLMM (password), WTGS (unit name), GUID (the unit's
//                           key: each chunk the client appends is AES-encrypted with it)
//   update.xml              <version> of the client the server offers, served as is
//   units/<PZID>/<T>.xml    the unit's settings tables, one table a file, named after the file
//   tasks.xml               table Task: PZID, SDCDDWZTXXPZ_CJFABH, _RWLX, _LJSCSJ, STATUS (1 pending)
//   reports.txt             client versions and collection times reported, one line each
//   uploads/<PZID>/         files sent through the transfer calls
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Web.Services;
using System.Xml;

namespace DscsServer
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class DSCSClientDataDeal : WebService
    {
        public static string DataDir;
        private static readonly object _lock = new object();
        private static readonly Dictionary<string, string> _tokens = new Dictionary<string, string>();
        private static readonly HashSet<string> _transfers = new HashSet<string>();

        [WebMethod]
        public string GetServerVersion()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(DataDir, "update.xml"));
            return doc.DocumentElement.SelectSingleNode("version").InnerText.Trim();
        }

        [WebMethod]
        public byte[] GetServerVersionXMLData()
        {
            return File.ReadAllBytes(Path.Combine(DataDir, "update.xml"));
        }

        [WebMethod]
        public string GetServerToday()
        {
            return DateTime.Today.ToString("yyyyMMdd");
        }

        [WebMethod]
        public string GetConfig(string key)
        {
            DataTable accounts = ReadTable("accounts.xml");
            return key == "WTGS" && accounts.Rows.Count > 0 ? accounts.Rows[0]["WTGS"].ToString() : "";
        }

        [WebMethod]
        public string Login(string pzid, string password)
        {
            foreach (DataRow dr in ReadTable("accounts.xml").Rows)
            {
                if (dr["PZID"].ToString() == pzid && dr["DLMM"].ToString() == password)
                {
                    string token = Guid.NewGuid().ToString("N");
                    lock (_lock) _tokens[token] = pzid;
                    return token;
                }
            }
            return "";
        }

        [WebMethod]
        public bool CheckToken(string token)
        {
            lock (_lock) return token != null && _tokens.ContainsKey(token);
        }

        [WebMethod]
        public DataSet GetCollectInfo(string token, string pzid)
        {
            DataSet ds = new DataSet("CollectInfo");
            string dir = Path.Combine(DataDir, "units", pzid ?? "");
            if (!Authorized(token, pzid) || !Directory.Exists(dir))
                return ds;
            foreach (string file in Directory.GetFiles(dir, "*.xml"))
            {
                DataTable table = ReadTable(file).Copy();
                table.TableName = Path.GetFileNameWithoutExtension(file);
                ds.Tables.Add(table);
            }
            return ds;
        }

        [WebMethod]
        public void UpdateClientVersion(string token, string pzid, string version)
        {
            Report(token, pzid, "ClientVersion\t" + version);
        }

        [WebMethod]
        public void UpdateDistributorCollectTime(string token, string pzid, string jxdm, string jxmc, string cjsj)
        {
            Report(token, pzid, "CollectTime\t" + jxdm + "\t" + jxmc + "\t" + cjsj);
        }

        [WebMethod]
        public DataSet GetImmediateTaskInfo(string token, string pzid)
        {
            DataTable tasks = ReadTable("tasks.xml");
            DataTable result = tasks.Clone();
            result.TableName = "Task";
            if (Authorized(token, pzid))
                foreach (DataRow dr in tasks.Rows)
                    if (dr["PZID"].ToString() == pzid && dr["STATUS"].ToString() == "1")
                        result.ImportRow(dr);
            DataSet ds = new DataSet("ImmediateTask");
            ds.Tables.Add(result);
            return ds;
        }

        [WebMethod]
        public void UpdateTaskStatus(string token, string pzid, string fabh, string status)
        {
            if (!Authorized(token, pzid))
                return;
            lock (_lock)
            {
                DataTable tasks = ReadTable("tasks.xml");
                if (tasks.Rows.Count == 0)
                    return;
                foreach (DataRow dr in tasks.Rows)
                    if (dr["PZID"].ToString() == pzid && dr["SDCDDWZTXXPZ_CJFABH"].ToString() == fabh)
                        dr["STATUS"] = status;
                tasks.WriteXml(Path.Combine(DataDir, "tasks.xml"), XmlWriteMode.WriteSchema);
            }
        }

        [WebMethod]
        public bool BeginApplyForTransFile(string handle)
        {
            if (!CheckToken(handle))
                return false;
            lock (_lock) _transfers.Add(handle);
            Directory.CreateDirectory(UploadDir(handle));
            return true;
        }

        [WebMethod]
        public void CreateNewFile(string handle, string fileName)
        {
            File.WriteAllBytes(UploadPath(handle, fileName), new byte[0]);
        }

        [WebMethod]
        public void AppendFile(string handle, byte[] data, int size, string fileName)
        {
            byte[] plain = Decrypt(data, size, UnitGuid(handle));
            using (FileStream fs = new FileStream(UploadPath(handle, fileName), FileMode.Append))
                fs.Write(plain, 0, plain.Length);
        }

        [WebMethod]
        public void DeleteFile(string handle, string fileName)
        {
            File.Delete(UploadPath(handle, fileName));
        }

        [WebMethod]
        public void RenameFile(string handle, string oldName, string newName)
        {
            File.Move(UploadPath(handle, oldName), UploadPath(handle, newName));
        }

        [WebMethod]
        public void EndApplyForTransFile(string handle)
        {
            lock (_lock) _transfers.Remove(handle);
        }

        private static bool Authorized(string token, string pzid)
        {
            string owner;
            lock (_lock) return token != null && _tokens.TryGetValue(token, out owner) && owner == pzid;
        }

        private static void Report(string token, string pzid, string line)
        {
            if (!Authorized(token, pzid))
                throw new UnauthorizedAccessException("token");
            lock (_lock)
                File.AppendAllText(Path.Combine(DataDir, "reports.txt"), DateTime.Now.ToString("s") + "\t" + pzid + "\t" + line + "\n");
        }

        private static string UnitGuid(string handle)
        {
            string pzid;
            lock (_lock) _tokens.TryGetValue(handle, out pzid);
            foreach (DataRow dr in ReadTable("accounts.xml").Rows)
                if (dr["PZID"].ToString() == pzid)
                    return dr["GUID"].ToString();
            throw new UnauthorizedAccessException("no transfer session");
        }

        /// <summary>AES-CBC with PKCS7; key: the text in UTF-8, padded with zeros to 32 bytes; IV: its first 16 bytes.</summary>
        private static byte[] Decrypt(byte[] data, int size, string key)
        {
            byte[] k = new byte[32], iv = new byte[16], text = Encoding.UTF8.GetBytes(key);
            Array.Copy(text, k, Math.Min(text.Length, k.Length));
            Array.Copy(k, iv, iv.Length);
            using (Aes aes = Aes.Create())
            using (ICryptoTransform t = aes.CreateDecryptor(k, iv))
                return t.TransformFinalBlock(data, 0, size);
        }

        private static string UploadDir(string handle)
        {
            string pzid;
            lock (_lock)
                if (!_transfers.Contains(handle) || !_tokens.TryGetValue(handle, out pzid))
                    throw new UnauthorizedAccessException("no transfer session");
            return Path.Combine(DataDir, "uploads", pzid);
        }

        private static string UploadPath(string handle, string fileName)
        {
            return Path.Combine(UploadDir(handle), Path.GetFileName(fileName));
        }

        private static DataTable ReadTable(string file)
        {
            DataSet ds = new DataSet();
            string path = Path.Combine(DataDir, file);
            if (File.Exists(path))
                ds.ReadXml(path);
            return ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }
    }
}

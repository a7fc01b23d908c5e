/*
 * Builds one zip file with SharpZipLib. The constructor creates the file, sets compression level 6
 * and, when a password is given, encryption, then writes DataFileInfo.xml as the first entry.
 * PutDCSDataFile adds each data file under its bare name. Finish writes the zip directory, and
 * Close releases the file.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip;

namespace DCS.Interface
{
    /// <summary>
    /// 写采集数据文件：一个zip，内含DataFileInfo（XML）与数据文件，密码不为空时加密
    /// </summary>
    public class ZipWriter
    {
        /// <summary>
        /// 数据文件信息在压缩包中的名称
        /// </summary>
        public const string InfoEntryName = "DataFileInfo.xml";

        private readonly ZipOutputStream _zip;

        public ZipWriter(DataFileInfo info, string path, string password)
        {
            _zip = new ZipOutputStream(File.Create(path));
            _zip.SetLevel(6);
            if (!string.IsNullOrEmpty(password))
                _zip.Password = password;
            _zip.PutNextEntry(new ZipEntry(InfoEntryName) { DateTime = DateTime.Now });
            // CloseOutput = false stops disposing the XmlWriter from closing the zip stream, so
            // only the entry is closed next. The XML is UTF-8 without a BOM and indented.
            using (XmlWriter writer = XmlWriter.Create(_zip, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true, CloseOutput = false }))
                new XmlSerializer(typeof(DataFileInfo)).Serialize(writer, info);
            _zip.CloseEntry();
        }

        /// <summary>
        /// 将数据文件加入压缩包
        /// </summary>
        public void PutDCSDataFile(string file)
        {
            // Backslashes become the platform separator, so Path.GetFileName strips a
            // Windows-style folder on any OS: "C:\d\rows.txt" gives "rows.txt". The entry time is
            // the file's last write time.
            _zip.PutNextEntry(new ZipEntry(Path.GetFileName(file.Replace('\\', Path.DirectorySeparatorChar))) { DateTime = File.GetLastWriteTime(file) });
            using (FileStream fs = File.OpenRead(file))
            {
                fs.CopyTo(_zip);
            }
            _zip.CloseEntry();
        }

        public void Finish()
        {
            // Finish completes the archive but leaves the stream open. Close closes the stream and
            // the file under it.
            _zip.Finish();
        }

        public void Close()
        {
            _zip.Close();
        }
    }
}

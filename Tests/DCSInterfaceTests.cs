/*
 * Tests that a TxtFileBuffer file and a DataFileInfo packed by ZipWriter can be read back with
 * SharpZipLib's ZipFile and the same password. It also tests that AES text decrypts with the same
 * key but not with another key or with input that is not ciphertext.
 */
using System;
using System.IO;
using System.Text;
using DCS.Common;
using DCS.Interface;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Mitara.Tests
{
    public class DCSInterfaceTests
    {
        [Fact]
        public void DataFileHoldsInfoAndRows()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            string txt = Path.Combine(dir, "rows.txt"), dat = Path.Combine(dir, "rows.dat");
            // A buffer limit of 4 with 3-character items forces flushes partway through, so the
            // test checks that flushed and leftover text end up in order.
            TxtFileBuffer buffer = new TxtFileBuffer(4, txt);
            buffer.BeginSave();
            foreach (string v in new[] { "A1\0", "B1\0", "A2\0", "B2\0" })
                buffer.SaveTxt(v);
            buffer.EndSave();

            DataFileInfo info = new DataFileInfo { ClientID = "C1", RecCount = 2 };
            info.Fields.Add(new DataFileField("A"));
            info.Fields.Add(new DataFileField("B"));
            ZipWriter zip = new ZipWriter(info, dat, "pw");
            zip.PutDCSDataFile(txt);
            zip.Finish();
            zip.Close();

            using (ZipFile zf = new ZipFile(dat) { Password = "pw" })
            {
                string xml = Read(zf, ZipWriter.InfoEntryName);
                // The declaration shows utf-8, taken from the XmlWriterSettings in ZipWriter.
                Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>", xml);
                DataFileInfo back = Serializer.DeXmlSerialize<DataFileInfo>(xml);
                Assert.Equal("C1", back.ClientID);
                Assert.Equal(2, back.RecCount);
                Assert.Equal(new[] { "A", "B" }, back.Fields.ConvertAll(f => f.FieldName).ToArray());
                // The entry is named with the bare file name, and the NUL separators survive
                // unchanged.
                Assert.Equal("A1\0B1\0A2\0B2\0", Read(zf, "rows.txt"));
            }
            Directory.Delete(dir, true);
        }

        private static string Read(ZipFile zf, string name)
        {
            using (StreamReader r = new StreamReader(zf.GetInputStream(zf.GetEntry(name)), Encoding.UTF8))
                return r.ReadToEnd();
        }

        [Fact]
        public void AesRoundTripAndWrongKeyFails()
        {
            string cipher = new AES("key-one").AESEncrypt("secret 密码");
            Assert.Equal("secret 密码", new AES("key-one").AESDecrypt(cipher));
            // Another key or a non-Base64 input must throw rather than return text.
            Assert.ThrowsAny<Exception>(() => new AES("key-two").AESDecrypt(cipher));
            Assert.ThrowsAny<Exception>(() => new AES("key-one").AESDecrypt("plain text"));
        }
    }
}

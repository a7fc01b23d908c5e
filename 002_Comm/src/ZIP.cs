/*
 * Packs and unpacks files in three formats: ZIP through SharpZipLib streams, single-file GZip
 * through System.IO.Compression, and RAR by starting the WinRAR program whose path is read from
 * the registry. Each public static method opens and closes its own streams or process, so no state
 * is shared between calls. The ZIP extractor checks each entry name with IsInsideFolder before
 * writing anything, and both RAR methods pass each path and password through QuoteArgument when
 * building the command line. Errors surface differently: ZipFile logs and returns false, unZipFile
 * returns a "1; " message, and most other methods let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Tar;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using System.IO.Compression;
using Microsoft.Win32;

namespace Comm
{
    /// <summary>
    /// 压缩解压类
    /// </summary>
    public class ZIP
    {
        #region ZIP
        /// <summary>
        /// 压缩文件 
        /// </summary>
        /// <param name="FolderToZip">待压缩文件目录</param>
        /// <param name="FileToZip">压缩后生成的文件</param>
        /// <param name="PassWord">密码</param>
        /// <returns></returns>
        public static bool ZipFile(string FolderToZip, string FileToZip, string PassWord)
        {
            // Result flag; it becomes false only when the try block below throws, and the
            // exception text is then written to TxtLogBuffer.
            bool blRec = true;

            ZipEntry entry = null;
            FileStream fs = null;
            // One Crc32 instance serves every entry; it is Reset before each file so checksums do
            // not carry over between entries.
            Crc32 crc = new Crc32();

            //生成的压缩文件  
            ZipOutputStream s = new ZipOutputStream(File.Create(FileToZip));
            s.SetLevel(9); //设置压缩等级，由低到高0～9
            // A null or empty password leaves the archive unencrypted.
            if (!String.IsNullOrEmpty(PassWord))
                s.Password = PassWord;
            
            // Creating the output file and setting the level happen before this try, so if
            // FileToZip cannot be created the exception goes to the caller instead of turning into
            // a false return.
            try
            {
                // Only the top level of FolderToZip is scanned; files in subfolders are not
                // included.
                string[] Files = Directory.GetFiles(FolderToZip);
                // Paths added to the archive are kept here so they can be deleted only after the
                // archive has been finished and closed.
                List<string> zipped = new List<string>();

                foreach (string file in Files)
                {
                    // Only files whose last three characters are ".gz" in any letter case are
                    // archived, for example "log1.GZ"; other files are left untouched. A folder
                    // with no such files still yields a valid empty archive and a true result.
                    if (file.Substring(file.Length - 3, 3).ToLower() == ".gz")
                    {
                        //打开压缩文件  
                        fs = File.OpenRead(file);

                        // Each file is read fully into memory in one buffer sized to its length,
                        // so very large files need that much memory.
                        byte[] buffer = new byte[fs.Length];
                        fs.Read(buffer, 0, buffer.Length);

                        entry = new ZipEntry(Path.GetFileName(file));
                        entry.DateTime = DateTime.Now;
                        // Size and Crc are set on the entry before PutNextEntry, so the entry
                        // header already carries both values when it is written.
                        entry.Size = fs.Length;

                        fs.Close();

                        crc.Reset();
                        crc.Update(buffer);

                        entry.Crc = crc.Value;

                        s.PutNextEntry(entry);
                        s.Write(buffer, 0, buffer.Length);
                        zipped.Add(file);
                    }
                }

                // Finish writes the archive's central directory; Close then releases the file so
                // the originals can be removed.
                s.Finish();
                s.Close();
                //压缩文件完整后，删除掉原来的文件
                foreach (string file in zipped)
                    File.Delete(file);
            }
            catch (System.Exception ex)
            {
                blRec = false;
                TxtLogBuffer.BufferObj.Write(ex.ToString(), "");
            }
            finally
            {
                // fs is only non-null here if an exception happened between opening a .gz file and
                // closing it in the loop.
                if (fs != null)
                {
                    fs.Close();
                    fs = null;
                }
                //出错时也关闭压缩文件；已出错的，关闭时的错误不再另报
                try { s.Close(); }
                catch { }
                if (entry != null)
                {
                    entry = null;
                }
                GC.Collect();
                GC.Collect(1);

            }
            return blRec;
        }
        /// <summary>
        /// 解压文件(目录结构压缩)
        /// </summary>
        /// <param name="TargetFile"></param>
        /// <param name="fileDir">解压文件目录</param>
        /// <param name="strPassword">密码</param>
        /// <returns>成功返回解压目录，失败返回错误信息</returns>
        public static string unZipFile(string TargetFile, string fileDir, string strPassword)
        {
            // Returned unchanged, a single space, when the archive contains no entries.
            string unZipDir = " ";
            ZipInputStream s = null;

            try
            {
                s = new ZipInputStream(File.OpenRead(TargetFile.Trim()));
                // strPassword must not be null, since its Length is read; a null value ends up as
                // a "1; " error string through the catch below.
                if (strPassword.Length > 0)
                    s.Password = strPassword;

                ZipEntry theEntry;
                string rootDir = fileDir;
                if (!Directory.Exists(rootDir))
                {
                    Directory.CreateDirectory(rootDir);
                }
                string strDirName = " ";
                // GetNextEntry moves the stream to the next entry; the Read calls further down
                // then return that entry's uncompressed bytes until they return 0.
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    // Each entry is checked before any directory or file is created for it, so one
                    // bad entry stops extraction with an error string; entries already written
                    // stay on disk.
                    if (!IsInsideFolder(fileDir, theEntry.Name))
                    {
                        throw new InvalidDataException("Entry " + theEntry.Name + " lies outside the target folder.");
                    }
                    // strDirName holds the first path segment: for an entry "a\b\c.txt"
                    // GetDirectoryName gives "a\b", which the cut below shortens to "a\".
                    strDirName = Path.GetDirectoryName(theEntry.Name);
                    //去掉\
                    if (strDirName.IndexOf("\\") >= 0)
                    {
                        strDirName = strDirName.Substring(0, strDirName.IndexOf("\\") + 1);
                    }
                    string directorName = Path.GetDirectoryName(theEntry.Name);
                    string fileName = Path.GetFileName(theEntry.Name);
                    // Any entry with a folder part sends its file into fileDir plus that folder,
                    // creating the folder if needed; for "a\b\c.txt" and fileDir "D:\out" this is
                    // "D:\out\a\b".
                    if (directorName != "")
                    {
                        rootDir = fileDir + "\\" + directorName;
                        if (!Directory.Exists(rootDir))
                        {
                            Directory.CreateDirectory(rootDir);
                        }
                    }
                    else if (directorName == " " && fileName != "")
                    {
                        rootDir = fileDir;
                    }
                    else if (directorName != " " && fileName != "")          //将解压出来的文件放到路径下面
                    {
                        if (directorName.IndexOf("\\") > 0)
                        {
                            rootDir = fileDir + "\\" + directorName;
                        }
                    }
                  
                    // The reported directory is the one chosen for the last entry processed, taken
                    // before the adjustment below.
                    unZipDir = rootDir;

                    //去掉包含的文件夹的名称
                    if(directorName == strDirName)
                    {
                        rootDir = fileDir + "\\" + strDirName;
                    }
                    // Entries with no file name are folder entries; they only cause the directory
                    // creation above and write no file.
                    if (fileName != String.Empty)
                    {
                        rootDir += "\\";
                        // Collapses doubled separators that arise when fileDir already ends with a
                        // backslash or the joined parts add one.
                        rootDir = rootDir.Replace("\\\\", "\\");                           

                        // File.Create overwrites an existing file of the same name without asking.
                        using (FileStream streamWriter = File.Create(rootDir + fileName))
                        {
                            int size = 2048;
                            byte[] data = new byte[2048];
                            while (true)
                            {
                                // Copies the current entry in 2048-byte chunks; a 0 return means
                                // that entry's data is exhausted.
                                size = s.Read(data, 0, data.Length);
                                if (size > 0)
                                {
                                    streamWriter.Write(data, 0, size);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }

                s.Close();
                return unZipDir;
            }
            catch (System.Exception ex)
            {
                // Failures are reported in the return value, not thrown: the text starts with "1;
                // " followed by the exception message, which callers must check for to tell it
                // from a directory path.
                return "1; " + ex.Message;
            }
            finally
            {
                // Close runs again here even after the successful Close above, so the input file
                // is released on every path out of the method.
                if (s != null)
                {
                    s.Close();
                }
            }
        }
        /// <summary>
        /// 判断条目解压后的路径是否位于目标目录内
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string entryName)
        {
            // The base is normalised to a full path ending in exactly one separator, so "C:\out"
            // does not also accept siblings such as "C:\outside".
            string basePath = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // Path.Combine plus GetFullPath resolves ".." segments and rooted names: with base
            // "C:\out\" the entry "..\x.txt" becomes "C:\x.txt", which fails the prefix test and
            // is rejected.
            string target = Path.GetFullPath(Path.Combine(basePath, entryName));
            // The comparison ignores case, matching how Windows treats paths.
            return target.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="FileToZip">待压缩的文件</param>
        /// <param name="ZipedFile">压缩后的生成文件的目录</param>
        /// <param name="CompressionLevel">压缩率0(无压缩)到9(压缩率最高)</param>
        /// <param name="strPassword">密码</param>
        public static void ZipsingleFile(string FileToZip, string ZipedFile, int CompressionLevel, string strPassword)
        {
            // A missing source file is reported by throwing, before any output file is created.
            if (!System.IO.File.Exists(FileToZip))
            {
                throw new FileNotFoundException("The specified file " + FileToZip + " could not be found. Zipping aborderd");
            }

            using (FileStream StreamToZip = new FileStream(FileToZip, FileMode.Open, FileAccess.Read))
            using (FileStream ZipFile = File.Create(ZipedFile))
            {
                // strPassword must not be null because its Length is read; an empty string means
                // no encryption.
                ZipOutputStream ZipStream = new ZipOutputStream(ZipFile);
                if (strPassword.Length > 0)
                    ZipStream.Password = strPassword;
                // The archive always holds exactly one entry with the fixed name "ZippedFile",
                // whatever the source file was called; UnZipSingleFile supplies the real name when
                // extracting.
                ZipEntry ZipEntry = new ZipEntry("ZippedFile");
                ZipStream.PutNextEntry(ZipEntry);
                ZipStream.SetLevel(CompressionLevel);
                byte[] buffer = new byte[20000];
                // The first chunk of up to 20000 bytes is written before the loop; an empty source
                // writes zero bytes and skips the loop.
                int sizeRead = StreamToZip.Read(buffer, 0, buffer.Length);
                ZipStream.Write(buffer, 0, sizeRead);
                try
                {
                    // Reading continues until the running total equals the source length, e.g.
                    // 45000 bytes are copied as 20000, 20000 and 5000.
                    while (sizeRead < StreamToZip.Length)
                    {
                        int sizeReadAdd;
                        sizeReadAdd = StreamToZip.Read(buffer, 0, buffer.Length);
                        ZipStream.Write(buffer, 0, sizeReadAdd);
                        sizeRead = sizeRead + sizeReadAdd;
                    }
                }
                catch (System.Exception ex)
                {
                    throw ex;
                }
                // Finish writes the entry trailer and central directory before Close; the using
                // blocks then dispose the file streams.
                ZipStream.Finish();
                ZipStream.Close();
            }
        }

        /// <summary>
        /// 解压文件(单文件压缩)
        /// </summary>
        /// <param name="TargetFile">待解压文件路径</param>
        /// <param name="fileDir">解压文件的目录</param>
        /// <param name="strUnzipName">解压后文件的名称(包括扩展名)</param>
        /// <param name="strPassword">密码</param>
        /// <returns></returns>
        public static void UnZipSingleFile(string TargetFile, string fileDir, string strUnzipName, string strPassword)
        {
            ZipInputStream s = null;
            try
            {
                s = new ZipInputStream(File.OpenRead(TargetFile));

                if (strPassword.Length > 0)
                    s.Password = strPassword;

                ZipEntry theEntry;
                // Every entry is written to the same output path, so for an archive with several
                // entries the file ends up holding the last entry's data.
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    string rootDir = fileDir;

                    // With an empty strUnzipName nothing is written, though the entries are still
                    // walked through.
                    if (strUnzipName != string.Empty)
                    {
                        // Path.Combine joins the directory and the caller's name; fileDir must
                        // already exist, as it is not created here.
                        using (FileStream streamWriter = File.Create(Path.Combine(fileDir, strUnzipName)))
                        {
                            int size = 2048;
                            byte[] data = new byte[2048];
                            while (true)
                            {
                                size = s.Read(data, 0, data.Length);
                                if (size > 0)
                                {
                                    streamWriter.Write(data, 0, size);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (s != null)
                    s.Close();
            }
        }
        #endregion

        #region GZip
        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="sourceFile">压缩文件名</param>
        /// <param name="destinationFile">生成文件名</param>
        /// <param name="strPassworsd">密码(暂不支持)</param>
        public static void CompressFile(string sourceFile, string destinationFile, string strPassworsd)
        {
            // A missing source throws FileNotFoundException before any output file is touched.
            if (!System.IO.File.Exists(sourceFile))
                throw new System.IO.FileNotFoundException();

            byte[] sourceBytes = null;
            System.IO.FileStream input = null;
            System.IO.FileStream output = null;
            GZipStream Compress = null;
            try
            {
                input = new System.IO.FileStream(sourceFile, FileMode.Open, FileAccess.Read, FileShare.Read);
                // The whole source is loaded into one array sized by the file length, so the
                // method works on files that fit in memory.
                sourceBytes = new byte[input.Length];
                int iBytesRead = input.Read(sourceBytes, 0, sourceBytes.Length);
                // A short read is treated as a failure and becomes an ApplicationException, which
                // the catch below rewraps with a Chinese message.
                if (iBytesRead != sourceBytes.Length)
                {
                    // 读取的字节数与文件长度不一致
                    throw new System.ApplicationException();
                }
                
                output = new FileStream(destinationFile, FileMode.Create, FileAccess.Write);
                // leaveOpen is true, so closing the GZipStream does not close output; that is why
                // output is closed separately in finally.
                Compress = new GZipStream(output, CompressionMode.Compress, true);
                Compress.Write(sourceBytes, 0, sourceBytes.Length);
            }
            catch (System.ApplicationException appExc)
            {
                throw new System.Exception("压缩文件时发生错误，错误信息：" + appExc.Message);
            }
            finally
            {
                //GZip 比较特别，它不能在复制完后关闭它的 stream...
                if (input != null) input.Close();
                // The GZipStream must be closed before output: closing it flushes the remaining
                // compressed data and the gzip footer into output, and closing output first would
                // leave a truncated file.
                if (Compress != null) Compress.Close();
                if (output != null) output.Close();
            }
        }


        /// <summary>
        /// 解压文件
        /// </summary>
        /// <param name="gzfileName"></param>
        /// <param name="ungzfileName"></param>
        public static void UnCompressStringToFile(string gzfileName, string ungzfileName)
        {
            byte[] by;
            // The file stream is kept open after the GZipStream is closed (leaveOpen true); the
            // outer using disposes it.
            using (System.IO.FileStream fsUnCompressedFile = new FileStream(gzfileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (System.IO.Compression.GZipStream UnGZipStream = new GZipStream(fsUnCompressedFile, System.IO.Compression.CompressionMode.Decompress, true))
            {


                //注意：指定的长度是gzip文件中定制的原始文件长度，所申请数据流的大小。
                by = new byte[4];


                // A zero-length input writes nothing and creates no output file.
                if (fsUnCompressedFile.Length > 0) //原始大于零的话不是空文件．
                {
                    // The gzip format stores the uncompressed size modulo 2^32 in the last four
                    // bytes of the file, little-endian; those bytes are read and the position
                    // reset to 0 so decompression starts at the header.
                    fsUnCompressedFile.Position = (int)fsUnCompressedFile.Length - 4;  //Position指原始文件名Stream的当前位置。原始文件长度存于Stream的最后４个4字节构成的长整数值。
                    fsUnCompressedFile.Read(by, 0, 4);// fs_unCompressedFile.Read 读取４个字节构成一个整数，即原始文件的长度，int 4个字节
                    fsUnCompressedFile.Position = 0;

                    // BitConverter reads in the machine's byte order, which matches the gzip field
                    // on little-endian machines.
                    int iOriginalFileLen = System.BitConverter.ToInt32(by, 0);//获得原始文件长度
                    // The buffer is the stored size plus 100 bytes of slack, e.g. an original of
                    // 250 bytes gets a 350-byte buffer.
                    byte[] original_byte_arr = new byte[iOriginalFileLen + 100];//申请原始大小＋100个字节的空间 扩展100个字节

                    int iReadedSum = 0;
                    int iAcumulate = 0;

                    while (true)
                    {
                        // Reads up to 100 bytes at the running offset; for 250 original bytes the
                        // calls return 100, 100, 50 and then 0, leaving 250 in the buffer.
                        int i_iReadLen = UnGZipStream.Read(original_byte_arr, iAcumulate, 100);// UnGZipStream.Read 一次读取100个

                        if (i_iReadLen == 0)//因为不知道是否读取完了，所以一直读取，返回读取的字节数不为零才代表实际读到数据。
                        {
                            break;
                        }
                        iAcumulate += i_iReadLen;//当前总共读取总数
                        // iReadedSum and iAcumulate grow together; iReadedSum is the count written
                        // to the output file.
                        iReadedSum += i_iReadLen;
                    }

                    // FileMode.Create replaces any existing file at ungzfileName.
                    FileStream fs_write = new FileStream(ungzfileName, FileMode.Create);//设置文件写路径．
                    fs_write.Write(original_byte_arr, 0, iReadedSum);//写入目标文件。
                    fs_write.Close();

                }
            }
        }
        #endregion


        #region RAR
        /// <summary>
        /// 是否有压缩位置
        /// </summary>
        /// <returns></returns>
        public static bool Exists()
        {
            // WinRAR counts as installed when its App Paths key exists and its default value holds
            // a non-empty path; that same value is what both RAR methods launch.
            RegistryKey R_local = Registry.LocalMachine;
            RegistryKey R_sub = R_local.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\WinRAR.exe");
            return R_sub != null && !String.IsNullOrEmpty(Convert.ToString(R_sub.GetValue("")));
        }

        /// <summary>
        /// 压缩Rar
        /// </summary>
        /// <param name="patch">输出绝对路径，不包含压缩后的文件名</param>
        /// <param name="rarPatch">输入绝对路径</param>
        /// <param name="rarName">压缩后的文件名</param>
        public static void CompressRAR(string patch, string rarPatch, string rarName, string strPassword)
        {
            try
            {
                string path;
                //从注册表里面获得压缩程序的安装路径
                RegistryKey R_local = Registry.LocalMachine;
                // If the key is missing, R_sub is null and the GetValue call throws, so callers
                // can check Exists first.
                RegistryKey R_sub = R_local.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\WinRAR.exe");
                object R_obpath = R_sub.GetValue("");
                path = R_obpath.ToString();
                R_sub.Close();

                //生成目录
                System.IO.Directory.CreateDirectory(patch);

                //组装压缩参数
                string Parms;
                if (strPassword.Length > 0)
                {
                    // Builds WinRAR's "a" (add) command with -p for the password and -r for
                    // recursion; every caller-supplied value is quoted so spaces or quotes cannot
                    // split it into extra arguments.
                    Parms = " a   -p" + QuoteArgument(strPassword) + " " + QuoteArgument(rarName) + " " + QuoteArgument(patch) + " -r";
                }
                else
                { 
                    Parms = " a    " + QuoteArgument(rarName) + " " + QuoteArgument(patch) + " -r";
                }
                System.Diagnostics.ProcessStartInfo StartInfo = new System.Diagnostics.ProcessStartInfo();
                StartInfo.FileName = path;
                StartInfo.Arguments = Parms;
                StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                // The working directory is rarPatch, so relative names in rarName and patch are
                // resolved against it by WinRAR.
                StartInfo.WorkingDirectory = rarPatch;
                System.Diagnostics.Process p = new System.Diagnostics.Process();
                p.StartInfo = StartInfo;
                p.Start();
                // The call blocks until WinRAR exits; its exit code is not read, so a failed
                // archive run is not reported to the caller.
                p.WaitForExit();
                p.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 解压Rar文件
        /// </summary>
        /// <param name="unRarPatch">解压文件到目录</param>
        /// <param name="rarPatch">从指定目录读取源文件</param>
        /// <param name="rarName">源文件名称(待解压的文件名称)，如：a.rar</param>
        public static string unCompressRAR(string unRarPatch, string rarPatch, string rarName, string strPassword)
        {
            try
            {
                string path;
                //从注册表里面获得压缩程序的安装路径
                RegistryKey R_local = Registry.LocalMachine;
                RegistryKey R_sub = R_local.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\WinRAR.exe");
                object R_obpath = R_sub.GetValue("");
                path = R_obpath.ToString();
                R_sub.Close();

                //生成目录
                if (!Directory.Exists(unRarPatch))
                {
                    Directory.CreateDirectory(unRarPatch);
                }

                //组装压缩参数
                string Parms;
                if (strPassword.Length > 0)
                {
                    // "x" extracts with stored paths and -y answers yes to prompts such as
                    // overwriting, so the run needs no user input.
                    Parms = "x -p" + QuoteArgument(strPassword) + " " + QuoteArgument(rarName) + " " + QuoteArgument(unRarPatch) + " -y";
                }
                else
                {
                    Parms = "x " + QuoteArgument(rarName) + " " + QuoteArgument(unRarPatch) + " -y";
                }
                System.Diagnostics.ProcessStartInfo StartInfo = new System.Diagnostics.ProcessStartInfo();
                StartInfo.FileName = path;
                StartInfo.Arguments = Parms;
                StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                StartInfo.WorkingDirectory = rarPatch;
                System.Diagnostics.Process p = new System.Diagnostics.Process();
                p.StartInfo = StartInfo;
                p.Start();
                p.WaitForExit();
                p.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // unRarPatch is returned whether or not WinRAR succeeded, since the process exit code
            // is not examined.
            return unRarPatch;
        }

        /// <summary>
        /// 将参数加上引号，防止命令行参数注入
        /// </summary>
        private static string QuoteArgument(string value)
        {
            // An empty or null value becomes a pair of quotes, so it still counts as one empty
            // argument.
            if (string.IsNullOrEmpty(value))
                return "\"\"";
            StringBuilder sb = new StringBuilder("\"");
            // Counts the backslashes immediately before the current character; their meaning
            // depends on whether a quote follows.
            int backslashes = 0;
            foreach (char ch in value)
            {
                if (ch == '\\')
                {
                    backslashes++;
                }
                else
                {
                    if (ch == '"')
                        sb.Append('\\', backslashes + 1);
                    // Backslashes not followed by a quote stay as they are, so the count resets on
                    // any other character.
                    backslashes = 0;
                }
                sb.Append(ch);
            }
            // Trailing backslashes are doubled before the closing quote so they do not escape it:
            // C:\dir\ becomes "C:\dir\\".
            sb.Append('\\', backslashes);
            sb.Append('"');
            return sb.ToString();
        }
        #endregion
      }
}

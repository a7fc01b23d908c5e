/*
 * Uploads finished collection archives to each company's server, oldest first, then moves them to
 * a history folder. On each pass the work function lists .rar files under LocalPath.DataPath and
 * derives the company from each file's folder. It opens a transfer session through that company's
 * DataDealProxy, sends the file in AES-encrypted chunks under a temporary .dat name, and renames
 * it remotely. A file that fails to transfer stays in place and is retried on a later pass; every
 * attempt writes a transfer log record.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Web.Services;
using DCS.Common;
using Comm; //LocalPath
using Comm.Tables;
using PeldeZo.NETDB;
using DCS.Interface;
using System.Threading;

namespace Mitara.Collect
{
    public class SendData : ThreadTaskBase
    {
        public SendData()
        {
            this.Interval = 10;//线程休眠间隔为10秒
            TaskName = "客户端上传线程";
        }

        protected override void TaskWorkFunc()
        {
            try
            {
                //如果文件夹不存在，退出
                if (!Directory.Exists(LocalPath.DataPath)) return;
                //传输文件队列
                DirectoryInfo dirInfo = new DirectoryInfo(LocalPath.DataPath);
                // Only .rar files are listed, so archives that Collection is still writing as .dat
                // are ignored.
                FileInfo[] fia = dirInfo.GetFiles("*.rar", System.IO.SearchOption.AllDirectories);
                SortedList<string, string> slfile = new SortedList<string, string>();
                // Keys combine the millisecond write time with the full path, which keeps them
                // unique for SortedList.Add and orders the files oldest first.
                foreach (FileInfo fi in fia) slfile.Add(fi.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss.fff") + fi.FullName, fi.FullName);
                List<string> flist = new List<string>();
                foreach (string f in slfile.Values) flist.Add(f);
                while (flist.Count != 0)
                {
                    //取传输队列中最老的文件，开始上传

                    string filefullpath = flist[0].ToString();
                    // A file removed since the listing is dropped from the queue.
                    if (!File.Exists(filefullpath))
                    {
                        flist.Remove(filefullpath);
                        continue;
                    }
                    DLog dlog = new DLog();
                    try
                    {
                        string rarfn = Path.GetFileName(filefullpath);
                        dlog.FileName = rarfn;
                        dlog.TransBeginTime = System.DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss");
                        //取得单位guid
                        string guid = Path.GetDirectoryName(filefullpath).Replace(LocalPath.DataPath, "");
                        // The company GUID is the file's folder path with DataPath removed,
                        // matching where Collection places its files.
                        dlog.CompanyLocalGuid = guid;

                        string datfn = Path.ChangeExtension(rarfn, "dat");

                        // Files for a company without a CompanyURL are deleted without being
                        // uploaded.
                        Company c = new Company(guid);
                        //如果获取不到单位地址
                        if (string.IsNullOrEmpty(c.CompanyURL))
                        {
                            flist.Remove(filefullpath);
                            File.Delete(filefullpath);
                            dlog.SendErrMsg = "此委托单位信息有误.删除文件不上传。";
                            continue;
                        }
                        //文件上传
                        //建立交换通道
                        c.DataDealProxy.Timeout = 15000;//修改超时时间为15秒
                        // Login returns the handle used by every later proxy call in this
                        // transfer.
                        string fsHandle = c.DataDealProxy.Login(c.PZID, c.DLMM);//登录
                        bool flag = false;
                        // Makes up to three attempts to open the transfer, sleeping three minutes
                        // after each failure, the last one included; the whole upload thread waits
                        // meanwhile. If all attempts fail, the file stays on disk for a later
                        // pass.
                        for (int i = 0; i < 3; i++) //如果由于各种原因没连接上，重试3次，每次3分钟后
                        {
                            flag = c.DataDealProxy.BeginApplyForTransFile(fsHandle);
                            if (flag)//只要有一次成功则正常退出
                                break;
                            System.Threading.Thread.Sleep(60000 * 3);//如果无法连接，等待3分钟再试
                        }
                        if (!flag)
                        {
                            dlog.SendErrMsg = "传输申请失败，稍后将重新传输该文件。";
                            TxtLogBuffer.BufferObj.Write("[" + filefullpath + "]传输申请失败，稍后将重新传输该文件。", "");
                            continue;
                        }

                        try
                        {
                            //建立文件
                            c.DataDealProxy.CreateNewFile(fsHandle, datfn);
                            //上传文件
                            FileStream fs = new FileStream(filefullpath, FileMode.Open, FileAccess.Read);
                            try
                            {
                                // Reads 24576-byte chunks, encrypts each one separately with a key
                                // from CompanyGuid, appends it, and pauses one second per chunk.
                                // Example: a 100,000-byte file goes as four full chunks plus one
                                // of 1,696 bytes, taking at least five seconds.
                                byte[] bdata = new byte[24576];
                                int size = 0;
                                //创建加密对象
                                AES aes = new AES(c.CompanyGuid);//guid为密钥
                                while ((size = fs.Read(bdata, 0, bdata.Length)) > 0)
                                {
                                    byte[] encryptedData = aes.AESEncrypt(bdata, 0, size);
                                    c.DataDealProxy.AppendFile(fsHandle, encryptedData, encryptedData.Length, datfn);
                                    System.Threading.Thread.Sleep(1000);
                                }
                            }
                            finally
                            {
                                fs.Close();
                            }
                            //重命名文件
                            c.DataDealProxy.DeleteFile(fsHandle, rarfn);
                            // Data is appended under the .dat name and only renamed to the .rar
                            // name once complete, after any remote file with that name is deleted,
                            // so a partial upload never carries the final name.
                            c.DataDealProxy.RenameFile(fsHandle, datfn, rarfn);
                        }
                        finally
                        {
                            //释放交换通道
                            c.DataDealProxy.EndApplyForTransFile(fsHandle);
                        }
                        dlog.SendErrMsg = "上传成功！";
                        TxtLogBuffer.BufferObj.Write(filefullpath, "上传成功！");
                        System.Threading.Thread.Sleep(1000);
                        //移动文件
                        try
                        {
                            // If the move fails, the file stays in DataPath and is uploaded again
                            // on a later pass.
                            FileMove(filefullpath);
                        }
                        catch (Exception e)
                        {
                            dlog.SendErrMsg+=" 移动文件失败！ 异常详细信息：" +  e.Message;
                            TxtLogBuffer.BufferObj.Write(TaskName + "\r\n【" + filefullpath + "】移动文件失败！ 异常详细信息：", e.ToString());
                        }
                    }
                    catch (Exception e)
                    {
                        dlog.SendErrMsg = "传输申请出现异常！稍后将重新尝试传输:" + e.Message;
                        TxtLogBuffer.BufferObj.Write(TaskName + "\r\n【" + filefullpath + "】传输申请出现异常！稍后将重新尝试传输。", e.Message.ToString());
                    }
                    finally
                    {
                        // Removing the path in finally guarantees the loop ends even when an
                        // attempt fails; retries happen only on later passes.
                        flist.Remove(filefullpath);//不管这个包因为何种原因，都从传输列表中移除
                        dlog.TransEndTime = System.DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss");//传输结束时间
                        TableLogBuffer.BufferObj.WriteLog(dlog, "1");
                    }
                }
            }
            catch (Exception e)
            {
                TxtLogBuffer.BufferObj.Write(TaskName + "上传工作出现异常：", e.ToString());
            }
        }

        /// <summary>
        /// 移动文件
        /// </summary>
        /// <param name="fileFullPath">客户端上传文件队列中,文件的全路径</param>
        public void FileMove(string fileFullPath)
        {
            // Moves the uploaded file to HistoryPath joined with the company GUID, replacing any
            // file of the same name there; File.Delete does nothing when no such file exists.
            string fileName = Path.GetFileName(fileFullPath);
            //单位guid
            string guid = Path.GetDirectoryName(fileFullPath).Replace(LocalPath.DataPath, "");

            if (!Directory.Exists(LocalPath.HistoryPath)) Directory.CreateDirectory(LocalPath.HistoryPath);
            //历史文件夹下该单位的文件路径
            string timePath = string.Format(@"{0}{1}", LocalPath.HistoryPath, guid);
            //如果历史文件夹下没有该单位的路径，就创建
            if (!Directory.Exists(timePath))
                Directory.CreateDirectory(timePath);
            //构造最终的绝对路径+文件全名
            string newDirPath = string.Format(@"{0}\{1}", timePath, fileName);
            //删除原有的同名文件
            File.Delete(newDirPath);
            if (File.Exists(fileFullPath))
            {
                File.Move(fileFullPath, newDirPath);//移动文件
            }
        }
        /// <summary> 数据上传(静态)
        /// </summary>
        public static SendData SendDataThread = new SendData();
    }
}

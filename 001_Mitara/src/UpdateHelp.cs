/*
 * Fetches the named tool from an Update folder located next to the service address. It compares
 * the download byte by byte with the copy in the program directory and writes the new bytes only
 * when the local file is missing or different.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;

namespace Mitara
{
    /// <summary>
    /// 升级工具的更新
    /// </summary>
    public class UpdateHelp
    {
        /// <summary>
        /// 从服务器站点（服务地址所在站点的Update/目录）下载升级工具，与程序目录中的不同时替换之
        /// </summary>
        /// <param name="exeName">升级工具文件名</param>
        /// <param name="serviceUrl">Web服务地址</param>
        public void updateProjectForm(string exeName, string serviceUrl)
        {
            // The relative path climbs one level from the service page's folder. For example, a
            // service at "/app/WebServers/X.asmx" with "a.exe" resolves to "/app/Update/a.exe".
            Uri source = new Uri(new Uri(serviceUrl), "../Update/" + exeName);
            byte[] data;
            using (WebClient client = new WebClient())
                data = client.DownloadData(source);
            string local = Path.Combine(Application.StartupPath, exeName);
            if (File.Exists(local) && File.ReadAllBytes(local).SequenceEqual(data))
                return;
            Comm.PubFunc.ClearFileReadOnlyStatus(local);
            File.WriteAllBytes(local, data);
        }
    }
}

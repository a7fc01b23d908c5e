using System;
using System.Windows.Forms;

namespace Comm
{
    /// <summary>
    /// 本地路径
    /// </summary>
    public class LocalPath
    {
        /// <summary>
        /// 根路径
        /// </summary>
        public static string RootPath = AppDomain.CurrentDomain.BaseDirectory.ToString();

        /// <summary>
        /// 数据目录
        /// </summary>
        public static string DataPath = RootPath + "Data" + System.IO.Path.DirectorySeparatorChar;

        /// <summary>
        /// 日志目录
        /// </summary>
        public static string LogPath = RootPath + "Log" + System.IO.Path.DirectorySeparatorChar;

        /// <summary>
        /// 历史数据目录
        /// </summary>
        public static string HistoryPath = RootPath + "History" + System.IO.Path.DirectorySeparatorChar;

        /// <summary>
        /// 设置路径
        /// </summary>
        public static string SettingPath = RootPath + "Setting" + System.IO.Path.DirectorySeparatorChar;

        /// <summary>
        /// 当前执行文件路径
        /// </summary>
        public static string CurrentExeFileName = Application.ExecutablePath;

        /// <summary>
        /// 获取设置路径
        /// </summary>
        /// <param name="companyLocalGuid">委托单位本地ID</param>
        /// <param name="xmlFileName"></param>
        public static string GetSettingPath(string companyLocalGuid, string xmlFileName)
        {
            return GetPath("Setting", companyLocalGuid, xmlFileName);
        }

        /// <summary>
        /// 获取路径
        /// </summary>
        /// <param name="folder">文件夹目录：setting等</param>
        /// <param name="companyLocalGuid">委托单位本地ID</param>
        /// <param name="xmlFileName">xml文件名称</param>
        public static string GetPath(string folder, string companyLocalGuid, string xmlFileName)
        {
            // Empty folder or companyLocalGuid parts are skipped. For example,
            // ("Setting","","LocalSet") gives RootPath + Setting\LocalSet.xml.
            string path = RootPath;
            if (folder.Length > 0)
            {
                path += folder + "\\";
            }

            if (companyLocalGuid.Length > 0)
            {
                path += companyLocalGuid + "\\";
            }

            return path + xmlFileName + ".xml";
        }

        /// <summary>
        /// 获取数据文件路径(文件夹)
        /// </summary>
        /// <param name="folder">Data History</param>
        /// <param name="companyLocalGuid">委托单位本地ID</param>
        public static string GetDataDirectory(string folder, string companyLocalGuid)
        {
            // Unlike GetPath, empty parts are not skipped. An empty guid yields a doubled
            // backslash.
            return RootPath + folder + "\\" + companyLocalGuid + "\\";
        }
    }
}

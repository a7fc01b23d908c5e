/*
 * Gathers static desktop helpers that share no state. They read one field from an XML file loaded
 * into a DataSet, add or remove a value under the machine-wide Run registry key, and trim the
 * process working set. They also check for a named Run entry, centre a form and bring an already
 * open form back to the front.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Diagnostics;
using System.Data;
using Comm.Tables;

namespace Comm
{
    public class Mconfig
    {
        private System.Security.Cryptography.RSACryptoServiceProvider rsa;
        private Company company;

        /// <summary>
        /// 获取节点值
        /// </summary>
        /// <param name="strKey"></param>
        /// <param name="strKeyValue"></param>
        /// <param name="strNodKey"></param>
        /// <param name="path"></param>
       public static string getNodeValueXml(string strKey, string strKeyValue, string strNodKey, string path)
        {
            // Returns "" when the file is absent or yields no table. With both key arguments empty
            // it reads strNodKey from the first row of the first table; otherwise it scans every
            // row. When several rows have a trimmed strKey value equal to strKeyValue, the last
            // one wins. The first table must have a row and the named columns, or the indexers
            // throw.
            string strRet = "";
            if(System.IO.File.Exists(path))
            {
                DataSet ds = new DataSet();
                ds.ReadXml(path);
                if (ds.Tables != null && ds.Tables.Count > 0)
                {
                    if (strKey == "" && strKeyValue == "")
                    {
                        strRet = ds.Tables[0].Rows[0][strNodKey].ToString();
                    }
                    else
                    {
                        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                        {
                            if (ds.Tables[0].Rows[i][strKey] != null && ds.Tables[0].Rows[i][strKey].ToString().Trim() == strKeyValue)
                            {
                                strRet = ds.Tables[0].Rows[i][strNodKey].ToString();
                            }
                        }
                    }
                }
            }
            return strRet;
        }

       /// <summary>
       /// Same lookup on the table named strTable, but the scan stops at the first matching row, so
       /// the earliest match wins.
       /// </summary>
       public static string getNodeValueXml(string strKey, string strKeyValue, string strNodKey, string path, string strTable)
       {
           string strRet = "";
           if (System.IO.File.Exists(path))
           {
               DataSet ds = new DataSet();
               ds.ReadXml(path);
               if (ds.Tables != null && ds.Tables.Count > 0)
               {
                   if (strKey == "" && strKeyValue == "")
                   {
                       strRet = ds.Tables[strTable].Rows[0][strNodKey].ToString();
                   }
                   else
                   {
                       for (int i = 0; i < ds.Tables[strTable].Rows.Count; i++)
                       {
                           if (ds.Tables[strTable].Rows[i][strKey] != null && ds.Tables[strTable].Rows[i][strKey].ToString().Trim() == strKeyValue)
                           {
                               strRet = ds.Tables[strTable].Rows[i][strNodKey].ToString();
                               break;
                           }
                       }
                   }
               }
           }
           return strRet;
       }

        /// <summary>
        /// Win32 call used by clearMemery; passing -1 for both sizes asks Windows to trim the
        /// process working set.
        /// </summary>
        [DllImport("kernel32.dll", ExactSpelling = true, SetLastError = true)]
        private static extern int SetProcessWorkingSetSize(IntPtr process, IntPtr minimumWorkingSetSize, IntPtr maximumWorkingSetSize);
        /// <summary>
        /// 开机自启动
        /// </summary>
        public static bool SetAutoRun(string keyName, string filePath)
        {
            // Creates the Run subkey under HKEY_LOCAL_MACHINE if needed and stores filePath under
            // keyName, so Windows starts it at logon for every user. An existing value with that
            // name is overwritten. Any exception, such as lacking rights to write to that hive,
            // returns false.
            try
            {
                RegistryKey hklm= Registry.LocalMachine;
                RegistryKey runKey = hklm.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run");
                runKey.SetValue(keyName, filePath);
                runKey.Close();
            }
            catch { return false; }
            return true;
        }


        public static bool DeleteAutoRun(string keyName)
        {
            // DeleteValue throws when keyName is absent, so a missing entry returns false, the
            // same as a permission failure.
            try
            {
                RegistryKey hklm = Registry.LocalMachine;
                using (RegistryKey runKey = hklm.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run"))
                {
                    runKey.DeleteValue(keyName);
                }
            }
            catch { return false; }
            return true;
        }

        /// <summary>
        /// 清空内存
        /// </summary>

        public static void clearMemery()
        {
            // A full collection and finished finalizers come first, so the trim below runs after
            // garbage has been released; the Win32 call is made only on NT-family platforms.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                SetProcessWorkingSetSize(System.Diagnostics.Process.GetCurrentProcess().Handle, new IntPtr(-1), new IntPtr(-1));
            }
        }
        /// <summary>
        /// 设置下方状态条
        /// </summary>
        /// <param name="KeyValue"></param>
        public static string setAotuStateBar(string KeyValue)
        {
            RegistryKey hklm = Registry.LocalMachine;
            String s = "";
            // Opened for reading only, so no administrator rights are needed.
            using (RegistryKey runKey = hklm.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run"))
            {
                if (runKey != null) s = runKey.GetValue("RaltafenGSSDCD" + KeyValue, "").ToString();
            }

            // Returns the text "true" when the entry exists and is not empty, and "" otherwise,
            // not a bool.
            if (s != "")
            {
                return "true";
            }
            else
                return "";
        }

        /// <summary>
        /// 计算窗口居中显示的坐标系
        /// </summary>
        /// <param name="frmMy"></param>
        public static Point LoacalCenter(Form frmMy)
        {
            Rectangle rectScreen;
            rectScreen = new Rectangle();
            rectScreen = Screen.GetWorkingArea(frmMy);
            // Only the working area's width and height are used, not its Left and Top, and the
            // taskbar area is excluded.
            return new Point(rectScreen.Width / 2 - frmMy.Width / 2, rectScreen.Height / 2 - frmMy.Height / 2);
        }
        /// <summary>
        /// 判断窗口是否打开，如已打开则还原显示原来的窗口
        /// </summary>
        /// <param name="strFormname"></param>
        /// <param name="frmOpenForm"></param>
        public static bool checkForm(string strFormname, out Form frmOpenForm)
        {
            // When no form matches, frmOpenForm is a new, empty Form that was never displayed, so
            // callers test the return value first. Every open form with that Name is made visible,
            // activated and restored, and if several match, the out value is the last one.
            frmOpenForm = new Form();
            bool blRet = false;
            foreach (Form ofrm in Application.OpenForms)
            {
                if (ofrm.Name == strFormname)
                {
                    ofrm.Visible = true;
                    ofrm.Activate();
                    ofrm.WindowState = FormWindowState.Normal;
                    blRet = true;
                    frmOpenForm = ofrm;
                } 
            }

            return blRet;
        }
    }
}

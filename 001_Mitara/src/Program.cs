using System;
using System.Windows.Forms;
using System.Diagnostics;
using DevExpress.LookAndFeel;
using DevExpress.UserSkins;
using DevExpress.Skins;
using Comm;

namespace Mitara
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            string processName = Process.GetCurrentProcess().ProcessName;
            string CurrentExeFullName = LocalPath.CurrentExeFileName;
            // The result includes this process itself, so a count above one means another process
            // shares the name.
            Process[] pRunning = Process.GetProcessesByName(processName);
            if (pRunning.Length > 1)
            {
                int n = 0;
                for (int i = 0; i < pRunning.Length; i++)
                {
                    // Only processes started from this same executable path count, so a copy of
                    // the program run from another folder does not block this one.
                    // A process of another user or bitness may refuse its module; it is not counted.
                    string modelName;
                    try { modelName = pRunning[i].MainModule.FileName; }
                    catch (Exception) { continue; }
                    if (modelName == CurrentExeFullName)
                    { n++; }
                }
                if (n > 1)
                {
                    MessageBox.Show("本地已经有系统正在运行!!", "退出", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    Application.Exit();
                    return;
                }
            }
            Application.EnableVisualStyles();
            BonusSkins.Register();
            SkinManager.EnableFormSkins();
            // Must run before the first window is created, which Application.Run does next.
            Application.SetCompatibleTextRenderingDefault(false);
            // Errors escaping the main window are logged instead of shown, and the program then
            // ends.
            try { Application.Run(new frmMain()); }
            catch (Exception exp)
            { TxtLogBuffer.BufferObj.Write("主程序出现异常", exp.ToString()); }
        }
    }
}

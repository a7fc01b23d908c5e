using System.Diagnostics;

namespace Comm
{
    public class cmd
    {
        /// <summary>
        /// Runs the command through a hidden cmd.exe and returns without waiting for it to exit.
        /// strFlag "Y" also sends a "Y" line to answer a confirmation prompt. Its output is read
        /// and dropped, so a full pipe never stops it.
        /// </summary>
        public static  void Cmd(string c, string strFlag)
        {
            //声明一个Process类 
            Process myProcess = new Process();

            //Process启动的程序名 
            myProcess.StartInfo.FileName = "cmd.exe";

            //启动时不要使用OS shell. 
            myProcess.StartInfo.UseShellExecute = false;

            //windows系统在启动进程时会在独立的窗口中执行。若你不希望此行为请将该属性设置为True。 
            myProcess.StartInfo.CreateNoWindow = true;

            //重定向标准输出的值 
            myProcess.StartInfo.RedirectStandardOutput = true;

            //重定向标准输入的值 
            myProcess.StartInfo.RedirectStandardInput = true;

            //启动进程 
            myProcess.Start();            
            myProcess.BeginOutputReadLine();

            //执行命令 
            myProcess.StandardInput.WriteLine(c);

            //向打开的dos窗口传值：Y（标记为Y时传Y，否则不传）
            if (strFlag == "Y")
            {
                // This is only sent when the flag is exactly "Y". The comparison is
                // case-sensitive.
                myProcess.StandardInput.WriteLine("Y");
            }
            // "exit" is sent last so the shell closes after the command and any "Y" answer.
            myProcess.StandardInput.AutoFlush = true;

            //退出dos窗口 
            myProcess.StandardInput.WriteLine("exit");
        }
    }
}

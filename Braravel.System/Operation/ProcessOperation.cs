/*
 * Starts external processes: either a cmd.exe command whose standard output is captured and
 * returned, or Internet Explorer on a given address.
 */
using System.Diagnostics;

namespace Braravel.System.Operation
{
    public class ProcessOperation
    {
        /// <summary>
        /// 运行cmd命令，返回命令输出
        /// </summary>
        /// <param name="command">命令，如 netstat -ano -p udp</param>
        /// <returns>命令输出文本</returns>
        public static string RunCmd(string command)
        {
            ProcessStartInfo psi = new ProcessStartInfo("cmd.exe", "/c " + command);
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.CreateNoWindow = true;
            using (Process p = Process.Start(psi))
            {
                // Output is read to the end before waiting, since waiting first could block once
                // the child fills the redirected pipe; standard error is not captured.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// 通过IE浏览器打开一个网页
        /// </summary>
        /// <param name="url">打开的网址</param>
        public static void RunIE(string url)
        {
            Process.Start("IEXPLORE.EXE", url);
        }
    }
}

/*
 * Maps the major and minor version numbers printed by the cmd ver command to a Windows release
 * name.
 */
using System.Text.RegularExpressions;
using Braravel.System.Operation;

namespace Braravel.System.Info
{
    public class GetInfo
    {
        /// <summary>
        /// 通过 ver 命令获取操作系统类型
        /// </summary>
        /// <returns>Windows_2000、Windows_XP、Windows_2003、Windows_Vista/Windows_2008、Windows_7/Windows_2008_R2，其他返回 Unknown</returns>
        public static string GetWindowsVersion()
        {
            // Takes the first digits.digits.digits run in the output; with no match both groups
            // are empty, the key becomes "." and the default returns Unknown.
            Match m = Regex.Match(ProcessOperation.RunCmd("ver"), @"(\d+)\.(\d+)\.\d+");
            switch (m.Groups[1].Value + "." + m.Groups[2].Value)
            {
                case "5.0": return "Windows_2000";
                case "5.1": return "Windows_XP";
                case "5.2": return "Windows_2003";
                case "6.0": return "Windows_Vista/Windows_2008";
                case "6.1": return "Windows_7/Windows_2008_R2";
                default: return "Unknown";
            }
        }
    }
}

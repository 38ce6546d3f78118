using System.Diagnostics;

namespace Braravel.Web
{
    public class OpenForms
    {
        /// <summary>
        /// 通过IE for Windows%理器打开一个网页
        /// </summary>
        /// <param name="PostURL">打开的网址</param>
        public static void OpenURL(string PostURL)
        {
            // The URL goes to IEXPLORE.EXE as its only command-line argument.
            Process.Start("IEXPLORE.EXE", PostURL);
        }

    }
}

/*
 * Opens a given web address by starting Internet Explorer with the address as its argument.
 */
namespace SoftUpdate
{
    class OpenForms
    {
        /// <summary>
        /// 浏览器打开需要重定位的网站（升级页面、建议首页、版本信息页
        /// </summary>
        /// <param name="PostURL">传来网址</param>
        public static void OpenURL(string PostURL)
        {
            System.Diagnostics.Process.Start("IEXPLORE.EXE", PostURL);
        }
    }
}

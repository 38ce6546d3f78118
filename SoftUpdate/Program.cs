/*
 * Updates the program named in the local Config.xml. It reads the installed name, executable name
 * and version, then reads the latest version and download address from that program's config.xml
 * on the web, and stops with a message if the two versions match. Otherwise it downloads the new
 * executable beside the old one, copies it over, deletes the download, records the new version and
 * starts the program. Any failure along the way shows the error and opens the bug page.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace SoftUpdate
{
    static class Program
    {
        /// <summary>
        /// 升级程序：读取联网配置文件中的最新版本，下载新版覆盖旧版，写入新版本号后重新启动程序
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                Data.configXML = Path.Combine(Application.StartupPath, "Config.xml");
                Data.objectsoftname = XML.doGetReturnXML(Data.configXML, "soft_name");
                Data.objectsoftexename = XML.doGetReturnXML(Data.configXML, "soft_exe_name");
                Data.InnerVersion = XML.doGetReturnXML(Data.configXML, "app_version");

                //联网配置文件 SOFT/xxx/config.xml
                string webConfig = Data.staticWebPath + Data.objectsoftexename + "/config.xml";
                Data.staticRemoteVersion = XML.doGetReturnXML(webConfig, "app_version");
                Data.NowDownURL = XML.doGetReturnXML(webConfig, "down_url");

                // Versions are compared as exact strings, so any difference, even an older remote
                // version, leads to an update.
                if (Data.staticRemoteVersion == Data.InnerVersion)
                {
                    MessageBox.Show(Data.objectsoftname + " 已是最新版：" + Data.InnerVersion, "升级信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                string exePath = Path.Combine(Application.StartupPath, Data.objectsoftexename + ".exe");
                //先下载到旁边的文件，下载成功后才覆盖旧版
                new WebClient().DownloadFile(Data.NowDownURL == "" ? Data.staticDownbaseURL : Data.NowDownURL, exePath + ".new");
                File.WriteAllBytes(exePath, File.ReadAllBytes(exePath + ".new"));
                File.Delete(exePath + ".new");
                // The version is written only after the copy has succeeded, so a failed download
                // leaves the old version recorded and the next run tries again.
                XML.doUpdateXML(Data.configXML, "app_version", Data.staticRemoteVersion);
                Process.Start(exePath);
            }
            catch (Exception ex)
            {
                MessageBox.Show("升级失败：" + ex.Message, "升级信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                OpenForms.OpenURL(Data.staticBUGURL);
            }
        }
    }
}

using System.Windows.Forms;

namespace SoftUpdate
{
    /// <summary>
    /// Process-wide settings held in mutable static fields, so every reader sees the last write and
    /// nothing guards concurrent access. The site links are set at load, while NowDownURL,
    /// configXML, the two program names and both version strings stay null until assigned, so
    /// readers must allow for null.
    /// </summary>
    class Data
    {
        /// <summary>
        /// 软件提供升级站点，用户不能更改，逻辑：SOFT/xxx/config.xml
        /// </summary>
        public static string staticWebPath = "http://client.softsite.example/Watchdog/Soft/";
        /// <summary>
        /// 升级说明网站链接
        /// </summary>
        public static string staticNewVersionURL = "http://go.softsite.example/Go.aspx?SID=62";
        /// <summary>
        /// 反馈建议网站链接
        /// </summary>
        public static string staticBUGURL = "http://go.softsite.example/Go.aspx?SID=63";
        /// <summary>
        /// 软件升级专用Web页面
        /// </summary>
        public static string staticUpdateURL = "http://go.softsite.example/Go.aspx?SID=64";
        /// <summary>
        /// 反映次数统计接口
        /// </summary>
        public static string staticCountURL = "http://go.softsite.example/Go.aspx?SID=65";
        /// <summary>
        /// 新版地址
        /// </summary>
        public static string NowDownURL = null;
        /// <summary>
        /// 备用下载地址
        /// </summary>
        public static string staticDownbaseURL = "http://go.softsite.example/Go.aspx?SID=66";
        
        /// <summary>
        /// CONFIG.XML路径
        /// </summary>
        public static string configXML;
        /// <summary>
        /// 运行程序名称
        /// </summary>
        public static string objectsoftexename;
        /// <summary>
        /// 升级程序名称
        /// </summary>
        public static string objectsoftname;
        /// <summary>
        /// 内部版本号
        /// </summary>
        public static string InnerVersion;
        /// <summary>
        /// 联网配置文件中的最新版本
        /// </summary>
        public static string staticRemoteVersion;
    }
}

/*
 * Process-wide static values shared by the forms: settings read from the config file, data
 * returned by the remote service, and the PID picked in the connection table. Most values are
 * strings, even numeric ones, and are parsed where used. Every field starts as null or zero until
 * other code assigns it.
 */
namespace KTNetworkWatchdog
{
    /// <summary>
    /// 全局静态变量（Config.xml 与远程服务器数据）
    /// </summary>
    class GBC
    {
        /// <summary>
        /// 内部版本号
        /// </summary>
        public const string InnerVersion = "1.0.0.3";
        /// <summary>
        /// 升级说明网站链接（返回最新版本号）
        /// </summary>
        public static string staticNewVersionURL = "http://go.softsite.example/Go.aspx?SID=62";
        /// <summary>
        /// 反馈建议网站链接
        /// </summary>
        public static string staticBUGURL = "http://go.softsite.example/Go.aspx?SID=63";
        /// <summary>
        /// 反映次数统计接口
        /// </summary>
        public static string staticCountURL = "http://go.softsite.example/Go.aspx?SID=65";
        /// <summary>
        /// 联网获取的最新版本
        /// </summary>
        public static string staticRemoteVersion;

        /// <summary>
        /// Path of the config file that RegForm and SettingForm rewrite through XML.doUpdateXML and
        /// SettingForm reads with File.ReadAllText.
        /// </summary>
        public static string configXML;
        public static string exename;

        /// <summary>
        /// RegForm sets account, q_password, authcode and authcodetime together after a successful
        /// passport call. SoapAction reads account, authcode and service_url when building
        /// requests.
        /// </summary>
        public static string account;
        public static string password;
        public static string q_password;
        public static string authcode;
        public static string authcodetime;
        public static string reg_url;
        public static string service_url;
        public static string app_version;
        public static string app_time;
        public static string tiny_opacity;

        public static string user_group;
        /// <summary>
        /// These names match the config keys SettingForm writes, but SettingForm updates only the
        /// file, not these fields.
        /// </summary>
        public static string user_set_total_flu;
        public static string user_set_day_flu;
        public static string user_max_flu;
        public static string user_flu;
        public static string user_upflu;
        public static string user_downflu;
        public static string user_realname;
        public static string user_credit;
        public static string user_price_permb;
        public static string user_online_ip;
        public static string user_device_mac;
        public static string user_status;

        /// <summary>
        /// Unlike the other settings these are ints, and they stay 0 until assigned.
        /// </summary>
        public static int tinyform_x;
        public static int tinyform_y;
        public static int tinyform_width;
        public static int tinyform_height;

        /// <summary>
        /// 连接表中选中的进程号
        /// </summary>
        public static string SelectedPID;
    }
}

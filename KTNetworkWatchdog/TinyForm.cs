/*
 * Runs a small borderless floating window that shows an account's monthly traffic use against its
 * quota, filled in by a chain of background threads. Loading the form starts a visit-count request
 * and a version check. Unless the user accepts an update, the version check starts reading
 * Config.xml into the static GBC fields, and that read starts a server check. The server check
 * then opens registration, refreshes the auth code, or goes straight to fetching user info, then
 * monthly traffic, then the percentage display. Each step starts the next on a new background
 * thread and writes its results to GBC and back to Config.xml, so later steps read what earlier
 * ones stored. The refresh icon and the settings and change-user dialogs restart the chain from
 * the config read.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Text;
using System.Runtime.InteropServices;
using System.Diagnostics;

using Braravel.System.Operation;
using Braravel.Web;
using KTNetworkWatchdog.Properties;

namespace KTNetworkWatchdog
{
    public partial class TinyForm : Form
    {
        /// <summary>
        /// Created once with this form and reused, since the hover and leave handlers only show and
        /// hide it and never create a new one.
        /// </summary>
        Form showDetailForm = new DetailForm();
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wparam, int lparam);

        /// <summary>
        /// Each field holds only the most recent thread started for that step; starting a step
        /// again overwrites the field, and none of these threads is ever joined.
        /// </summary>
        private Thread trdReadConfig;
        private Thread trdGetUserFlu;
        private Thread trdCalcUserPercentage;
        private Thread trdUpdateQPass;
        private Thread trdGetUserInfo;
        private Thread trdCheckServer;
        private Thread trdGetServerSoftVersion;
        private Thread trdUpdateSoftCount;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Only left-button presses are forwarded; mouse capture is released before the message
            // is sent to this window's own handle.
            if (e.Button == MouseButtons.Left)
            {
                this.Capture = false;
                TinyForm.SendMessage(this.Handle, 0xA1, 2, 0);
            }
        }

        public TinyForm()
        {
            InitializeComponent();
            // Every worker step below writes label text and visibility from its own thread, and
            // this setting keeps those writes from raising the cross-thread check exception.
            Control.CheckForIllegalCrossThreadCalls = false;//设置控件可以跨线程调用
        }

        private void TinyForm_Load(object sender, EventArgs e)
        {
            #region 置悬浮窗默认位置
            // StartPosition is switched to Manual so the Location set next is honoured instead of
            // the designer's CenterScreen; for a 1920-pixel-wide working area and this 252-pixel
            // form, x = 1920 - 252 - 15 = 1653 and y = 50.
            this.StartPosition = FormStartPosition.Manual;
            this.Location = new Point(Screen.PrimaryScreen.WorkingArea.Width - this.Width-15, 50);
            #endregion
            //检测远程服务器是否可用
            try
            {
                // The returned status code is discarded here; only exceptions are caught.
                GetCode.GetHttpStatueCode(Settings.Default.service_check_url,"CodeNum");
            }
            catch { }//不可用时由 doCheckRemoteServer200 提示

            // Account and traffic labels stay hidden until doCalcUserPercentage finishes and makes
            // them visible again.
            this.lblUserAccount.Visible = false;
            this.lblShowTotalFlu.Visible = false;
            //使用新线程后台运行

            trdUpdateSoftCount = new Thread(doUpdateSoftCount);
            // Background threads do not keep the process alive once the forms close; the version
            // thread is the head of the whole initialization chain.
            trdUpdateSoftCount.IsBackground = true;
            trdUpdateSoftCount.Start();

            trdGetServerSoftVersion = new Thread(doGetServerSoftVersion);
            trdGetServerSoftVersion.IsBackground = true;
            trdGetServerSoftVersion.Start();
        }

        private void doReadConfig()
        {
            // Every re-entry into the chain (refresh, settings, change user) comes through here,
            // so the display is put back into its initializing state first.
            this.lblUserAccount.Visible = false;
            this.lblShowTotalFlu.Visible = false;
            this.lblInitial.Visible = true;
           
            //重置颜色
            this.lblShowTotalPercent.ForeColor = Color.Black;
            // Clears any red colouring left by a previous run, because doCalcUserPercentage only
            // ever sets red and never sets it back.
            this.lblUserAccount.ForeColor = Color.Black;

            string configPath = Path.Combine(Application.StartupPath, "Config.xml");//配置文件路径
            // GBC.configXML is the path every later step writes back to, so it must be set before
            // any of the threads below start.
            GBC.configXML = configPath;

            string xmlConfigString = string.Empty;
            StreamReader configReader = null;


            #region 检测配置文件
            bool fileExists = File.Exists(configPath);
            if (fileExists)
            {
                #region 更新配置文件exe名
                try
                {
                    // The software name, version and exe name are written before the file is read,
                    // so the read below picks up the values just written.
                    Process currentProcess = Process.GetCurrentProcess();
                    GBC.exename = currentProcess.ProcessName;

                    XML.doUpdateXML(GBC.configXML, "soft_name", this.Text.Trim());//软件名
                    XML.doUpdateXML(GBC.configXML, "app_version", GBC.InnerVersion);//程序版本
                    XML.doUpdateXML(GBC.configXML, "soft_exe_name", GBC.exename);//exe文件名
                }
                catch { }
                // The short sleeps here and below only space out the file update and the read;
                // nothing waits on them.
                Thread.Sleep(100);
                #endregion
                try
                {
                    //读取Config.xml配置到静态变量GBC
                    configReader = new StreamReader(configPath, Encoding.UTF8);
                    // The whole file is read as UTF-8 text and each value is pulled out by its tag
                    // name, so tags missing from the file leave whatever XML.doGetReturnXML
                    // returns for them.
                    xmlConfigString = configReader.ReadToEnd();

                    #region 读取静态GBC
                    // An exception at any point in this block skips the remaining assignments, but
                    // the server check below still starts with whatever GBC already holds.
                    GBC.account = XML.doGetReturnXML(xmlConfigString, "account");//帐户
                    GBC.password = XML.doGetReturnXML(xmlConfigString, "password");//密码
                    GBC.q_password = XML.doGetReturnXML(xmlConfigString, "q_password");//授权码
                    GBC.user_group = XML.doGetReturnXML(xmlConfigString, "user_group");//用户组
                    GBC.user_set_total_flu = XML.doGetReturnXML(xmlConfigString, "user_set_total_flu");//月度流量设置
                    GBC.user_max_flu = XML.doGetReturnXML(xmlConfigString, "user_max_flu");//用户月度流量
                    GBC.user_set_day_flu = XML.doGetReturnXML(xmlConfigString, "user_set_day_flu");//日均限额
                    GBC.user_flu = XML.doGetReturnXML(xmlConfigString, "user_flu");//已用量
                    GBC.user_upflu = XML.doGetReturnXML(xmlConfigString, "user_upflu");//已使用上行
                    GBC.user_downflu = XML.doGetReturnXML(xmlConfigString, "user_downflu");//已使用下行
                    GBC.authcode = XML.doGetReturnXML(xmlConfigString, "code");//授权码
                    GBC.authcodetime = XML.doGetReturnXML(xmlConfigString, "create_at");//授权码最后更新时间
                    GBC.reg_url = XML.doGetReturnXML(xmlConfigString, "reg_url");//用户自动注册url
                    GBC.service_url = XML.doGetReturnXML(xmlConfigString, "service_url");//远程服务器URl
                    GBC.app_version = XML.doGetReturnXML(xmlConfigString, "app_version");//程序版本
                    GBC.app_time = XML.doGetReturnXML(xmlConfigString, "app_time");
                    GBC.tiny_opacity = XML.doGetReturnXML(xmlConfigString, "tiny_opacity");//透明度

                    Thread.Sleep(100);

                    if (!(configReader == null))
                    {
                        configReader.Close();//关闭流
                    }

                    Thread.Sleep(100);

                    // tiny_opacity is a percentage, so "80" gives 0.8; if it does not parse, the
                    // catch leaves the current opacity unchanged.
                    this.Opacity = double.Parse(GBC.tiny_opacity) / 100;//设置程序透明度
                    #endregion

                }
                catch { }
                finally
                {
                    if (!(configReader == null))
                    {
                        // Close runs again here so the reader is released even when reading or
                        // parsing throws partway through.
                        configReader.Close();//关闭流
                    }
                }

                //系统自检，检测远程服务器并更新用户信息
                Thread.Sleep(200);



                // The next step of the chain; it runs only when the config file exists.
                trdCheckServer = new Thread(doCheckRemoteServer200);
                trdCheckServer.IsBackground = true;
                trdCheckServer.Start();

            }
            //找不到配置文件
            else
            {
                // With no config file the chain stops here and the initializing label stays
                // visible.
                MessageBox.Show("Config.xml 配置文件不存在，请检查！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            #endregion
        }

        private void doGetUserAuthCode()
        {
            // soap stays empty if the request throws, and the parse step below then works on an
            // empty string.
            string soap = "";

            string soapXml = string.Empty;

            string resultCode = "";
            try
            {

                Thread.Sleep(500);

                #region 
                // Account and q_password are XML-escaped so characters such as < or & in them do
                // not break the envelope.
                soapXml = "<soap:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><GetPassport xmlns=\"http://public.isp.example/public\"><Account>" + System.Security.SecurityElement.Escape(GBC.account) + "</Account> <Password>" + System.Security.SecurityElement.Escape(GBC.q_password) + "</Password> <Flag>true</Flag> <Errmessage>string</Errmessage><URL></URL></GetPassport></soap:Body></soap:Envelope>";
                #endregion

                //得到soap返回的用户状态
                //发送web请求
                soap = GetCode.SoapCallWebService(GBC.service_url, "http://public.isp.example/public/GetPassport", soapXml);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "getauthcode");
            }

            try
            {
                Thread.Sleep(100);

                //返回的状态码
                resultCode = XML.doAnaKTSoapInfo(soap,"GetPassportResponse", "GetPassportResult");
                // The new code and today's date are saved immediately, so doCheckAuthTime treats
                // the code as current on later runs the same day.
                XML.doUpdateXML(GBC.configXML, "code", resultCode);//更新授权码后直接保存
                XML.doUpdateXML(GBC.configXML, "create_at", DateTime.Now.Date.ToString("yyyy-MM-dd"));//授权码更新日期

                GBC.authcode = resultCode;//令牌
                // Stored as yyyy-MM-dd, the same form doCheckAuthTime passes to DateTime.Parse.
                GBC.authcodetime = DateTime.Now.Date.ToString("yyyy-MM-dd");//日期
            }
            catch { }

            //获取用户信息
            Thread.Sleep(500);
            try
            {
                // User info is fetched whether or not the code refresh succeeded.
                trdGetUserInfo = new Thread(doGetUserInfo);
                trdGetUserInfo.IsBackground = true;
                trdGetUserInfo.Start();
            }
            catch { }

        }
        /// <summary>
        /// 判断日期
        /// </summary>
        /// <returns>更新为true</returns>
        private bool doCheckAuthTime()
        {
            bool update = false;
            try
            {
                // Relies on the TimeSpan text form: a same-day difference prints as "00:00:00" and
                // starts with "0", so no refresh; one day prints "1.00:00:00" and a stored future
                // date prints "-1.00:00:00", both giving true. An empty or unparsable stored date
                // throws and leaves false, so the stored code is used.
                string t = (DateTime.Now.Date - DateTime.Parse(GBC.authcodetime)).ToString();
                if (!(t.Trim().StartsWith("0")))
                {
                    update = true;//重新调用；否则直接调用
                }
                else
                {
                }
            }
            catch { }
            return update;
        }

        /// <summary>
        /// 获取用户个人信息
        /// </summary>
        private void doGetUserInfo()
        {
            string userinfoSoapxml = string.Empty;

            try
            {

                // SoapAction.doGetUserInfoWeb returns the raw response text, and each field below
                // is picked out of it by element name.
                userinfoSoapxml = SoapAction.doGetUserInfoWeb();

                //获取属性值
                GBC.user_realname = SoapAction.doGetUserInfoRegex(userinfoSoapxml, "RealName");
                GBC.user_credit = SoapAction.doGetUserInfoRegex(userinfoSoapxml, "Credit");
                GBC.user_group = SoapAction.doGetUserInfoRegex(userinfoSoapxml, "GroupName");
                GBC.user_price_permb = SoapAction.doGetUserInfoRegex(userinfoSoapxml, "PricePerMB");
                GBC.user_online_ip = SoapAction.doGetUserInfoRegex(userinfoSoapxml, "OnLineIP");
                GBC.user_device_mac = SoapAction.doGetUserInfoRegex(userinfoSoapxml, "DeviceMAC");
                // Stored as text; doCheckUserStatus later parses it with bool.Parse, so only
                // "true" or "false" (any case) count as a valid status.
                GBC.user_status = SoapAction.doGetUserInfoRegex(userinfoSoapxml, "Status");


                // Persisting these lets the values survive to the next start, although
                // doReadConfig does not read them back into GBC.
                XML.doUpdateXML(GBC.configXML, "user_realname", GBC.user_realname);
                XML.doUpdateXML(GBC.configXML, "user_credit", GBC.user_credit);
                XML.doUpdateXML(GBC.configXML, "user_group", GBC.user_group);
                XML.doUpdateXML(GBC.configXML, "user_price_permb", GBC.user_price_permb);
                XML.doUpdateXML(GBC.configXML, "user_online_ip", GBC.user_online_ip);
                XML.doUpdateXML(GBC.configXML, "user_device_mac", GBC.user_device_mac);
                // An exception anywhere above skips the remaining fields and writes, but the
                // traffic fetch below still starts.
                XML.doUpdateXML(GBC.configXML, "user_status", GBC.user_status);

            }
            catch { }

            //获取流量使用情况
            Thread.Sleep(500);
            try
            {
                // The label is set before the thread starts so the user sees the new stage at
                // once.
                lblInitial.Text = "获取用户流量数据...";
                trdGetUserFlu = new Thread(doGetServerFlu);
                trdGetUserFlu.IsBackground = true;
                trdGetUserFlu.Start();
            }
            catch { }


        }
        /// <summary>
        /// 获取远程服务器用户流量使用信息
        /// </summary>
        private void doGetServerFlu()
        {
            //返回文本
            string returnString = string.Empty;
            string soapXmlFlu = string.Empty;

            try
            {
                #region 获取流量使用信息
                    // Account is escaped but the auth code is inserted as stored, taken from GBC
                    // as set by doReadConfig or doGetUserAuthCode.
                    soapXmlFlu = "<soap:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><CurrentMonthFlux xmlns=\"http://public.isp.example/public\"><Account>" + System.Security.SecurityElement.Escape(GBC.account) + "</Account> <AuthCode>" + GBC.authcode + "</AuthCode> <Flag>true</Flag> <Errmessage>string</Errmessage></CurrentMonthFlux></soap:Body></soap:Envelope>";
                #endregion
                Thread.Sleep(200);

                //发送web请求
                returnString = GetCode.SoapCallWebService(GBC.service_url, "http://public.isp.example/public/CurrentMonthFlux", soapXmlFlu);
            }
            catch (Exception ex)
            {
                MessageBox.Show("获取用户流量信息错误，请跟软件开发者联系！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // After the error message and opening the bug page, the method continues with an
                // empty response string.
                ProcessOperation.RunIE(GBC.staticBUGURL);
            }

            Thread.Sleep(200);
            //写入流量属性
            //逐一写属性
            //已使用上行
            //已使用下行
            //已使用合计
            //最大使用量
            #region 把流量数据写入配置文件
            try
            {
                // The result holds values by position: index 0 is the monthly maximum, 1 the total
                // used and 2 the download part.
                GBC.user_max_flu = XML.doAnaKTSoapIntInfo(returnString, "CurrentMonthFluxResponse", "CurrentMonthFluxResult", 0);
                GBC.user_flu = XML.doAnaKTSoapIntInfo(returnString, "CurrentMonthFluxResponse", "CurrentMonthFluxResult", 1);
                GBC.user_downflu = XML.doAnaKTSoapIntInfo(returnString, "CurrentMonthFluxResponse", "CurrentMonthFluxResult", 2);
                // Upload is derived as total minus download; for total 5000 and download 3200 the
                // stored upload is 1800.
                GBC.user_upflu = (int.Parse(XML.doAnaKTSoapIntInfo(returnString, "CurrentMonthFluxResponse", "CurrentMonthFluxResult", 1)) - int.Parse(XML.doAnaKTSoapIntInfo(returnString, "CurrentMonthFluxResponse", "CurrentMonthFluxResult", 2))).ToString();

                XML.doUpdateXML(GBC.configXML, "user_max_flu", GBC.user_max_flu);
                XML.doUpdateXML(GBC.configXML, "user_flu", GBC.user_flu);
                XML.doUpdateXML(GBC.configXML, "user_downflu", GBC.user_downflu);
                XML.doUpdateXML(GBC.configXML, "user_upflu", GBC.user_upflu);
            }
            catch (Exception ex)
            {
                MessageBox.Show("写入用户流量信息错误，请跟软件开发者联系！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            #endregion

            //计算流量使用百分比
            Thread.Sleep(200);
            // The percentage step always runs, even after a failed fetch, using whatever GBC
            // values are present.
            trdCalcUserPercentage = new Thread(doCalcUserPercentage);
            trdCalcUserPercentage.IsBackground = true;
            trdCalcUserPercentage.Start();
        }

        private void doCalcUserPercentage()
        {

            lblInitial.Text = "计算用户流量数据...";

            //报错
            try
            {
                int percentageCount = 0;

                // Integer truncation of used over maximum times 100; for 750 of 1000 this gives
                // 75, and for 1200 of 1000 it gives 120.
                percentageCount = (int)((float.Parse(GBC.user_flu) / float.Parse(GBC.user_max_flu)) * 100);

                //限额变色
                if (int.Parse(GBC.user_flu) >= int.Parse(GBC.user_set_total_flu))
                {
                    // Turns the percentage red once use reaches the user's own monthly setting,
                    // which can be lower than the account maximum.
                    this.lblShowTotalPercent.ForeColor = Color.Red;
                }

                this.lblShowTotalPercent.Text = percentageCount.ToString() + "%";

                //非法用户变色
                if (doCheckUserStatus()==false )
                {
                    // A status that is missing, unparsable or false all turn the account name red,
                    // since doCheckUserStatus returns false in each case.
                    this.lblUserAccount.ForeColor = Color.Red;
                }
                this.lblUserAccount.Text = GBC.account;
                // Calc.ComputeBytes formats each raw count into the unit text shown, such as the
                // designer's "| 0 MB / 0 GB".
                this.lblShowTotalFlu.Text = "| " + Calc.ComputeBytes(GBC.user_flu) + " / " + Calc.ComputeBytes(GBC.user_max_flu);

                Thread.Sleep(100);

                // Maximum is set before Value so the clamp on the next line compares against the
                // new limit.
                this.pgbShowUserPercentage.Maximum = int.Parse(GBC.user_max_flu);
                this.pgbShowUserPercentage.Minimum = 0;
                // For 1200 used of 1000 allowed the bar shows 1000, full, while the label still
                // reads 120%.
                this.pgbShowUserPercentage.Value = Math.Min(int.Parse(GBC.user_flu), this.pgbShowUserPercentage.Maximum);//超出月度流量时进度条满格
            }
            catch (Exception ex)
            {
                // Any parse failure above, for example empty traffic fields, lands here and skips
                // the remaining display updates.
                MessageBox.Show("计算用户流量信息错误，请跟软件开发者联系！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                ProcessOperation.RunIE(GBC.staticBUGURL);
            }

            #region 初始化标签显示

            // These label changes run after the try block, so the account and traffic labels are
            // shown even when the calculation failed.
            lblInitial.Text = "初始化...";
            lblInitial.Visible = false;
            this.lblUserAccount.Visible = true;
            this.lblShowTotalFlu.Visible = true;

            #endregion
        }
        /// <summary>
        /// 检测远程服务器是否可用
        /// </summary>
        private void doCheckRemoteServer200()
        {
            lblInitial.Text = "检测示例宽带远程服务器...";

            bool remoteOK = false;
            int httpCode = 0;
            try
            {
                // Any response other than a parsable 200 leaves remoteOK false; a thrown exception
                // leaves httpCode at 0 and also reaches the connection error below.
                httpCode = int.Parse(GetCode.GetHttpStatueCode(GBC.service_url,"CodeNum"));
                Thread.Sleep(500);

            }
            catch (Exception ex)
            {
                MessageBox.Show("检测示例宽带服务器可用性错误，请跟软件开发者联系！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                ProcessOperation.RunIE(GBC.staticBUGURL);
            }
            if (httpCode == 200)
            {
                remoteOK = true;
            }
            else
            {
            }

            //如果正常，则调用远程信息更新
            if (remoteOK)
            {
                //如果无q_password，则调出注册窗口
                if ((GBC.q_password == "0") || GBC.q_password == null || GBC.q_password == "")
                {
                    // A q_password of "0", null or empty means no registration, so the user is
                    // asked to register before anything is fetched.
                    lblInitial.Text = "设置用户信息...";
                    Form sf = new RegForm();
                    // The owner is set so the registration dialog belongs to the floating window.
                    sf.Owner = this;//设置拥有者窗体
                    sf.ShowDialog();

                    // After a successful registration the flow goes straight to user info without
                    // requesting a new auth code; on Cancel the chain stops and the label stays at
                    // its current stage.
                    if (sf.DialogResult == DialogResult.OK)//更新q_pass
                    {
                        Thread.Sleep(500);
                        //更新 授权码/用户信息
                        trdGetUserInfo = new Thread(doGetUserInfo);
                        trdGetUserInfo.IsBackground = true;
                        trdGetUserInfo.Start();
                    }
                    else if (sf.DialogResult == DialogResult.Cancel)
                    {
                    }

                }
                else//否则判断授权时间是否正常
                {
                    // A stale or future code date triggers a new auth code request, which then
                    // starts the user info step itself.
                    if (doCheckAuthTime())//超过1天，则更新授权后，再取用户信息和token
                    {
                        #region 更新授权码
                        try
                        {
                            lblInitial.Text = "重新获取令牌...";
                            Thread.Sleep(500);                               

                            //更新授权码信息
                            trdUpdateQPass = new Thread(doGetUserAuthCode);
                            trdUpdateQPass.IsBackground = true;
                            trdUpdateQPass.Start();
                            
                        }
                        catch { }
                        #endregion
                    }
                    else //用配置文件里的
                    {
                        try
                        {
                            // Same-day code: the stored auth code is reused and the chain
                            // continues directly at user info.
                            lblInitial.Text = "获取用户信息...";
                            Thread.Sleep(200);

                            //更新 授权码/用户信息
                            trdGetUserInfo = new Thread(doGetUserInfo);
                            trdGetUserInfo.IsBackground = true;
                            trdGetUserInfo.Start();
                        }
                        catch { }

                    }
                }
            }
            else
            {
                MessageBox.Show("无法连接到示例宽带远程服务器，请检查网络连接！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }


        }

        private void doAfterCheckServer()
        {

        }
        /// <summary>
        /// 判断用户账户状态
        /// </summary>
        /// <returns></returns>
        private bool doCheckUserStatus()
        {
            bool userStatus = false;
            try
            {
                // Returns false on a missing or non-boolean status, so an unknown account state is
                // shown the same as an inactive one.
                userStatus = bool.Parse(GBC.user_status);
            }
            catch { }

            return userStatus;
        }

        private void doGetServerSoftVersion()
        {
            lblInitial.Text = "获取服务器软件版本...";

            string remoteVersion = string.Empty;
            try
            {
                // The response text is used as the version string as received.
                remoteVersion = Braravel.Web.GetCode.GetHtmlCode(GBC.staticNewVersionURL,"");

                Thread.Sleep(200);
                //验证版本是否可用格式x.x.x.x
                try
                {
                    remoteVersion.Split('.');
                    GBC.staticRemoteVersion = remoteVersion;
                }
                catch { }

                if (string.Compare(GBC.staticRemoteVersion, GBC.InnerVersion) == 0)
                {
                    lblInitial.Text = "软件版本为最新版...";
                    //读取配置文件
                    try
                    {
                        trdReadConfig = new Thread(doReadConfig);
                        trdReadConfig.IsBackground = true;
                        trdReadConfig.Start();
                    }
                    catch { }
                }
                else
                {
                     //提示是否立即需要更新
                    if (MessageBox.Show("有新版可用了！\t\r\n旧版本号：" + GBC.InnerVersion + "\r\n新版本号：" + GBC.staticRemoteVersion + "\t\r\n" ,
                                        "新版本提示", 
                                        MessageBoxButtons.OKCancel, 
                                        MessageBoxIcon.Information) == DialogResult.OK)
                    {
                        // Accepting the update launches the updater, closes this form, then ends
                        // every process with this name, which includes the current one.
                        StartUpdate();//启动更新程序
                        Thread.Sleep(200);
                        this.Close();
                        KillProcess("KTNetworkWatchdog");//关闭本程序                        
                               
                    }
                    else
                    {
                        //继续读取
                        try
                        {
                            // Declining the update continues startup exactly as if the version
                            // matched.
                            trdReadConfig = new Thread(doReadConfig);
                            trdReadConfig.IsBackground = true;
                            trdReadConfig.Start();
                        }
                        catch { }
                    }
                }

            }
            catch
            {
                //无法获取服务器版本时，继续读取配置
                trdReadConfig = new Thread(doReadConfig);
                trdReadConfig.IsBackground = true;
                trdReadConfig.Start();
            }

        }

        public void StartUpdate()
        {
            try
            {
                // The updater must sit next to the main exe in the startup directory.
                Process.Start(Path.Combine(Application.StartupPath, "SoftUpdate.exe"));
            }
            catch
            {
                MessageBox.Show("无法正常启动更新程序！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                ProcessOperation.RunIE(GBC.staticBUGURL);                
            }
        }

        public void KillProcess(string processName)
        {
            try
            {
                // Every process with the given name is ended, not just this one; an exception
                // stops the loop and is swallowed.
                Process[] searchProcess = Process.GetProcessesByName(processName);
                foreach (Process process in searchProcess)
                {
                    process.Kill();
                    process.Close();
                }
            }
            catch { }
        }

        private void doUpdateSoftCount()
        {
            try
            {
                // Only the request itself matters; the response is discarded and any failure is
                // ignored.
                GetCode.GetHtmlCode(GBC.staticCountURL,"");
            }
            catch { }
        }

        #region 事件
        private void picboxClose_Click(object sender, EventArgs e)
        {
            // Hide keeps the form and its worker threads alive; the tray menu and tray-icon
            // double-click show it again.
            this.Hide();
        }

        private void TinyForm_MouseHover(object sender, EventArgs e)
        {
            // The position and size are published through GBC before the detail form is shown, so
            // it can read where this window sits.
            GBC.tinyform_x = this.Location.X;
            GBC.tinyform_y = this.Location.Y;
            GBC.tinyform_width = this.Size.Width;
            GBC.tinyform_height = this.Size.Height;
            showDetailForm.Show();
        }

        private void TinyForm_MouseLeave(object sender, EventArgs e)
        {
            showDetailForm.Hide();
        }
        #endregion

        #region 右键菜单
        private void 退出程序EToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Closes all forms and ends the message loop; background worker threads do not keep
            // the process running.
            Application.Exit();
        }

        private void 显示悬浮窗WToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Show();
        }

        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.Show();
        }

        private void 更改用户CToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Form regForm = new RegForm();
            // Unlike the startup registration, this dialog has no owner; only OK restarts the
            // chain from the config read.
            regForm.ShowDialog();

            if (regForm.DialogResult == DialogResult.OK)
            { 
                trdReadConfig = new Thread(doReadConfig);
                trdReadConfig.IsBackground = true;
                trdReadConfig.Start();
            }
        }

        private void picboxClose_DoubleClick(object sender, EventArgs e)
        {
            // A single click hides, while a double click closes the form outright.
            this.Close();
        }

        private void tCP连接表TToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Form getTcpForm = new TCPForm();
            getTcpForm.ShowDialog();
        }

        private void uDP连接表UToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Form getUdpForm = new UDPForm();
            getUdpForm.ShowDialog();
        }

        private void picboxSetting_Click(object sender, EventArgs e)
        {
            #region 初始化标签显示
            this.lblUserAccount.Visible = false;
            this.lblShowTotalFlu.Visible = false;
            #endregion
            // doReadConfig does not reset the percentage text or the bar, so they are cleared here
            // before the chain refills them.
            this.lblShowTotalPercent.Text = "0%";
            this.pgbShowUserPercentage.Value = 0;

            trdReadConfig = new Thread(doReadConfig);
            trdReadConfig.IsBackground = true;
            trdReadConfig.Start();


        }

        private void 设置SToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Form getSetting = new SettingForm();
            getSetting.ShowDialog();

            // Any result other than OK leaves the current settings and display as they are.
            if (getSetting.DialogResult == DialogResult.OK)
            {
                trdReadConfig = new Thread(doReadConfig);
                trdReadConfig.IsBackground = true;
                trdReadConfig.Start();
            }
            else 
            {
                //程序不需要重启
            }
        }

        private void 关于AToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Form aboutForm = new AboutForm();
            aboutForm.ShowDialog();
        }
        #endregion

        private void 作者网站DToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProcessOperation.RunIE("http://blog.author.example");
        }

        private void bUG反馈BToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProcessOperation.RunIE(GBC.staticBUGURL);
        }

        private void 版本检测UToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Mirrors doGetServerSoftVersion, but the version check is made on the UI thread and
            // it reports the outcome instead of continuing startup.
            lblInitial.Text = "获取服务器软件版本...";

            string remoteVersion = string.Empty;
            try
            {
                remoteVersion = Braravel.Web.GetCode.GetHtmlCode(GBC.staticNewVersionURL, "");

                Thread.Sleep(200);
                //验证版本是否可用格式x.x.x.x
                try
                {
                    // Same exact-string comparison as at startup: only an identical string counts
                    // as up to date.
                    remoteVersion.Split('.');
                    GBC.staticRemoteVersion = remoteVersion;
                }
                catch { }

                if (string.Compare(GBC.staticRemoteVersion, GBC.InnerVersion) == 0)
                {
                    MessageBox.Show("您使用的是最新版，暂无升级可用！", "升级信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    //提示是否立即需要更新
                    if (MessageBox.Show("有新版可用了！\t\r\n旧版本号：" + GBC.InnerVersion + "\r\n新版本号：" + GBC.staticRemoteVersion + "\t\r\n",
                        "新版本提示",
                        MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Information) == DialogResult.OK)
                    {
                        StartUpdate();//启动更新程序
                        Thread.Sleep(200);
                        this.Close();
                        // Ends processes by the name doReadConfig stored in GBC.exename, rather
                        // than the fixed name used at startup.
                        KillProcess(GBC.exename);//关闭本程序
                    }
                    else
                    {
                    }
                }

            }
            catch 
            {
                // Any exception in the download or the update path lands here and is reported as a
                // connection failure.
                MessageBox.Show("无法连接到远程更新服务器！", "升级信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

        }

    }
}

/*
 * Lists the machine's TCP connections with owning process, remote address location and state,
 * filling the table on a background thread. doGetTCP picks the data source by Windows version
 * string: the extended TCP table from GetTCPUDPStates on older systems, or parsed netstat -ano -p
 * tcp output on newer ones. Refresh reuses the same path and is ignored while a fill is running.
 * Double-clicking a row stores its PID in GBC.SelectedPID and opens ShowProcess.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using Braravel.System.Operation;
using Braravel.Net;
using Braravel.System.Info;
using Braravel.Web;
namespace KTNetworkWatchdog
{
    public class TCPForm : System.Windows.Forms.Form
    {
        System.Windows.Forms.GroupBox groupBox1;
        System.Windows.Forms.ListView listView1;
        System.Windows.Forms.ColumnHeader columnHeader1;
        System.Windows.Forms.ColumnHeader columnHeader2;
        System.Windows.Forms.ColumnHeader columnHeader3;
        System.Windows.Forms.ColumnHeader columnHeader4;
        System.Windows.Forms.ColumnHeader columnHeader5;
        System.Windows.Forms.ColumnHeader columnHeader6;
        System.Windows.Forms.ColumnHeader columnHeader7;
        System.Windows.Forms.GroupBox groupBox2;
        System.Windows.Forms.Button btnClose;
        System.Windows.Forms.Button btnRefresh;
        System.Windows.Forms.ProgressBar progressBar1;
        /// <summary>
        /// The current fill thread, checked by doGetTCP before starting another.
        /// </summary>
        Thread Connection;
        private System.ComponentModel.IContainer components = null;
        #region 释放资源
        /// <summary>
        /// Disposes resources used by this form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region 初始化页面
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.listView1);
            this.groupBox1.Location = new System.Drawing.Point(1, -1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(674, 469);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader7});
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.Location = new System.Drawing.Point(3, 17);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(668, 449);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "类型";
            this.columnHeader1.Width = 40;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "PID";
            this.columnHeader2.Width = 50;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "进程名称";
            this.columnHeader3.Width = 100;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "本地信息";
            this.columnHeader4.Width = 128;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "远程信息";
            this.columnHeader5.Width = 128;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "远程IP归属";
            this.columnHeader6.Width = 117;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "连接状态";
            this.columnHeader7.Width = 90;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnClose);
            this.groupBox2.Controls.Add(this.btnRefresh);
            this.groupBox2.Location = new System.Drawing.Point(1, 471);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(674, 58);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(362, 16);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(86, 31);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "关  闭(&C)";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(168, 16);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(86, 31);
            this.btnRefresh.TabIndex = 0;
            this.btnRefresh.Text = "刷  新(&R)";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(1, 535);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(680, 10);
            this.progressBar1.TabIndex = 4;
            // 
            // TCPForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(683, 546);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "TCPForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TCP连接";
            this.Load += new System.EventHandler(this.TCPForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        public TCPForm()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// 通过执行netstat命令行获取当前系统网络连接结果
        /// </summary>
        public ArrayList GetNetstat_ano_tcp()
        {
            ArrayList arlTCP;
            string strCMD;
            string[] strNetstat;
            string strCon;
            int i, j, iRowCount;
            string strTrim;
            try
            {
                arlTCP = new ArrayList();
                strCMD = ProcessOperation.RunCmd("netstat -ano -p tcp");
                strNetstat = strCMD.Split('\n');
                // The first four lines of the command output are skipped as heading text.
                i = 4;
                while (i < strNetstat.Length)
                {
                    strTrim = "";
                    strCon = "";
                    iRowCount = 0;
                    for (j = 0; j < strNetstat[i].Length; j++)
                    {
                        if (strNetstat[i][j] == ' ')
                        {
                            if (strTrim != "")
                            {
                                iRowCount++;//当前行列数
                                strCon = strCon + strTrim + "\n";
                            }
                            strTrim = "";
                        }
                        else
                        {
                            strTrim = strTrim + strNetstat[i][j];
                        }
                    }
                    strCon = strCon + strTrim;
                    // A line with fewer than four counted fields, such as a blank trailing line,
                    // ends the scan and returns the rows gathered so far.
                    if (iRowCount < 4)
                    {
                        return arlTCP;
                    }
                    arlTCP.Add(strCon);
                    i++;
                }
                return arlTCP;
            }
            catch (Exception)
            {
                // Any exception yields null, and ShowCase2Connection's later Count access on null
                // then sends it into its own error path.
                return null;
            }
        }
        /// <summary>
        /// 在Windows_2000,Windows_XP,Windows_2003操作系统下调用该函数用(Braravel.Net.GetTCPUDPStates)方法来获取网络连接信息
        /// </summary>
        public void ShowCase1Connection()
        {
            // Runs on the fill thread and writes to controls directly, relying on doGetTCP having
            // turned off the cross-thread check.
            progressBar1.Visible = true;
            GetTCPUDPStates gts;
            try
            {
                listView1.Items.Clear();
                progressBar1.Value = 0;
                gts = new GetTCPUDPStates();
                gts.GetExTcpConnexions();
                //进度条相关属性设置
                progressBar1.Maximum = gts.TcpExConnexion.dwNumEntries;
                progressBar1.Step = 1;
                // Adds one row per entry of the extended table and steps the bar, whose maximum is
                // set to the same count. Each remote address is also looked up through
                // GetAutoPostIPADD for the location column.
                for (int i = 0; i < gts.TcpExConnexion.dwNumEntries; i++)
                {
                    progressBar1.PerformStep();
                    listView1.Items.Add(new ListViewItem(new string[] { 
                        "TCP",
                        gts.TcpExConnexion.table[i].dwProcessId.ToString(),
                        gts.TcpExConnexion.table[i].ProcessName,
                        gts.TcpExConnexion.table[i].Local.Address+":"+gts.TcpExConnexion.table[i].Local.Port,
                        gts.TcpExConnexion.table[i].Remote.Address+":"+gts.TcpExConnexion.table[i].Remote.Port,
                        GetAutoPostIPADD.GetIPADD(gts.TcpExConnexion.table[i].Remote.Address.ToString()),
                        gts.TcpExConnexion.table[i].State
                    }));
                }
            }
            catch
            {
                // Any error, even in a single row, abandons the rest of the fill, reports it and
                // closes the form.
                MessageBox.Show("程序出现运行错误，请向开发者反馈相关信息\t", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
            }
            progressBar1.Visible = false;
        }

        /// <summary>
        /// 在Windows_Vista/Windows_2008,Windows_7/Windows_2008_R2操作系统下调用该函数用(netstat -ano -p tcp)命令来获取网络连接信息
        /// </summary>
        public void ShowCase2Connection()
        {
            progressBar1.Visible = true;
            ArrayList arlTCP;
            string strCon, strPName;
            string[] strSRC;
            Process ps;
            try
            {
                listView1.Items.Clear();
                progressBar1.Value = 0;
                arlTCP = GetNetstat_ano_tcp();
                progressBar1.Step = 1;
                progressBar1.Maximum = arlTCP.Count;
                foreach (String strRow in arlTCP)
                {
                    strSRC = strRow.Split('\n');
                    strCon = strSRC[0];
                    // Only rows whose first field is TCP are shown and stepped, so the bar can
                    // stop short of its maximum if other rows were collected.
                    if (strCon == "TCP") //这行是获取TCP连接相关数据
                    {
                        progressBar1.PerformStep();
                        try
                        {
                            // Fields are indexed as 0 type, 1 local, 2 remote, 3 state, 4 PID.
                            ps = Process.GetProcessById(int.Parse(strSRC[4]));
                            strPName = ps.ProcessName;
                            ps.Dispose();
                        }
                        catch
                        {
                            // A process that exited or cannot be opened still gets a row, with N/A
                            // as its name.
                            strPName = "N/A";
                        }
                        // For the location column, the remote field is cut before its last colon
                        // and stripped of square brackets. A host:port value keeps just the host,
                        // and a bracketed IPv6 form loses its brackets.
                        listView1.Items.Add(new ListViewItem(new string[] { 
                            "TCP",
                            strSRC[4],
                            strPName,
                            strSRC[1], 
                            strSRC[2], 
                            GetAutoPostIPADD.GetIPADD(strSRC[2].Substring(0, strSRC[2].LastIndexOf(':')).Trim('[', ']')), 
                            strSRC[3] 
                        }));
                    }
                }
            }
            catch
            {
                MessageBox.Show("程序出现运行错误，请向开发者反馈相关信息\t", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
            }
            progressBar1.Visible = false;
        }
        void TCPForm_Load(object sender, EventArgs e)
        {
            progressBar1.Visible = false;
            this.doGetTCP();
        }

        void doGetTCP()
        {
            // Re-entry guard: while the previous fill thread is alive, a refresh does nothing.
            if (Connection != null && Connection.IsAlive) return;//上一次刷新还在填表
            string strOSVersion;
            try
            {
                // Only exact string matches are accepted. Any other value from
                // GetInfo.GetWindowsVersion gets the unsupported message and closes the form.
                strOSVersion = GetInfo.GetWindowsVersion();//获取操作系统类型	
                //Windows_2000,Windows_XP,Windows_2003所执行窗体刷新
                if (strOSVersion == "Windows_2000" || (strOSVersion == "Windows_XP" || strOSVersion == "Windows_2003"))
                {
                    // Turning off the cross-thread check lets the fill methods touch listView1 and
                    // progressBar1 from the worker thread without an InvalidOperationException.
                    System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;
                    Connection = new Thread(ShowCase1Connection);
                    // A background thread does not keep the process alive, so exiting does not
                    // wait for a fill in progress.
                    Connection.IsBackground = true;
                    Connection.Start();
                }
                //Windows_Vista/Windows_2008,Windows_7/Windows_2008_R2所执行窗体刷新
                else if (strOSVersion == "Windows_Vista/Windows_2008" || (strOSVersion == "Windows_7/Windows_2008_R2"))
                {
                    System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;
                    Connection = new Thread(ShowCase2Connection);
                    Connection.IsBackground = true;
                    Connection.Start();
                }
                else
                {
                    MessageBox.Show("不支持当前操作系统，请向开发者反馈相关信息\t", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Close();
                }
            }
            catch (Exception)
            {
                MessageBox.Show("程序出现运行错误，请向开发者反馈相关信息\t", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
            }
        }
        void listView1_DoubleClick(object sender, EventArgs e)
        {
            String strPid;
            // Scans every row: with several selected the last one wins, and with none selected
            // GBC.SelectedPID keeps its previous value, which ShowProcess then reads.
            for (int i = 0; i < listView1.Items.Count; i++)
            {
                if (listView1.Items[i].Selected) //获取选中行的PID
                {
                    // Trim drops surrounding whitespace, such as a carriage return that may remain
                    // on the last parsed netstat field.
                    strPid = listView1.Items[i].SubItems[1].Text.Trim();
                    GBC.SelectedPID = strPid;
                }
            }
            // Each double-click opens a new non-modal ShowProcess, which reads the PID from GBC
            // when it loads.
            Form frm = new ShowProcess();
            frm.Show();
        }

        void btnRefresh_Click(object sender, EventArgs e)
        {
            this.doGetTCP();
        }

        void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}

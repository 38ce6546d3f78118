namespace KTNetworkWatchdog
{
    partial class TinyForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TinyForm));
            this.lblUserAccount = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblShowTotalPercent = new System.Windows.Forms.Label();
            this.lblShowTotalFlu = new System.Windows.Forms.Label();
            this.pgbShowUserPercentage = new System.Windows.Forms.ProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            this.picboxClose = new System.Windows.Forms.PictureBox();
            this.lblHideInfo = new System.Windows.Forms.Label();
            this.picboxSetting = new System.Windows.Forms.PictureBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip2 = new System.Windows.Forms.ToolTip(this.components);
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.显示悬浮窗WToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.更改用户CToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.设置SToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tCP连接表TToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uDP连接表UToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.作者网站DToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.bUG反馈BToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.版本检测UToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.关于AToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.退出程序EToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lblInitial = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picboxClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picboxSetting)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblUserAccount
            // 
            this.lblUserAccount.AutoSize = true;
            this.lblUserAccount.BackColor = System.Drawing.Color.Transparent;
            this.lblUserAccount.Location = new System.Drawing.Point(52, 33);
            this.lblUserAccount.Name = "lblUserAccount";
            this.lblUserAccount.Size = new System.Drawing.Size(71, 12);
            this.lblUserAccount.TabIndex = 5;
            this.lblUserAccount.Text = "00000000000";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(13, 33);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "帐号：";
            // 
            // lblShowTotalPercent
            // 
            this.lblShowTotalPercent.BackColor = System.Drawing.Color.Transparent;
            this.lblShowTotalPercent.Location = new System.Drawing.Point(194, 12);
            this.lblShowTotalPercent.Name = "lblShowTotalPercent";
            this.lblShowTotalPercent.Size = new System.Drawing.Size(37, 12);
            this.lblShowTotalPercent.TabIndex = 3;
            this.lblShowTotalPercent.Text = "0%";
            // 
            // lblShowTotalFlu
            // 
            this.lblShowTotalFlu.AutoSize = true;
            this.lblShowTotalFlu.BackColor = System.Drawing.Color.Transparent;
            this.lblShowTotalFlu.Location = new System.Drawing.Point(122, 33);
            this.lblShowTotalFlu.Name = "lblShowTotalFlu";
            this.lblShowTotalFlu.Size = new System.Drawing.Size(83, 12);
            this.lblShowTotalFlu.TabIndex = 2;
            this.lblShowTotalFlu.Text = "| 0 MB / 0 GB";
            // 
            // pgbShowUserPercentage
            // 
            this.pgbShowUserPercentage.Location = new System.Drawing.Point(54, 10);
            this.pgbShowUserPercentage.Name = "pgbShowUserPercentage";
            this.pgbShowUserPercentage.Size = new System.Drawing.Size(135, 15);
            this.pgbShowUserPercentage.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "本月：";
            // 
            // picboxClose
            // 
            this.picboxClose.BackColor = System.Drawing.Color.Transparent;
            this.picboxClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picboxClose.Image = global::KTNetworkWatchdog.Properties.Resources.Close;
            this.picboxClose.InitialImage = ((System.Drawing.Image)(resources.GetObject("picboxClose.InitialImage")));
            this.picboxClose.Location = new System.Drawing.Point(224, 5);
            this.picboxClose.Name = "picboxClose";
            this.picboxClose.Size = new System.Drawing.Size(18, 18);
            this.picboxClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picboxClose.TabIndex = 1;
            this.picboxClose.TabStop = false;
            this.toolTip1.SetToolTip(this.picboxClose, "隐藏窗口");
            this.picboxClose.DoubleClick += new System.EventHandler(this.picboxClose_DoubleClick);
            this.picboxClose.Click += new System.EventHandler(this.picboxClose_Click);
            // 
            // lblHideInfo
            // 
            this.lblHideInfo.AutoSize = true;
            this.lblHideInfo.Location = new System.Drawing.Point(121, -2);
            this.lblHideInfo.Name = "lblHideInfo";
            this.lblHideInfo.Size = new System.Drawing.Size(41, 12);
            this.lblHideInfo.TabIndex = 6;
            this.lblHideInfo.Text = "label3";
            this.lblHideInfo.Visible = false;
            // 
            // picboxSetting
            // 
            this.picboxSetting.BackColor = System.Drawing.Color.Transparent;
            this.picboxSetting.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picboxSetting.Image = global::KTNetworkWatchdog.Properties.Resources.Refresh;
            this.picboxSetting.InitialImage = ((System.Drawing.Image)(resources.GetObject("picboxSetting.InitialImage")));
            this.picboxSetting.Location = new System.Drawing.Point(225, 30);
            this.picboxSetting.Name = "picboxSetting";
            this.picboxSetting.Size = new System.Drawing.Size(18, 18);
            this.picboxSetting.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picboxSetting.TabIndex = 7;
            this.picboxSetting.TabStop = false;
            this.toolTip2.SetToolTip(this.picboxSetting, "刷新");
            this.picboxSetting.Click += new System.EventHandler(this.picboxSetting_Click);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.notifyIcon1.BalloonTipText = "示例宽带流量监测";
            this.notifyIcon1.BalloonTipTitle = "提示";
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.显示悬浮窗WToolStripMenuItem,
            this.toolStripSeparator6,
            this.更改用户CToolStripMenuItem,
            this.设置SToolStripMenuItem,
            this.toolStripSeparator3,
            this.tCP连接表TToolStripMenuItem,
            this.uDP连接表UToolStripMenuItem,
            this.toolStripSeparator5,
            this.作者网站DToolStripMenuItem,
            this.toolStripSeparator4,
            this.bUG反馈BToolStripMenuItem,
            this.版本检测UToolStripMenuItem,
            this.关于AToolStripMenuItem,
            this.toolStripSeparator2,
            this.退出程序EToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(154, 254);
            // 
            // 显示悬浮窗WToolStripMenuItem
            // 
            this.显示悬浮窗WToolStripMenuItem.Name = "显示悬浮窗WToolStripMenuItem";
            this.显示悬浮窗WToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.显示悬浮窗WToolStripMenuItem.Text = "显示悬浮窗(&W)";
            this.显示悬浮窗WToolStripMenuItem.Click += new System.EventHandler(this.显示悬浮窗WToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(150, 6);
            // 
            // 更改用户CToolStripMenuItem
            // 
            this.更改用户CToolStripMenuItem.Name = "更改用户CToolStripMenuItem";
            this.更改用户CToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.更改用户CToolStripMenuItem.Text = "更改用户(&C)";
            this.更改用户CToolStripMenuItem.Click += new System.EventHandler(this.更改用户CToolStripMenuItem_Click);
            // 
            // 设置SToolStripMenuItem
            // 
            this.设置SToolStripMenuItem.Name = "设置SToolStripMenuItem";
            this.设置SToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.设置SToolStripMenuItem.Text = "设置(&S)";
            this.设置SToolStripMenuItem.Click += new System.EventHandler(this.设置SToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(150, 6);
            // 
            // tCP连接表TToolStripMenuItem
            // 
            this.tCP连接表TToolStripMenuItem.Name = "tCP连接表TToolStripMenuItem";
            this.tCP连接表TToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.tCP连接表TToolStripMenuItem.Text = "TCP连接表(&T)";
            this.tCP连接表TToolStripMenuItem.Click += new System.EventHandler(this.tCP连接表TToolStripMenuItem_Click);
            // 
            // uDP连接表UToolStripMenuItem
            // 
            this.uDP连接表UToolStripMenuItem.Name = "uDP连接表UToolStripMenuItem";
            this.uDP连接表UToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.uDP连接表UToolStripMenuItem.Text = "UDP连接表(&U)";
            this.uDP连接表UToolStripMenuItem.Click += new System.EventHandler(this.uDP连接表UToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(150, 6);
            // 
            // 作者网站DToolStripMenuItem
            // 
            this.作者网站DToolStripMenuItem.Name = "作者网站DToolStripMenuItem";
            this.作者网站DToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.作者网站DToolStripMenuItem.Text = "作者网站(&D)";
            this.作者网站DToolStripMenuItem.Click += new System.EventHandler(this.作者网站DToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(150, 6);
            // 
            // bUG反馈BToolStripMenuItem
            // 
            this.bUG反馈BToolStripMenuItem.Name = "bUG反馈BToolStripMenuItem";
            this.bUG反馈BToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.bUG反馈BToolStripMenuItem.Text = "BUG反馈(&B)";
            this.bUG反馈BToolStripMenuItem.Click += new System.EventHandler(this.bUG反馈BToolStripMenuItem_Click);
            // 
            // 版本检测UToolStripMenuItem
            // 
            this.版本检测UToolStripMenuItem.Name = "版本检测UToolStripMenuItem";
            this.版本检测UToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.版本检测UToolStripMenuItem.Text = "版本检测(&U)";
            this.版本检测UToolStripMenuItem.Click += new System.EventHandler(this.版本检测UToolStripMenuItem_Click);
            // 
            // 关于AToolStripMenuItem
            // 
            this.关于AToolStripMenuItem.Name = "关于AToolStripMenuItem";
            this.关于AToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.关于AToolStripMenuItem.Text = "关于...(&A)";
            this.关于AToolStripMenuItem.Click += new System.EventHandler(this.关于AToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(150, 6);
            // 
            // 退出程序EToolStripMenuItem
            // 
            this.退出程序EToolStripMenuItem.Name = "退出程序EToolStripMenuItem";
            this.退出程序EToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.退出程序EToolStripMenuItem.Text = "退出程序(&E)";
            this.退出程序EToolStripMenuItem.Click += new System.EventHandler(this.退出程序EToolStripMenuItem_Click);
            // 
            // lblInitial
            // 
            this.lblInitial.AutoSize = true;
            this.lblInitial.BackColor = System.Drawing.Color.Transparent;
            this.lblInitial.Location = new System.Drawing.Point(12, 33);
            this.lblInitial.Name = "lblInitial";
            this.lblInitial.Size = new System.Drawing.Size(71, 12);
            this.lblInitial.TabIndex = 8;
            this.lblInitial.Text = "初始化中...";
            // 
            // TinyForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.PowderBlue;
            this.BackgroundImage = global::KTNetworkWatchdog.Properties.Resources.TinyFormBack_1;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.ClientSize = new System.Drawing.Size(252, 53);
            this.Controls.Add(this.lblInitial);
            this.Controls.Add(this.picboxSetting);
            this.Controls.Add(this.lblHideInfo);
            this.Controls.Add(this.lblUserAccount);
            this.Controls.Add(this.picboxClose);
            this.Controls.Add(this.lblShowTotalFlu);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblShowTotalPercent);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pgbShowUserPercentage);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "TinyForm";
            this.Opacity = 0.8D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "示例宽带流量监测工具";
            this.TransparencyKey = System.Drawing.Color.PowderBlue;
            this.Load += new System.EventHandler(this.TinyForm_Load);
            this.MouseLeave += new System.EventHandler(this.TinyForm_MouseLeave);
            this.MouseHover += new System.EventHandler(this.TinyForm_MouseHover);
            ((System.ComponentModel.ISupportInitialize)(this.picboxClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picboxSetting)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblShowTotalPercent;
        private System.Windows.Forms.Label lblShowTotalFlu;
        private System.Windows.Forms.ProgressBar pgbShowUserPercentage;
        private System.Windows.Forms.Label lblUserAccount;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox picboxClose;
        private System.Windows.Forms.Label lblHideInfo;
        private System.Windows.Forms.PictureBox picboxSetting;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolTip toolTip2;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 退出程序EToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 显示悬浮窗WToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem 设置SToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem tCP连接表TToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem uDP连接表UToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem 作者网站DToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem bUG反馈BToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 版本检测UToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 关于AToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem 更改用户CToolStripMenuItem;
        private System.Windows.Forms.Label lblInitial;
    }
}

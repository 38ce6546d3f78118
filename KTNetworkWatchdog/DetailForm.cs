/*
 * Shows a borderless detail panel, kept off the taskbar, with account and traffic figures read
 * from shared GBC fields. On Load it places itself against GBC's tinyform values. doFillLabel then
 * writes the label texts from the GBC values. Those fields must therefore hold current data before
 * the form loads. Nothing else in the class calls doFillLabel, so the texts change only once per
 * Load.
 */
using System;
using System.ComponentModel;
using System.Runtime;
using System.Windows.Forms;
using System.Drawing;
using Braravel.Web;

namespace KTNetworkWatchdog
{
    /// <summary>
    /// Description of DetailForm.
    /// </summary>
    public class DetailForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblAccount;
        private System.Windows.Forms.Label lblRealName;
        private System.Windows.Forms.Label lblGroup;
        private System.Windows.Forms.Label lblCredit;
        private System.Windows.Forms.Label lblUsedFlu;
        private System.Windows.Forms.Label lblRemainFlu;
        private System.Windows.Forms.Label lblUpFlu;
        private System.Windows.Forms.Label lblDownFlu;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblOnIP;
        private System.Windows.Forms.Label lblMAC;
        private System.Windows.Forms.Label lblPerMB;
        private System.Windows.Forms.Label lblAlertFlu;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.ComponentModel.IContainer components = null;
        #region 释放窗体控件所用资源
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region 窗体主要信息
        /// <summary>
        /// BackColor and TransparencyKey are both ControlLight, so any part of the form painted in
        /// that colour, including matching pixels of the background image, is see-through. The
        /// labels and the picture box draw with transparent backgrounds over that image.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblAccount = new System.Windows.Forms.Label();
            this.lblRealName = new System.Windows.Forms.Label();
            this.lblGroup = new System.Windows.Forms.Label();
            this.lblCredit = new System.Windows.Forms.Label();
            this.lblUsedFlu = new System.Windows.Forms.Label();
            this.lblRemainFlu = new System.Windows.Forms.Label();
            this.lblUpFlu = new System.Windows.Forms.Label();
            this.lblDownFlu = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblOnIP = new System.Windows.Forms.Label();
            this.lblMAC = new System.Windows.Forms.Label();
            this.lblPerMB = new System.Windows.Forms.Label();
            this.lblAlertFlu = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // lblAccount
            // 
            this.lblAccount.AutoSize = true;
            this.lblAccount.BackColor = System.Drawing.Color.Transparent;
            this.lblAccount.Location = new System.Drawing.Point(10, 20);
            this.lblAccount.Name = "lblAccount";
            this.lblAccount.Size = new System.Drawing.Size(101, 12);
            this.lblAccount.TabIndex = 0;
            this.lblAccount.Text = "帐号：0000000000";
            // 
            // lblRealName
            // 
            this.lblRealName.AutoSize = true;
            this.lblRealName.BackColor = System.Drawing.Color.Transparent;
            this.lblRealName.Location = new System.Drawing.Point(130, 20);
            this.lblRealName.Name = "lblRealName";
            this.lblRealName.Size = new System.Drawing.Size(89, 12);
            this.lblRealName.TabIndex = 1;
            this.lblRealName.Text = "姓名：不告诉你";
            // 
            // lblGroup
            // 
            this.lblGroup.AutoSize = true;
            this.lblGroup.BackColor = System.Drawing.Color.Transparent;
            this.lblGroup.Location = new System.Drawing.Point(10, 45);
            this.lblGroup.Name = "lblGroup";
            this.lblGroup.Size = new System.Drawing.Size(95, 12);
            this.lblGroup.TabIndex = 2;
            this.lblGroup.Text = "组别：30元包50G";
            // 
            // lblCredit
            // 
            this.lblCredit.AutoSize = true;
            this.lblCredit.BackColor = System.Drawing.Color.Transparent;
            this.lblCredit.Location = new System.Drawing.Point(130, 45);
            this.lblCredit.Name = "lblCredit";
            this.lblCredit.Size = new System.Drawing.Size(83, 12);
            this.lblCredit.TabIndex = 3;
            this.lblCredit.Text = "余额：3000 元";
            // 
            // lblUsedFlu
            // 
            this.lblUsedFlu.AutoSize = true;
            this.lblUsedFlu.BackColor = System.Drawing.Color.Transparent;
            this.lblUsedFlu.Location = new System.Drawing.Point(10, 107);
            this.lblUsedFlu.Name = "lblUsedFlu";
            this.lblUsedFlu.Size = new System.Drawing.Size(107, 12);
            this.lblUsedFlu.TabIndex = 4;
            this.lblUsedFlu.Text = "已用流量：1000 MB";
            // 
            // lblRemainFlu
            // 
            this.lblRemainFlu.AutoSize = true;
            this.lblRemainFlu.BackColor = System.Drawing.Color.Transparent;
            this.lblRemainFlu.Location = new System.Drawing.Point(130, 107);
            this.lblRemainFlu.Name = "lblRemainFlu";
            this.lblRemainFlu.Size = new System.Drawing.Size(107, 12);
            this.lblRemainFlu.TabIndex = 5;
            this.lblRemainFlu.Text = "剩余流量：1000 MB";
            // 
            // lblUpFlu
            // 
            this.lblUpFlu.AutoSize = true;
            this.lblUpFlu.BackColor = System.Drawing.Color.Transparent;
            this.lblUpFlu.Location = new System.Drawing.Point(10, 132);
            this.lblUpFlu.Name = "lblUpFlu";
            this.lblUpFlu.Size = new System.Drawing.Size(107, 12);
            this.lblUpFlu.TabIndex = 6;
            this.lblUpFlu.Text = "上行流量：1000 MB";
            // 
            // lblDownFlu
            // 
            this.lblDownFlu.AutoSize = true;
            this.lblDownFlu.BackColor = System.Drawing.Color.Transparent;
            this.lblDownFlu.Location = new System.Drawing.Point(130, 132);
            this.lblDownFlu.Name = "lblDownFlu";
            this.lblDownFlu.Size = new System.Drawing.Size(107, 12);
            this.lblDownFlu.TabIndex = 7;
            this.lblDownFlu.Text = "下行流量：1000 MB";
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.BackColor = System.Drawing.Color.Transparent;
            this.lblStatus.Location = new System.Drawing.Point(10, 70);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(65, 12);
            this.lblStatus.TabIndex = 8;
            this.lblStatus.Text = "状态：正常";
            // 
            // lblOnIP
            // 
            this.lblOnIP.AutoSize = true;
            this.lblOnIP.BackColor = System.Drawing.Color.Transparent;
            this.lblOnIP.Location = new System.Drawing.Point(10, 190);
            this.lblOnIP.Name = "lblOnIP";
            this.lblOnIP.Size = new System.Drawing.Size(137, 12);
            this.lblOnIP.TabIndex = 9;
            this.lblOnIP.Text = "在线IP：10.248.200.200";
            // 
            // lblMAC
            // 
            this.lblMAC.AutoSize = true;
            this.lblMAC.BackColor = System.Drawing.Color.Transparent;
            this.lblMAC.Location = new System.Drawing.Point(10, 214);
            this.lblMAC.Name = "lblMAC";
            this.lblMAC.Size = new System.Drawing.Size(131, 12);
            this.lblMAC.TabIndex = 10;
            this.lblMAC.Text = "在线MAC：000000000000";
            // 
            // lblPerMB
            // 
            this.lblPerMB.AutoSize = true;
            this.lblPerMB.BackColor = System.Drawing.Color.Transparent;
            this.lblPerMB.Location = new System.Drawing.Point(130, 70);
            this.lblPerMB.Name = "lblPerMB";
            this.lblPerMB.Size = new System.Drawing.Size(113, 12);
            this.lblPerMB.TabIndex = 11;
            this.lblPerMB.Text = "超限：0.0033 元/MB";
            // 
            // lblAlertFlu
            // 
            this.lblAlertFlu.AutoSize = true;
            this.lblAlertFlu.BackColor = System.Drawing.Color.Transparent;
            this.lblAlertFlu.Location = new System.Drawing.Point(10, 157);
            this.lblAlertFlu.Name = "lblAlertFlu";
            this.lblAlertFlu.Size = new System.Drawing.Size(107, 12);
            this.lblAlertFlu.TabIndex = 12;
            this.lblAlertFlu.Text = "提醒阈值：1000 MB";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = global::KTNetworkWatchdog.Properties.Resources.welrinia;
            this.pictureBox1.Location = new System.Drawing.Point(166, 184);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(70, 49);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 13;
            this.pictureBox1.TabStop = false;
            // 
            // DetailForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.BackgroundImage = global::KTNetworkWatchdog.Properties.Resources.DetailForm;
            this.ClientSize = new System.Drawing.Size(250, 240);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblAlertFlu);
            this.Controls.Add(this.lblPerMB);
            this.Controls.Add(this.lblMAC);
            this.Controls.Add(this.lblOnIP);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblDownFlu);
            this.Controls.Add(this.lblUpFlu);
            this.Controls.Add(this.lblRemainFlu);
            this.Controls.Add(this.lblUsedFlu);
            this.Controls.Add(this.lblCredit);
            this.Controls.Add(this.lblGroup);
            this.Controls.Add(this.lblRealName);
            this.Controls.Add(this.lblAccount);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DetailForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "DetailForm";
            this.TransparencyKey = System.Drawing.SystemColors.ControlLight;
            this.Load += new System.EventHandler(this.DetailForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        public DetailForm()
        {
            this.InitializeComponent();
        }
        #region 页面载入
        void DetailForm_Load(object sender, EventArgs e)
        {
            // X is GBC.tinyform_x and Y is GBC.tinyform_y plus GBC.tinyform_height minus 2, so
            // this form overlaps that edge by two pixels; for example, 100 and 30 give Y = 128.
            this.Location = new Point(GBC.tinyform_x, GBC.tinyform_y + GBC.tinyform_height - 2);
            this.doFillLabel();
        }
        #endregion
        #region Label赋值
        void doFillLabel()
        {
            int maxFlu, usedFlu;
            // The first exception ends the fill silently, and later labels keep their earlier
            // text.
            try
            {

                lblAccount.Text = "帐号：" + GBC.account;
                lblAlertFlu.Text = "提醒阈值：" + GBC.user_set_total_flu + " MB";
                lblCredit.Text = "余额：" + GBC.user_credit;
                lblDownFlu.Text = "下行流量：" + GBC.user_downflu + " MB";
                lblGroup.Text = "组别："+GBC.user_group;
                lblMAC.Text = "在线MAC：" + GBC.user_device_mac;
                lblOnIP.Text = "在线IP："+GBC.user_online_ip;
                lblPerMB.Text = "超限：" + GBC.user_price_permb + " 元/MB";
                lblRealName.Text = "姓名：" + GBC.user_realname;
                // The remaining figure is only computed when both strings parse as int: "51200"
                // and "1000" give "50200 MB". A value such as "50G" gives "N/A", and usage above
                // the maximum shows a negative number.
                lblRemainFlu.Text = "剩余流量：" + (int.TryParse(GBC.user_max_flu, out maxFlu) && int.TryParse(GBC.user_flu, out usedFlu) ? (maxFlu - usedFlu).ToString() + " MB" : "N/A");
                lblUpFlu.Text = "上行流量：" + GBC.user_upflu + " MB";
                lblUsedFlu.Text = "已用流量：" + GBC.user_flu + " MB";
                // This is an exact, case-sensitive comparison, so "True" or an empty value shows
                // the stopped status.
                if (GBC.user_status == "true")
                {
                    lblStatus.Text = "状态：正常开机";
                }
                else
                {
                    lblStatus.Text = "状态：异常停机";
                }
            }
            catch
            {
            }
        }
        #endregion
    }
}

/*
 * Collects an account and query password and exchanges them with the remote service for an
 * authorisation code. On success it stores all four values in GBC, writes them to the config file,
 * and closes with OK. The account box is prefilled from GBC.account on load, and cancelling leaves
 * both GBC and the file unchanged.
 */
using System;
using System.Windows.Forms;

namespace KTNetworkWatchdog
{
    /// <summary>
    /// 设置用户：帐号与查询密码，获取授权码
    /// </summary>
    public class RegForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtAccount;
        private System.Windows.Forms.TextBox txtQPassword;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.ComponentModel.IContainer components = null;
        #region 释放资源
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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtAccount = new System.Windows.Forms.TextBox();
            this.txtQPassword = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "帐号：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "查询密码：";
            // 
            // txtAccount
            // 
            this.txtAccount.Location = new System.Drawing.Point(90, 20);
            this.txtAccount.Name = "txtAccount";
            this.txtAccount.Size = new System.Drawing.Size(150, 21);
            this.txtAccount.TabIndex = 1;
            // 
            // txtQPassword
            // 
            this.txtQPassword.Location = new System.Drawing.Point(90, 53);
            this.txtQPassword.Name = "txtQPassword";
            this.txtQPassword.PasswordChar = '*';
            this.txtQPassword.Size = new System.Drawing.Size(150, 21);
            this.txtQPassword.TabIndex = 3;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(40, 92);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(86, 31);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "确  定(&O)";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(146, 92);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(86, 31);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "取  消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // RegForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(270, 140);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtQPassword);
            this.Controls.Add(this.txtAccount);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RegForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "设置用户信息";
            this.Load += new System.EventHandler(this.RegForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        public RegForm()
        {
            this.InitializeComponent();
        }

        void RegForm_Load(object sender, EventArgs e)
        {
            txtAccount.Text = GBC.account;
        }

        void btnOK_Click(object sender, EventArgs e)
        {
            // Both inputs are trimmed first, so whitespace-only entries count as empty and are
            // rejected before any network call.
            string account = txtAccount.Text.Trim();
            string q_password = txtQPassword.Text.Trim();
            if (account == "" || q_password == "")
            {
                MessageBox.Show("请输入帐号和查询密码！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            //用查询密码获取授权码
            string code = null;
            try
            {
                // A thrown exception is reported as a connection failure, while a null or empty
                // result means the credentials were refused. The two cases show different messages
                // and both keep the dialog open.
                code = SoapAction.doGetPassportWeb(account, q_password);
            }
            catch (Exception ex)
            {
                MessageBox.Show("无法连接到示例宽带远程服务器，请检查网络连接！\n" + ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (code == null || code == "")
            {
                MessageBox.Show("帐号或查询密码错误，无法获取授权码！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            GBC.account = account;
            GBC.q_password = q_password;
            GBC.authcode = code;
            // Only the date part is kept, in yyyy-MM-dd form, so codes fetched on the same day
            // carry the same timestamp.
            GBC.authcodetime = DateTime.Now.Date.ToString("yyyy-MM-dd");

            // In the file, the code and its date go under the keys code and create_at, which
            // differ from the GBC field names.
            XML.doUpdateXML(GBC.configXML, "account", GBC.account);
            XML.doUpdateXML(GBC.configXML, "q_password", GBC.q_password);
            XML.doUpdateXML(GBC.configXML, "code", GBC.authcode);
            XML.doUpdateXML(GBC.configXML, "create_at", GBC.authcodetime);

            // This runs last, so an exception from any save leaves the dialog open instead of
            // reporting success.
            this.DialogResult = DialogResult.OK;
        }
    }
}

/*
 * Shows a property table for the process whose id is in GBC.SelectedPID, which the caller must set
 * before the form loads. Each property is read through a delegate, so one unreadable value becomes
 * N/A without stopping the rest. A missing or exited process closes the form with a message.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace KTNetworkWatchdog
{
    /// <summary>
    /// 显示连接表中选中的进程（GBC.SelectedPID）
    /// </summary>
    public class ShowProcess : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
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
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.Name = "listView1";
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "属性";
            this.columnHeader1.Width = 80;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "值";
            this.columnHeader2.Width = 300;
            // 
            // ShowProcess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 160);
            this.Controls.Add(this.listView1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "ShowProcess";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "进程信息";
            this.Load += new System.EventHandler(this.ShowProcess_Load);
            this.ResumeLayout(false);
        }
        #endregion

        public ShowProcess()
        {
            this.InitializeComponent();
        }

        void ShowProcess_Load(object sender, EventArgs e)
        {
            Process ps;
            try
            {
                // int.Parse throws for a null or non-numeric id, and GetProcessById throws for an
                // exited process. Both reach the catch, which reports the problem and closes the
                // form.
                ps = Process.GetProcessById(int.Parse(GBC.SelectedPID));
            }
            catch
            {
                MessageBox.Show("进程 " + GBC.SelectedPID + " 不存在或已退出！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.Close();
                return;
            }
            this.Text = "进程信息 - " + ps.ProcessName;
            doAddRow("进程名称", delegate { return ps.ProcessName; });
            doAddRow("PID", delegate { return ps.Id.ToString(); });
            doAddRow("文件路径", delegate { return ps.MainModule.FileName; });
            // WorkingSet64 is in bytes and the division truncates, so 10,000,000 bytes shows as
            // 9765 KB.
            doAddRow("内存占用", delegate { return (ps.WorkingSet64 / 1024).ToString() + " KB"; });
            doAddRow("线程数", delegate { return ps.Threads.Count.ToString(); });
            doAddRow("启动时间", delegate { return ps.StartTime.ToString("yyyy-MM-dd HH:mm:ss"); });
            // Disposing here comes after every read, because doAddRow invokes each delegate at
            // once rather than keeping it.
            ps.Dispose();
        }

        void doAddRow(string name, Func<string> value)
        {
            string text;
            try
            {
                // Reads such as MainModule or StartTime can throw for processes this one cannot
                // inspect. Any exception becomes the text N/A.
                text = value();
            }
            catch
            {
                text = "N/A";
            }
            listView1.Items.Add(new ListViewItem(new string[] { name, text }));
        }
    }
}

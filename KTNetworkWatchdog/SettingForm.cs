/*
 * Edits three settings held in the config file. Load reads them into bounded number boxes, and OK
 * writes them back as whole numbers and closes with OK. The boxes limit opacity to 10–100 and both
 * traffic limits to 0–10485760 MB.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace KTNetworkWatchdog
{
    /// <summary>
    /// 设置：透明度、月度提醒阈值、日均限额
    /// </summary>
    public class SettingForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numOpacity;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numTotalFlu;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numDayFlu;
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
            this.numOpacity = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.numTotalFlu = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.numDayFlu = new System.Windows.Forms.NumericUpDown();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numOpacity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTotalFlu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDayFlu)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 23);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "透明度(%)：";
            // 
            // numOpacity
            // 
            this.numOpacity.Location = new System.Drawing.Point(140, 20);
            this.numOpacity.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.numOpacity.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numOpacity.Name = "numOpacity";
            this.numOpacity.Size = new System.Drawing.Size(100, 21);
            this.numOpacity.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 56);
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            this.label2.Text = "月度提醒阈值(MB)：";
            // 
            // numTotalFlu
            // 
            this.numTotalFlu.Location = new System.Drawing.Point(140, 53);
            this.numTotalFlu.Maximum = new decimal(new int[] { 10485760, 0, 0, 0 });
            this.numTotalFlu.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.numTotalFlu.Name = "numTotalFlu";
            this.numTotalFlu.Size = new System.Drawing.Size(100, 21);
            this.numTotalFlu.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(20, 89);
            this.label3.Name = "label3";
            this.label3.TabIndex = 4;
            this.label3.Text = "日均限额(MB)：";
            // 
            // numDayFlu
            // 
            this.numDayFlu.Location = new System.Drawing.Point(140, 86);
            this.numDayFlu.Maximum = new decimal(new int[] { 10485760, 0, 0, 0 });
            this.numDayFlu.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.numDayFlu.Name = "numDayFlu";
            this.numDayFlu.Size = new System.Drawing.Size(100, 21);
            this.numDayFlu.TabIndex = 5;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(40, 125);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(86, 31);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "确  定(&O)";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(146, 125);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(86, 31);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "取  消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // SettingForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(270, 172);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.numOpacity);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.numTotalFlu);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.numDayFlu);
            this.Controls.Add(this.label3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "设置";
            this.Load += new System.EventHandler(this.SettingForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numOpacity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTotalFlu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDayFlu)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        public SettingForm()
        {
            this.InitializeComponent();
        }

        void SettingForm_Load(object sender, EventArgs e)
        {
            // All three reads share one try. The first failure (a missing file, an unparsable
            // value, or a value outside a box's range) is swallowed and also skips every later
            // field.
            try
            {
                string xmlConfigString = File.ReadAllText(GBC.configXML, Encoding.UTF8);
                numOpacity.Value = decimal.Parse(XML.doGetReturnXML(xmlConfigString, "tiny_opacity"));
                numTotalFlu.Value = decimal.Parse(XML.doGetReturnXML(xmlConfigString, "user_set_total_flu"));
                numDayFlu.Value = decimal.Parse(XML.doGetReturnXML(xmlConfigString, "user_set_day_flu"));
            }
            catch { }
        }

        void btnOK_Click(object sender, EventArgs e)
        {
            // Values are written with format "0", so 150 is stored as "150". Only the file changes
            // here; the matching GBC fields are left as they were.
            XML.doUpdateXML(GBC.configXML, "tiny_opacity", numOpacity.Value.ToString("0"));
            XML.doUpdateXML(GBC.configXML, "user_set_total_flu", numTotalFlu.Value.ToString("0"));
            XML.doUpdateXML(GBC.configXML, "user_set_day_flu", numDayFlu.Value.ToString("0"));
            this.DialogResult = DialogResult.OK;
        }
    }
}

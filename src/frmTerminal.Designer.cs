namespace SerialPortTerminal
{
    partial class frmTerminal
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cB_DORDERIX_Port = new System.Windows.Forms.ComboBox();
            this.cmbPortName = new System.Windows.Forms.ComboBox();
            this.cmbBaudRate = new System.Windows.Forms.ComboBox();
            this.txtIP = new System.Windows.Forms.TextBox();
            this.btnQuery = new System.Windows.Forms.Button();
            this.listView_Devicelist = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.listBox_ScanType = new System.Windows.Forms.ListBox();
            this.cmbCommand = new System.Windows.Forms.ComboBox();
            this.txtSendData = new System.Windows.Forms.TextBox();
            this.btnSendCmd = new System.Windows.Forms.Button();
            this.btnSend = new System.Windows.Forms.Button();
            this.btnSendDirect = new System.Windows.Forms.Button();
            this.btnSendFile = new System.Windows.Forms.Button();
            this.txtMessage = new System.Windows.Forms.TextBox();
            this.cmbAreaType = new System.Windows.Forms.ComboBox();
            this.cmbColor = new System.Windows.Forms.ComboBox();
            this.cmbAction = new System.Windows.Forms.ComboBox();
            this.cmbFont = new System.Windows.Forms.ComboBox();
            this.chkInstant = new System.Windows.Forms.CheckBox();
            this.btnSendProgram = new System.Windows.Forms.Button();
            this.lblVoice = new System.Windows.Forms.Label();
            this.txtVoice = new System.Windows.Forms.TextBox();
            this.lblSpeed = new System.Windows.Forms.Label();
            this.numSpeed = new System.Windows.Forms.NumericUpDown();
            this.lblHoldTime = new System.Windows.Forms.Label();
            this.numHoldTime = new System.Windows.Forms.NumericUpDown();
            this.rtfTerminal = new System.Windows.Forms.RichTextBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.StatusLabel_TCPIP = new System.Windows.Forms.ToolStripStatusLabel();
            this.comport = new System.IO.Ports.SerialPort(this.components);
            this.tmrComPoll = new System.Windows.Forms.Timer(this.components);
            this.tmrRespond = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.numSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHoldTime)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cB_DORDERIX_Port
            // 
            this.cB_DORDERIX_Port.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cB_DORDERIX_Port.FormattingEnabled = true;
            this.cB_DORDERIX_Port.Items.AddRange(new object[] {
            "COM",
            "TCP/IP",
            "UDP"});
            this.cB_DORDERIX_Port.Location = new System.Drawing.Point(12, 12);
            this.cB_DORDERIX_Port.Name = "cB_DORDERIX_Port";
            this.cB_DORDERIX_Port.Size = new System.Drawing.Size(70, 21);
            this.cB_DORDERIX_Port.TabIndex = 0;
            // 
            // cmbPortName
            // 
            this.cmbPortName.FormattingEnabled = true;
            this.cmbPortName.Location = new System.Drawing.Point(88, 12);
            this.cmbPortName.Name = "cmbPortName";
            this.cmbPortName.Size = new System.Drawing.Size(110, 21);
            this.cmbPortName.TabIndex = 1;
            // 
            // cmbBaudRate
            // 
            this.cmbBaudRate.FormattingEnabled = true;
            this.cmbBaudRate.Items.AddRange(new object[] {
            "9600",
            "19200",
            "38400",
            "57600",
            "115200"});
            this.cmbBaudRate.Location = new System.Drawing.Point(204, 12);
            this.cmbBaudRate.Name = "cmbBaudRate";
            this.cmbBaudRate.Size = new System.Drawing.Size(80, 21);
            this.cmbBaudRate.TabIndex = 2;
            this.cmbBaudRate.Text = "115200";
            // 
            // txtIP
            // 
            this.txtIP.Location = new System.Drawing.Point(290, 12);
            this.txtIP.Name = "txtIP";
            this.txtIP.Size = new System.Drawing.Size(110, 21);
            this.txtIP.TabIndex = 3;
            this.txtIP.Text = "127.0.0.1";
            // 
            // btnQuery
            // 
            this.btnQuery.Location = new System.Drawing.Point(406, 11);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(90, 23);
            this.btnQuery.TabIndex = 4;
            this.btnQuery.Text = "查询控制卡";
            this.btnQuery.UseVisualStyleBackColor = true;
            this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
            // 
            // listView_Devicelist
            // 
            this.listView_Devicelist.CheckBoxes = true;
            this.listView_Devicelist.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6});
            this.listView_Devicelist.FullRowSelect = true;
            this.listView_Devicelist.Location = new System.Drawing.Point(12, 42);
            this.listView_Devicelist.Name = "listView_Devicelist";
            this.listView_Devicelist.Size = new System.Drawing.Size(610, 140);
            this.listView_Devicelist.TabIndex = 5;
            this.listView_Devicelist.UseCompatibleStateImageBehavior = false;
            this.listView_Devicelist.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "序号";
            this.columnHeader1.Width = 50;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "IP";
            this.columnHeader2.Width = 100;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "MAC";
            this.columnHeader3.Width = 130;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "网关";
            this.columnHeader4.Width = 100;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "子网掩码";
            this.columnHeader5.Width = 100;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "版本";
            this.columnHeader6.Width = 110;
            // 
            // listBox_ScanType
            // 
            this.listBox_ScanType.FormattingEnabled = true;
            this.listBox_ScanType.Items.AddRange(new object[] {
            "静态",
            "1/2扫描",
            "1/4扫描",
            "1/8扫描",
            "1/16扫描",
            "1/32扫描"});
            this.listBox_ScanType.Location = new System.Drawing.Point(628, 42);
            this.listBox_ScanType.Name = "listBox_ScanType";
            this.listBox_ScanType.Size = new System.Drawing.Size(180, 136);
            this.listBox_ScanType.TabIndex = 6;
            // 
            // cmbCommand
            // 
            this.cmbCommand.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCommand.FormattingEnabled = true;
            this.cmbCommand.Location = new System.Drawing.Point(12, 192);
            this.cmbCommand.Name = "cmbCommand";
            this.cmbCommand.Size = new System.Drawing.Size(240, 21);
            this.cmbCommand.TabIndex = 7;
            // 
            // txtSendData
            // 
            this.txtSendData.Location = new System.Drawing.Point(258, 192);
            this.txtSendData.Name = "txtSendData";
            this.txtSendData.Size = new System.Drawing.Size(250, 21);
            this.txtSendData.TabIndex = 8;
            // 
            // btnSendCmd
            // 
            this.btnSendCmd.Location = new System.Drawing.Point(514, 191);
            this.btnSendCmd.Name = "btnSendCmd";
            this.btnSendCmd.Size = new System.Drawing.Size(70, 23);
            this.btnSendCmd.TabIndex = 9;
            this.btnSendCmd.Text = "发送命令";
            this.btnSendCmd.UseVisualStyleBackColor = true;
            this.btnSendCmd.Click += new System.EventHandler(this.btnSendCmd_Click);
            // 
            // btnSend
            // 
            this.btnSend.Location = new System.Drawing.Point(588, 191);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(70, 23);
            this.btnSend.TabIndex = 10;
            this.btnSend.Text = "发送";
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // btnSendDirect
            // 
            this.btnSendDirect.Location = new System.Drawing.Point(662, 191);
            this.btnSendDirect.Name = "btnSendDirect";
            this.btnSendDirect.Size = new System.Drawing.Size(70, 23);
            this.btnSendDirect.TabIndex = 11;
            this.btnSendDirect.Text = "直接发送";
            this.btnSendDirect.UseVisualStyleBackColor = true;
            this.btnSendDirect.Click += new System.EventHandler(this.btnSendDirect_Click);
            // 
            // btnSendFile
            // 
            this.btnSendFile.Location = new System.Drawing.Point(736, 191);
            this.btnSendFile.Name = "btnSendFile";
            this.btnSendFile.Size = new System.Drawing.Size(72, 23);
            this.btnSendFile.TabIndex = 12;
            this.btnSendFile.Text = "发送文件";
            this.btnSendFile.UseVisualStyleBackColor = true;
            this.btnSendFile.Click += new System.EventHandler(this.btnSendFile_Click);
            // 
            // txtMessage
            // 
            this.txtMessage.Location = new System.Drawing.Point(12, 222);
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.Size = new System.Drawing.Size(240, 21);
            this.txtMessage.TabIndex = 13;
            // 
            // cmbAreaType
            // 
            this.cmbAreaType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAreaType.FormattingEnabled = true;
            this.cmbAreaType.Items.AddRange(new object[] {
            "文本",
            "时间"});
            this.cmbAreaType.Location = new System.Drawing.Point(258, 222);
            this.cmbAreaType.Name = "cmbAreaType";
            this.cmbAreaType.Size = new System.Drawing.Size(60, 21);
            this.cmbAreaType.TabIndex = 14;
            // 
            // cmbColor
            // 
            this.cmbColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbColor.FormattingEnabled = true;
            this.cmbColor.Items.AddRange(new object[] {
            "红色",
            "绿色",
            "黄色",
            "蓝色",
            "紫色",
            "青色",
            "白色"});
            this.cmbColor.Location = new System.Drawing.Point(324, 222);
            this.cmbColor.Name = "cmbColor";
            this.cmbColor.Size = new System.Drawing.Size(60, 21);
            this.cmbColor.TabIndex = 15;
            // 
            // cmbAction
            // 
            this.cmbAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAction.FormattingEnabled = true;
            this.cmbAction.Items.AddRange(new object[] {
            "静止",
            "上移",
            "下移",
            "左移",
            "右移",
            "连续上移",
            "连续下移",
            "连续左移",
            "连续右移",
            "闪烁"});
            this.cmbAction.Location = new System.Drawing.Point(390, 222);
            this.cmbAction.Name = "cmbAction";
            this.cmbAction.Size = new System.Drawing.Size(80, 21);
            this.cmbAction.TabIndex = 16;
            // 
            // cmbFont
            // 
            this.cmbFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFont.FormattingEnabled = true;
            this.cmbFont.Items.AddRange(new object[] {
            "16点阵",
            "16点阵粗体",
            "32点阵"});
            this.cmbFont.Location = new System.Drawing.Point(476, 222);
            this.cmbFont.Name = "cmbFont";
            this.cmbFont.Size = new System.Drawing.Size(80, 21);
            this.cmbFont.TabIndex = 17;
            // 
            // chkInstant
            // 
            this.chkInstant.AutoSize = true;
            this.chkInstant.Location = new System.Drawing.Point(566, 224);
            this.chkInstant.Name = "chkInstant";
            this.chkInstant.Size = new System.Drawing.Size(72, 16);
            this.chkInstant.TabIndex = 18;
            this.chkInstant.Text = "即时信息";
            this.chkInstant.UseVisualStyleBackColor = true;
            // 
            // btnSendProgram
            // 
            this.btnSendProgram.Location = new System.Drawing.Point(736, 221);
            this.btnSendProgram.Name = "btnSendProgram";
            this.btnSendProgram.Size = new System.Drawing.Size(72, 23);
            this.btnSendProgram.TabIndex = 19;
            this.btnSendProgram.Text = "发送节目";
            this.btnSendProgram.UseVisualStyleBackColor = true;
            this.btnSendProgram.Click += new System.EventHandler(this.btnSendProgram_Click);
            // 
            // lblVoice
            // 
            this.lblVoice.AutoSize = true;
            this.lblVoice.Location = new System.Drawing.Point(12, 256);
            this.lblVoice.Name = "lblVoice";
            this.lblVoice.Size = new System.Drawing.Size(29, 12);
            this.lblVoice.TabIndex = 20;
            this.lblVoice.Text = "语音";
            // 
            // txtVoice
            // 
            this.txtVoice.Location = new System.Drawing.Point(47, 252);
            this.txtVoice.Name = "txtVoice";
            this.txtVoice.Size = new System.Drawing.Size(205, 21);
            this.txtVoice.TabIndex = 21;
            // 
            // lblSpeed
            // 
            this.lblSpeed.AutoSize = true;
            this.lblSpeed.Location = new System.Drawing.Point(258, 256);
            this.lblSpeed.Name = "lblSpeed";
            this.lblSpeed.Size = new System.Drawing.Size(29, 12);
            this.lblSpeed.TabIndex = 22;
            this.lblSpeed.Text = "速度";
            // 
            // numSpeed
            // 
            this.numSpeed.Location = new System.Drawing.Point(293, 252);
            this.numSpeed.Name = "numSpeed";
            this.numSpeed.Size = new System.Drawing.Size(50, 21);
            this.numSpeed.TabIndex = 23;
            this.numSpeed.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            // 
            // lblHoldTime
            // 
            this.lblHoldTime.AutoSize = true;
            this.lblHoldTime.Location = new System.Drawing.Point(349, 256);
            this.lblHoldTime.Name = "lblHoldTime";
            this.lblHoldTime.Size = new System.Drawing.Size(29, 12);
            this.lblHoldTime.TabIndex = 24;
            this.lblHoldTime.Text = "停留";
            // 
            // numHoldTime
            // 
            this.numHoldTime.Location = new System.Drawing.Point(384, 252);
            this.numHoldTime.Name = "numHoldTime";
            this.numHoldTime.Size = new System.Drawing.Size(50, 21);
            this.numHoldTime.TabIndex = 25;
            this.numHoldTime.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            // 
            // rtfTerminal
            // 
            this.rtfTerminal.Location = new System.Drawing.Point(12, 282);
            this.rtfTerminal.Name = "rtfTerminal";
            this.rtfTerminal.Size = new System.Drawing.Size(796, 300);
            this.rtfTerminal.TabIndex = 26;
            this.rtfTerminal.Text = "";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StatusLabel_TCPIP});
            this.statusStrip1.Location = new System.Drawing.Point(0, 590);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(820, 22);
            this.statusStrip1.TabIndex = 27;
            // 
            // StatusLabel_TCPIP
            // 
            this.StatusLabel_TCPIP.Name = "StatusLabel_TCPIP";
            this.StatusLabel_TCPIP.Size = new System.Drawing.Size(0, 17);
            // 
            // tmrComPoll
            // 
            this.tmrComPoll.Enabled = true;
            this.tmrComPoll.Tick += new System.EventHandler(this.tmrComPoll_Tick);
            // 
            // tmrRespond
            // 
            this.tmrRespond.Interval = 2000;
            this.tmrRespond.Tick += new System.EventHandler(this.tmrRespond_Tick);
            // 
            // frmTerminal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(820, 612);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.rtfTerminal);
            this.Controls.Add(this.numHoldTime);
            this.Controls.Add(this.lblHoldTime);
            this.Controls.Add(this.numSpeed);
            this.Controls.Add(this.lblSpeed);
            this.Controls.Add(this.txtVoice);
            this.Controls.Add(this.lblVoice);
            this.Controls.Add(this.btnSendProgram);
            this.Controls.Add(this.chkInstant);
            this.Controls.Add(this.cmbFont);
            this.Controls.Add(this.cmbAction);
            this.Controls.Add(this.cmbColor);
            this.Controls.Add(this.cmbAreaType);
            this.Controls.Add(this.txtMessage);
            this.Controls.Add(this.btnSendFile);
            this.Controls.Add(this.btnSendDirect);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.btnSendCmd);
            this.Controls.Add(this.txtSendData);
            this.Controls.Add(this.cmbCommand);
            this.Controls.Add(this.listBox_ScanType);
            this.Controls.Add(this.listView_Devicelist);
            this.Controls.Add(this.btnQuery);
            this.Controls.Add(this.txtIP);
            this.Controls.Add(this.cmbBaudRate);
            this.Controls.Add(this.cmbPortName);
            this.Controls.Add(this.cB_DORDERIX_Port);
            this.Name = "frmTerminal";
            this.Text = "LED控制卡调试终端";
            ((System.ComponentModel.ISupportInitialize)(this.numSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHoldTime)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox cB_DORDERIX_Port;
        private System.Windows.Forms.ComboBox cmbPortName;
        private System.Windows.Forms.ComboBox cmbBaudRate;
        private System.Windows.Forms.TextBox txtIP;
        private System.Windows.Forms.Button btnQuery;
        private System.Windows.Forms.ListView listView_Devicelist;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ListBox listBox_ScanType;
        private System.Windows.Forms.ComboBox cmbCommand;
        private System.Windows.Forms.TextBox txtSendData;
        private System.Windows.Forms.Button btnSendCmd;
        private System.Windows.Forms.Button btnSend;
        private System.Windows.Forms.Button btnSendDirect;
        private System.Windows.Forms.Button btnSendFile;
        private System.Windows.Forms.TextBox txtMessage;
        private System.Windows.Forms.ComboBox cmbAreaType;
        private System.Windows.Forms.ComboBox cmbColor;
        private System.Windows.Forms.ComboBox cmbAction;
        private System.Windows.Forms.ComboBox cmbFont;
        private System.Windows.Forms.CheckBox chkInstant;
        private System.Windows.Forms.Button btnSendProgram;
        private System.Windows.Forms.Label lblVoice;
        private System.Windows.Forms.TextBox txtVoice;
        private System.Windows.Forms.Label lblSpeed;
        private System.Windows.Forms.NumericUpDown numSpeed;
        private System.Windows.Forms.Label lblHoldTime;
        private System.Windows.Forms.NumericUpDown numHoldTime;
        private System.Windows.Forms.RichTextBox rtfTerminal;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel StatusLabel_TCPIP;
        private System.IO.Ports.SerialPort comport;
        private System.Windows.Forms.Timer tmrComPoll;
        private System.Windows.Forms.Timer tmrRespond;
    }
}

namespace ClienteNMetrologico
{
    partial class FormServer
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormServer));
            this.img3 = new System.Windows.Forms.Label();
            this.img2 = new System.Windows.Forms.Label();
            this.img1 = new System.Windows.Forms.Label();
            this.pbcCamB = new System.Windows.Forms.PictureBox();
            this.pbcCamC = new System.Windows.Forms.PictureBox();
            this.pbcCamA = new System.Windows.Forms.PictureBox();
            this.onL2 = new System.Windows.Forms.PictureBox();
            this.onL1 = new System.Windows.Forms.PictureBox();
            this.pbxL1 = new System.Windows.Forms.PictureBox();
            this.pbxL2 = new System.Windows.Forms.PictureBox();
            this.txtLog = new System.Windows.Forms.TextBox();
            this.lblFaixa = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pcbDefaultFx1 = new System.Windows.Forms.PictureBox();
            this.pcbVmFx1 = new System.Windows.Forms.PictureBox();
            this.pcbVdFx1 = new System.Windows.Forms.PictureBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.lblOut = new System.Windows.Forms.Label();
            this.TimerOn = new System.Windows.Forms.Label();
            this.pbxOn = new System.Windows.Forms.PictureBox();
            this.pbxOff = new System.Windows.Forms.PictureBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.timerLiga = new System.Windows.Forms.Timer(this.components);
            this.timerMem = new System.Windows.Forms.Timer(this.components);
            this.timerSk = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pbcCamB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbcCamC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbcCamA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.onL2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.onL1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxL1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxL2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbDefaultFx1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbVmFx1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbVdFx1)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxOn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxOff)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.SuspendLayout();
            // 
            // img3
            // 
            this.img3.AutoSize = true;
            this.img3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.img3.Location = new System.Drawing.Point(3, 3);
            this.img3.Name = "img3";
            this.img3.Size = new System.Drawing.Size(39, 16);
            this.img3.TabIndex = 52;
            this.img3.Text = "0000";
            // 
            // img2
            // 
            this.img2.AutoSize = true;
            this.img2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.img2.Location = new System.Drawing.Point(3, 3);
            this.img2.Name = "img2";
            this.img2.Size = new System.Drawing.Size(39, 16);
            this.img2.TabIndex = 51;
            this.img2.Text = "0000";
            // 
            // img1
            // 
            this.img1.AutoSize = true;
            this.img1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.img1.Location = new System.Drawing.Point(8, 6);
            this.img1.Name = "img1";
            this.img1.Size = new System.Drawing.Size(39, 16);
            this.img1.TabIndex = 50;
            this.img1.Text = "0000";
            // 
            // pbcCamB
            // 
            this.pbcCamB.Location = new System.Drawing.Point(3, 3);
            this.pbcCamB.Name = "pbcCamB";
            this.pbcCamB.Size = new System.Drawing.Size(345, 238);
            this.pbcCamB.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbcCamB.TabIndex = 47;
            this.pbcCamB.TabStop = false;
            // 
            // pbcCamC
            // 
            this.pbcCamC.Location = new System.Drawing.Point(3, 3);
            this.pbcCamC.Name = "pbcCamC";
            this.pbcCamC.Size = new System.Drawing.Size(345, 238);
            this.pbcCamC.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbcCamC.TabIndex = 46;
            this.pbcCamC.TabStop = false;
            // 
            // pbcCamA
            // 
            this.pbcCamA.Location = new System.Drawing.Point(6, 6);
            this.pbcCamA.Name = "pbcCamA";
            this.pbcCamA.Size = new System.Drawing.Size(339, 232);
            this.pbcCamA.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbcCamA.TabIndex = 45;
            this.pbcCamA.TabStop = false;
            // 
            // onL2
            // 
            this.onL2.Image = ((System.Drawing.Image)(resources.GetObject("onL2.Image")));
            this.onL2.Location = new System.Drawing.Point(284, 177);
            this.onL2.Name = "onL2";
            this.onL2.Size = new System.Drawing.Size(43, 44);
            this.onL2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.onL2.TabIndex = 48;
            this.onL2.TabStop = false;
            this.onL2.Visible = false;
            // 
            // onL1
            // 
            this.onL1.Image = ((System.Drawing.Image)(resources.GetObject("onL1.Image")));
            this.onL1.Location = new System.Drawing.Point(219, 177);
            this.onL1.Name = "onL1";
            this.onL1.Size = new System.Drawing.Size(44, 44);
            this.onL1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.onL1.TabIndex = 49;
            this.onL1.TabStop = false;
            this.onL1.Visible = false;
            // 
            // pbxL1
            // 
            this.pbxL1.Image = ((System.Drawing.Image)(resources.GetObject("pbxL1.Image")));
            this.pbxL1.Location = new System.Drawing.Point(219, 177);
            this.pbxL1.Name = "pbxL1";
            this.pbxL1.Size = new System.Drawing.Size(44, 44);
            this.pbxL1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbxL1.TabIndex = 54;
            this.pbxL1.TabStop = false;
            // 
            // pbxL2
            // 
            this.pbxL2.Image = ((System.Drawing.Image)(resources.GetObject("pbxL2.Image")));
            this.pbxL2.InitialImage = ((System.Drawing.Image)(resources.GetObject("pbxL2.InitialImage")));
            this.pbxL2.Location = new System.Drawing.Point(284, 177);
            this.pbxL2.Name = "pbxL2";
            this.pbxL2.Size = new System.Drawing.Size(43, 44);
            this.pbxL2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbxL2.TabIndex = 53;
            this.pbxL2.TabStop = false;
            // 
            // txtLog
            // 
            this.txtLog.BackColor = System.Drawing.Color.Black;
            this.txtLog.ForeColor = System.Drawing.Color.Lime;
            this.txtLog.Location = new System.Drawing.Point(6, 6);
            this.txtLog.Multiline = true;
            this.txtLog.Name = "txtLog";
            this.txtLog.Size = new System.Drawing.Size(334, 134);
            this.txtLog.TabIndex = 55;
            this.txtLog.DoubleClick += new System.EventHandler(this.txtLog_DoubleClick);
            // 
            // lblFaixa
            // 
            this.lblFaixa.AutoSize = true;
            this.lblFaixa.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFaixa.Location = new System.Drawing.Point(255, 146);
            this.lblFaixa.Name = "lblFaixa";
            this.lblFaixa.Size = new System.Drawing.Size(44, 16);
            this.lblFaixa.TabIndex = 56;
            this.lblFaixa.Text = "Laços";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 147);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(84, 13);
            this.label1.TabIndex = 90;
            this.label1.Text = "Semáforo Fx1";
            this.label1.Visible = false;
            // 
            // pcbDefaultFx1
            // 
            this.pcbDefaultFx1.Image = ((System.Drawing.Image)(resources.GetObject("pcbDefaultFx1.Image")));
            this.pcbDefaultFx1.Location = new System.Drawing.Point(9, 163);
            this.pcbDefaultFx1.Name = "pcbDefaultFx1";
            this.pcbDefaultFx1.Size = new System.Drawing.Size(90, 77);
            this.pcbDefaultFx1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pcbDefaultFx1.TabIndex = 92;
            this.pcbDefaultFx1.TabStop = false;
            // 
            // pcbVmFx1
            // 
            this.pcbVmFx1.Image = ((System.Drawing.Image)(resources.GetObject("pcbVmFx1.Image")));
            this.pcbVmFx1.Location = new System.Drawing.Point(9, 163);
            this.pcbVmFx1.Name = "pcbVmFx1";
            this.pcbVmFx1.Size = new System.Drawing.Size(90, 77);
            this.pcbVmFx1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pcbVmFx1.TabIndex = 89;
            this.pcbVmFx1.TabStop = false;
            this.pcbVmFx1.Visible = false;
            // 
            // pcbVdFx1
            // 
            this.pcbVdFx1.Image = ((System.Drawing.Image)(resources.GetObject("pcbVdFx1.Image")));
            this.pcbVdFx1.Location = new System.Drawing.Point(9, 163);
            this.pcbVdFx1.Name = "pcbVdFx1";
            this.pcbVdFx1.Size = new System.Drawing.Size(90, 77);
            this.pcbVdFx1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pcbVdFx1.TabIndex = 91;
            this.pcbVdFx1.TabStop = false;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabControl1.Location = new System.Drawing.Point(0, 1);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(359, 270);
            this.tabControl1.TabIndex = 93;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.lblOut);
            this.tabPage1.Controls.Add(this.TimerOn);
            this.tabPage1.Controls.Add(this.txtLog);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.lblFaixa);
            this.tabPage1.Controls.Add(this.onL2);
            this.tabPage1.Controls.Add(this.onL1);
            this.tabPage1.Controls.Add(this.pcbDefaultFx1);
            this.tabPage1.Controls.Add(this.pcbVdFx1);
            this.tabPage1.Controls.Add(this.pcbVmFx1);
            this.tabPage1.Controls.Add(this.pbxL2);
            this.tabPage1.Controls.Add(this.pbxL1);
            this.tabPage1.Controls.Add(this.pbxOn);
            this.tabPage1.Controls.Add(this.pbxOff);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(351, 244);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Monito";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // lblOut
            // 
            this.lblOut.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOut.Location = new System.Drawing.Point(124, 224);
            this.lblOut.Name = "lblOut";
            this.lblOut.Size = new System.Drawing.Size(63, 16);
            this.lblOut.TabIndex = 96;
            this.lblOut.Text = "0";
            this.lblOut.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TimerOn
            // 
            this.TimerOn.AutoSize = true;
            this.TimerOn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TimerOn.Location = new System.Drawing.Point(128, 147);
            this.TimerOn.Name = "TimerOn";
            this.TimerOn.Size = new System.Drawing.Size(62, 16);
            this.TimerOn.TabIndex = 94;
            this.TimerOn.Text = "Time-Out";
            // 
            // pbxOn
            // 
            this.pbxOn.Image = ((System.Drawing.Image)(resources.GetObject("pbxOn.Image")));
            this.pbxOn.Location = new System.Drawing.Point(133, 177);
            this.pbxOn.Name = "pbxOn";
            this.pbxOn.Size = new System.Drawing.Size(43, 44);
            this.pbxOn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbxOn.TabIndex = 93;
            this.pbxOn.TabStop = false;
            this.pbxOn.Visible = false;
            this.pbxOn.Click += new System.EventHandler(this.pbxOn_Click);
            // 
            // pbxOff
            // 
            this.pbxOff.Image = ((System.Drawing.Image)(resources.GetObject("pbxOff.Image")));
            this.pbxOff.Location = new System.Drawing.Point(133, 177);
            this.pbxOff.Name = "pbxOff";
            this.pbxOff.Size = new System.Drawing.Size(44, 44);
            this.pbxOff.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbxOff.TabIndex = 95;
            this.pbxOff.TabStop = false;
            this.pbxOff.Click += new System.EventHandler(this.pbxOn_Click);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.img1);
            this.tabPage2.Controls.Add(this.pbcCamA);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(351, 244);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Imagem A";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.img2);
            this.tabPage3.Controls.Add(this.pbcCamB);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(351, 244);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Imagem B";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.img3);
            this.tabPage4.Controls.Add(this.pbcCamC);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(351, 244);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Imagem C";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // timerLiga
            // 
            this.timerLiga.Interval = 3000;
            this.timerLiga.Tick += new System.EventHandler(this.timerLiga_Tick);
            // 
            // timerMem
            // 
            this.timerMem.Interval = 60000;
            this.timerMem.Tick += new System.EventHandler(this.timerMem_Tick);
            // 
            // timerSk
            // 
            this.timerSk.Interval = 1000;
            this.timerSk.Tick += new System.EventHandler(this.timerSk_Tick);
            // 
            // FormServer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gray;
            this.ClientSize = new System.Drawing.Size(362, 273);
            this.Controls.Add(this.tabControl1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormServer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Server V5:";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormServer_FormClosing);
            this.Load += new System.EventHandler(this.FormServer_Load);
            this.Shown += new System.EventHandler(this.FormServer_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.pbcCamB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbcCamC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbcCamA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.onL2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.onL1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxL1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxL2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbDefaultFx1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbVmFx1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbVdFx1)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxOn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxOff)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label img3;
        private System.Windows.Forms.Label img2;
        private System.Windows.Forms.Label img1;
        private System.Windows.Forms.PictureBox pbcCamB;
        private System.Windows.Forms.PictureBox pbcCamC;
        private System.Windows.Forms.PictureBox pbcCamA;
        private System.Windows.Forms.PictureBox onL2;
        private System.Windows.Forms.PictureBox onL1;
        private System.Windows.Forms.PictureBox pbxL1;
        private System.Windows.Forms.PictureBox pbxL2;
        private System.Windows.Forms.TextBox txtLog;
        private System.Windows.Forms.Label lblFaixa;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pcbDefaultFx1;
        private System.Windows.Forms.PictureBox pcbVmFx1;
        private System.Windows.Forms.PictureBox pcbVdFx1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.Timer timerLiga;
        private System.Windows.Forms.Label TimerOn;
        private System.Windows.Forms.PictureBox pbxOn;
        private System.Windows.Forms.PictureBox pbxOff;
        private System.Windows.Forms.Label lblOut;
        private System.Windows.Forms.Timer timerMem;
        private System.Windows.Forms.Timer timerSk;
    }
}

namespace ClienteNMetrologico
{
    partial class FrmCliente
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCliente));
            this.pCam1 = new System.Windows.Forms.Panel();
            this.pCam2 = new System.Windows.Forms.Panel();
            this.pCam4 = new System.Windows.Forms.Panel();
            this.pCam3 = new System.Windows.Forms.Panel();
            this.tmrChecaProcess = new System.Windows.Forms.Timer(this.components);
            this.txtLog = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // pCam1
            // 
            this.pCam1.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
            this.pCam1.Location = new System.Drawing.Point(3, 2);
            this.pCam1.Name = "pCam1";
            this.pCam1.Size = new System.Drawing.Size(378, 312);
            this.pCam1.TabIndex = 105;
            // 
            // pCam2
            // 
            this.pCam2.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
            this.pCam2.Location = new System.Drawing.Point(383, 2);
            this.pCam2.Name = "pCam2";
            this.pCam2.Size = new System.Drawing.Size(378, 312);
            this.pCam2.TabIndex = 106;
            // 
            // pCam4
            // 
            this.pCam4.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
            this.pCam4.Location = new System.Drawing.Point(383, 315);
            this.pCam4.Name = "pCam4";
            this.pCam4.Size = new System.Drawing.Size(378, 312);
            this.pCam4.TabIndex = 108;
            // 
            // pCam3
            // 
            this.pCam3.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
            this.pCam3.Location = new System.Drawing.Point(3, 315);
            this.pCam3.Name = "pCam3";
            this.pCam3.Size = new System.Drawing.Size(378, 312);
            this.pCam3.TabIndex = 107;
            // 
            // tmrChecaProcess
            // 
            this.tmrChecaProcess.Interval = 1000;
            this.tmrChecaProcess.Tick += new System.EventHandler(this.tmrChecaProcess_Tick);
            // 
            // txtLog
            // 
            this.txtLog.BackColor = System.Drawing.Color.Black;
            this.txtLog.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLog.ForeColor = System.Drawing.Color.Lime;
            this.txtLog.Location = new System.Drawing.Point(762, 4);
            this.txtLog.Multiline = true;
            this.txtLog.Name = "txtLog";
            this.txtLog.Size = new System.Drawing.Size(221, 617);
            this.txtLog.TabIndex = 110;
            this.txtLog.DoubleClick += new System.EventHandler(this.txtLog_DoubleClick_1);
            // 
            // FrmCliente
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(986, 628);
            this.Controls.Add(this.txtLog);
            this.Controls.Add(this.pCam4);
            this.Controls.Add(this.pCam3);
            this.Controls.Add(this.pCam2);
            this.Controls.Add(this.pCam1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.MaximumSize = new System.Drawing.Size(1002, 667);
            this.MinimumSize = new System.Drawing.Size(770, 657);
            this.Name = "FrmCliente";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Cliente Não Metrológico Faixa 1,2,3 4 (V: 200220804) Dual  - V: 20025.05.05";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmCliente_FormClosing);
            this.Load += new System.EventHandler(this.FrmCliente_Load);
            this.Shown += new System.EventHandler(this.FrmCliente_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel pCam1;
        private System.Windows.Forms.Panel pCam2;
        private System.Windows.Forms.Panel pCam4;
        private System.Windows.Forms.Panel pCam3;
        private System.Windows.Forms.Timer tmrChecaProcess;
        private System.Windows.Forms.TextBox txtLog;
    }
}

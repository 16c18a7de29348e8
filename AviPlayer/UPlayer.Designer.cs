namespace AviPlayer
{
    partial class UPlayer
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UPlayer));
            this.AvuPalyer = new AxWMPLib.AxWindowsMediaPlayer();
            ((System.ComponentModel.ISupportInitialize)(this.AvuPalyer)).BeginInit();
            this.SuspendLayout();
            // 
            // AvuPalyer
            // 
            this.AvuPalyer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AvuPalyer.Enabled = true;
            this.AvuPalyer.Location = new System.Drawing.Point(0, 0);
            this.AvuPalyer.Name = "AvuPalyer";
            this.AvuPalyer.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("AvuPalyer.OcxState")));
            this.AvuPalyer.Size = new System.Drawing.Size(509, 405);
            this.AvuPalyer.TabIndex = 1;
            // 
            // UPlayer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.AvuPalyer);
            this.Name = "UPlayer";
            this.Size = new System.Drawing.Size(509, 405);
            ((System.ComponentModel.ISupportInitialize)(this.AvuPalyer)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private AxWMPLib.AxWindowsMediaPlayer AvuPalyer;

    }
}

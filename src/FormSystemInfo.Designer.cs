namespace CPS_NoneDisplay
{
    partial class FormSystemInfo
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelPort = new System.Windows.Forms.Label();
            this.comboBoxPort = new System.Windows.Forms.ComboBox();
            this.buttonRead = new System.Windows.Forms.Button();
            this.buttonWrite = new System.Windows.Forms.Button();
            this.labelSerialNumber = new System.Windows.Forms.Label();
            this.textBoxSerialNumber = new System.Windows.Forms.TextBox();
            this.labelFrequencyBand = new System.Windows.Forms.Label();
            this.numericUpDownFrequencyBand = new System.Windows.Forms.NumericUpDown();
            this.labelJmpFreq = new System.Windows.Forms.Label();
            this.numericUpDownJmpFreq = new System.Windows.Forms.NumericUpDown();
            this.labelEmbeddedinformation = new System.Windows.Forms.Label();
            this.textBoxEmbeddedinformation = new System.Windows.Forms.TextBox();
            this.labelSoftwareVersion = new System.Windows.Forms.Label();
            this.textBoxSoftwareVersion = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFrequencyBand)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownJmpFreq)).BeginInit();
            this.SuspendLayout();
            // 
            // labelPort
            // 
            this.labelPort.Location = new System.Drawing.Point(12, 15);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(80, 20);
            this.labelPort.Text = "串口";
            // 
            // comboBoxPort
            // 
            this.comboBoxPort.Location = new System.Drawing.Point(100, 12);
            this.comboBoxPort.Name = "comboBoxPort";
            this.comboBoxPort.Size = new System.Drawing.Size(180, 21);
            // 
            // buttonRead
            // 
            this.buttonRead.Image = global::CPS_NoneDisplay.Properties.Resources.Read;
            this.buttonRead.Location = new System.Drawing.Point(12, 45);
            this.buttonRead.Name = "buttonRead";
            this.buttonRead.Size = new System.Drawing.Size(130, 32);
            this.buttonRead.Text = "读频";
            this.buttonRead.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonRead.Click += new System.EventHandler(this.buttonRead_Click);
            // 
            // buttonWrite
            // 
            this.buttonWrite.Image = global::CPS_NoneDisplay.Properties.Resources.Write;
            this.buttonWrite.Location = new System.Drawing.Point(150, 45);
            this.buttonWrite.Name = "buttonWrite";
            this.buttonWrite.Size = new System.Drawing.Size(130, 32);
            this.buttonWrite.Text = "写频";
            this.buttonWrite.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonWrite.Click += new System.EventHandler(this.buttonWrite_Click);
            // 
            // labelSerialNumber
            // 
            this.labelSerialNumber.Location = new System.Drawing.Point(12, 95);
            this.labelSerialNumber.Name = "labelSerialNumber";
            this.labelSerialNumber.Size = new System.Drawing.Size(80, 20);
            this.labelSerialNumber.Text = "序列号";
            // 
            // textBoxSerialNumber
            // 
            this.textBoxSerialNumber.Location = new System.Drawing.Point(100, 92);
            this.textBoxSerialNumber.Name = "textBoxSerialNumber";
            this.textBoxSerialNumber.Size = new System.Drawing.Size(180, 20);
            // 
            // labelFrequencyBand
            // 
            this.labelFrequencyBand.Location = new System.Drawing.Point(12, 125);
            this.labelFrequencyBand.Name = "labelFrequencyBand";
            this.labelFrequencyBand.Size = new System.Drawing.Size(80, 20);
            this.labelFrequencyBand.Text = "频段";
            // 
            // numericUpDownFrequencyBand
            // 
            this.numericUpDownFrequencyBand.Location = new System.Drawing.Point(100, 122);
            this.numericUpDownFrequencyBand.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numericUpDownFrequencyBand.Name = "numericUpDownFrequencyBand";
            this.numericUpDownFrequencyBand.Size = new System.Drawing.Size(180, 20);
            // 
            // labelJmpFreq
            // 
            this.labelJmpFreq.Location = new System.Drawing.Point(12, 155);
            this.labelJmpFreq.Name = "labelJmpFreq";
            this.labelJmpFreq.Size = new System.Drawing.Size(80, 20);
            this.labelJmpFreq.Text = "跳频";
            // 
            // numericUpDownJmpFreq
            // 
            this.numericUpDownJmpFreq.Location = new System.Drawing.Point(100, 152);
            this.numericUpDownJmpFreq.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numericUpDownJmpFreq.Name = "numericUpDownJmpFreq";
            this.numericUpDownJmpFreq.Size = new System.Drawing.Size(180, 20);
            // 
            // labelEmbeddedinformation
            // 
            this.labelEmbeddedinformation.Location = new System.Drawing.Point(12, 185);
            this.labelEmbeddedinformation.Name = "labelEmbeddedinformation";
            this.labelEmbeddedinformation.Size = new System.Drawing.Size(80, 20);
            this.labelEmbeddedinformation.Text = "嵌入信息";
            // 
            // textBoxEmbeddedinformation
            // 
            this.textBoxEmbeddedinformation.Location = new System.Drawing.Point(100, 182);
            this.textBoxEmbeddedinformation.Name = "textBoxEmbeddedinformation";
            this.textBoxEmbeddedinformation.Size = new System.Drawing.Size(180, 20);
            // 
            // labelSoftwareVersion
            // 
            this.labelSoftwareVersion.Location = new System.Drawing.Point(12, 215);
            this.labelSoftwareVersion.Name = "labelSoftwareVersion";
            this.labelSoftwareVersion.Size = new System.Drawing.Size(80, 20);
            this.labelSoftwareVersion.Text = "软件版本";
            // 
            // textBoxSoftwareVersion
            // 
            this.textBoxSoftwareVersion.Location = new System.Drawing.Point(100, 212);
            this.textBoxSoftwareVersion.Name = "textBoxSoftwareVersion";
            this.textBoxSoftwareVersion.ReadOnly = true;
            this.textBoxSoftwareVersion.Size = new System.Drawing.Size(180, 20);
            // 
            // FormSystemInfo
            // 
            this.ClientSize = new System.Drawing.Size(294, 250);
            this.Controls.Add(this.labelPort);
            this.Controls.Add(this.comboBoxPort);
            this.Controls.Add(this.buttonRead);
            this.Controls.Add(this.buttonWrite);
            this.Controls.Add(this.labelSerialNumber);
            this.Controls.Add(this.textBoxSerialNumber);
            this.Controls.Add(this.labelFrequencyBand);
            this.Controls.Add(this.numericUpDownFrequencyBand);
            this.Controls.Add(this.labelJmpFreq);
            this.Controls.Add(this.numericUpDownJmpFreq);
            this.Controls.Add(this.labelEmbeddedinformation);
            this.Controls.Add(this.textBoxEmbeddedinformation);
            this.Controls.Add(this.labelSoftwareVersion);
            this.Controls.Add(this.textBoxSoftwareVersion);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FormSystemInfo";
            this.Text = "系统信息";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFrequencyBand)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownJmpFreq)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelPort;
        private System.Windows.Forms.ComboBox comboBoxPort;
        private System.Windows.Forms.Button buttonRead;
        private System.Windows.Forms.Button buttonWrite;
        private System.Windows.Forms.Label labelSerialNumber;
        private System.Windows.Forms.TextBox textBoxSerialNumber;
        private System.Windows.Forms.Label labelFrequencyBand;
        private System.Windows.Forms.NumericUpDown numericUpDownFrequencyBand;
        private System.Windows.Forms.Label labelJmpFreq;
        private System.Windows.Forms.NumericUpDown numericUpDownJmpFreq;
        private System.Windows.Forms.Label labelEmbeddedinformation;
        private System.Windows.Forms.TextBox textBoxEmbeddedinformation;
        private System.Windows.Forms.Label labelSoftwareVersion;
        private System.Windows.Forms.TextBox textBoxSoftwareVersion;
    }
}

using System;
using System.IO.Ports;
using System.Windows.Forms;
using CPS_NoneDisplay.Data;

namespace CPS_NoneDisplay
{
    /// <summary>
    /// The main window: reads the radio's system info into its fields and writes the fields back.
    /// </summary>
    public partial class FormSystemInfo : Form
    {
        /// <summary>
        /// The system info that the window shows; a read replaces it and a write sends it.
        /// </summary>
        public static DataRadioInfo systemInfoDat = new DataRadioInfo();

        /// <summary>
        /// The texts of the RESULT_STATE members, in their order.
        /// </summary>
        private static readonly string[] resultTexts = new string[] { "成功", "非法数据", "型号错误", "开机密码错误", "写失败", "频段不匹配", "校验错误" };

        private MySerialPort sp = new MySerialPort();

        public FormSystemInfo()
        {
            this.InitializeComponent();
            this.comboBoxPort.Items.AddRange(SerialPort.GetPortNames());
            this.sp.DtrEnable = true;
            this.sp.RtsEnable = true;
        }

        /// <summary>
        /// (Re)opens the port named in the box and runs one transfer. Returns it when it succeeds;
        /// otherwise tells the user why and returns null.
        /// </summary>
        private WriFreq1 Transfer(WRIFREQ_DIR dir)
        {
            try
            {
                if (this.sp.IsOpen)
                {
                    this.sp.Close();
                }
                this.sp.PortName = this.comboBoxPort.Text;
                this.sp.Open();
            }
            catch (Exception)
            {
                MessageBox.Show("串口打开失败：" + this.comboBoxPort.Text);
                return null;
            }
            WriFreq1 wriFreq = new WriFreq1(this.sp, systemInfoDat, dir);
            RESULT_STATE result = wriFreq.Execute();
            if (result != RESULT_STATE.SUCCESS)
            {
                MessageBox.Show(resultTexts[(int)result]);
                return null;
            }
            return wriFreq;
        }

        private void buttonRead_Click(object sender, EventArgs e)
        {
            WriFreq1 wriFreq = this.Transfer(WRIFREQ_DIR.DIR_READ);
            if (wriFreq != null)
            {
                systemInfoDat = wriFreq.bufForData;
                this.textBoxSerialNumber.Text = systemInfoDat.SerialNumber;
                this.numericUpDownFrequencyBand.Value = systemInfoDat.FrequencyBand;
                this.numericUpDownJmpFreq.Value = systemInfoDat.JmpFreq;
                this.textBoxEmbeddedinformation.Text = systemInfoDat.Embeddedinformation;
                this.textBoxSoftwareVersion.Text = systemInfoDat.SoftwareVersion;
            }
        }

        private void buttonWrite_Click(object sender, EventArgs e)
        {
            systemInfoDat.SerialNumber = this.textBoxSerialNumber.Text;
            systemInfoDat.FrequencyBand = (int)this.numericUpDownFrequencyBand.Value;
            systemInfoDat.JmpFreq = (int)this.numericUpDownJmpFreq.Value;
            systemInfoDat.Embeddedinformation = this.textBoxEmbeddedinformation.Text;
            this.Transfer(WRIFREQ_DIR.DIR_WRITE);
        }
    }
}

namespace CPS_NoneDisplay.Data
{
    /// <summary>
    /// The radio's system info as read from or written to it.
    /// </summary>
    public class DataRadioInfo
    {
        public int Model { get; set; }

        public int JmpFreq { get; set; }

        public int FrequencyBand { get; set; }

        public string SerialNumber { get; set; }

        public string Embeddedinformation { get; set; }

        public string SoftwareVersion { get; set; }

        public string OptPwd { get; set; } = "";
    }
}

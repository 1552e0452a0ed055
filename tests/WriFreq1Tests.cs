using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using CPS_NoneDisplay.Data;
using Xunit;

namespace CPS_NoneDisplay.Tests
{
    /// <summary>
    /// Transfers through MySerialPort and WriFreq1, joined as the main window joins them, against
    /// the stand-in radio of stubs/radio.py.
    /// </summary>
    public class WriFreq1Tests
    {
        /// <summary>
        /// A stand-in radio on its own pseudo-terminal, with fresh factory memory.
        /// </summary>
        private sealed class Radio : IDisposable
        {
            /// <summary>
            /// Unique per instance, so tests running in parallel each get their own link.
            /// </summary>
            public readonly string Link = Path.Combine(Path.GetTempPath(), "ttyRADIO-" + Guid.NewGuid().ToString("N"));
            private readonly Process process;

            public Radio(string arguments)
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                // Climbs from the test output folder to the first parent holding stubs/radio.py;
                // trimming the trailing slash lets GetDirectoryName drop a folder rather than just
                // the separator.
                while (!File.Exists(Path.Combine(dir, "stubs", "radio.py")))
                {
                    dir = Path.GetDirectoryName(dir.TrimEnd('/'));
                }
                ProcessStartInfo info = new ProcessStartInfo("python3", Path.Combine(dir, "stubs", "radio.py") + " " + this.Link + " " + arguments);
                info.UseShellExecute = false;
                info.RedirectStandardOutput = true;
                this.process = Process.Start(info);
                // Waits for the script's first output line before the link is used.
                this.process.StandardOutput.ReadLine();
            }

            public RESULT_STATE Transfer(DataRadioInfo data, WRIFREQ_DIR dir, out DataRadioInfo result)
            {
                // Disposed after each transfer, so a later Read opens the link afresh.
                using (MySerialPort sp = new MySerialPort())
                {
                    sp.PortName = this.Link;
                    sp.Open();
                    WriFreq1 wriFreq = new WriFreq1(sp, data, dir);
                    RESULT_STATE state = wriFreq.Execute();
                    // The transfer's 200 ms timer ends with it.
                    Assert.False(((System.Timers.Timer)typeof(WriFreq1).GetField("timer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wriFreq)).Enabled);
                    result = wriFreq.bufForData;
                    return state;
                }
            }

            public DataRadioInfo Read()
            {
                DataRadioInfo result;
                // Read insists on success; refused handshakes go through Transfer directly.
                Assert.Equal(RESULT_STATE.SUCCESS, this.Transfer(new DataRadioInfo(), WRIFREQ_DIR.DIR_READ, out result));
                return result;
            }

            public void Dispose()
            {
                // Kill then wait, so the script has ended before its link file is removed.
                this.process.Kill();
                this.process.WaitForExit();
                File.Delete(this.Link);
            }
        }

        private static DataRadioInfo Info(string serial, int band, int jump, string text)
        {
            DataRadioInfo data = new DataRadioInfo();
            data.SerialNumber = serial;
            data.FrequencyBand = band;
            data.JmpFreq = jump;
            data.Embeddedinformation = text;
            return data;
        }

        private static void AssertInfo(DataRadioInfo expected, DataRadioInfo actual)
        {
            Assert.Equal(expected.SerialNumber, actual.SerialNumber);
            Assert.Equal(expected.FrequencyBand, actual.FrequencyBand);
            Assert.Equal(expected.JmpFreq, actual.JmpFreq);
            Assert.Equal(expected.Embeddedinformation, actual.Embeddedinformation);
        }

        /// <summary>
        /// Also over a cable that hands back each sent frame ahead of the reply.
        /// </summary>
        [Theory]
        [InlineData("YT-MINI", "V1.0.3")]
        [InlineData("YT-MINI XY@16 echo", "V1.0.3")]
        [InlineData("W1-PMW XY@16 echo", "V2.01")]
        public void ReadReturnsTheRadiosValues(string radioArguments, string version)
        {
            using (Radio radio = new Radio(radioArguments))
            {
                DataRadioInfo read = radio.Read();
                AssertInfo(Info("YT2026000001", 1, 2, "FACTORY TEXT 001"), read);
                Assert.Equal(version, read.SoftwareVersion);
            }
        }

        /// <summary>
        /// Writes the values to a fresh stand-in of the model, reads them back and returns what
        /// was read.
        /// </summary>
        private static DataRadioInfo WriteThenRead(string model, DataRadioInfo written)
        {
            using (Radio radio = new Radio(model))
            {
                DataRadioInfo result;
                Assert.Equal(RESULT_STATE.SUCCESS, radio.Transfer(written, WRIFREQ_DIR.DIR_WRITE, out result));
                // A second opening of the link reads back what the write stored.
                DataRadioInfo read = radio.Read();
                AssertInfo(written, read);
                return read;
            }
        }

        [Fact]
        public void WriteThenReadReturnsTheWrittenValues()
        {
            // A serial of twelve and a text of sixteen characters are the longest lengths these
            // tests write.
            WriteThenRead("YT-MINI", Info("AB1234567890", 3, 1, "Hello, radio 16!"));
        }

        [Fact]
        public void AShortSerialNumberAndTextReadBackEqual()
        {
            // Short values must come back exactly as written, with nothing padded on.
            WriteThenRead("YT-MINI", Info("SN01", 1, 0, "HI"));
        }

        [Fact]
        public void WriteThenReadOfAW1PmwRadioReturnsTheWrittenValues()
        {
            Assert.Equal("V2.01", WriteThenRead("W1-PMW", Info("W1PMW0000042", 2, 3, "New protocol 16!")).SoftwareVersion);
        }

        [Theory]
        [InlineData("ZZ-9000", RESULT_STATE.ILLEAGE_MODEL)]
        [InlineData("YT-MINI OTHER", RESULT_STATE.ILLEAGE_PWD)]
        [InlineData("W1-PMW XY@16 silent", RESULT_STATE.FAIL)]
        public void ARefusedHandshakeEndsTheRead(string radioArguments, RESULT_STATE expected)
        {
            using (Radio radio = new Radio(radioArguments))
            {
                DataRadioInfo result;
                Assert.Equal(expected, radio.Transfer(new DataRadioInfo(), WRIFREQ_DIR.DIR_READ, out result));
            }
        }

        [Fact]
        public void ASerialNumberOverTwelveCharactersIsIllegalAndLeavesTheRadioAsItWas()
        {
            using (Radio radio = new Radio("YT-MINI"))
            {
                DataRadioInfo result;
                // Thirteen characters, one past the twelve accepted, so the write is refused.
                Assert.Equal(RESULT_STATE.ILLEGAL_DATA, radio.Transfer(Info("AB12345678901", 1, 3, "TEXT"), WRIFREQ_DIR.DIR_WRITE, out result));
                // The factory serial is still there, so nothing was written.
                Assert.Equal("YT2026000001", radio.Read().SerialNumber);
            }
        }
    }
}

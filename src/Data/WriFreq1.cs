/*
 * Reads or writes a radio's information area over a serial link with polled state machines.
 * Execute runs handShake first, then one of four block loops; the choice depends on opDir and on
 * the static DataApplication.comproflag, which the handshake sets from the model string in the
 * radio's reply. The handshake sends a connect frame and judges from the reply's length whether
 * the link echoes sent bytes. It stores that echo size in the *_cmd_len fields, and every later
 * reply offset adds them. The block loops move 8 bytes at a time through addresses 0x3e0 to 0x3f8,
 * carrying SerialNumber, FrequencyBand, JmpFreq and Embeddedinformation between the radio and a
 * DataRadioInfo. A 200 ms timer shares flagRetry, timesForRetry, state and flagTransmitting with
 * the loops: it paces resends, ends a stalled exchange and, during the handshake, moves on to
 * other port names.
 */
namespace CPS_NoneDisplay.Data
{
    using System;
    using System.IO.Ports;
    using System.Text;
    using System.Timers;
    using System.Windows.Forms;

    /// <summary>
    /// One instance holds all state for an exchange: eepAddr1, read_cmd2, dat2 and the check-key
    /// frames are changed in place as the exchange runs, and Execute does not put them back.
    /// </summary>
    internal class WriFreq1
    {
        private MySerialPort sP;
        /// <summary>
        /// True when the handshake reply arrived behind an echo of the sent connect frame, false
        /// when the reply started at byte 0.
        /// </summary>
        private bool single_comport = true;
        public int progressV = 0x60;
        /// <summary>
        /// Echo offsets. When the link echoes, handShake sets each one to the length of the frame
        /// it names, because the radio's reply then sits behind that many echoed bytes; without an
        /// echo they are all 0. Every reply index and byte threshold below adds one of them.
        /// </summary>
        private int handshake_cmd_len = 0;
        private int read_cmd_total_len = 0;
        private int read_checkkey_cmd_len = 0;
        private int read_finish_cmd_len = 0;
        private int write_cmd_total_len = 0;
        private int write_checkkey_cmd_len = 0;
        private int write_finish_cmd_len = 0;
        private byte[] read_cmd = new byte[] { 0x24, 5, 1, 0x52, 0, 0, 8 };
        /// <summary>
        /// Block read frame. Bytes 4 and 5 hold the block address high byte first, starting at
        /// 0x03, 0xe0 to match eepAddr1; byte 6 is 8, matching the 8 data bytes each reply carries
        /// and the step of eepAddr1.
        /// </summary>
        private byte[] read_cmd2 = new byte[] { 0x24, 5, 1, 0x52, 3, 0xe0, 8 };
        private byte[] buf1 = new byte[8];
        private byte counts = 0;
        /// <summary>
        /// Connect frame, 12 bytes long. Bytes 4 to 10 are the bytes handShake looks for again when
        /// the link echoes it back.
        /// </summary>
        private byte[] handshake = new byte[] { 0x24, 10, 1, 2, 0x43, 0x4f, 0x4e, 0x4e, 0x45, 0x43, 0x54, 2 };
        /// <summary>
        /// Check-key frame for reads, 10 bytes. When radioinfo1 is not 1, bytes 4 to 9 are
        /// overwritten with the password, padded with zeros.
        /// </summary>
        public byte[] checkkey_read = new byte[] { 0x24, 8, 1, 0x52, 0x58, 0x59, 0x40, 0x31, 0x36, 0 };
        private byte[] checkkey_write = new byte[] { 0x24, 8, 1, 0x57, 0x58, 0x59, 0x40, 0x31, 0x36, 0 };
        /// <summary>
        /// Closing frames for a read and a write; the radio's reply to either is accepted when it
        /// holds 6 at index 3 plus the echo offset.
        /// </summary>
        private byte[] read_finish_cmd = new byte[] { 0x24, 5, 1, 0x52, 0x45, 0x4e, 0x44 };
        private byte[] write_finish_cmd = new byte[] { 0x24, 5, 1, 0x57, 0x45, 0x4e, 0x44 };
        /// <summary>
        /// Template write frame with every data byte at 0xff; it is copied over dat2 after each
        /// acknowledged block so the next block starts clean.
        /// </summary>
        private byte[] dat1 = new byte[] { 
            0x24, 13, 1, 0x57, 0, 0, 8, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff
         };
        /// <summary>
        /// Working write frame: bytes 4 and 5 get the block address high byte first, byte 6 is the
        /// count of 8, and bytes 7 to 14 carry the block's data.
        /// </summary>
        private byte[] dat2 = new byte[] { 
            0x24, 13, 1, 0x57, 0, 0, 8, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff
         };
        private byte[] TabelHandShake1 = new byte[] { 80, 0x52, 0x4f, 0x47, 0x52, 0x41, 0x4d, 0x23 };
        private byte[] TabelHandShake2 = new byte[] { 0x49, 0x4e, 70, 0x4f, 0x52, 0x41, 0x4d, 0x23 };
        private byte[] TabelHandShake3 = new byte[] { 0x52, 2, 240, 6 };
        private byte[] TabelEndCommucation = new byte[] { 0x45, 0x4e, 0x44, 0x23 };
        /// <summary>
        /// Shared receive buffer of 206 bytes. Each state reads every waiting byte into it from
        /// index 0, so it holds only the latest reply; the HANDSHAKE4 states still parse the
        /// connect reply from it after the input buffer is discarded.
        /// </summary>
        private byte[] bufForReceiveData = new byte[0xce];
        /// <summary>
        /// On a read this is a new object that collects what is parsed from the radio; on a write
        /// it is the caller's object, the same one as appData.
        /// </summary>
        public DataRadioInfo bufForData = null;
        /// <summary>
        /// The caller's object. A write takes SerialNumber, Embeddedinformation, FrequencyBand and
        /// JmpFreq from it.
        /// </summary>
        private DataRadioInfo appData = null;
        public ushort eepAddr = 0;
        /// <summary>
        /// Address of the current 8-byte block. It starts at 0x3e0 and is stepped by 8 up to 0x3f8
        /// by the read and write loops; nothing in the class sets it back.
        /// </summary>
        public ushort eepAddr1 = 0x3e0;
        private int numOfChannel = 0;
        /// <summary>
        /// Execute sets this to 1, which makes both HANDSHAKE4 states send the check-key frames as
        /// they are, without writing the password into them.
        /// </summary>
        private int radioinfo1 = 0;
        private MySerialPort sp = null;
        public WRIFREQ_DIR opDir = WRIFREQ_DIR.DIR_READ;
        public STATE state = STATE.STATE_HANDSHAKE1;
        /// <summary>
        /// Every state loop runs while this is true. The timer clears it when a state has waited
        /// too long, and the loops clear it once the closing frame is acknowledged.
        /// </summary>
        public bool flagTransmitting = false;
        /// <summary>
        /// Set by a timer tick while the tick is running; the loops pause or skip a pass while it
        /// is set.
        /// </summary>
        private bool flagRetry = false;
        /// <summary>
        /// Timer ticks left before the current state times out. Each state that makes progress sets
        /// it back to 5, or to 3 in the new handshake.
        /// </summary>
        private int timesForRetry = 5;
        /// <summary>
        /// Starts at 0 and is only ever set to 1, by setRadioInfo2, when the radio's band differs
        /// from the one being written.
        /// </summary>
        private int freqBandMismatch = 0;
        private int jmp = 0;
        public int totel1 = 100;
        public int totel2 = 0x60;
        public int totel = 0;
        private System.Timers.Timer timer;

        /// <summary>
        /// The direction picks where results go: a read parses into a fresh bufForData and leaves
        /// appData untouched, while a write points both fields at the caller's data. The timer is
        /// created and starts ticking here, before Execute is called.
        /// </summary>
        public WriFreq1(MySerialPort sP, DataRadioInfo data, WRIFREQ_DIR dir)
        {
            this.sp = sP;
            if (dir == WRIFREQ_DIR.DIR_READ)
            {
                this.appData = data;
                this.bufForData = new DataRadioInfo();
                this.opDir = WRIFREQ_DIR.DIR_READ;
            }
            else
            {
                this.bufForData = data;
                this.appData = data;
                this.opDir = WRIFREQ_DIR.DIR_WRITE;
            }
            this.TimerInit();
        }

        /// <summary>
        /// XORs buf[offset] through buf[len] inclusive, so len is the last index used and not a
        /// count. For offset 1 and len 3 the result is buf[1] ^ buf[2] ^ buf[3]; len must be below
        /// buf.Length.
        /// </summary>
        private byte xorChecksum(byte[] buf, int offset, int len)
        {
            byte checksum = buf[offset];
            for (int i = offset + 1; i < (len + 1); i++)
            {
                checksum = (byte)(checksum ^ buf[i]);
            }
            return checksum;
        }

        /// <summary>
        /// Writes each byte as two uppercase hex digits with no separator, so { 0x24, 0x06 } gives
        /// "2406"; a null array gives an empty string.
        /// </summary>
        private static string ToHexString(byte[] bytes)
        {
            string hex = string.Empty;
            if (bytes != null)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < bytes.Length; i++)
                {
                    sb.Append(bytes[i].ToString("X2"));
                }
                hex = sb.ToString();
            }
            return hex;
        }

        /// <summary>
        /// Runs one whole exchange and maps it to a RESULT_STATE. A handshake that does not return
        /// SUCCESS is passed straight back; after a good handshake the block loop's true or false
        /// becomes SUCCESS or FAIL.
        /// </summary>
        public RESULT_STATE Execute()
        {
            RESULT_STATE result = RESULT_STATE.SUCCESS;
            // With radioinfo1 at 1, both HANDSHAKE4 states send the fixed check-key frames.
            this.radioinfo1 = 1;
            // Must be set before handShake, because every loop runs only while it is true and the
            // timer clears it on a timeout.
            this.flagTransmitting = true;
            try
            {
                result = this.handShake();
                if (result == RESULT_STATE.SUCCESS)
                {
                    if (this.opDir == WRIFREQ_DIR.DIR_READ)
                    {
                        // The handshake has just set comproflag: false selects the old_ routines
                        // and true selects the new_ ones, which wait for one more reply byte.
                        if (!DataApplication.comproflag)
                        {
                            if (this.old_readInfo1())
                            {
                                return RESULT_STATE.SUCCESS;
                            }
                            return RESULT_STATE.FAIL;
                        }
                        if (this.new_readInfo1())
                        {
                            return RESULT_STATE.SUCCESS;
                        }
                        return RESULT_STATE.FAIL;
                    }
                    if (!DataApplication.comproflag)
                    {
                        if (this.old_writeInfo1())
                        {
                            return RESULT_STATE.SUCCESS;
                        }
                        return RESULT_STATE.FAIL;
                    }
                    if (this.new_writeInfo1())
                    {
                        return RESULT_STATE.SUCCESS;
                    }
                    return RESULT_STATE.FAIL;
                }
                return result;
            }
            catch
            {
                // Any exception in the exchange ends here, for example a password over 6 bytes, a
                // SerialNumber over 12 bytes or Embeddedinformation over 16 bytes.
                return RESULT_STATE.ILLEGAL_DATA;
            }
            finally
            {
                // Disposing stops the ticks whichever way Execute ends, so no later tick can
                // change the shared flags.
                this.timer.Dispose();
            }
        }



        /// <summary>
        /// Drives the connect and check-key states until the radio acknowledges the key (SUCCESS)
        /// or refuses the model, password or band. It returns FAIL when the timer clears
        /// flagTransmitting. On success it leaves state at a HANDSHAKE5 value and flagTransmitting
        /// true for the block loop that follows.
        /// </summary>
        private RESULT_STATE handShake()
        {
            // Each state gets 5 timer ticks of 200 ms, about 1 s, before the timer acts.
            this.timesForRetry = 5;
            // pIdx is static, so this restarts the port scan at the first port name for each
            // handshake.
            pIdx = 0;
            // Declared outside the loop so startByteCount keeps its value across passes while
            // NEW_HANDSHAKE5 waits for bytes.
            int checkkeyCmdLen = 0;
            int startByteCount = 0;
            while (this.flagTransmitting)
            {
                // While a tick is running it holds flagRetry true, so the loop waits here and does
                // not act on a state the tick may change. The wait ends when the tick clears the
                // flag or clears flagTransmitting.
                if (this.flagRetry)
                    continue;
                int i;
                ASCIIEncoding asci;
                int m, j, k;
                int x;

                switch (this.state)
                {
                    case STATE.STATE_HANDSHAKE1:
                        // Sends the connect frame and moves on to wait for the reply; a tick
                        // before the count runs out moves state back here, so the frame is resent
                        // about every 200 ms.
                        this.sp.Write(this.handshake, 0, handshake.Length);
                        this.state = STATE.STATE_HANDSHAKE2;
                        this.flagRetry = false;
                        // The timer has been enabled since construction; Start only keeps it
                        // enabled.
                        this.timer.Start();
                        break;
                    case STATE.STATE_HANDSHAKE2:
                        // 28 bytes is the 12-byte echo plus a 16-byte reply. The check wants the
                        // sent bytes 4 to 10 echoed, and the reply's 0x24 at index 12 with 14 or
                        // 15 right after it.
                        if ((sp.BytesToRead >= 0x1c))
                        {
                            sp.Read(bufForReceiveData, 0, sp.BytesToRead);
                            if ((((this.bufForReceiveData[4] == 0x43) && (this.bufForReceiveData[5] == 0x4f)) && (((this.bufForReceiveData[6] == 0x4e) && (this.bufForReceiveData[7] == 0x4e)) && ((this.bufForReceiveData[8] == 0x45) && (this.bufForReceiveData[9] == 0x43)))) && (((this.bufForReceiveData[10] == 0x54) && (this.bufForReceiveData[this.handshake.Length] == 0x24)) && ((this.bufForReceiveData[1 + this.handshake.Length] == 15) || (this.bufForReceiveData[1 + this.handshake.Length] == 14))))
                            {
                                // Echo mode: each later reply is found behind an echo of the frame
                                // that was sent, so the offsets take the frame lengths, for
                                // example 10 for a check-key reply.
                                this.handshake_cmd_len = this.handshake.Length;
                                this.read_cmd_total_len = this.read_cmd.Length;
                                this.read_checkkey_cmd_len = this.checkkey_read.Length;
                                this.read_finish_cmd_len = this.read_finish_cmd.Length;
                                this.write_cmd_total_len = this.dat2.Length;
                                this.write_checkkey_cmd_len = this.checkkey_write.Length;
                                this.write_finish_cmd_len = this.write_finish_cmd.Length;
                                this.single_comport = true;
                                this.state = STATE.STATE_HANDSHAKE3;
                            }
                        }
                        else if (sp.BytesToRead >= 16)
                        {
                            // Between 16 and 27 bytes is taken as a reply with no echo, starting
                            // at byte 0 with 0x24 and a second byte of 14 or 15, so all offsets
                            // become 0. If either check fails, the bytes already read are dropped
                            // and the state stays here until more bytes arrive or the timer
                            // resends.
                            sp.Read(bufForReceiveData, 0, sp.BytesToRead);
                            if ((bufForReceiveData[0] == 0x24) && (bufForReceiveData[1] == 14 || bufForReceiveData[1] == 15))
                            {
                                this.handshake_cmd_len = 0;
                                this.read_cmd_total_len = 0;
                                this.read_checkkey_cmd_len = 0;
                                this.read_finish_cmd_len = 0;
                                this.write_cmd_total_len = 0;
                                this.write_checkkey_cmd_len = 0;
                                this.write_finish_cmd_len = 0;
                                this.single_comport = false;
                                this.state = STATE.STATE_HANDSHAKE3;
                            }
                        }
                        break;
                    case STATE.STATE_HANDSHAKE3:
                        {
                        // i counts mismatches: it stays 0 when the first model string matches and
                        // becomes 1 at the first differing byte.
                        i = 0;
                        String YTS9PD = "YT-MINI";
                        String YTS9PDPLUS = "W1-PMW";
                        // The Model value is read here and written back unchanged at the end of
                        // the read branch.
                        int model = bufForData.Model;
                        byte[] YTS9PDBuffer = Encoding.ASCII.GetBytes(YTS9PD);
                        byte[] YTS9PDPLUSBuffer = Encoding.ASCII.GetBytes(YTS9PDPLUS);
                        int YTS9PDLength = YTS9PDBuffer.Length;
                        int YTS9PDPLUSLength =YTS9PDPLUSBuffer.Length;
                            if (this.opDir == WRIFREQ_DIR.DIR_READ)
                            {

                                if (i == 0)
                                {
                                    // The model string starts at reply index handshake_cmd_len +
                                    // 3, that is index 3 without an echo and 15 with one.
                                    for (m = this.handshake_cmd_len + 3; m < ((this.handshake_cmd_len + 3) + YTS9PDLength); m++)
                                    {
                                        if (YTS9PDBuffer[m - (this.handshake_cmd_len + 3)] == this.bufForReceiveData[m])
                                        {
                                            // Set on each matching byte. A partial match leaves it
                                            // false, but the second string's check then runs and
                                            // decides it.
                                            DataApplication.comproflag = false;
                                            continue;
                                        }
                                        i++;
                                        break;
                                    }
                                    if (i == 1)
                                    {
                                        // Only reached after the first string fails. A full match
                                        // with the second string sets comproflag true; any
                                        // differing byte ends the handshake with ILLEAGE_MODEL.
                                        for (j = this.handshake_cmd_len + 3; j < ((this.handshake_cmd_len + 3) + YTS9PDPLUSLength); j++)
                                        {
                                            if (YTS9PDPLUSBuffer[j - (this.handshake_cmd_len + 3)] == this.bufForReceiveData[j])
                                            {
                                                DataApplication.comproflag = true;
                                                continue;
                                            }
                                            return RESULT_STATE.ILLEAGE_MODEL;
                                        }
                                    }
                                }
                                this.bufForData.Model = model;
                            }
                            if (this.opDir == WRIFREQ_DIR.DIR_WRITE)
                            {
                                if (i == 0)
                                {
                                    // Same model check as for reads, except that a failed second
                                    // match also clears flagTransmitting before ILLEAGE_MODEL is
                                    // returned.
                                    for (m = this.handshake_cmd_len + 3; m < ((this.handshake_cmd_len + 3) + YTS9PDLength); m++)
                                    {
                                        if (YTS9PDBuffer[m - (this.handshake_cmd_len + 3)] == this.bufForReceiveData[m])
                                        {
                                            DataApplication.comproflag = false;
                                            continue;
                                        }
                                        i++;
                                        break;
                                    }
                                }
                                if (i == 1)
                                {
                                    for (k = this.handshake_cmd_len + 3; k < ((this.handshake_cmd_len + 3) + YTS9PDPLUSLength); k++)
                                    {
                                        if (YTS9PDPLUSBuffer[k - (this.handshake_cmd_len + 3)] == this.bufForReceiveData[k])
                                        {
                                            DataApplication.comproflag = true;
                                            continue;
                                        }
                                        this.flagTransmitting = false;
                                        return RESULT_STATE.ILLEAGE_MODEL;
                                    }
                                }
                            }
                            // Drops bytes still waiting in the port; the connect reply already
                            // copied into bufForReceiveData is still parsed by the next state.
                            sp.DiscardInBuffer();
                            // The same flag that Execute later uses to pick the block routines
                            // also picks which check-key exchange follows.
                            if (DataApplication.comproflag == false)
                            {
                                this.state = STATE.STATE_OLD_HANDSHAKE4;
                            }
                            else
                            {
                                this.state = STATE.STATE_NEW_HANDSHAKE4;
                            }
                            break;
                        }
                    case STATE.STATE_OLD_HANDSHAKE4:
                        {
                            asci = new ASCIIEncoding();
                            byte[] ver = new byte[6];
                            // This copies reply bytes 11 to 16, past any echoed connect frame, into
                            // ver[0..5].
                            for (j = this.handshake_cmd_len + 3; j < (this.handshake_cmd_len + 9); j++)
                            {
                                ver[j - (this.handshake_cmd_len + 3)] = this.bufForReceiveData[j + 8];
                            }
                            // Stores up to 6 printable version bytes as
                            // bufForData.SoftwareVersion.
                            this.explainRadioVersion(ver);
                            // With radioinfo1 at 1, as Execute sets it, the check-key frames go
                            // out with their initial bytes.
                            if (this.radioinfo1 == 1)
                            {
                                if (this.opDir == WRIFREQ_DIR.DIR_READ)
                                {
                                    // A read takes FrequencyBand from the connect reply; the block
                                    // loop does not read the band from the radio's memory.
                                    this.explainFreqBand(this.bufForReceiveData);
                                    sp.Write(this.checkkey_read, 0, this.checkkey_read.Length);
                                }
                                else
                                {
                                    // A write compares the radio's band with appData.FrequencyBand
                                    // and records any difference in freqBandMismatch.
                                    this.setRadioInfo2(this.bufForReceiveData, this.appData);
                                    sp.Write(this.checkkey_write, 0, this.checkkey_write.Length);
                                }
                            }
                            else
                            {
                                // The password is taken as ASCII bytes from
                                // FormSystemInfo.systemInfoDat.OptPwd.
                                byte[] pass = asci.GetBytes(FormSystemInfo.systemInfoDat.OptPwd);
                                if (this.opDir == WRIFREQ_DIR.DIR_READ)
                                {
                                    this.explainFreqBand(this.bufForReceiveData);
                                    // Password bytes go into key bytes 4 onward and the rest up to
                                    // byte 9 are zeroed. A 2-byte password fills bytes 4 and 5 and
                                    // zeroes bytes 6 to 9; a password over 6 bytes runs past the
                                    // 10-byte frame and throws.
                                    k = 0;
                                    while (k < pass.Length)
                                    {
                                        this.checkkey_read[k + 4] = pass[k];
                                        k++;
                                    }
                                    x = 0;
                                    while (x < (6 - pass.Length))
                                    {
                                        this.checkkey_read[(pass.Length + x) + 4] = 0;
                                        x++;
                                    }
                                    sp.Write(this.checkkey_read, 0, this.checkkey_read.Length);
                                }
                                else
                                {
                                    this.setRadioInfo2(this.bufForReceiveData, this.appData);
                                    // setRadioInfo2 sets freqBandMismatch when the radio's band
                                    // byte differs from the band being written. The write is then
                                    // refused before any key is sent.
                                    if (this.freqBandMismatch == 1)
                                    {
                                        return RESULT_STATE.ILLEAGE_FREDBAND;
                                    }
                                    k = 0;
                                    while (k < pass.Length)
                                    {
                                        this.checkkey_write[k + 4] = pass[k];
                                        k++;
                                    }
                                    x = 0;
                                    while (x < (6 - pass.Length))
                                    {
                                        this.checkkey_write[(pass.Length + x) + 4] = 0;
                                        x++;
                                    }
                                    sp.Write(this.checkkey_write, 0, this.checkkey_write.Length);
                                }
                            }
                            // Now waits for the radio's answer to the key, with a fresh count of 5
                            // ticks.
                            this.state = STATE.STATE_OLD_HANDSHAKE5;
                            this.timesForRetry = 5;
                            this.flagRetry = false;
                            this.timer.Start();
                            break;
                        }
                    case STATE.STATE_OLD_HANDSHAKE5:
                        {
                            if (this.opDir == WRIFREQ_DIR.DIR_READ)
                            {
                                checkkeyCmdLen = this.read_checkkey_cmd_len;
                            }
                            else
                            {
                                checkkeyCmdLen = this.write_checkkey_cmd_len;
                            }
                            // With an echo, the 10-byte key frame comes back first, so 14 bytes
                            // are needed and the answer byte is index 13; without an echo, 4 bytes
                            // are needed and it is index 3.
                            if (sp.BytesToRead >= (4 + checkkeyCmdLen))
                            {
                                sp.Read(bufForReceiveData, 0, sp.BytesToRead);
                                if (this.bufForReceiveData[3 + checkkeyCmdLen] == 6)
                                {
                                    this.timesForRetry = 5;
                                    this.flagRetry = false;
                                    return RESULT_STATE.SUCCESS;
                                }
                                // Any value other than 6 at that index is a refused password and
                                // ends the exchange.
                                this.flagTransmitting = false;
                                return RESULT_STATE.ILLEAGE_PWD;
                            }
                            break;
                        }
                    case STATE.STATE_NEW_HANDSHAKE4:
                        {
                            asci = new ASCIIEncoding();
                            byte[] ver = new byte[6];
                            // Unlike the old path, this copies only 5 version bytes (reply bytes
                            // 11 to 15, past any echo). ver[5] is left at zero.
                            for (j = this.handshake_cmd_len + 3; j < (this.handshake_cmd_len + 8); j++)
                            {
                                ver[j - (this.handshake_cmd_len + 3)] = this.bufForReceiveData[j + 8];
                            }
                            this.explainRadioVersion(ver);
                            // As on the old path, a read takes the band from the connect reply and
                            // the check-key frame is sent; the radio's reply is awaited in
                            // STATE_NEW_HANDSHAKE5.
                            if (this.radioinfo1 != 1)
                            {
                                byte[] pass = asci.GetBytes(FormSystemInfo.systemInfoDat.OptPwd);
                                if (this.opDir == WRIFREQ_DIR.DIR_READ)
                                {
                                    this.explainFreqBand(this.bufForReceiveData);
                                    k = 0;
                                    while (k < pass.Length)
                                    {
                                        this.checkkey_read[k + 4] = pass[k];
                                        k++;
                                    }
                                    x = 0;
                                    while (x < (6 - pass.Length))
                                    {
                                        this.checkkey_read[(pass.Length + x) + 4] = 0;
                                        x++;
                                    }
                                }
                                else
                                {
                                    this.setRadioInfo2(this.bufForReceiveData, this.appData);
                                    if (this.freqBandMismatch == 1)
                                    {
                                        return RESULT_STATE.ILLEAGE_FREDBAND;
                                    }
                                    k = 0;
                                    while (k < pass.Length)
                                    {
                                        this.checkkey_write[k + 4] = pass[k];
                                        k++;
                                    }
                                    x = 0;
                                    while (x < (6 - pass.Length))
                                    {
                                        this.checkkey_write[(pass.Length + x) + 4] = 0;
                                        x++;
                                    }
                                }
                            }
                            if (this.opDir == WRIFREQ_DIR.DIR_READ)
                            {
                                // For a read the band is taken here whatever radioinfo1 holds, so
                                // it is set even when the password branch above is skipped.
                                this.explainFreqBand(this.bufForReceiveData);
                                sp.Write(this.checkkey_read, 0, this.checkkey_read.Length);
                            }
                            else
                            {
                                sp.Write(this.checkkey_write, 0, this.checkkey_write.Length);
                            }
                            this.state = STATE.STATE_NEW_HANDSHAKE5;
                            // The new key exchange gets 3 ticks, about 600 ms. The timer is not
                            // restarted here; it keeps ticking because AutoReset is true.
                            this.timesForRetry = 3;
                            this.flagRetry = false;
                            break;
                        }
                    case STATE.STATE_NEW_HANDSHAKE5:
                        {
                            // Bytes are consumed one at a time, as they arrive, until the 0x24
                            // start byte is seen. The acknowledgement offset below is then counted
                            // from the byte after it.
                            if (startByteCount == 0)
                            {
                                // Because of the short-circuit, ReadByte runs only when a byte is
                                // waiting, so it does not block; any byte other than 0x24 is
                                // thrown away.
                                if ((sp.BytesToRead > 0) && (sp.ReadByte() == 0x24))
                                {
                                    startByteCount = 1;

                                }
                                else
                                {
                                    break;
                                }
                            }
                            else
                            {
                                checkkeyCmdLen = 0;
                                if (this.opDir == WRIFREQ_DIR.DIR_READ)
                                {
                                    checkkeyCmdLen = this.read_checkkey_cmd_len;
                                }
                                else
                                {
                                    checkkeyCmdLen = this.write_checkkey_cmd_len;
                                }
                                // Without an echo, 4 more bytes are needed after the start byte
                                // and the answer is the 4th of them, index 3; with an echo the
                                // offsets grow by 10.
                                if (sp.BytesToRead >= (4 + checkkeyCmdLen))
                                {
                                    sp.Read(bufForReceiveData, 0, sp.BytesToRead);
                                    if (this.bufForReceiveData[3 + checkkeyCmdLen] == 6)
                                    {
                                        this.timesForRetry = 3;
                                        this.flagRetry = false;
                                        return RESULT_STATE.SUCCESS;
                                    }
                                    this.flagTransmitting = false;
                                    return RESULT_STATE.ILLEAGE_PWD;
                                }
                            }
                            break;
                        }
                }
            }
            // Reached only when the timer has cleared flagTransmitting.
            return RESULT_STATE.FAIL;
        }

        /// <summary>
        /// Reads four 8-byte blocks at 0x3e0, 0x3e8, 0x3f0 and 0x3f8 into bufForData, then sends
        /// the closing frame. It returns true when the radio acknowledges that frame and false when
        /// the timer ends the loop first.
        /// </summary>
        private bool old_readInfo1()
        {
            this.state = STATE.STATE_OLD_READ1;
            // These local buffers, not the field of the same name, carry the first half of a pair
            // from one block to the next: serial bytes for 0x3e0 and 0x3e8, then text bytes for
            // 0x3f0 and 0x3f8.
            byte[] buf1 = new byte[8];
            byte[] buf2 = new byte[8];
            while (this.flagTransmitting)
            {
                // A pass with flagRetry set does nothing and clears the flag at the loop's end, so
                // a timer tick costs one pass here rather than a wait.
                if (!this.flagRetry)
                {
                    switch (this.state)
                    {
                        case STATE.STATE_OLD_READ1:
                            // Sends read_cmd2 with the current address in bytes 4 and 5.
                            this.sp.Write(this.read_cmd2, 0, this.read_cmd2.Length);
                            this.state = STATE.STATE_OLD_READ2;
                            this.timesForRetry = 5;
                            this.flagRetry = false;
                            break;

                        case STATE.STATE_OLD_READ2:
                            // A reply is a 7-byte header plus 8 data bytes, 15 in all; with an
                            // echo the 7-byte command comes first, so 22 bytes are needed.
                            if (this.sp.BytesToRead >= (15 + this.read_cmd_total_len))
                            {
                                int num;
                                this.sp.Read(this.bufForReceiveData, 0, this.sp.BytesToRead);
                                if (this.eepAddr1 < 0x400)
                                {
                                    if (this.eepAddr1 == 0x3e0)
                                    {
                                        // The data bytes are copied from reply indices
                                        // read_cmd_total_len + 7 to + 14, that is 7 to 14 without
                                        // an echo and 14 to 21 with one.
                                        num = this.read_cmd_total_len;
                                        while (num < (8 + this.read_cmd_total_len))
                                        {
                                            buf1[num - this.read_cmd_total_len] = this.bufForReceiveData[num + 7];
                                            num++;
                                        }
                                    }
                                    if (this.eepAddr1 == 0x3e8)
                                    {
                                        num = this.read_cmd_total_len;
                                        while (num < (8 + this.read_cmd_total_len))
                                        {
                                            buf2[num - this.read_cmd_total_len] = this.bufForReceiveData[num + 7];
                                            num++;
                                        }
                                        // The serial number is assembled from 8 bytes at 0x3e0
                                        // plus 4 bytes at 0x3e8. The jump setting is taken from
                                        // reply byte 12, past any echoed command.
                                        this.explainRadioInfo(buf1, buf2);
                                        this.bufForData.JmpFreq = this.bufForReceiveData[12 + this.read_cmd_total_len];
                                    }
                                    if (this.eepAddr1 == 0x3f0)
                                    {
                                        num = this.read_cmd_total_len;
                                        while (num < (8 + this.read_cmd_total_len))
                                        {
                                            buf1[num - this.read_cmd_total_len] = this.bufForReceiveData[num + 7];
                                            num++;
                                        }
                                    }
                                    else if (this.eepAddr1 == 0x3f8)
                                    {
                                        num = this.read_cmd_total_len;
                                        while (num < (8 + this.read_cmd_total_len))
                                        {
                                            buf2[num - this.read_cmd_total_len] = this.bufForReceiveData[num + 7];
                                            num++;
                                        }
                                        // The text needs both halves, so it is decoded only once
                                        // the 0x3f8 block arrives, with buf1 still holding the
                                        // 0x3f0 bytes.
                                        this.explainInsertData(buf1, buf2);
                                    }
                                }
                                // The address steps 0x3e0, 0x3e8, 0x3f0, 0x3f8. After the 0x3f8
                                // block is handled it is not raised again, and the closing frame
                                // follows.
                                if (this.eepAddr1 < 0x3f8)
                                {
                                    this.eepAddr1 += 8;
                                    // The new address goes into the command high byte first, so
                                    // 0x3e8 becomes 0x03 and 0xe8.
                                    this.read_cmd2[4] = (byte)(this.eepAddr1 >> 8);
                                    this.read_cmd2[5] = (byte)this.eepAddr1;
                                    this.state = STATE.STATE_OLD_READ1;
                                }
                                else
                                {
                                    this.state = STATE.STATE_OLD_READ3;
                                }
                                // Each block gets its own 5 ticks, about 1 s, to arrive.
                                this.timesForRetry = 5;
                                this.flagRetry = false;
                            }
                            break;
                        case STATE.STATE_OLD_READ3:
                            this.sp.Write(this.read_finish_cmd, 0, this.read_finish_cmd.Length);
                            this.state = STATE.STATE_OLD_READ4;
                            this.timesForRetry = 5;
                            this.flagRetry = false;
                            break;

                        case STATE.STATE_OLD_READ4:
                            // The closing reply is accepted with 6 at index 3 plus the echo
                            // offset: index 3 without an echo, or index 10 behind the 7-byte
                            // echoed frame.
                            if (this.sp.BytesToRead >= (4 + this.read_finish_cmd_len))
                            {
                                this.sp.Read(this.bufForReceiveData, 0, this.sp.BytesToRead);
                                if (this.bufForReceiveData[3 + this.read_finish_cmd_len] == 6)
                                {
                                    this.flagTransmitting = false;
                                    return true;
                                }
                                // On any other value the state stays here, so unless more bytes
                                // arrive the timer ends the loop and the method returns false. The
                                // first message box shows the reply as hex and the second as ASCII
                                // text.
                                string str = ToHexString(this.bufForReceiveData);
                                MessageBox.Show("发送结束读频指令失败" + str);
                                MessageBox.Show(Encoding.ASCII.GetString(this.bufForReceiveData));
                            }
                            break;
                    }
                    continue;
                }
                this.flagRetry = false;
            }
            return false;
        }

        /// <summary>
        /// Same block layout and commands as old_readInfo1, but replies are polled with one extra
        /// byte of margin.
        /// </summary>
        private bool new_readInfo1()
        {
            this.state = STATE.STATE_NEW_READ1;
            byte[] buf1 = new byte[8];
            byte[] buf2 = new byte[8];
            while (this.flagTransmitting)
            {
                if (!this.flagRetry)
                {
                    switch (this.state)
                    {
                        case STATE.STATE_NEW_READ1:
                            this.sp.Write(this.read_cmd2, 0, this.read_cmd2.Length);
                            this.state = STATE.STATE_NEW_READ2;
                            this.timesForRetry = 5;
                            this.flagRetry = false;
                            break;

                        case STATE.STATE_NEW_READ2:
                            // One byte more than old_readInfo1 is awaited before a block reply is
                            // read; the data indices are the same.
                            if (this.sp.BytesToRead >= (0x10 + this.read_cmd_total_len))
                            {
                                int num;
                                this.sp.Read(this.bufForReceiveData, 0, this.sp.BytesToRead);
                                if (this.eepAddr1 < 0x400)
                                {
                                    if (this.eepAddr1 == 0x3e0)
                                    {
                                        num = this.read_cmd_total_len;
                                        while (num < (8 + this.read_cmd_total_len))
                                        {
                                            buf1[num - this.read_cmd_total_len] = this.bufForReceiveData[num + 7];
                                            num++;
                                        }
                                    }
                                    if (this.eepAddr1 == 0x3e8)
                                    {
                                        num = this.read_cmd_total_len;
                                        while (num < (8 + this.read_cmd_total_len))
                                        {
                                            buf2[num - this.read_cmd_total_len] = this.bufForReceiveData[num + 7];
                                            num++;
                                        }
                                        this.explainRadioInfo(buf1, buf2);
                                        this.bufForData.JmpFreq = this.bufForReceiveData[12 + this.read_cmd_total_len];
                                    }
                                    if (this.eepAddr1 == 0x3f0)
                                    {
                                        num = this.read_cmd_total_len;
                                        while (num < (8 + this.read_cmd_total_len))
                                        {
                                            buf1[num - this.read_cmd_total_len] = this.bufForReceiveData[num + 7];
                                            num++;
                                        }
                                    }
                                    else if (this.eepAddr1 == 0x3f8)
                                    {
                                        num = this.read_cmd_total_len;
                                        while (num < (8 + this.read_cmd_total_len))
                                        {
                                            buf2[num - this.read_cmd_total_len] = this.bufForReceiveData[num + 7];
                                            num++;
                                        }
                                        this.explainInsertData(buf1, buf2);
                                    }
                                }
                                if (this.eepAddr1 < 0x3f8)
                                {
                                    this.eepAddr1 += 8;
                                    this.read_cmd2[4] = (byte)(this.eepAddr1 >> 8);
                                    this.read_cmd2[5] = (byte)this.eepAddr1;
                                    this.state = STATE.STATE_NEW_READ1;
                                }
                                else
                                {
                                    this.state = STATE.STATE_NEW_READ3;
                                }
                                this.timesForRetry = 5;
                                this.flagRetry = false;
                            }
                            break;
                        case STATE.STATE_NEW_READ3:
                            this.sp.Write(this.read_finish_cmd, 0, this.read_finish_cmd.Length);
                            this.state = STATE.STATE_NEW_READ4;
                            this.timesForRetry = 5;
                            this.flagRetry = false;
                            break;

                        case STATE.STATE_NEW_READ4:
                            // The closing reply likewise waits for one more byte than the old
                            // routine before index 3 plus the echo offset is checked.
                            if (this.sp.BytesToRead >= (5 + this.read_finish_cmd_len))
                            {
                                this.sp.Read(this.bufForReceiveData, 0, this.sp.BytesToRead);
                                if (this.bufForReceiveData[3 + this.read_finish_cmd_len] == 6)
                                {
                                    this.flagTransmitting = false;
                                    return true;
                                }
                                string str = ToHexString(this.bufForReceiveData);
                                MessageBox.Show("发送结束读频指令失败" + str);
                                MessageBox.Show(Encoding.ASCII.GetString(this.bufForReceiveData));
                            }
                            break;
                    }
                    continue;
                }
                this.flagRetry = false;
            }
            return false;
        }

        /// <summary>
        /// Writes appData into four 8-byte blocks at 0x3e0 to 0x3f8, moving to the next block only
        /// after the radio acknowledges the current one, then sends the closing frame. It returns
        /// true on the final acknowledgement and false when the timer ends the loop.
        /// </summary>
        private bool old_writeInfo1()
        {
            this.state = STATE.STATE_OLD_WRITE1;
            while (this.flagTransmitting)
            {
                // A timer tick here is acknowledged by clearing the flag and skipping one pass.
                if (this.flagRetry)
                {
                    this.flagRetry = false;
                    continue;
                }
                byte[] insert, info;
                int i;
                switch (this.state)
                {
                    case STATE.STATE_OLD_WRITE1:
                        // Outside this range dat2 is sent with whatever data it already holds.
                        if ((this.eepAddr1 >= 0x3e0) && (this.eepAddr1 < 0x400))
                        {
                            // Rebuilt from appData on every block: insert is the 16 text bytes and
                            // info the 12 serial bytes, both zero padded.
                            insert = this.setInsertData(this.appData);
                            info = this.setRadioInfo1(this.appData);
                            switch (this.eepAddr1)
                            {
                                // Block 0x3e0 carries serial bytes 0 to 7 in frame bytes 7 to 14.
                                case 0x3e0:
                                    i = 0;
                                    while (i < 8)
                                    {
                                        this.dat2[(i + 4) + 3] = info[i];
                                        i++;
                                    }
                                    break;

                                // Block 0x3e8 carries serial bytes 8 to 11 in frame bytes 7 to 10,
                                // FrequencyBand in byte 11 and JmpFreq in byte 12, each cut to its
                                // low 8 bits. Bytes 13 and 14 keep the 0xff copied from dat1.
                                case 0x3e8:
                                    i = 0;
                                    while (i < 4)
                                    {
                                        this.dat2[(i + 4) + 3] = info[i + 8];
                                        i++;
                                    }
                                    this.dat2[7 + i] = (byte)this.appData.FrequencyBand;
                                    i++;
                                    this.dat2[7 + i] = (byte)this.appData.JmpFreq;
                                    break;

                                // Block 0x3f0 carries text bytes 0 to 7; block 0x3f8 carries text
                                // bytes 8 to 15.
                                case 0x3f0:
                                    i = 0;
                                    while (i < 8)
                                    {
                                        this.dat2[(i + 4) + 3] = insert[i];
                                        i++;
                                    }
                                    break;

                                case 0x3f8:
                                    i = 8;
                                    while (i < 0x10)
                                    {
                                        this.dat2[((i - 8) + 4) + 3] = insert[i];
                                        i++;
                                    }
                                    break;
                            }
                        }
                        // The address is written high byte first, so 0x3f0 becomes 0x03 and 0xf0.
                        this.dat2[4] = (byte)(this.eepAddr1 >> 8);
                        this.dat2[5] = (byte)this.eepAddr1;
                        this.sp.Write(this.dat2, 0, this.dat2.Length);
                        this.state = STATE.STATE_OLD_WRITE2;
                        this.timesForRetry = 5;
                        this.flagRetry = false;
                        break;

                    case STATE.STATE_OLD_WRITE2:
                        // With an echo, the 15-byte frame comes back before the 4-byte answer, so
                        // 19 bytes are needed and the answer is index 18; without an echo it is
                        // index 3. A reply without 6 there is dropped and the state waits, so the
                        // timer ends the loop.
                        if (this.sp.BytesToRead >= (4 + this.write_cmd_total_len))
                        {
                            this.sp.Read(this.bufForReceiveData, 0, this.sp.BytesToRead);
                            if (this.bufForReceiveData[3 + this.write_cmd_total_len] == 6)
                            {
                                // After acknowledgement of 0x3e0, 0x3e8 or 0x3f0, the next block
                                // is prepared; the acknowledgement of 0x3f8 moves on to the
                                // closing frame.
                                if (this.eepAddr1 <= 0x3f0)
                                {
                                    // Resets dat2 to the template so the next block starts with
                                    // 0xff data bytes and the original header.
                                    i = 0;
                                    while (i < this.dat1.Length)
                                    {
                                        this.dat2[i] = this.dat1[i];
                                        i++;
                                    }
                                    this.eepAddr1 += 8;
                                    this.state = STATE.STATE_OLD_WRITE1;
                                }
                                else
                                {
                                    this.state = STATE.STATE_OLD_WRITE3;
                                }
                                this.timesForRetry = 5;
                                this.flagRetry = false;
                            }
                        }
                        break;

                    case STATE.STATE_OLD_WRITE3:
                        // The closing frame is sent only after all four blocks were acknowledged.
                        this.sp.Write(this.write_finish_cmd, 0, this.write_finish_cmd.Length);
                        this.state = STATE.STATE_OLD_WRITE4;
                        this.timesForRetry = 5;
                        this.flagRetry = false;
                        break;

                    case STATE.STATE_OLD_WRITE4:
                        if (this.sp.BytesToRead >= (4 + this.write_finish_cmd_len))
                        {
                            this.sp.Read(this.bufForReceiveData, 0, this.sp.BytesToRead);
                            if (this.bufForReceiveData[3 + this.write_finish_cmd_len] == 6)
                            {
                                this.flagTransmitting = false;
                                return true;
                            }
                            // On an answer other than 6 the state stays here and waits; without
                            // more bytes, the timer ends the loop with false.
                            string str = ToHexString(this.bufForReceiveData);
                            MessageBox.Show("发送结束写频指令失败" + str);
                            MessageBox.Show(Encoding.ASCII.GetString(this.bufForReceiveData));
                            this.state = STATE.STATE_OLD_WRITE4;
                        }
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// Sends the same frames as old_writeInfo1 and waits for the radio's acknowledgements, with
        /// one extra byte of margin.
        /// </summary>
        private bool new_writeInfo1()
        {
            this.state = STATE.STATE_NEW_WRITE1;
            while (this.flagTransmitting)
            {
                if (this.flagRetry)
                {
                    this.flagRetry = false;
                    continue;
                }
                byte[] insert, info;
                int i;
                switch (this.state)
                {
                    case STATE.STATE_NEW_WRITE1:
                        if ((this.eepAddr1 >= 0x3e0) && (this.eepAddr1 < 0x400))
                        {
                            insert = this.setInsertData(this.appData);
                            info = this.setRadioInfo1(this.appData);
                            switch (this.eepAddr1)
                            {
                                case 0x3e0:
                                    i = 0;
                                    while (i < 8)
                                    {
                                        this.dat2[(i + 4) + 3] = info[i];
                                        i++;
                                    }
                                    break;

                                case 0x3e8:
                                    i = 0;
                                    while (i < 4)
                                    {
                                        this.dat2[(i + 4) + 3] = info[i + 8];
                                        i++;
                                    }
                                    this.dat2[7 + i] = (byte)this.appData.FrequencyBand;
                                    i++;
                                    this.dat2[7 + i] = (byte)this.appData.JmpFreq;
                                    break;

                                case 0x3f0:
                                    i = 0;
                                    while (i < 8)
                                    {
                                        this.dat2[(i + 4) + 3] = insert[i];
                                        i++;
                                    }
                                    break;

                                case 0x3f8:
                                    i = 8;
                                    while (i < 0x10)
                                    {
                                        this.dat2[((i - 8) + 4) + 3] = insert[i];
                                        i++;
                                    }
                                    break;
                            }
                        }
                        this.dat2[4] = (byte)(this.eepAddr1 >> 8);
                        this.dat2[5] = (byte)this.eepAddr1;
                        this.sp.Write(this.dat2, 0, this.dat2.Length);
                        this.state = STATE.STATE_NEW_WRITE2;
                        this.timesForRetry = 5;
                        this.flagRetry = false;
                        break;

                    case STATE.STATE_NEW_WRITE2:
                        // One byte more than old_writeInfo1 is awaited; the answer index is still
                        // 3 plus the echo offset.
                        if (this.sp.BytesToRead >= (5 + this.write_cmd_total_len))
                        {
                            this.sp.Read(this.bufForReceiveData, 0, this.sp.BytesToRead);
                            if (this.bufForReceiveData[3 + this.write_cmd_total_len] == 6)
                            {
                                if (this.eepAddr1 <= 0x3f0)
                                {
                                    i = 0;
                                    while (i < this.dat1.Length)
                                    {
                                        this.dat2[i] = this.dat1[i];
                                        i++;
                                    }
                                    this.eepAddr1 += 8;
                                    this.state = STATE.STATE_NEW_WRITE1;
                                }
                                else
                                {
                                    this.state = STATE.STATE_NEW_WRITE3;
                                }
                                this.timesForRetry = 5;
                                this.flagRetry = false;
                            }
                        }
                        break;

                    case STATE.STATE_NEW_WRITE3:
                        this.sp.Write(this.write_finish_cmd, 0, this.write_finish_cmd.Length);
                        this.state = STATE.STATE_NEW_WRITE4;
                        this.timesForRetry = 5;
                        this.flagRetry = false;
                        break;

                    case STATE.STATE_NEW_WRITE4:
                        // Same closing check as the old routine, with one more byte awaited first.
                        if (this.sp.BytesToRead >= (5 + this.write_finish_cmd_len))
                        {
                            this.sp.Read(this.bufForReceiveData, 0, this.sp.BytesToRead);
                            if (this.bufForReceiveData[3 + this.write_finish_cmd_len] == 6)
                            {
                                this.flagTransmitting = false;
                                return true;
                            }
                            string str = ToHexString(this.bufForReceiveData);
                            MessageBox.Show("发送结束写频指令失败" + str);
                            MessageBox.Show(Encoding.ASCII.GetString(this.bufForReceiveData));
                            this.state = STATE.STATE_NEW_WRITE4;
                        }
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// Keeps the text up to its first byte outside printable ASCII 0x20 to 0x7e. The second half
        /// is read only when the first half holds 8 printable bytes.
        /// </summary>
        private void explainInsertData(byte[] data1, byte[] data2)
        {
            int i;
            string str = "";
            byte[] data = new byte[0x10];
            ASCIIEncoding asci = new ASCIIEncoding();
            i = 0;
            while (i < 8)
            {
                if ((data1[i] < 0x20) || (data1[i] > 0x7e))
                {
                    break;
                }
                data[i] = data1[i];
                i++;
            }
            // Runs only when all 8 bytes of the first half were printable, so i is exactly 8 on
            // entry.
            while ((i >= 8) && (i < 0x10))
            {
                if ((data2[i - 8] < 0x20) || (data2[i - 8] > 0x7e))
                {
                    break;
                }
                data[i] = data2[i - 8];
                i++;
            }
            // With "ABC" followed by a 0 byte, i stops at 3 and the text is "ABC"; when the first
            // byte is not printable, i is 0 and the text becomes an empty string.
            if (i > 0)
            {
                str = asci.GetString(data, 0, i);
            }
            this.bufForData.Embeddedinformation = str;
        }

        /// <summary>
        /// Keeps up to 6 leading printable bytes as SoftwareVersion. The new handshake leaves
        /// ver[5] at 0, so there the version is at most 5 characters; 0x41, 0x42, 0x00 gives "AB".
        /// </summary>
        private void explainRadioVersion(byte[] data)
        {
            int i;
            string str = "";
            byte[] data1 = new byte[0x10];
            ASCIIEncoding asci = new ASCIIEncoding();
            i = 0;
            while (i < 6)
            {
                if ((data[i] < 0x20) || (data[i] > 0x7e))
                {
                    break;
                }
                data1[i] = data[i];
                i++;
            }
            if (i > 0)
            {
                str = asci.GetString(data1, 0, i);
            }
            this.bufForData.SoftwareVersion = str;
        }

        /// <summary>
        /// The band is connect reply byte 10, past any echoed connect frame. Band values outside 0
        /// to 3 leave the previous FrequencyBand unchanged.
        /// </summary>
        private void explainFreqBand(byte[] data)
        {
            if ((data[10 + this.handshake_cmd_len] >= 0) && (data[10 + this.handshake_cmd_len] < 4))
            {
                this.bufForData.FrequencyBand = data[10 + this.handshake_cmd_len];
            }
        }

        /// <summary>
        /// Reads data[11] with no echo offset added and stores it as JmpFreq only when it is below
        /// 4.
        /// </summary>
        private void JmpFreq(byte[] data)
        {
            if ((data[11] >= 0) && (data[11] < 4))
            {
                this.bufForData.JmpFreq = data[11];
            }
        }

        /// <summary>
        /// Builds a serial number of up to 12 printable characters: 8 from the first block and 4
        /// from the second, which is read only when the first holds 8.
        /// </summary>
        private void explainRadioInfo(byte[] data1, byte[] data2)
        {
            int i;
            string str = "";
            byte[] data = new byte[0x10];
            ASCIIEncoding asci = new ASCIIEncoding();
            i = 0;
            while (i < 8)
            {
                if ((data1[i] < 0x20) || (data1[i] > 0x7e))
                {
                    break;
                }
                data[i] = data1[i];
                i++;
            }
            while ((i >= 8) && (i < 12))
            {
                if ((data2[i - 8] < 0x20) || (data2[i - 8] > 0x7e))
                {
                    break;
                }
                data[i] = data2[i - 8];
                i++;
            }
            // Twelve printable bytes give a 12-character serial; a non-printable byte at index 5
            // stops it at 5 characters.
            if (i > 0)
            {
                str = asci.GetString(data, 0, i);
            }
            this.bufForData.SerialNumber = str;
        }

        /// <summary>
        /// Turns a frequency in MHz into whole Hz in 4 bytes, lowest byte first. "100" gives
        /// 100000000 = 0x05F5E100, stored as 0x00, 0xE1, 0xF5, 0x05.
        /// </summary>
        private byte[] caculateFreqForTx(string freq)
        {
            byte[] bytes = new byte[4];
            uint hz = 0;
            try
            {
                // double.Parse follows the current culture, so the decimal separator must match
                // it.
                double mhz = double.Parse(freq);
                hz = (uint)(mhz * 1000000.0);
                bytes[3] = (byte)(hz >> 0x18);
                bytes[2] = (byte)(hz >> 0x10);
                bytes[1] = (byte)(hz >> 8);
                bytes[0] = (byte)hz;
            }
            catch
            {
                // Text that fails to parse gives 0xff in all 4 bytes.
                bytes[0] = 0xff;
                bytes[1] = 0xff;
                bytes[2] = 0xff;
                bytes[3] = 0xff;
            }
            return bytes;
        }

        /// <summary>
        /// Turns a tone string into 2 bytes. "D" plus 3 digits plus a letter packs the digits as
        /// nibbles: "D023N" gives code[0] 0x23 and code[1] 0x80, and any letter other than N sets
        /// 0xc0 instead. Other text is taken as a number with one character before the last
        /// removed, stored as 4 BCD digits.
        /// </summary>
        private byte[] caculateSubAudio(string strDat)
        {
            byte[] code = new byte[2];
            // Strings of length 5 starting with D take this branch; a non-digit among the 3 digits
            // makes int.Parse throw. An empty string throws on strDat[0].
            if ((('D' == strDat[0]) && (strDat.Length == 5)))
            {
                int hundreds = int.Parse(strDat[1].ToString());
                int tens = int.Parse(strDat[2].ToString());
                int ones = int.Parse(strDat[3].ToString());
                int digits = ((hundreds << 8) | (tens << 4)) | ones;
                if ('N' == strDat[4])
                {
                    code[1] = (byte)((digits >> 8) | 0x80);
                    code[0] = (byte)digits;
                    return code;
                }
                code[1] = (byte)((digits >> 8) | 0xc0);
                code[0] = (byte)digits;
                return code;
            }
            // The three off spellings give 0xff, 0xff.
            if ((("OFF" != strDat) && ("Off" != strDat)) && ("关" != strDat))
            {
                // Removes the character before the last, the decimal point in a value such as
                // "67.0". That leaves "670", so ones 0, tens 7, hundreds 6 and thousands 0 give
                // code[0] 0x70 and code[1] 0x06.
                int index = strDat.Length - 2;
                strDat = strDat.Remove(index, 1);
                ushort number = ushort.Parse(strDat);
                byte ones = (byte)(number % 10);
                byte tens = (byte)((number % 100) / 10);
                byte hundreds = (byte)((number % 1000) / 100);
                byte thousands = (byte)(number / 1000);
                code[0] = (byte)((tens << 4) | ones);
                code[1] = (byte)((thousands << 4) | hundreds);
                return code;
            }
            code[0] = 0xff;
            code[1] = 0xff;
            return code;
        }

        /// <summary>
        /// Copies Embeddedinformation as ASCII into 16 zeroed bytes; a shorter text leaves zeros
        /// after it, and a longer one throws on index 16.
        /// </summary>
        private byte[] setInsertData(DataRadioInfo data)
        {
            byte[] buffer2;
            int i;
            byte[] buffer = new byte[0x10];
            ASCIIEncoding asci = new ASCIIEncoding();
            buffer2 = asci.GetBytes(data.Embeddedinformation);
            for (i = 0; i < buffer2.Length; i++)
            {
                buffer[i] = buffer2[i];
            }
            return buffer;
        }

        /// <summary>
        /// Copies SerialNumber as ASCII into 12 zeroed bytes; more than 12 characters throws.
        /// </summary>
        private byte[] setRadioInfo1(DataRadioInfo data)
        {
            byte[] buffer2;
            int i;
            byte[] buffer = new byte[12];
            ASCIIEncoding asci = new ASCIIEncoding();
            buffer2 = asci.GetBytes(data.SerialNumber);
            for (i = 0; i < buffer2.Length; i++)
            {
                buffer[i] = buffer2[i];
            }
            return buffer;
        }

        /// <summary>
        /// Compares the band byte at index 10 of the handshake reply, past any echoed connect
        /// frame, with the band requested for writing.
        /// </summary>
        private void setRadioInfo2(byte[] buffer, DataRadioInfo data)
        {
            if (buffer[10 + this.handshake_cmd_len] != ((byte)data.FrequencyBand))
            {
                this.freqBandMismatch = 1;
            }
        }

        /// <summary>
        /// The timer starts when the object is constructed and ticks until Execute ends.
        /// </summary>
        private void TimerInit()
        {
            this.timer = new System.Timers.Timer();
            // At 200 ms per tick, 5 retries allow about 1 s per state and 3 allow about 600 ms.
            this.timer.Interval = 200.0;
            this.timer.Elapsed += this.Timer_Elapsed;
            this.timer.AutoReset = true;
            this.timer.Enabled = true;
        }

        /// <summary>
        /// Each tick counts down timesForRetry. Before zero it sends HANDSHAKE2 back to resend the
        /// connect frame; at zero it either moves the handshake to another port or ends the
        /// exchange by clearing flagTransmitting.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The port names are fetched on every tick so the scan sees the ports present at that
            // moment.
            string[] ports = SerialPort.GetPortNames();
            // A tick does nothing while flagRetry is still set.
            if (!this.flagRetry)
            {
                this.flagRetry = true;
                // From 5 the count goes 4, 3, 2, 1, so the fifth tick reaches 0.
                if (--this.timesForRetry == 0)
                {
                    // Still waiting for a connect reply when time runs out: the current port is
                    // closed and the scan tries later port names.
                    if (this.state == STATE.STATE_HANDSHAKE2)
                    {
                        this.CloseComPort();
                        // Tries port names from pIdx onward until one opens. An opened port gets a
                        // new count, clears flagRetry and goes back to HANDSHAKE1 to send the
                        // connect frame on it.
                        while (this.flagRetry && (pIdx < ports.Length))
                        {
                            // A name that fails to open is passed over, and the scan goes on
                            // through the rest.
                            if (ConfigComPort(ports[pIdx++]))
                            {
                                timesForRetry = 5;
                                flagRetry = false;
                                this.state = STATE.STATE_HANDSHAKE1;
                            }
                        }
                        // No remaining name opened, so the exchange ends and handShake returns
                        // FAIL.
                        if (this.flagRetry)
                        {
                            this.flagTransmitting = false;
                        }
                    }
                    else
                    {
                        // A timeout in any other state ends the exchange; the running loop then
                        // returns FAIL or false.
                        this.flagTransmitting = false;
                    }
                }
                else
                {
                    // Before the count runs out, a handshake still waiting for its reply is sent
                    // back to resend the connect frame.
                    if (this.state == STATE.STATE_HANDSHAKE2)
                    {
                        this.state = STATE.STATE_HANDSHAKE1;
                    }
                    this.flagRetry = false;
                }
            }
        }
        /// <summary>
        /// Static, so every instance shares the scan position; handShake resets it to 0 at its
        /// start.
        /// </summary>
        private static int pIdx = 0;

        /// <summary>
        /// Closing only an open port lets ConfigComPort change PortName afterwards.
        /// </summary>
        private void CloseComPort()
        {
            if (this.sp.IsOpen)
            {
                this.sp.Close();
            }
        }

        /// <summary>
        /// 9600 baud, 8N1, with DTR and RTS raised. An open failure returns false so the
        /// scan can move past that port.
        /// </summary>
        private bool ConfigComPort(string pName)
        {
            this.sp.PortName = pName;
            this.sp.BaudRate = 9600;
            this.sp.DataBits = 8;
            this.sp.Parity = Parity.None;
            this.sp.StopBits = StopBits.One;
            // Both driver buffers are set to 1024 bytes.
            this.sp.WriteBufferSize = 0x400;
            this.sp.ReadBufferSize = 0x400;
            this.sp.DtrEnable = true;
            this.sp.RtsEnable = true;
            try
            {
                this.sp.Open();
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}

namespace CPS_NoneDisplay.Data
{
    public static class DataApplication
    {
        /// <summary>
        /// false for the old (YT-MINI) protocol, true for the new (W1-PMW) one; the handshake sets it
        /// from the model name in the radio's reply.
        /// </summary>
        public static bool comproflag = false;
    }
}

using System.IO.Ports;

namespace CPS_NoneDisplay.Data
{
    /// <summary>
    /// The serial port that one transfer runs over; every member the transfer calls is SerialPort's.
    /// </summary>
    public class MySerialPort : SerialPort
    {
    }
}

/*
 * Serial line parameters: baud rate, data bits, parity flag and stop bits.
 */
namespace AT.Communication.Devices.Wmbus.Converters
{
    public class SerialPortSettings
    {
        public int BaudRate;
        public byte DataBits;
        public bool Parity;
        public StopBits StopBits;
        
    }
}

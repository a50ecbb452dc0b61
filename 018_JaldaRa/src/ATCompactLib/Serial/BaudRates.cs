namespace ATCompactLib.Serial
{
  /// <summary>
  /// Baud Rates for serial port communication.
  /// </summary>
#pragma warning disable 1591
  public enum BaudRates : uint   // BaudRates enumerator composed of values that represent the speed, in bits per second, of the serial port device. 
  {
    /// <summary>
    /// Each value equals its numeric name suffix in bits per second. The uint base lets a rate be
    /// cast directly to an unsigned field.
    /// </summary>
    CBR_110 = 110,       // A baud rate of 110 existing on serial
    CBR_300 = 300,       // A baud rate of 300 existing on serial
    CBR_600 = 600,       // A baud rate of 600 existing on serial       
    CBR_1200 = 1200,     // A baud rate of 1200 existing on serial
    CBR_2400 = 2400,     // A baud rate of 2400 existing on serial
    CBR_4800 = 4800,     // A baud rate of 4800 existing on serial
    CBR_9600 = 9600,     // A baud rate of 9600 existing on serial
    CBR_14400 = 14400,   // A baud rate of 14400 existing on serial
    CBR_19200 = 19200,   // A baud rate of 19200 existing on serial
    CBR_38400 = 38400,   // A baud rate of 38400 existing on serial
    CBR_56000 = 56000,   // A baud rate of 56000 existing on serial
    CBR_57600 = 57600,   // A baud rate of 57600 existing on serial
    CBR_115200 = 115200, // A baud rate of 115200 existing on serial
    CBR_128000 = 128000, // A baud rate of 128000 existing on serial
    CBR_256000 = 256000, // A baud rate of 256000 existing on serial
  }
#pragma warning restore 1591
}

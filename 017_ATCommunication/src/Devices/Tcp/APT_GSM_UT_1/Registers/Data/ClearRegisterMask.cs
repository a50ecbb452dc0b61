using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data
{
  /// <summary>
  /// Klasa ułatwiająca wyslanie zakazu aktualizacji określonego rejestru.
  /// </summary>
  public class ClearRegisterMask
  {
    /// <summary>
    /// Konstruktor.
    /// </summary>
    internal ClearRegisterMask(byte registerCode, byte[] mask)
    {
      RegisterCode = registerCode;
      Mask = mask;
    }

    /// <summary>
    /// Kod rejestru.
    /// </summary>
    public Byte RegisterCode { get; private set; }

    /// <summary>
    /// Maska bitowa wyłączana z aktualizacji.
    /// </summary>
    public Byte[] Mask { get; private set; }

    /// <summary>
    /// Podaje maskę bitową nie dopuszczającą do zaktualizowania rejestru.
    /// </summary>
    public static ClearRegisterMask GetMask(RegisterBase register)
    {
            // The mask is all zero bytes with the register's current length, so its size follows
            // Length at the moment of the call.
            if (register == null)
                throw new ArgumentNullException("register");
      byte[] mask = new byte[register.Length];

            return new ClearRegisterMask(register.Number, mask);
    }
  }
}

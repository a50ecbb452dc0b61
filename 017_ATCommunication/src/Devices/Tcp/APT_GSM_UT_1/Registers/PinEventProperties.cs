/*
 * Four writable per-pin event property registers. Each fixes the pin number (0 to 3) that
 * PinEventPropertiesBase works with and maps it to register number 99 plus that pin.
 */
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Bases;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    #region 0

    /// <summary>
    /// Pin 0 at register 99.
    /// </summary>
    public class PinEventProperties0 : PinEventPropertiesBase
    {
        protected override byte PinNumber
        {
            get { return 0; }
        }

        public override byte Number
        {
            get { return 99; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }
    }

    #endregion 0

    #region 1

    /// <summary>
    /// Pin 1 at register 100.
    /// </summary>
    public class PinEventProperties1 : PinEventPropertiesBase
    {
        protected override byte PinNumber
        {
            get { return 1; }
        }

        public override byte Number
        {
            get { return 100; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }
    }

    #endregion 1

    #region 2

    /// <summary>
    /// Pin 2 at register 101.
    /// </summary>
    public class PinEventProperties2 : PinEventPropertiesBase
    {
        protected override byte PinNumber
        {
            get { return 2; }
        }

        public override byte Number
        {
            get { return 101; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }
    }

    #endregion 2

    #region 3

    /// <summary>
    /// Pin 3 at register 102.
    /// </summary>
    public class PinEventProperties3 : PinEventPropertiesBase
    {
        protected override byte PinNumber
        {
            get { return 3; }
        }

        public override byte Number
        {
            get { return 102; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }
    }

    #endregion 3
}

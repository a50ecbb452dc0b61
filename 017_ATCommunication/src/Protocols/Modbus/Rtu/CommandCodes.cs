using System;

namespace AT.Communication.Protocols.Modbus.Rtu
{
    /// <summary>
    /// Values are standard Modbus function codes and must stay exact. Codes 0x07 to 0x0E are not
    /// listed, so the two multiple-write codes are 0x0F and 0x10.
    /// </summary>
    public enum CommandCodes : int
    {
        /// <summary>
        /// Read Coil Status 
        /// </summary>
        ModReadCoilStatus = 0x01,

        /// <summary>
        /// Read Input Status 
        /// </summary>
        ModReadInputStatus = 0x02,

        /// <summary>
        /// Read Holding Registers 
        /// </summary>
        ModReadHoldingRegisters = 0x03,

        /// <summary>
        /// Read Input Registers 
        /// </summary>
        ModReadInputRegisters = 0x04,

        /// <summary>
        /// Force Single Coil 
        /// </summary>
        ModForceSingleCoil = 0x05,

        /// <summary>
        /// Preset Single Register 
        /// </summary>
        ModPresentSingleRegister = 0x06,

        /// <summary>
        /// Force Multiple Coils 
        /// </summary>
        ModForceMultipleCoils = 0x0F,

        /// <summary>
        /// Preset Multiple Registers 
        /// </summary>
        ModPresentMultipleRegisters = 0x10
    }
}

/*
 * Modbus function codes: reads take 1–4, single writes 5–6, and multiple writes 15 and 16.
 */
namespace AT.Communication.Protocols.Modbus.Rtu
{
    public enum CommandCodes
    {
        ModReadCoilStatus=1,
        ModReadInputStatus=2,
        ModReadHoldingRegisters=3,
        ModReadInputRegisters=4,
        ModForceSingleCoil=5,
        ModPresentSingleRegister=6,
        ModForceMultipleCoils=15,
        ModPresentMultipleRegisters=16
    }
}

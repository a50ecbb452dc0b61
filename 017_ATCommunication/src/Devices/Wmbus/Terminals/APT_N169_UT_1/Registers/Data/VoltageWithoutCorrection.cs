/*
 * Holds voltage levels before and after transmission, both defaulting to zero, with no correction
 * field.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data
{
    public class VoltageWithoutCorrection
    {
        public decimal LevelOfVoltageBeforeTransmission = 0M;

        public decimal LevelOfVoltageAfterTransmission = 0M;
    }
}

/*
 * Two decimal voltage thresholds, for before and after transmission, both defaulting to zero.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data
{
    public class LowVoltageThresholds
    {
        public decimal VoltageBeforeTransmission = 0M;

        public decimal VoltageAfterTransmission = 0M;
    }
}

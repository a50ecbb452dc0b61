/*
 * Three boolean pin settings, PlusState, PinType and NoEventLevel, all publicly settable.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data
{
    public class PinConfiguration24 
    {
        public bool PlusState { get; set; }

        public bool PinType { get; set; }

        public bool NoEventLevel { get; set; }
    }
}

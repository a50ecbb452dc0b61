/*
 * Four boolean pin settings, FlowDir, PlusMinus, PinType and NoEventLevel, all publicly settable.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data
{
    public class PinConfiguration13 
    {
        public bool FlowDir { get; set; }

        public bool PlusMinus { get; set; }

        public bool PinType { get; set; }

        public bool NoEventLevel { get; set; }
    }
}

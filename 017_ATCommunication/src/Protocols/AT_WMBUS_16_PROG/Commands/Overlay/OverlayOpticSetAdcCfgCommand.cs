/*
 * Sends six ADC limits, a minimum and a maximum for each of three detectors, under the
 * OverlayOpticSaveAdcCfg command type.
 */
namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Overlay
{
    public class OverlayOpticSetAdcCfgCommand : CommandDataBase
    {
        public byte Det1Min { get; private set; }

        public byte Det1Max { get; private set; }

        public byte Det2Min { get; private set; }

        public byte Det2Max { get; private set; }

        public byte Det3Min { get; private set; }

        public byte Det3Max { get; private set; }

        public override CommandTypes Type
        {
            get { return CommandTypes.OverlayOpticSaveAdcCfg; }
        }

        public OverlayOpticSetAdcCfgCommand(byte det1Min, byte det1Max, byte det2Min, byte det2Max, byte det3Min, byte det3Max)
        {
            Det1Min = det1Min;
            Det1Max = det1Max;
            Det2Min = det2Min;
            Det2Max = det2Max;
            Det3Min = det3Min;
            Det3Max = det3Max;
        }

        protected override void DecodeCommandData(byte[] commandData)
        {
        }

        protected override byte[] EncodeCommandData()
        {
            // The payload is the minimum then the maximum for detectors 1, 2 and 3, matching the
            // decode order of OverlayOpticGetAdcCfgCommand. No reply parsing is defined here.
            return new[] { Det1Min, Det1Max, Det2Min, Det2Max, Det3Min, Det3Max };
        }
    }
}

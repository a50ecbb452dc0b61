/*
 * Writable two-byte unsigned register for the working-time-exceeds-battery-life threshold. It is
 * stored little-endian and declares an allowed range of 1 to 0xFFFF.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Thresholds
{
	/// <summary>
	/// 	Provides final object for configuration working time exceed battery life event threshold.
	/// </summary>
	/// <requirement requirement="AT-FContext-Register-Cfg-11">shall</requirement>
	public class CfgWorkingTimeExceedBatteryLifeEventThreshold : RegisterUInt16
	{
	    public override byte Length
	    {
	        get { return 2; }
            set { }
	    }

	    public override ushort MinValue
	    {
            // Zero is the only 16-bit value below the declared range.
            get { return 1; }
	    }

	    public override ushort MaxValue
	    {
            get { return 0xFFFF; }
	    }

	    public override byte Number
	    {
            get { return 0xAC; }
	    }

	    public override bool IsReadOnly
	    {
            get { return false; }
	    }

	    public override bool IsLittleEndian
	    {
	        // Little-endian, so a value of 0x0102 is laid out as bytes 0x02 then 0x01.
	        get { return true; }
	    }
	}
}

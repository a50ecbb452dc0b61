/*
 * Int-based C-field codes for frames in the primary and secondary directions.
 */
namespace AT.Communication.Protocols.Wmbus.Data
{
    public enum CFieldTypes
    {
        AckMuc =0x00,

        CnfIr =0x06,

        // DIR PRIMARY
        SndNke = 0x40,
        SndUd2 = 0x43,
        SndUd1 = 0x53,
        ReqUd1 = 0x5A,
        ReqUd2 = 0x5B,        
        SndNr = 0x44,
        SndIr = 0x46,
        AccNr = 0x47,
        AccDmd = 0x48,

        //DIR Secondary
        AckMeter =0x00,
        RspUd= 0x08,

        AckMbus = 0xE5,


    }
}

/*
 * Byte codes 0x00–0x0F for measuring periods from 10 seconds to 24 hours. A code is an index, not
 * a length of time: Period1Hour is 0x09, not 60 or 3600.
 */
namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Data
{
    public enum MeasuringClockPeriod : byte 
    {
        Period10Sec = 0x00,
        Period30Sec = 0x01,
        Period1Min = 0x02,
        Period2Min = 0x03,
        Period5Min = 0x04,
        Period10Min = 0x05,
        Period15Min = 0x06,
        Period20Min = 0x07,
        Period30Min = 0x08,  
        Period1Hour = 0x09,
        Period2Hours = 0x0A,
        Period4Hours = 0x0B,
        Period6Hours = 0x0C,
        Period8Hours = 0x0D,
        Period12Hours = 0x0E,
        Period24Hours = 0x0F      
    }
}

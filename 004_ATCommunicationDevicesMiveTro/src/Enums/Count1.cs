/*
 * Int-backed codes 0x00–0x1F for a number of parts. NoDivision is 0 and DivisionNParts is N − 1,
 * so Division12Parts is 0x0B. Every named value fits in five bits; other integers still cast to
 * the enum but have no name.
 */
namespace AT.Communication.Devices.MiveTro.Enums
{
    public enum Count1 : int
    {
        NoDivision = 0x00,
        Division2Parts = 0x01,
        Division3Parts = 0x02,
        Division4Parts = 0x03,
        Division5Parts = 0x04,
        Division6Parts = 0x05,
        Division7Parts = 0x06,
        Division8Parts = 0x07,
        Division9Parts = 0x08,
        Division10Parts = 0x09,
        Division11Parts = 0x0A,
        Division12Parts = 0x0B,
        Division13Parts = 0x0C,
        Division14Parts = 0x0D,
        Division15Parts = 0x0E,
        Division16Parts = 0x0F,
        Division17Parts = 0x10,
        Division18Parts = 0x11,
        Division19Parts = 0x12,
        Division20Parts = 0x13,
        Division21Parts = 0x14,
        Division22Parts = 0x15,
        Division23Parts = 0x16,
        Division24Parts = 0x17,
        Division25Parts = 0x18,
        Division26Parts = 0x19,
        Division27Parts = 0x1A,
        Division28Parts = 0x1B,
        Division29Parts = 0x1C,
        Division30Parts = 0x1D,
        Division31Parts = 0x1E,
        /// <summary>
        /// Division32Parts, at 0x1F, is the largest named code.
        /// </summary>
        Division32Parts = 0x1F,
    }
}

/*
 * Byte CI-field codes grouped by direction and purpose: commands to the meter at 0x50–0x65,
 * responses, errors, alarms and time sync at 0x69–0x7F, gateway transport and network layers at
 * 0x80–0x8B, and manufacturer-specific and baud rate codes at 0xA0–0xBF. Each member name ends
 * with its own value, so ToString of a parsed byte still shows the code.
 */
namespace AT.Communication.Protocols.Wmbus.Data
{
    public enum CiFieldTypes : byte
    {
        #region To Meter
        /// <summary>
        /// The value suffix keeps names unique where one purpose has two codes, e.g. application
        /// select at both 0x50 and 0x53.
        /// </summary>
        ApplicationSelectToDevice_0x50 = 0x50,
        CMDToDevice_0x51 = 0x51,
        SelectionOfDevice_0x52 = 0x52,
        ApplicationSelectToDevice_0x53 = 0x53,
        CMDToDeviceMode2_0x55 = 0x55,
        SelectionOfDeviceMode2_0x56 = 0x56,
        CMDToDevice4Bytes_0x5A = 0x5A,
        CMDToDevice12Bytes_0x5B = 0x5B,
        CMDToDevice14BytesDLMS_0x60 = 0x60,
        CMDToDevice6BytesDLMS_0x61 = 0x61,
        CMDToDevice14BytesSML_0x64 = 0x64,
        CMDToDevice6BytesSML_0x65 = 0x65,
        #endregion

        #region To Aggregator
        /// <summary>
        /// These responses differ by header form: none 0x69, short 0x6A, long 0x6B.
        /// </summary>
        ResponseFromDeviceNone_0x69 = 0x69,
        ResponseFromDeviceShort_0x6A = 0x6A,
        ResponseFromDeviceLong_0x6B = 0x6B,
        TimeSyncToDeviceLong_0x6C = 0x6C,
        TimeSyncToDeviceLong_0x6D = 0x6D,
        /// <summary>
        /// Error codes 0x6E–0x70 and alarm codes 0x71, 0x74 and 0x75 are interleaved with the
        /// responses 0x72 and 0x73.
        /// </summary>
        ErrorFromDevice_0x6E = 0x6E,
        ErrorFromDevice_0x6F = 0x6F,
        ErrorFromDevice_0x70 = 0x70,
        AlarmFromDevice_0x71 = 0x71,
        ResponseFromDevice_0x72 = 0x72,
        ResponseFromDevice_0x73 = 0x73,
        AlarmFromDevice_0x74 = 0x74,
        AlarmFromDevice_0x75 = 0x75,
        ResponseFromDevice_0x76 = 0x76,
        /// <summary>
        /// Byte 0x77 has no member, so it converts to an unnamed value.
        /// </summary>
        ResponseFromDevice_0x78 = 0x78,
        ResponseFromDevice_0x79 = 0x79,
        ResponseFromDevice_0x7A = 0x7A,
        ResponseFromDevice_0x7B = 0x7B,
        ResponseFromDevice_0x7C = 0x7C,
        ResponseFromDevice_0x7D = 0x7D,
        ResponseFromDevice_0x7E = 0x7E,
        ResponseFromDevice_0x7F = 0x7F,
        #endregion

        #region DLMS / To M-Bus gateway
        TransportLayerToDevice_0x80 = 0x80,
        NetworkLayer_0x81 = 0x81,
        ForFutureUse_0x82 = 0x82,
        NetworkManagementApp_0x83 = 0x83,
        TransportLayerToDevice_0x84 = 0x84,
        TransportLayerToDevice_0x85 = 0x85,
        #endregion

        #region DLMS / From M-Bus gateway
        /// <summary>
        /// Only 0x8A and 0x8B are defined in this direction; 0x86–0x89 have no member.
        /// </summary>
        TransportLayerFromDevice_0x8A = 0x8A,
        TransportLayerFromDevice_0x8B = 0x8B,
        #endregion


        #region Reserved for manufacturer specific
        ManufacturerSpecyfic_0xA0 = 0xA0,
        ManufacturerSpecyfic_0xA1 = 0xA1,
        ManufacturerSpecyfic_0xA2 = 0xA2,
        ManufacturerSpecyfic_0xA3 = 0xA3,
        ManufacturerSpecyfic_0xA4 = 0xA4,
        ManufacturerSpecyfic_0xA5 = 0xA5,
        ManufacturerSpecyfic_0xA6 = 0xA6,
        ManufacturerSpecyfic_0xA7 = 0xA7,
        ManufacturerSpecyfic_0xA8 = 0xA8,
        ManufacturerSpecyfic_0xA9 = 0xA9,
        ManufacturerSpecyfic_0xAA = 0xAA,
        ManufacturerSpecyfic_0xAB = 0xAB,
        ManufacturerSpecyfic_0xAC = 0xAC,
        ManufacturerSpecyfic_0xAD = 0xAD,
        ManufacturerSpecyfic_0xAF = 0xAF,
        ManufacturerSpecyfic_0xB0 = 0xB0,
        ManufacturerSpecyfic_0xB1 = 0xB1,
        ManufacturerSpecyfic_0xB2 = 0xB2,
        ManufacturerSpecyfic_0xB3 = 0xB3,
        ManufacturerSpecyfic_0xB4 = 0xB4,
        ManufacturerSpecyfic_0xB5 = 0xB5,
        ManufacturerSpecyfic_0xB6 = 0xB6,
        ManufacturerSpecyfic_0xB7 = 0xB7,
        
        /// <summary>
        /// The eight codes 0xB8–0xBF set baud rates, and the rate doubles from 300 to 38400 with
        /// each step of the code. For example, 0xB8 gives 300, 0xB9 gives 600 and 0xBA gives 1200.
        /// </summary>
        SetBaudRateTo300_0xB8=0xB8,
        SetBaudRateTo600_0xB9=0xB9,
        SetBaudRateTo1200_0xBA=0xBA,
        SetBaudRateTo2400_0xBB=0xBB,
        SetBaudRateTo4800_0xBC=0xBC,
        SetBaudRateTo9600_0xBD=0xBD,
        SetBaudRateTo19200_0xBE=0xBE,
        SetBaudRateTo38400_0xBF =0xBF
        #endregion
    }
}

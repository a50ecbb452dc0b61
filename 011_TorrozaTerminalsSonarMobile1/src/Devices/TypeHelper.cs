/*
 * Maps a device identification triple (a manufacturer code string, a device byte and a software
 * version) to a model type by looking it up in a fixed in-memory table. GetDeviceType scans the
 * table in declaration order and returns the first row whose three fields all equal the arguments,
 * or null when none does. The table is static, built once and never modified after initialisation,
 * so lookups share no changing state.
 */
namespace Torroza.Terminals.SonarMobile1.Devices
{
    using System.Collections.Generic;
    using System.Linq;

    public static class TypeHelper
    {
        /// <summary>
        /// Rows are matched on Mfield, Dev and Soft together, so the same Soft value can give
        /// different types under different Dev values. For example, Soft 66 gives AptMfc8V2 with
        /// Dev 0x07, SAOMS4Nb with Dev 0x0C and WRS_Novicap with Dev 0x04. Several rows share a
        /// result, such as Soft 37 to 40 with Dev 0x08, which all give APA. The row with an empty
        /// Mfield matches only an empty string, not null. Mfield comparison is ordinal and
        /// case-sensitive.
        /// </summary>
        private static List<Device> devices = new List<Device>()
                                              {
                                                  new Device() { Mfield = "APA", Soft = 8, Dev = 0x07, Types = AT.Models.Devices.Types.MiveTroApaN },
                                                  new Device() { Mfield = "APA", Soft = 11, Dev = 0x07, Types = AT.Models.Devices.Types.AptMfc8LoraV27 },
                                                  new Device() { Mfield = "APA", Soft = 66, Dev = 0x07, Types = AT.Models.Devices.Types.AptMfc8V2 },
                                                  new Device() { Mfield = "APA", Soft = 5, Dev = 0x07, Types = AT.Models.Devices.Types.MiveTroV27 },
                                                  new Device() { Mfield = "APA", Soft = 6, Dev = 0x07, Types = AT.Models.Devices.Types.AptMfc8V13aNiFiV27 },
                                                  new Device() { Mfield = "APA", Soft = 9, Dev = 0x07, Types = AT.Models.Devices.Types.MiveTroNbIotV1 },
                                                  new Device() { Mfield = "APA", Soft = 10, Dev = 0x07, Types = AT.Models.Devices.Types.AptMfc8NbIotV1 },
                                                  new Device() { Mfield = "APA", Soft = 12, Dev = 0x07, Types = AT.Models.Devices.Types.MiveTroLoraV11 },
                                                  new Device() { Mfield = "APA", Soft = 13, Dev = 0x07, Types = AT.Models.Devices.Types.AptMfc8LoraV11 },
                                                  new Device() { Mfield = "APA", Soft = 14, Dev = 0x07, Types = AT.Models.Devices.Types.AptMfc8NbIotV11 },
                                                  new Device() { Mfield = "APA", Soft = 17, Dev = 0x07, Types = AT.Models.Devices.Types.APTMFC8GNv27 },
                                                  new Device() { Mfield = "APA", Soft = 18, Dev = 0x07, Types = AT.Models.Devices.Types.MIVETROGNv20 },
                                                  new Device() { Mfield = "APA", Soft = 20, Dev = 0x07, Types = AT.Models.Devices.Types.APTMFC8GNv20 },
                                                  new Device() { Mfield = "APA", Soft = 39, Dev = 0x08, Types = AT.Models.Devices.Types.APA },
                                                  new Device() { Mfield = "APA", Soft = 40, Dev = 0x08, Types = AT.Models.Devices.Types.APA },
                                                  new Device() { Mfield = "APA", Soft = 37, Dev = 0x08, Types = AT.Models.Devices.Types.APA },
                                                  new Device() { Mfield = "APA", Soft = 38, Dev = 0x08, Types = AT.Models.Devices.Types.APA },
                                                  new Device() { Mfield = "APA", Soft = 01, Dev = 0x08, Types = (AT.Models.Devices.Types)26 },
                                                  new Device() { Mfield = "APA", Soft = 04, Dev = 0x08, Types = AT.Models.Devices.Types.OP_3_5NAPAR1 },
                                                  new Device() { Mfield = "", Soft = 01, Dev = 0x08, Types = AT.Models.Devices.Types.OP_3_5NAPAR1 },
                                                  new Device() { Mfield = "APA", Soft = 02, Dev = 0x08, Types = AT.Models.Devices.Types.OP_3_5NAPAR2 },
                                                  new Device() { Mfield = "APA", Soft = 03, Dev = 0x08, Types = AT.Models.Devices.Types.OP_3_5NAPAR2 },
                                                  new Device() { Mfield = "APA", Soft = 05, Dev = 0x08, Types = AT.Models.Devices.Types.OP_3_5NAPAR2 },
                                                  new Device() { Mfield = "APA", Soft = 06, Dev = 0x08, Types = AT.Models.Devices.Types.OP_3_5NAPAR2 },
                                                  new Device() { Mfield = "APA", Soft = 07, Dev = 0x08, Types = AT.Models.Devices.Types.OP_3_5NAPAR2 },
                                                  new Device() { Mfield = "APA", Soft = 08, Dev = 0x08, Types = AT.Models.Devices.Types.OP_3_5NAPAR2 },
                                                  new Device() { Mfield = "AP", Soft = 33, Dev = 0x08, Types = AT.Models.Devices.Types.SOLVODEX16NAPAV2_6 },
                                                  new Device() { Mfield = "AP", Soft = 32, Dev = 0x08, Types = AT.Models.Devices.Types.SOLVODEX16NAPAV2_6 },
                                                  new Device() { Mfield = "APA", Soft = 02, Dev = 0x31, Types = AT.Models.Devices.Types.MiveTroGsmV27 },
                                                  new Device() { Mfield = "APA", Soft = 01, Dev = 0x16, Types = AT.Models.Devices.Types.MiveTroGsmV20 },
                                                  new Device() { Mfield = "APT", Soft = 03, Dev = 0x03, Types = AT.Models.Devices.Types.ApaOms4AP2PrzewodowyV1 },
                                                  new Device() { Mfield = "APT", Soft = 01, Dev = 0x01, Types = AT.Models.Devices.Types.ApaOms4AP2BateryPulseV1 },
                                                  new Device() { Mfield = "APT", Soft = 04, Dev = 0x04, Types = AT.Models.Devices.Types.APAOMS4AP2BateryHalfDuplexV1 },
                                                  new Device() { Mfield = "APT", Soft = 02, Dev = 0x02, Types = AT.Models.Devices.Types.APAOMS4AP2BateryFullDuplexV1 },
                                                  new Device() { Mfield = "APT", Soft = 09, Dev = 0x09, Types = AT.Models.Devices.Types.APAOMS4AP2GsmM6240 },
                                                  new Device() { Mfield = "APT", Soft = 10, Dev = 0x0A, Types = AT.Models.Devices.Types.APAOMS4AP2GsmN5 },
                                                  new Device() { Mfield = "APA", Soft = 66, Dev = 0x0C, Types = AT.Models.Devices.Types.SAOMS4Nb },
                                                  new Device() { Mfield = "APA", Soft = 66, Dev = 0x04, Types = AT.Models.Devices.Types.WRS_Novicap },
                                              };

        /// <summary>
        /// The medium argument is compared with Dev. Worked example: ("APT", 0x0A, 10) matches the
        /// APAOMS4AP2GsmN5 row, ("APA", 0x08, 39) gives APA, and ("APA", 0x09, 39) matches no row
        /// and returns null. Because the search stops at the first match, a row added later with an
        /// existing triple would never be reached.
        /// </summary>
        internal static AT.Models.Devices.Types? GetDeviceType(string mField, ushort medium, ushort soft)
        {
            // Any exception during the search is swallowed and reported as null, so callers see
            // the same result as for an unknown device.
            try
            {
                // No row has a null Mfield, so passing a null mField fails every comparison and
                // ends in null.
                var d = devices.FirstOrDefault(s => s.Dev == medium && s.Mfield == mField && s.Soft == soft);
                // The cast to the nullable type lets both branches of the conditional share one
                // type.
                return d == null ? null : (AT.Models.Devices.Types?)d.Types;
            }
            catch
            {
                return null;
            }
            
        }

        /// <summary>
        /// Row type of the lookup table: Mfield, Dev and Soft are compared with the mField, medium
        /// and soft arguments of GetDeviceType, and Types is the value returned on a match.
        /// </summary>
        private class Device
        {
            public string Mfield { get; set; }
            public ushort Soft { get; set; }
            public ushort Dev { get; set; }
            public AT.Models.Devices.Types Types { get; set; }
        }
    }
}

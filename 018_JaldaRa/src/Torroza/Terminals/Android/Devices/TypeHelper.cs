/*
 * Maps a manufacturer code and two numeric identifiers to a device type value, using a fixed table
 * held in memory. The table is built once, when the class is first used, and is only read after
 * that. GetDeviceType walks the table in order and returns the type of the first entry whose three
 * fields all match. It returns null when nothing matches or when the lookup throws. Callers must
 * pass the device number before the software number, because the parameter named medium is the one
 * compared with Dev.
 */
using AT.Models.Devices;
using System.Collections.Generic;
using System.Linq;

namespace Torroza.Terminals.Android.Devices
{
    using Types = AT.Models.Devices.Types;

    /// <summary>
    /// The class is static, so every caller shares the single device table and no lookup keeps
    /// state between calls.
    /// </summary>
    public static class TypeHelper
    {
        /// <summary>
        /// Each manufacturer, device and software triple is listed once. Several triples can map to
        /// the same model, as with the four software numbers for APA. If a triple
        /// is added twice, the earlier entry wins because the lookup takes the first match.
        /// </summary>
        private static List<Device> devices = new List<Device> {
                       new Device  { Mfield = "APA",  Soft = 8,      Dev = 7,     Types = Types.MiveTroApaN  },
                       new Device  { Mfield = "APA",  Soft = 11,     Dev = 7 ,    Types = Types.AptMfc8LoraV27  },
                       new Device  { Mfield = "APA",  Soft = 66,     Dev = 7,     Types = Types.AptMfc8V2 },
                       new Device  { Mfield = "APA",  Soft = 5,      Dev = 7,     Types = Types.MiveTroV27 },
                       new Device  { Mfield = "APA",  Soft = 6,      Dev = 7,     Types = Types.AptMfc8V13aNiFiV27  },
                       new Device  { Mfield = "APA",  Soft = 9,      Dev = 7,     Types = Types.MiveTroNbIotV1},
                       new Device  { Mfield = "APA",  Soft = 10,     Dev = 7,     Types = Types.AptMfc8NbIotV1 },
                       new Device  { Mfield = "APA",  Soft = 12,     Dev = 7,     Types = Types.MiveTroLoraV11  },
                       new Device  { Mfield = "APA",  Soft = 13,     Dev = 7,     Types = Types.AptMfc8LoraV11  },
                       new Device  { Mfield = "APA",  Soft = 14,     Dev = 7,     Types = Types.AptMfc8NbIotV11},
                       new Device  { Mfield = "APA",  Soft = 17,     Dev = 7,     Types = Types.APTMFC8GNv27 },
                       new Device  { Mfield = "APA",  Soft = 18,     Dev = 7,     Types = Types.MIVETROGNv20},
                       new Device  { Mfield = "APA",  Soft = 20,     Dev = 7 ,    Types = Types.APTMFC8GNv20 },
                       new Device  { Mfield = "APA",  Soft = 39,     Dev = 8,     Types = Types.APA},
                       new Device  { Mfield = "APA",  Soft = 40,     Dev = 8,     Types = Types.APA},
                       new Device  { Mfield = "APA",  Soft = 37,     Dev = 8,     Types = Types.APA},
                       new Device  { Mfield = "APA",  Soft = 38,     Dev = 8,     Types = Types.APA},
                       new Device  { Mfield = "APA",  Soft = 1,      Dev = 8,     Types = (Types)26 },
                       new Device  { Mfield = "APA",  Soft = 4,      Dev = 8,     Types = Types.OP_3_5NAPAR1},
                       new Device  { Mfield = ""   ,  Soft = 1,      Dev = 8,     Types = Types.OP_3_5NAPAR1},
                       new Device  { Mfield = "APA",  Soft = 2,      Dev = 8,     Types = Types.OP_3_5NAPAR2},
                       new Device  { Mfield = "APA",  Soft = 3,      Dev = 8,     Types = Types.OP_3_5NAPAR2},
                       new Device  { Mfield = "APA",  Soft = 5,      Dev = 8,     Types = Types.OP_3_5NAPAR2},
                       new Device  { Mfield = "APA",  Soft = 6,      Dev = 8,     Types = Types.OP_3_5NAPAR2},
                       new Device  { Mfield = "APA",  Soft = 7,      Dev = 8,     Types = Types.OP_3_5NAPAR2},
                       new Device  { Mfield = "APA",  Soft = 8,      Dev = 8,     Types = Types.OP_3_5NAPAR2},
                       new Device  { Mfield = "AP"  , Soft = 33,     Dev = 8,     Types = Types.SOLVODEX16NAPAV2_6},
                       new Device  { Mfield = "AP"  , Soft = 32,     Dev = 8,     Types = Types.SOLVODEX16NAPAV2_6},
                       new Device  { Mfield = "APA",  Soft = 2,      Dev = 49,    Types = Types.MiveTroGsmV27},
                       new Device  { Mfield = "APA",  Soft = 1,      Dev = 22,    Types = Types.MiveTroGsmV20},
                       new Device  { Mfield = "APT",  Soft = 3,      Dev = 3,     Types = Types.ApaOms4AP2PrzewodowyV1 },
                       new Device  { Mfield = "APT",  Soft = 1,      Dev = 1,     Types = Types.ApaOms4AP2BateryPulseV1 },
                       new Device  { Mfield = "APT",  Soft = 4,      Dev = 4,     Types = Types.APAOMS4AP2BateryHalfDuplexV1 },
                       new Device  { Mfield = "APT",  Soft = 2,      Dev = 2,     Types = Types.APAOMS4AP2BateryFullDuplexV1 },
                       new Device  { Mfield = "APT",  Soft = 9,      Dev = 9,     Types = Types.APAOMS4AP2GsmM6240 },
                       new Device  { Mfield = "APT",  Soft = 10,     Dev = 10,    Types = Types.APAOMS4AP2GsmN5 },
                       new Device  { Mfield = "APA",  Soft = 66,     Dev = 12,    Types = Types.SAOMS4Nb },
                       new Device  { Mfield = "APA",  Soft = 66,     Dev = 4,     Types = Types.WRS_Novicap }
                             };

        /// <summary>
        /// Looks up the device type for an exact match on all three identifiers. The device
        /// number is the second argument and the software number the third. For example, ("APA", 7,
        /// 66) gives AptMfc8V2 and ("APA", 12, 66) gives SAOMS4Nb, while the
        /// swapped ("APA", 66, 7) matches nothing and returns null.
        /// </summary>
        internal static Types? GetDeviceType(string mField, ushort medium, ushort soft)
        {
            // Any exception raised during the lookup becomes null, so a caller cannot tell a
            // failure apart from a triple that is not in the table.
            try
            {
                // This is a linear scan in table order. The manufacturer test uses string ==,
                // which is an exact, case-sensitive ordinal comparison, so "apa" does not match
                // "APA". A null mField matches no entry, because every Mfield in the table is a
                // non-null string.
                var device = devices.FirstOrDefault(s => s.Dev == medium && s.Mfield == mField && s.Soft == soft);
                // On a miss the device is null, and the null-conditional operator turns that into
                // a null Types?. On a hit the stored value is wrapped. For example, ("AP", 8, 32)
                // reaches the SOLVODEX16NAPAV2_6 entry and returns that value.
                return device?.Types;
            }
            catch
            {
                // This gives the same null result as an unmatched triple, so callers handle both
                // cases through one null check.
                return null;
            }
        }

        /// <summary>
        /// One row of the lookup table. It is private, so the only instances are the ones in the
        /// static list above.
        /// </summary>
        private class Device
        {
            /// <summary>
            /// The manufacturer code, compared with the first argument by exact string equality.
            /// </summary>
            public string Mfield { get; set; }
            /// <summary>
            /// The software number, matched only against the third argument of GetDeviceType.
            /// </summary>
            public ushort Soft { get; set; }
            /// <summary>
            /// The device number, matched against the second argument of GetDeviceType, whose
            /// parameter is named medium.
            /// </summary>
            public ushort Dev { get; set; }
            /// <summary>
            /// The value handed back to the caller when all three fields of this row match.
            /// </summary>
            public Types Types { get; set; }
        }
    }
}

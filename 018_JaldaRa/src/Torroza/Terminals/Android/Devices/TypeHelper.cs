using AT.Models.Devices;
using System.Collections.Generic;
using System.Linq;

namespace Torroza.Terminals.Android.Devices
{
    public static class TypeHelper
    {
        /// <summary>
        /// Each manufacturer, device and software triple is listed once. Several triples can map to
        /// the same model, as with the four software numbers for TERMINAL_VTALIS_PAX. If a triple
        /// is added twice, the earlier entry wins because the lookup takes the first match.
        /// </summary>
        private static List<Device> devices = new List<Device> {
                       new Device  { Mfield = "APA",  Soft = 8,      Dev = 7,     Types = Types.TERMINAL_MP2  },
                       new Device  { Mfield = "APA",  Soft = 11,     Dev = 7 ,    Types = Types.TERMINAL_MP6  },
                       new Device  { Mfield = "APA",  Soft = 66,     Dev = 7,     Types = Types.TERMINAL_MP6M },
                       new Device  { Mfield = "APA",  Soft = 5,      Dev = 7,     Types = Types.TERMINAL_MP2E },
                       new Device  { Mfield = "APA",  Soft = 6,      Dev = 7,     Types = Types.TERMINAL_MP4  },
                       new Device  { Mfield = "APA",  Soft = 9,      Dev = 7,     Types = Types.TERMINAL_MS9000},
                       new Device  { Mfield = "APA",  Soft = 10,     Dev = 7,     Types = Types.TERMINAL_MS9E },
                       new Device  { Mfield = "APA",  Soft = 12,     Dev = 7,     Types = Types.TERMINAL_MPM  },
                       new Device  { Mfield = "APA",  Soft = 13,     Dev = 7,     Types = Types.TERMINAL_MPX  },
                       new Device  { Mfield = "APA",  Soft = 14,     Dev = 7,     Types = Types.TERMINAL_MS9500},
                       new Device  { Mfield = "APA",  Soft = 17,     Dev = 7,     Types = Types.TERMINAL_MP4E },
                       new Device  { Mfield = "APA",  Soft = 18,     Dev = 7,     Types = Types.TERMINAL_MP6E},
                       new Device  { Mfield = "APA",  Soft = 20,     Dev = 7 ,    Types = Types.TERMINAL_XENUUS },
                       new Device  { Mfield = "APA",  Soft = 39,     Dev = 8,     Types = Types.TERMINAL_VTALIS_PAX},
                       new Device  { Mfield = "APA",  Soft = 40,     Dev = 8,     Types = Types.TERMINAL_VTALIS_PAX},
                       new Device  { Mfield = "APA",  Soft = 37,     Dev = 8,     Types = Types.TERMINAL_VTALIS_PAX},
                       new Device  { Mfield = "APA",  Soft = 38,     Dev = 8,     Types = Types.TERMINAL_VTALIS_PAX},
                       new Device  { Mfield = "APA",  Soft = 1,      Dev = 8,     Types = Types.TERMINAL_VTALIS_W10 },
                       new Device  { Mfield = "APA",  Soft = 4,      Dev = 8,     Types = Types.TERMINAL_VTALIS_RF2},
                       new Device  { Mfield = ""   ,  Soft = 1,      Dev = 8,     Types = Types.TERMINAL_VTALIS_RF2},
                       new Device  { Mfield = "APA",  Soft = 2,      Dev = 8,     Types = Types.TERMINAL_VTALIS_RF8},
                       new Device  { Mfield = "APA",  Soft = 3,      Dev = 8,     Types = Types.TERMINAL_VTALIS_RF8},
                       new Device  { Mfield = "APA",  Soft = 5,      Dev = 8,     Types = Types.TERMINAL_VTALIS_RF8},
                       new Device  { Mfield = "APA",  Soft = 6,      Dev = 8,     Types = Types.TERMINAL_VTALIS_RF8},
                       new Device  { Mfield = "APA",  Soft = 7,      Dev = 8,     Types = Types.TERMINAL_VTALIS_RF8},
                       new Device  { Mfield = "APA",  Soft = 8,      Dev = 8,     Types = Types.TERMINAL_VTALIS_RF8},
                       new Device  { Mfield = "AP"  , Soft = 33,     Dev = 8,     Types = Types.TERMINAL_VTALIS_RF3},
                       new Device  { Mfield = "AP"  , Soft = 32,     Dev = 8,     Types = Types.TERMINAL_VTALIS_RF3},
                       new Device  { Mfield = "APA",  Soft = 2,      Dev = 49,    Types = Types.TERMINAL_VTALIS_PAX60},
                       new Device  { Mfield = "APA",  Soft = 1,      Dev = 22,    Types = Types.TERMINAL_VTALIS_P7000},
                       new Device  { Mfield = "APT",  Soft = 3,      Dev = 3,     Types = Types.TERMINAL_MT8010 },
                       new Device  { Mfield = "APT",  Soft = 1,      Dev = 1,     Types = Types.TERMINAL_MT4000 },
                       new Device  { Mfield = "APT",  Soft = 4,      Dev = 4,     Types = Types.TERMINAL_FT7000 },
                       new Device  { Mfield = "APT",  Soft = 2,      Dev = 2,     Types = Types.TERMINAL_XT8000 },
                       new Device  { Mfield = "APT",  Soft = 9,      Dev = 9,     Types = Types.TERMINAL_MT7000 },
                       new Device  { Mfield = "APT",  Soft = 10,     Dev = 10,    Types = Types.TERMINAL_WE2300 },
                       new Device  { Mfield = "APA",  Soft = 66,     Dev = 12,    Types = Types.TERMINAL_VTALIS_P7000_312 },
                       new Device  { Mfield = "APA",  Soft = 66,     Dev = 4,     Types = Types.TERMINAL_VTALIS_P7000_310 }
                             };

        /// <summary>
        /// Looks up the terminal model for an exact match on all three identifiers. The device
        /// number is the second argument and the software number the third. For example, ("APA", 7,
        /// 66) gives TERMINAL_MP6M and ("APA", 12, 66) gives TERMINAL_VTALIS_P7000_312, while the
        /// swapped ("APA", 66, 7) matches nothing and returns null.
        /// </summary>
        internal static Types? GetDeviceType(string mField, ushort medium, ushort soft)
        {
            try
            {
                // The manufacturer code is compared with ==, which is an ordinal, case-sensitive
                // match, so "apa" does not match "APA".
                var device = devices.FirstOrDefault(s => s.Dev == medium && s.Mfield == mField && s.Soft == soft);
                // A null result here means the triple is not in the table.
                return device?.Types;
            }
            catch
            {
                // A failing lookup is reported the same way as an unknown terminal, so callers
                // cannot tell the two apart.
                return null;
            }
        }

        /// <summary>
        /// One row of the lookup table. Soft and Dev are ushort, so each runs from 0 to 65535.
        /// </summary>
        private class Device
        {
            public string Mfield { get; set; }
            public ushort Soft { get; set; }
            public ushort Dev { get; set; }
            public Types Types { get; set; }
        }
    }
}

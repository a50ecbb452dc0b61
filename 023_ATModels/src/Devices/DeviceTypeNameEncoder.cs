/*
 * Translates between the Types enum and human-readable device model names in both directions.
 * GetName does a direct lookup in DeviceTypeToString. GetDeviceType normalises the incoming text
 * with CleanString and compares it against every display name normalised the same way; if nothing
 * matches, it tries a short alias table before failing. Both directions read the same static
 * table, so an entry added there can be both named and parsed. All members are static, so no
 * instance state is involved.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AT.Models.Devices
{
    /// <summary>
    /// Holds no per-instance data; both lookup tables are static fields built once, when the type
    /// is first used.
    /// </summary>
    public class DeviceTypeNameEncoder
    {
        /// <summary>
        /// Primary table from enum value to display name. The collection initializer calls Add, so
        /// a second entry with the same key throws while the type initialises, and the whole class
        /// becomes unusable. Display names may differ only in characters that CleanString keeps:
        /// "AT-WMBUS-11" and "AT-WMBUS-11-2" clean to "ATWMBUS11" and "ATWMBUS112". Two names that
        /// clean to the same text could not be told apart by GetDeviceType. The field is readonly,
        /// but the public dictionary itself can still be changed, and GetDeviceType reads it afresh
        /// on every call.
        /// </summary>
        public static readonly Dictionary<Types, string> DeviceTypeToString = new Dictionary<Types, string>
        {
            {Types.AmxOmsHse01, "AMX-OMS-HSE-01"},
            {Types.AmxSmr5Itg01, "AMX-SMR5-ITG-01"},
            {Types.NornelinCqmIIIK, "Nornelin CQM-III-K"},
            {Types.NornelinElf, "Nornelin ELF"},
            {Types.NornelinFaun, "Nornelin Faun"},
            {Types.NornelinLqmIIIK, "Nornelin LQM-III-K"},
            {Types.AptN169Kr1, "APT-N169-KR-1"},
            {Types.AptN169Ut1, "APT-N169-UT-1"},
            {Types.AtAqua86801, "AT-AQUA-868-01"},
            {Types.AtAqua86802, "AT-AQUA-868-02"},
            {Types.AtAqua868B01, "AT-AQUA-868-B-01"},
            {Types.AtAqua868R01, "AT-AQUA-868-R-01"},
            {Types.AtKMbus01, "AT-K-MBUS-01"},
            {Types.AtKMbus02, "AT-K-MBUS-02"},
            {Types.AtLeeEth01, "AT-LEE-ETH-01"},
            {Types.AtLeeGsm01, "AT-LEE-GSM-01"},
            {Types.AtMbus01, "AT-MBUS-01"},
            {Types.AtMbus02, "AT-MBUS-02"},
            {Types.AtMbus03a, "AT-MBUS-03a"},
            {Types.AtMbus03b, "AT-MBUS-03b"},
            {Types.AtMbus04, "AT-MBUS-04"},
            {Types.AtMbusNe01, "AT-MBUS-NE-01"},
            {Types.AtMbusNeo02, "AT-MBUS-NE-02"},
            {Types.AtMbusNeo03, "AT-MBUS-NE-03"},
            {Types.AtMbusNeo11, "AT-MBUS-NE-01-1"},
            {Types.AtElvefenGsm01Rs, "AT-ELVEFEN-GSM-01rs"},
            {Types.CnCMbus1, "CN-C-MBUS-1"},
            {Types.CnCRs4851, "CN-C-RS485-1"},
            {Types.CnCRs4855, "CN-C-RS485-5"},
            {Types.CnI01, "CN-I-01"},
            {Types.CnI02, "CN-I-02"},
            {Types.CnI03, "CN-I-03"},
            {Types.CnI04, "CN-I-04"},
            {Types.CnI05, "CN-I-05"},
            {Types.CnI06, "CN-I-06"},
            {Types.CnI07, "CN-I-07"},
            {Types.CnI08, "CN-I-08"},
            {Types.CnI081, "CN-I-08-1"},
            {Types.CnI09, "CN-I-09"},
            {Types.CnI10, "CN-I-10"},
            {Types.CnI11, "CN-I-11"},
            {Types.CnI12, "CN-I-12"},
            {Types.CnI13, "CN-I-13"},
            {Types.CnI14, "CN-I-14"},
            {Types.CnR43311, "CN-R-433-1-1"},
            {Types.CnR43312, "CN-R-433-1-2"},
            {Types.CnR4331Ra, "CN-R-433-1-ra"},
            {Types.CnR4331RaB, "CN-R-433-1-ra-B"},
            {Types.CnR44821, "CN-R-448-2-1"},
            {Types.CnR44822, "CN-R-448-2-2"},
            {Types.CnR44823, "CN-R-448-2-3"},
            {Types.CnR4482Ra, "CN-R-448-2-ra"},
            {Types.CnR4482RaB, "CN-R-448-2-ra-B"},
            {Types.CnR4482Rb, "CN-R-448-2-rb"},
            {Types.CnR4482RbB, "CN-R-448-2-rb-B"},
            {Types.CnR86831, "CN-R-868-3-1"},
            {Types.CnR86832, "CN-R-868-3-2"},
            {Types.CnR86833, "CN-R-868-3-3"},
            {Types.CnR86833Ra, "CN-R-868-3-ra"},
            {Types.CnR8683RaB, "CN-R-868-3-ra-B"},
            {Types.CnR8683Rb, "CN-R-868-3-rb"},
            {Types.CnR8683RbB, "CN-R-868-3-rb-B"},
            {Types.CnRbi43311, "CN-RBI-433-1-1"},
            {Types.CnRbi43312, "CN-RBI-433-1-2"},
            {Types.CnRbi43313, "CN-RBI-433-1-3"},
            {Types.CnRbi43314, "CN-RBI-433-1-4"},
            {Types.CnRbi43315, "CN-RBI-433-1-5"},
            {Types.CnRbi43316, "CN-RBI-433-1-6"},
            {Types.CnRbi43317, "CN-RBI-433-1-7"},
            {Types.CnRbiMk4331, "CN-RBI-MK-433-1"},
            {Types.CnRe2, "CN-RE-2"},
            {Types.CnRe3, "CN-RE-3"},
            {Types.CnRe4, "CN-RE-4"},
            {Types.CnRe5, "CN-RE-5"},
            {Types.CnRe6, "CN-RE-6"},
            {Types.CnRe7, "CN-RE-7"},
            {Types.DanfossEcl200, "Danfoss ECL 200"},
            {Types.DanfossEcl300, "Danfoss ECL 300"},
            {Types.DanfossEemC, "Danfoss EEM-C"},
            {Types.DanfossInfocal5, "Danfoss Infocal 5"},
            {Types.HybridSmart, "HybridSmart"},
            {Types.Integra, "Integra"},
            {Types.InventiaMt703, "INVENTIA-MT-703"},
            {Types.ItronActarisCf55, "Itron (Actaris) CF 55"},
            {Types.ItronActarisCfEchoII, "Itron (Actaris) CF Echo II"},
            {Types.Js13010, "JS130 10"},
            {Types.Js13010G125Master, "JS130 10-G1¼ Master+"},
            {Types.Js13010G125MasterC, "JS130 10-G1¼ Master C+"},
            {Types.Js13010Master, "JS130 10 Master+"},
            {Types.Js13010MasterC, "JS130 10 Master C+"},
            {Types.Js13016Master, "JS130 16 Master+"},
            {Types.Js13016MasterC, "JS130 16 Master C+"},
            {Types.Js13035, "JS130 3,5"},
            {Types.Js1306, "JS130 6"},
            {Types.Js13063Master, "JS130 6,3 Master+"},
            {Types.Js13063MasterC, "JS130 6,3 Master C+"},
            {Types.Js1502, "JS 1,5-02"},
            {Types.Js1504, "JS 1,5-04"},
            {Types.Js15G102, "JS 1,5-G1-02"},
            {Types.Js15G104, "JS 1,5-G1-04"},
            {Types.Js15G125MacterC, "JS 10-G1¼ Master C+"},
            {Types.Js15G125Master, "JS 10-G1¼ Master+"},
            {Types.Js2502, "JS 2,5-02"},
            {Types.Js2504, "JS 2,5-04"},
            {Types.Js25G102Smart, "JS 2,5-G1-02 Smart+"},
            {Types.Js25G102SmartC, "JS 2,5-G1-02 Smart C+"},
            {Types.Js90102, "JS90 1-02"},
            {Types.Js90104, "JS90 1-04"},
            {Types.Js901502, "JS90 1,5-02"},
            {Types.Js901504, "JS90 1,5-04"},
            {Types.Js9015G102, "JS90 1,5-G1-02"},
            {Types.Js9015G104, "JS90 1,5-G1-04"},
            {Types.Js901602Smart, "JS90 1,6-02 Smart+"},
            {Types.Js901602SmartC, "JS90 1,6-02 Smart C+"},
            {Types.Js902502, "JS90 2,5-02"},
            {Types.Js902502Smart, "JS90 2,5-02 Smart+"},
            {Types.Js902502SmartC, "JS90 2,5-02 Smart C+"},
            {Types.Js902504, "JS90 2,5-04"},
            {Types.Js9025G102Smart, "JS90 2,5-G1-02 Smart+"},
            {Types.Js9025G102SmartC, "JS90 2,5-G1-02 Smart C+"},
            {Types.Js904002Smart, "JS90 4,0-02 Smart+"},
            {Types.Js904002SmartC, "JS90 4,0-02 Smart C+"},
            {Types.KamstrupMultical401, "Kamstrup Multical 401"},
            {Types.KamstrupMultical402, "Kamstrup Multical 402"},
            {Types.KamstrupMultical601, "Kamstrup Multical 601"},
            {Types.KamstrupMultical602, "Kamstrup Multical 602"},
            {Types.KamstrupMultical66C, "Kamstrup Multical 66C"},
            {Types.KamstrupMulticalCompact, "Kamstrup Multical Compact"},
            {Types.KamstrupMulticalIII, "Kamstrup Multical III"},
            {Types.LandisGyrUltraHeatUh50, "Landis+Gyr ULTRAHEAT UH50"},
            {Types.LandisWsd2c, "Landis WSD2C"},
            {Types.Mp13010001, "MP130\u00A0100-01"},
            {Types.Mp1304001, "MP130 40-01"},
            {Types.Mp1305001, "MP130 50-01"},
            {Types.Mp1306501, "MP130 65-01"},
            {Types.Mp1308001, "MP130 80-01"},
            {Types.Mwn130100, "MWN130 100"},
            {Types.Mwn130125, "MWN130 125"},
            {Types.Mwn130150, "MWN130 150"},
            {Types.Mwn130200, "MWN130 200"},
            {Types.Mwn130250, "MWN130 250"},
            {Types.Mwn130300, "MWN130 300"},
            {Types.Mwn13040, "MWN130 40"},
            {Types.Mwn13050, "MWN130 50"},
            {Types.Mwn13065, "MWN130 65"},
            {Types.Mwn13080, "MWN130 80"},
            {Types.Neo3, "Neo3"},
            {Types.Powogaz10Master, "JS 10 Master+"},
            {Types.Powogaz10MasterC, "JS 10 Master C+"},
            {Types.Powogaz16Master, "JS 16 Master+"},
            {Types.Powogaz16MasterC, "JS 16 Master C+"},
            {Types.Powogaz63Master, "JS 6,3 Master+"},
            {Types.Powogaz63MasterC, "JS 6,3 Master C+"},
            {Types.PowogazJs02, "JS 1-02"},
            {Types.PowogazJs04, "JS 1-04"},
            {Types.PowogazJs10, "JS 10"},
            {Types.PowogazJs100, "JS 100"},
            {Types.PowogazJs16Smart, "JS 1,6-02 Smart+"},
            {Types.PowogazJs16SmartC, "JS 1,6-02 Smart C+"},
            {Types.PowogazJs25Smart, "JS 2,5-02 Smart+"},
            {Types.PowogazJs25SmartC, "JS 2,5-02 Smart C+"},
            {Types.PowogazJs35, "JS 3,5"},
            {Types.PowogazJs4Smart, "JS 4,0-02 Smart+"},
            {Types.PowogazJs4SmartC, "JS 4,0-02 Smart C+"},
            {Types.PowogazJs50, "JS 50"},
            {Types.PowogazJs6, "JS 6"},
            {Types.PowogazJs65, "JS 65"},
            {Types.PowogazJs80, "JS 80"},
            {Types.PowogazMp100, "MP 100-01"},
            {Types.PowogazMp40, "MP 40-01"},
            {Types.PowogazMp50, "MP 50-01"},
            {Types.PowogazMp65, "MP 65-01"},
            {Types.PowogazMp80, "MP 80-01"},
            {Types.PowogazMwn100, "MWN 100"},
            {Types.PowogazMwn100Ip68, "MWN 100 (IP68)"},
            {Types.PowogazMwn125, "MWN 125"},
            {Types.PowogazMwn125Ip68, "MWN 125 (IP68)"},
            {Types.PowogazMwn150, "MWN 150"},
            {Types.PowogazMwn150Ip68, "MWN 150 (IP68)"},
            {Types.PowogazMwn200, "MWN 200"},
            {Types.PowogazMwn200Ip68, "MWN 200 (IP68)"},
            {Types.PowogazMwn250, "MWN 250"},
            {Types.PowogazMwn250Ip68, "MWN 250 (IP68)"},
            {Types.PowogazWmn300, "MWN 300"},
            {Types.PowogazMwn300Ip68, "MWN 300 (IP68)"},
            {Types.PowogazMwn40, "MWN 40"},
            {Types.PowogazMwn40Ip68, "MWN 40 (IP68)"},
            {Types.PowogazMwn50, "MWN 50"},
            {Types.PowogazMwn50Ip68, "MWN 50 (IP68)"},
            {Types.PowogazMwn65, "MWN 65"},
            {Types.PowogazMwn65Ip68, "MWN 65 (IP68)"},
            {Types.PowogazMwn80, "MWN 80"},
            {Types.PowogazMwn80Ip68, "MWN 80 (IP68)"},
            {Types.PowogazSvrtk10, "SV-RTK 10"},
            {Types.PowogazSvrtk16, "SV-RTK 16"},
            {Types.PowogazSvrtk25, "SV-RTK 2,5"},
            {Types.PowogazSvrtk25kompozyt, "SV-RTK 2,5-kompozyt"},
            {Types.PowogazSvrtk40, "SV-RTK 4,0"},
            {Types.PowogazSvrtk63, "SV-RTK 6,3"},
            {Types.SensusPolluStatEMbus, "Sensus PolluStat E Mbus"},
            {Types.SensusPolluStatEMinibus, "Sensus PolluStat E Minibus"},
            {Types.Siemens2WR5, "Siemens 2WR5"},
            {Types.SupercalAquatherm431, "Supercal Aquatherm 431"},
            {Types.SupercalAquatherm432, "Supercal Aquatherm 432"},
            {Types.Unknown, "Unknown"},
            {Types.AptGsmUt1, "APT-GSM-UT-1"},
            {Types.CalviVo, "SOLVODEX-NA-1"},
            {Types.SolvoDexNa2, "SOLVODEX-NA-2"},
            {Types.SolvoDexNa3, "SOLVODEX-NA-3"},
            {Types.SolvoDexNa4, "SOLVODEX-NA-4"},
            {Types.SolvoDexNa5, "SOLVODEX-NA-5"},
            {Types.SolvoDexNa6, "SOLVODEX-NA-6"},
            {Types.AptWmbusNa1, "APT-WMBUS-NA-1"},
            {Types.AptVerti2, "APT-VERTI-2"},
            {Types.AtKEthRs232, "AT-K-ETHRS232"},
            {Types.AtKGsmRs2323Gth, "AT-K-GSMRS232-3Gth"},
            {Types.AtKEthRs232Th, "AT-K-ETHRS232th"},
            {Types.AtKEthRs485Rs232, "AT-K-ETHRS485RS232"},
            {Types.AtKGsmRs232th, "AT-K-GSMRS232th"},
            {Types.AtElvefenGsm01, "AT-ELVEFEN-GSM-01"},
            {Types.AtWmbus01, "AT-WMBUS-01"},
            {Types.AtWmbus02, "AT-WMBUS-02"},
            {Types.AtWmbus021, "AT-WMBUS-02-1"},
            {Types.AtWmbus04, "AT-WMBUS-04"},
            {Types.AtWmbus051, "AT-WMBUS-05-1"},
            {Types.AtWmbus052, "AT-WMBUS-05-2"},
            {Types.AtWmbus053, "AT-WMBUS-05-3"},
            {Types.AtWmbus054, "AT-WMBUS-05-4"},
            {Types.AtWmbus061, "AT-WMBUS-06-1"},
            {Types.AtWmbus062, "AT-WMBUS-06-2"},
            {Types.AtWmbus06th, "AT-WMBUS-06th"},
            {Types.AtWmbus07, "AT-WMBUS-07"},
            {Types.AtWmbus08, "AT-WMBUS-08"},
            {Types.AtWmbus082, "AT-WMBUS-08-2"},
            {Types.AtWmbus09, "AT-WMBUS-09"},
            {Types.AtWmbus10, "AT-WMBUS-10"},
            {Types.AtWmbus11, "AT-WMBUS-11"},
            {Types.AtWmbus112, "AT-WMBUS-11-2"},
            {Types.AtWmbus161, "AT-WMBUS-16-1"},
            {Types.AtWmbus162, "AT-WMBUS-16-2"},
            {Types.AtWmbus17, "AT-WMBUS-17"},
            {Types.AtWmbus172, "AT-WMBUS-17-2"},
            {Types.AtWmbus18Ah, "AT-WMBUS-18ah"},
            {Types.AtWmbus18Bh, "AT-WMBUS-18bh"},
            {Types.AtWmbus19, "AT-WMBUS-19"},
            {Types.AtWmbusG01, "AT-WMBUS-G-01"},
            {Types.AtWmbusMr01, "AT-WMBUS-MR-01"},
            {Types.AtWmbusMr01z, "AT-WMBUS-MR-01z"},
            {Types.AtWmbusMr02, "AT-WMBUS-MR-02"},
            {Types.AtWmbusMr02z, "AT-WMBUS-MR-02z"},
            {Types.AtWmbusMr03z, "AT-WMBUS-MR-03z"},
            {Types.AtWmbusMr04z, "AT-WMBUS-MR-04z"},
            {Types.AtWmbusMr05z, "AT-WMBUS-MR-05z"},
            {Types.AtWmbusMr06z, "AT-WMBUS-MR-06z"},
            {Types.AtWmbusMr07z, "AT-WMBUS-MR-07z"},
            {Types.AtWmbusMr08z, "AT-WMBUS-MR-08z"},
            {Types.AtWmbusMr09z, "AT-WMBUS-MR-09z"},
            {Types.AtWmbusMr10, "AT-WMBUS-MR-10"},
            {Types.AtWmbusUsb01, "AT-WMBUS-USB-01"},
            {Types.Eitn305, "E-ITN-30.5"},
            {Types.Eitn3051, "E-ITN-30.51"},
            {Types.Eitn306, "E-ITN-30.6"},
            {Types.CerisWmbus, "Ceris wM-Bus"},
            {Types.Ceris, "Ceris"},
            {Types.UnifloGxE, "UnifloGxE"},
            {Types.UnifloGxS, "UnifloGxS"},
            {Types.Ultrimis, "Ultrimis"},
            {Types.InvonicH, "INVONIC H"}
        };
        

        /// <summary>
        /// Extra accepted spellings that are not display names, checked only after no display name
        /// matched. Keys are compared after uppercasing, not after CleanString, so a key containing
        /// "-", " ", "_" or "." could never match, because cleaned input never contains those
        /// characters. For example, "AT-WMBUS-16" cleans to "ATWMBUS16". That matches no display
        /// name, since the table holds only the 16-1 and 16-2 names, so it resolves here to
        /// AtWmbus162. Two keys that are equal ignoring case would make the uppercased copy throw.
        /// </summary>
        private static readonly Dictionary<string, Types> DeviceTypeAliases = new Dictionary<string, Types>
        {
            {"AtWmbus16", Types.AtWmbus162},
            {"AtWmbusMr03", Types.AtWmbusMr03z},
            {"AtWmbusMr04", Types.AtWmbusMr04z},
            {"AtWmbusMr05", Types.AtWmbusMr05z},
            {"AtWmbusMr06", Types.AtWmbusMr06z},
            {"AtWmbusMr07", Types.AtWmbusMr07z},
            {"AtWmbusMr09", Types.AtWmbusMr09z},
            {"ATWMBUS18a", Types.AtWmbus18Ah},
            {"ATWMBUS18b", Types.AtWmbus18Bh}
        };

        /// <summary>
        /// Returns the display name by direct lookup with no normalisation, so the result is
        /// exactly the table text, including the non-breaking space in the MP130 name and
        /// characters such as "¼".
        /// </summary>
        public static string GetName(Types deviceType)
        {
            string result;
            // Fails for an enum value that has no table entry, such as an integer cast to Types
            // that no entry uses, and for an entry mapped to null or an empty string. Every entry
            // listed in the initializer has non-empty text.
            if (!DeviceTypeToString.TryGetValue(deviceType, out result) || string.IsNullOrEmpty(result))
                throw new ArgumentException("Invalid device type");

            return result;
        }

        /// <summary>
        /// Parses free-form text into an enum value, ignoring case and the characters CleanString
        /// strips. So "cn r 433 1 ra b", "CN_R_433_1_RA_B" and "CN-R-433-1-ra-B" all return
        /// CnR4331RaB. Any other punctuation must match exactly: "MWN 100 (IP68)" needs its
        /// parentheses and "JS 1,5-02" its comma.
        /// </summary>
        public static Types GetDeviceType(string deviceType)
        {
            // Cleaning happens before the emptiness check, so that check sees the normalised text
            // rather than the raw input.
            deviceType = CleanString(deviceType);

            // Input that is empty or consists only of stripped characters, such as " - ", cleans
            // to an empty string. It is rejected here with ArgumentNullException before any table
            // is searched.
            if (string.IsNullOrEmpty(deviceType))
            {
                throw new ArgumentNullException("deviceType");
            }

            // Builds a cleaned copy of the whole table on every call, then scans it linearly for
            // an entry whose cleaned name equals the cleaned input. ToDictionary cannot hit a
            // duplicate key here because it reuses the enum keys, which the source dictionary
            // already keeps unique. With no match, FirstOrDefault yields the default KeyValuePair:
            // a null Value and the enum's zero value as Key.
            var result = DeviceTypeToString
                .ToDictionary(e => e.Key, e => CleanString(e.Value))
                .FirstOrDefault(e => e.Value == deviceType);

            // A miss is detected through the null Value rather than the Key. The Key of a miss is
            // the enum's zero value, which cannot be told apart from a genuine match on that
            // value. Every listed display name is non-empty, so a real match never looks like a
            // miss.
            if (string.IsNullOrEmpty(result.Value))
            {
                Types type;
                // Alias keys are uppercased and then compared with the cleaned input. For example,
                // "ATWMBUS18a" becomes "ATWMBUS18A", which is the cleaned form of input such as
                // "at-wmbus-18a", and yields AtWmbus18Ah. The uppercased alias dictionary is
                // rebuilt each time this fallback runs.
                if (DeviceTypeAliases.ToDictionary(e => e.Key.ToUpper(), e => e.Value).TryGetValue(deviceType, out type))
                {
                    return type;
                }
                // Reached when neither a display name nor an alias matches. For example,
                // "AT-WMBUS-MR-08" cleans to "ATWMBUSMR08", but the table holds only
                // "AT-WMBUS-MR-08z" (cleaned "ATWMBUSMR08Z") and no alias covers it. A caller
                // catching ArgumentException also catches the empty-input ArgumentNullException,
                // which derives from it.
                throw new ArgumentException("Invalid device type name");
            }

            // Returned only for a display-name match; alias matches have already returned above.
            return result.Key;
        }

        /// <summary>
        /// Normalises a name for comparison by removing "-", " ", "_" and "." and uppercasing the
        /// rest. For example, "CN-R-433-1-ra-B" becomes "CNR4331RAB". The non-breaking space in one
        /// MP130 name is removed as well. Other characters are left in place.
        /// </summary>
        private static string CleanString(string e)
        {
            // Only these five characters are stripped. Adding one here changes how every display
            // name and every input compares, and may merge names that are distinct today.
            var ignoredChars = new[] {"-", " ", "_", ".", "\u00A0"};
            // The replacements run first and uppercasing comes last. For example, "MWN 100 (IP68)"
            // becomes "MWN100(IP68)", and "JS130 10-G1¼ Master C+" becomes "JS13010G1¼MASTERC+",
            // keeping the "¼" and the "+".
            return e.Replace(ignoredChars[0], "").Replace(ignoredChars[1], "").Replace(ignoredChars[2], "").Replace(ignoredChars[3], "").Replace(ignoredChars[4], "").ToUpper();
        }
    }
}

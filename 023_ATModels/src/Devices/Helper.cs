/*
 * Holds static lookup tables for device types and their model enums, and converts between a device
 * type, a model value and related .NET types. The static constructor fills three tables once: the
 * meter set each type belongs to, the measured values each type reports, and the configuration
 * security level of each type-and-model pair. The security table is keyed by an int that packs the
 * type into the upper bits and the model byte into the low 8 bits. ToUInt32 builds that key and
 * ToTypeAndModelPair takes it apart again. Three parallel switches map a Types value to its model
 * type, a model byte to a boxed model enum, and that enum back to a byte. GetDevicesTypesAndModels
 * uses the byte-to-enum switch to rebuild pairs from keys.
 */
using System;
using System.Collections.Generic;
using AT.Models.Devices.Models;

namespace AT.Models.Devices
{
    /// <summary>
    /// Static, so every table is shared by the whole process and built once by the static
    /// constructor before the first member is used. Nothing here locks. The methods below only read
    /// the tables after construction, but callers can change the two public lists, and every other
    /// user sees any such change.
    /// </summary>
    public static class Helper
    {

        /// <summary>
        /// Vrací pár Typ+set, např. Vodoměr+set vodoměru
        /// </summary>
        public static readonly List<KeyValuePair<Types, MeterSets>> DeviceTypeMeterSet;

        /// <summary>
        /// Vrací pár typ+měřená veličina, např Vodoměr+studená voda
        /// </summary>
        public static readonly List<KeyValuePair<Types, MeasuredValue>> DeviceTypeMeasuredValue;

        /// <summary>
        /// Mapuje typ + model na typ konfigurace
        /// </summary>
        private static readonly Dictionary<int, TypeOfConfigurationSecurity> ConfigurationSecuritySet;


        /// <summary>
        /// Runs once, on first access to any Helper member. An exception thrown here, such as a
        /// duplicate key in the security dictionary, surfaces as TypeInitializationException and
        /// leaves the class unusable for the rest of the process, so every later call fails too.
        /// The three tables are independent of each other. Only ConfigurationSecuritySet calls back
        /// into Helper, through the private ToUInt32 overloads.
        /// </summary>
        static Helper()
        {
            #region Dictionary TypeDevices - MeterSets

            // This is a list and not a dictionary, so one type may map to several sets. AtElvefenGsm01
            // appears under both WaterMeter and GasMeter, so callers must look for every matching
            // pair rather than a single one. The readonly modifier only fixes the reference; the
            // list itself can still be changed by any caller.
            DeviceTypeMeterSet = new List<KeyValuePair<Types, MeterSets>>
            {
                //Vodoměry
                new KeyValuePair<Types, MeterSets>(Types.AtWmbus01, MeterSets.WaterMeter),
                new KeyValuePair<Types, MeterSets>(Types.AtWmbus04, MeterSets.WaterMeter),
                new KeyValuePair<Types, MeterSets>(Types.AtWmbus07, MeterSets.WaterMeter),
                new KeyValuePair<Types, MeterSets>(Types.AtWmbus08, MeterSets.WaterMeter),
                new KeyValuePair<Types, MeterSets>(Types.AtWmbus082, MeterSets.WaterMeter),
                new KeyValuePair<Types, MeterSets>(Types.AtWmbus09, MeterSets.WaterMeter),
                new KeyValuePair<Types, MeterSets>(Types.AtWmbus10, MeterSets.WaterMeter),
                new KeyValuePair<Types, MeterSets>(Types.AtWmbus11, MeterSets.WaterMeter),
                new KeyValuePair<Types, MeterSets>(Types.AtWmbus112, MeterSets.WaterMeter),
                new KeyValuePair<Types, MeterSets>(Types.AtWmbus161, MeterSets.WaterMeter),
                new KeyValuePair<Types, MeterSets>(Types.AtWmbus162, MeterSets.WaterMeter),
                new KeyValuePair<Types, MeterSets>(Types.AtWmbus17, MeterSets.WaterMeter),
                new KeyValuePair<Types, MeterSets>(Types.AtWmbus172, MeterSets.WaterMeter),
                new KeyValuePair<Types, MeterSets>(Types.AtWmbus18Ah, MeterSets.WaterMeter),
                new KeyValuePair<Types, MeterSets>(Types.AtWmbus18Bh, MeterSets.WaterMeter),
                new KeyValuePair<Types, MeterSets>(Types.AtWmbus19, MeterSets.WaterMeter),
                new KeyValuePair<Types, MeterSets>(Types.CalviVo, MeterSets.WaterMeter),
                new KeyValuePair<Types, MeterSets>(Types.SolvoDexNa2, MeterSets.WaterMeter),
                new KeyValuePair<Types, MeterSets>(Types.SolvoDexNa3, MeterSets.WaterMeter),
                new KeyValuePair<Types, MeterSets>(Types.SolvoDexNa4, MeterSets.WaterMeter),
                new KeyValuePair<Types, MeterSets>(Types.SolvoDexNa5, MeterSets.WaterMeter),
                new KeyValuePair<Types, MeterSets>(Types.SolvoDexNa6, MeterSets.WaterMeter),
                new KeyValuePair<Types, MeterSets>(Types.AtElvefenGsm01, MeterSets.WaterMeter),
                //Kalorimetry
                new KeyValuePair<Types, MeterSets>(Types.AtWmbusMr01, MeterSets.HeatMeter),
                new KeyValuePair<Types, MeterSets>(Types.AtWmbusMr01z, MeterSets.HeatMeter),
                new KeyValuePair<Types, MeterSets>(Types.AtWmbusMr02, MeterSets.HeatMeter),
                new KeyValuePair<Types, MeterSets>(Types.AtWmbusMr02z, MeterSets.HeatMeter),
                new KeyValuePair<Types, MeterSets>(Types.AtWmbusMr03z, MeterSets.HeatMeter),
                new KeyValuePair<Types, MeterSets>(Types.AtWmbusMr04z, MeterSets.HeatMeter),
                new KeyValuePair<Types, MeterSets>(Types.AtWmbusMr05z, MeterSets.HeatMeter),
                new KeyValuePair<Types, MeterSets>(Types.AtWmbusMr06z, MeterSets.HeatMeter),
                new KeyValuePair<Types, MeterSets>(Types.AtWmbusMr07z, MeterSets.HeatMeter),
                new KeyValuePair<Types, MeterSets>(Types.AtWmbusMr08z, MeterSets.HeatMeter),
                new KeyValuePair<Types, MeterSets>(Types.AtWmbusMr09z, MeterSets.HeatMeter),
                new KeyValuePair<Types, MeterSets>(Types.AtWmbusMr10, MeterSets.HeatMeter),
                new KeyValuePair<Types, MeterSets>(Types.InvonicH, MeterSets.HeatMeter),
                //Kalkulátory
                new KeyValuePair<Types, MeterSets>(Types.Eitn305, MeterSets.HeatCostAllocator),
                new KeyValuePair<Types, MeterSets>(Types.Eitn3051, MeterSets.HeatCostAllocator),
                new KeyValuePair<Types, MeterSets>(Types.Eitn306, MeterSets.HeatCostAllocator),
                new KeyValuePair<Types, MeterSets>(Types.Ceris, MeterSets.HeatCostAllocator),
                new KeyValuePair<Types, MeterSets>(Types.CerisWmbus, MeterSets.HeatCostAllocator),
                //Plynoměry
                new KeyValuePair<Types, MeterSets>(Types.UnifloGxE, MeterSets.GasMeter),
                new KeyValuePair<Types, MeterSets>(Types.UnifloGxS, MeterSets.GasMeter),
                new KeyValuePair<Types, MeterSets>(Types.AtWmbusG01, MeterSets.GasMeter),
                new KeyValuePair<Types, MeterSets>(Types.AtElvefenGsm01, MeterSets.GasMeter),
                new KeyValuePair<Types, MeterSets>(Types.Ultrimis, MeterSets.WaterMeter),
				//Allmess
				new KeyValuePair<Types, MeterSets>(Types.AptWmbusNa1, MeterSets.WaterMeter),

            };
            #endregion
            #region Dictionary TypeDevices - MeasuredValue

            // As with the meter-set list, one type may appear under several values, so a lookup
            // must collect every matching pair. For example, AtWmbus01 yields both ColdWaterVolume
            // and HotWaterVolume, and AtElvefenGsm01 also yields GasVolume. Types with no entry
            // here, such as AtWmbus02, produce no pair at all.
            DeviceTypeMeasuredValue = new List<KeyValuePair<Types, MeasuredValue>>
            {
                //Studená voda
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus01, MeasuredValue.ColdWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus04, MeasuredValue.ColdWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus07, MeasuredValue.ColdWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus08, MeasuredValue.ColdWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus082, MeasuredValue.ColdWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus09, MeasuredValue.ColdWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus10, MeasuredValue.ColdWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus11, MeasuredValue.ColdWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus112, MeasuredValue.ColdWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus161, MeasuredValue.ColdWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus162, MeasuredValue.ColdWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus17, MeasuredValue.ColdWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus172, MeasuredValue.ColdWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus18Ah, MeasuredValue.ColdWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus18Bh, MeasuredValue.ColdWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus19, MeasuredValue.ColdWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.CalviVo, MeasuredValue.ColdWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.SolvoDexNa2, MeasuredValue.ColdWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.SolvoDexNa3, MeasuredValue.ColdWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.SolvoDexNa4, MeasuredValue.ColdWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.SolvoDexNa5, MeasuredValue.ColdWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.SolvoDexNa6, MeasuredValue.ColdWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtElvefenGsm01, MeasuredValue.ColdWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.Ultrimis, MeasuredValue.ColdWaterVolume),

                //Teplá voda
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus01, MeasuredValue.HotWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus04, MeasuredValue.HotWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus07, MeasuredValue.HotWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus08, MeasuredValue.HotWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus082, MeasuredValue.HotWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus09, MeasuredValue.HotWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus10, MeasuredValue.HotWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus11, MeasuredValue.HotWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus112, MeasuredValue.HotWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus161, MeasuredValue.HotWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus162, MeasuredValue.HotWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus17, MeasuredValue.HotWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus172, MeasuredValue.HotWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus18Ah, MeasuredValue.HotWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus18Bh, MeasuredValue.HotWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.Ultrimis, MeasuredValue.HotWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbus19, MeasuredValue.HotWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.CalviVo, MeasuredValue.HotWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.SolvoDexNa2, MeasuredValue.HotWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.SolvoDexNa3, MeasuredValue.HotWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.SolvoDexNa4, MeasuredValue.HotWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.SolvoDexNa5, MeasuredValue.HotWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.SolvoDexNa6, MeasuredValue.HotWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtElvefenGsm01, MeasuredValue.HotWaterVolume),
               
                //Kalorimetry
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbusMr01, MeasuredValue.HeatEnergyConsumption),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbusMr01z, MeasuredValue.HeatEnergyConsumption),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbusMr02, MeasuredValue.HeatEnergyConsumption),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbusMr02z, MeasuredValue.HeatEnergyConsumption),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbusMr03z, MeasuredValue.HeatEnergyConsumption),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbusMr03z, MeasuredValue.HeatEnergyConsumption),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbusMr03z, MeasuredValue.HeatEnergyConsumption),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbusMr04z, MeasuredValue.HeatEnergyConsumption),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbusMr05z, MeasuredValue.HeatEnergyConsumption),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbusMr06z, MeasuredValue.HeatEnergyConsumption),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbusMr07z, MeasuredValue.HeatEnergyConsumption),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbusMr08z, MeasuredValue.HeatEnergyConsumption),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbusMr09z, MeasuredValue.HeatEnergyConsumption),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbusMr10, MeasuredValue.HeatEnergyConsumption),
                new KeyValuePair<Types, MeasuredValue>(Types.InvonicH, MeasuredValue.HeatEnergyConsumption),
                //Kalkulátory
                new KeyValuePair<Types, MeasuredValue>(Types.Eitn305, MeasuredValue.HeatEnergyCosts),
                new KeyValuePair<Types, MeasuredValue>(Types.Eitn3051, MeasuredValue.HeatEnergyCosts),
                new KeyValuePair<Types, MeasuredValue>(Types.Eitn306, MeasuredValue.HeatEnergyCosts),
                new KeyValuePair<Types, MeasuredValue>(Types.Ceris, MeasuredValue.HeatEnergyCosts),
                new KeyValuePair<Types, MeasuredValue>(Types.CerisWmbus, MeasuredValue.HeatEnergyCosts),
                //Plynoměry
                new KeyValuePair<Types, MeasuredValue>(Types.UnifloGxE, MeasuredValue.GasVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.UnifloGxS, MeasuredValue.GasVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtWmbusG01, MeasuredValue.GasVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtElvefenGsm01, MeasuredValue.GasVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AtElvefenGsm01, MeasuredValue.GasVolume),

                //Allmess
                new KeyValuePair<Types, MeasuredValue>(Types.AptWmbusNa1, MeasuredValue.ColdWaterVolume),
                new KeyValuePair<Types, MeasuredValue>(Types.AptWmbusNa1, MeasuredValue.HotWaterVolume),
            };
            #endregion

            #region Dictionary Types Model Typ konfigurace (Full,Limit,Minimal)
            // Each key is ToUInt32(type, model). For example, a type whose underlying value is 3
            // with model byte 1 gives (3 << 8) | 1 = 769. A dictionary initializer calls Add, so
            // two entries that produce the same key throw ArgumentException during static
            // construction. Model members are passed as Enum and go through Convert.ToByte, which
            // throws OverflowException for a value outside 0–255. Only pairs listed here have a
            // security level: GetConfigurationSecurity throws for anything else, and
            // GetDevicesTypesAndModels can only return pairs decoded from these keys.
            ConfigurationSecuritySet = new Dictionary<int, TypeOfConfigurationSecurity>
            {
                //Vodoměry
                { ToUInt32(Types.AtWmbus01,AtWmbus01.Basic), TypeOfConfigurationSecurity.Minimal },
                { ToUInt32(Types.AtWmbus01,AtWmbus01._1), TypeOfConfigurationSecurity.Minimal },
                { ToUInt32(Types.AtWmbus02,AtWmbus02.Basic),TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.AtWmbus021,AtWmbus021.Basic),TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.AtWmbusUsb01,AtWmbusUsb01.Basic),TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.AtWmbus04,AtWmbus04.Basic), TypeOfConfigurationSecurity.Minimal },
                { ToUInt32(Types.AtWmbus04,AtWmbus04._1), TypeOfConfigurationSecurity.Minimal },
                { ToUInt32(Types.AtWmbus051,AtWmbus051.Basic), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.AtWmbus051,AtWmbus051._D), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.AtWmbus051,AtWmbus051._H), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.AtWmbus052,AtWmbus052.Basic), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.AtWmbus052,AtWmbus052._D), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.AtWmbus052,AtWmbus052._H), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.AtWmbus053,AtWmbus053.Basic), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.AtWmbus053,AtWmbus053._D), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.AtWmbus053,AtWmbus053._H), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.AtWmbus054,AtWmbus054.Basic), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.AtWmbus054,AtWmbus054._D), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.AtWmbus054,AtWmbus054._H), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.AtWmbus06th,AtWmbus06th.Basic), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.AtWmbus061,AtWmbus061.Basic), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.AtWmbus062,AtWmbus062.Basic), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.AtWmbus07,AtWmbus07.Basic), TypeOfConfigurationSecurity.Minimal },
                { ToUInt32(Types.AtWmbus07,AtWmbus07._1), TypeOfConfigurationSecurity.Minimal },
                { ToUInt32(Types.AtWmbus08,AtWmbus08.Basic), TypeOfConfigurationSecurity.Minimal },
                { ToUInt32(Types.AtWmbus08,AtWmbus08._1), TypeOfConfigurationSecurity.Minimal },
                { ToUInt32(Types.AtWmbus08,AtWmbus08._H), TypeOfConfigurationSecurity.Minimal },
                { ToUInt32(Types.AtWmbus082,AtWmbus082.Basic), TypeOfConfigurationSecurity.Minimal },
                { ToUInt32(Types.AtWmbus09,AtWmbus09.Basic), TypeOfConfigurationSecurity.Minimal },
                { ToUInt32(Types.AtWmbus09,AtWmbus09._H), TypeOfConfigurationSecurity.Minimal },
                { ToUInt32(Types.AtWmbus09,AtWmbus09._1), TypeOfConfigurationSecurity.Minimal },
                { ToUInt32(Types.AtWmbus10,AtWmbus10.Basic), TypeOfConfigurationSecurity.Minimal },
                { ToUInt32(Types.AtWmbus10,AtWmbus10._H), TypeOfConfigurationSecurity.Minimal },
                { ToUInt32(Types.AtWmbus10,AtWmbus10._1), TypeOfConfigurationSecurity.Minimal },
                { ToUInt32(Types.AtWmbus11,AtWmbus11.Basic), TypeOfConfigurationSecurity.Minimal },
                { ToUInt32(Types.AtWmbus11,AtWmbus11._H), TypeOfConfigurationSecurity.Minimal },
                { ToUInt32(Types.AtWmbus11,AtWmbus11._1), TypeOfConfigurationSecurity.Minimal },
                { ToUInt32(Types.AtWmbus112,AtWmbus112.Basic), TypeOfConfigurationSecurity.Minimal },
                { ToUInt32(Types.AtWmbus112,AtWmbus112._H), TypeOfConfigurationSecurity.Minimal },
                { ToUInt32(Types.AtWmbus112,AtWmbus112._1), TypeOfConfigurationSecurity.Minimal },
                { ToUInt32(Types.AtWmbus161,AtWmbus161.Basic), TypeOfConfigurationSecurity.Limit },
                { ToUInt32(Types.AtWmbus162,AtWmbus162.Basic), TypeOfConfigurationSecurity.Limit },
                { ToUInt32(Types.AtWmbus162,AtWmbus162._1), TypeOfConfigurationSecurity.Limit },
                { ToUInt32(Types.AtWmbus162,AtWmbus162._A), TypeOfConfigurationSecurity.Limit },
                { ToUInt32(Types.AtWmbus162,AtWmbus162._A_1), TypeOfConfigurationSecurity.Limit },
                { ToUInt32(Types.AtWmbus162,AtWmbus162._H), TypeOfConfigurationSecurity.Limit },
                { ToUInt32(Types.AtWmbus17,AtWmbus17.Basic), TypeOfConfigurationSecurity.Limit },
                { ToUInt32(Types.AtWmbus172,AtWmbus17.Basic), TypeOfConfigurationSecurity.Limit },
                { ToUInt32(Types.AtWmbus18Ah,AtWmbus18Ah.Basic), TypeOfConfigurationSecurity.Limit },
                { ToUInt32(Types.AtWmbus18Bh,AtWmbus18Bh.Basic), TypeOfConfigurationSecurity.Limit },
                { ToUInt32(Types.AtWmbus19,AtWmbus19.Basic), TypeOfConfigurationSecurity.Limit },
                { ToUInt32(Types.AtWmbus19,AtWmbus19._1), TypeOfConfigurationSecurity.Limit },
                { ToUInt32(Types.CalviVo,CalviVo._02_21_1_1_01), TypeOfConfigurationSecurity.Limit },
                { ToUInt32(Types.SolvoDexNa2,SolvoDexNa2._01_21_1_1_02), TypeOfConfigurationSecurity.Limit },
                { ToUInt32(Types.SolvoDexNa3,SolvoDexNa3._01_21_1_1_03), TypeOfConfigurationSecurity.Limit },
                { ToUInt32(Types.SolvoDexNa4,SolvoDexNa4._01_21_1_1_04), TypeOfConfigurationSecurity.Limit },
                { ToUInt32(Types.SolvoDexNa5,SolvoDexNa5._01_24_1_1_05), TypeOfConfigurationSecurity.Limit },
                { ToUInt32(Types.SolvoDexNa6,SolvoDexNa6._01_24_1_1_06), TypeOfConfigurationSecurity.Limit },
                //Kalorimetry
                { ToUInt32(Types.AtWmbusMr01,AtWmbusMr01.Basic), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.AtWmbusMr01z,AtWmbusMr01z.Basic), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.AtWmbusMr02,AtWmbusMr02.Basic), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.AtWmbusMr02z,AtWmbusMr02z.Basic), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.AtWmbusMr03z,AtWmbusMr03z.Basic), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.AtWmbusMr04z,AtWmbusMr04z.Basic), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.AtWmbusMr05z,AtWmbusMr05z.Basic), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.AtWmbusMr06z,AtWmbusMr06z.Basic), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.AtWmbusMr07z,AtWmbusMr07z.Basic), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.AtWmbusMr08z,AtWmbusMr08z.Basic), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.AtWmbusMr09z,AtWmbusMr09z.Basic), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.AtWmbusMr10,AtWmbusMr10.Basic), TypeOfConfigurationSecurity.Full },
                //Kalkulátory
                { ToUInt32(Types.Eitn305,Eitn305.Basic), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.Eitn3051,Eitn3051.Basic), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.Eitn306,Eitn306.Basic), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.Ceris,Ceris.Basic), TypeOfConfigurationSecurity.Limit },
                { ToUInt32(Types.CerisWmbus,Ceris.Basic), TypeOfConfigurationSecurity.Limit },
                //Plynoměry
                { ToUInt32(Types.UnifloGxE,UnifloGxE.Basic), TypeOfConfigurationSecurity.Full },
                { ToUInt32(Types.UnifloGxS,UnifloGxS.Basic), TypeOfConfigurationSecurity.Limit },
                { ToUInt32(Types.AtWmbusG01,AtWmbusG01.Basic), TypeOfConfigurationSecurity.Limit },
                { ToUInt32(Types.AtElvefenGsm01,AtElvefenGsm01.Basic), TypeOfConfigurationSecurity.Minimal },
                { ToUInt32(Types.AtElvefenGsm01,AtElvefenGsm01._L), TypeOfConfigurationSecurity.Minimal },
                { ToUInt32(Types.AtElvefenGsm01,AtElvefenGsm01._RS), TypeOfConfigurationSecurity.Minimal },
                //Teplotní čidla
                { ToUInt32(Types.AptGsmUt1,AptGsmUt1._03_24_1_1_1_01), TypeOfConfigurationSecurity.Minimal },
                //Allmess
                { ToUInt32(Types.Ultrimis,Ultrimis.Basic), TypeOfConfigurationSecurity.Limit },
                { ToUInt32(Types.AptWmbusNa1,AptWmbusNa1.Basic), TypeOfConfigurationSecurity.Limit },
                { ToUInt32(Types.AptVerti1,Ultrimis.Basic), TypeOfConfigurationSecurity.Full },
				{ ToUInt32(Types.InvonicH,InvonicH.Basic), TypeOfConfigurationSecurity.Limit },
            };
            #endregion
        }

        /// <summary>
        /// Provede konverzi enumeratoru na prislusny typ
        /// </summary>
        public static Type GetTypeModels(Types type)
        {
            // Maps a device type to the Type of the model enum that GetTypeModel casts to for that
            // device, so callers can list or parse its models with the Enum APIs. Unlike the two
            // GetTypeModel overloads, this switch does not throw for an unknown type; its default
            // returns typeof(Basic). The labels here, in GetTypeModel(Types, byte) and in
            // GetTypeModel(Types, Enum) are the same and in the same order. A new device type
            // needs a case in all three to behave consistently.
            switch (type)
            {
                // AptGsmUt1 has a security entry for one model but no pair in DeviceTypeMeterSet
                // or DeviceTypeMeasuredValue, so searches of those two lists find nothing for it.
                case Types.AptGsmUt1:
                    return typeof(AptGsmUt1);
                // CalviVo and SolvoDexNa2 to SolvoDexNa6 each have exactly one security entry,
                // keyed by a single numbered model member. Any other model byte for these types
                // makes GetConfigurationSecurity throw.
                case Types.CalviVo:
                    return typeof(CalviVo);
                case Types.SolvoDexNa2:
                    return typeof(SolvoDexNa2);
                case Types.SolvoDexNa3:
                    return typeof(SolvoDexNa3);
                case Types.SolvoDexNa4:
                    return typeof(SolvoDexNa4);
                case Types.SolvoDexNa5:
                    return typeof(SolvoDexNa5);
                case Types.SolvoDexNa6:
                    return typeof(SolvoDexNa6);
                // The five types from here through AtKGsmRs232th, and AtMbusNeo02 below, have
                // model enums but no entry in ConfigurationSecuritySet. GetConfigurationSecurity
                // therefore throws for every model of them, and GetDevicesTypesAndModels never
                // returns them.
                case Types.AtKEthRs232:
                    return typeof(AtkEthRs232);
                // The label and the returned type are spelled differently here (AtKGsmRs2323Gth
                // against AtGsmRs2323Gth). The other two switches use the same pairing, so keep
                // all three in step if either name changes.
                case Types.AtKGsmRs2323Gth:
                    return typeof(AtGsmRs2323Gth);
                case Types.AtKEthRs232Th:
                    return typeof(AtkEthRs232Th);
                case Types.AtKEthRs485Rs232:
                    return typeof(AtkEthRs485Rs232);
                case Types.AtKGsmRs232th:
                    return typeof(AtkGsmRs232th);
                case Types.AtMbusNeo02:
                    return typeof(AtMbusNeo02);
                // AtElvefenGsm01 has security entries for models Basic, _L and _RS, all Minimal,
                // and appears under both WaterMeter and GasMeter in DeviceTypeMeterSet. The type
                // returned here is the enum those three model members belong to.
                case Types.AtElvefenGsm01:
                    return typeof(AtElvefenGsm01);
                // Among the AtWmbus water types handled here, 02, 021, 051 to 054, 061, 062 and
                // 06th have Full security entries but no pair in either public list. The others
                // from 01 to 19 appear as WaterMeter with both cold and hot water volume.
                case Types.AtWmbus01:
                    return typeof(AtWmbus01);
                case Types.AtWmbus02:
                    return typeof(AtWmbus02);
                case Types.AtWmbus021:
                    return typeof(AtWmbus021);
                case Types.AtWmbus04:
                    return typeof(AtWmbus04);
                case Types.AtWmbus051:
                    return typeof(AtWmbus051);
                case Types.AtWmbus052:
                    return typeof(AtWmbus052);
                case Types.AtWmbus053:
                    return typeof(AtWmbus053);
                case Types.AtWmbus054:
                    return typeof(AtWmbus054);
                case Types.AtWmbus061:
                    return typeof(AtWmbus061);
                case Types.AtWmbus062:
                    return typeof(AtWmbus062);
                case Types.AtWmbus06th:
                    return typeof(AtWmbus06th);
                case Types.AtWmbus07:
                    return typeof(AtWmbus07);
                case Types.AtWmbus08:
                    return typeof(AtWmbus08);
                case Types.AtWmbus082:
                    return typeof(AtWmbus082);
                case Types.AtWmbus09:
                    return typeof(AtWmbus09);
                case Types.AtWmbus10:
                    return typeof(AtWmbus10);
                case Types.AtWmbus11:
                    return typeof(AtWmbus11);
                case Types.AtWmbus112:
                    return typeof(AtWmbus112);
                case Types.AtWmbus161:
                    return typeof(AtWmbus161);
                case Types.AtWmbus162:
                    return typeof(AtWmbus162);
                case Types.AtWmbus17:
                    return typeof(AtWmbus17);
                case Types.AtWmbus172:
                    return typeof(AtWmbus172);
                case Types.AtWmbus18Ah:
                    return typeof(AtWmbus18Ah);
                case Types.AtWmbus18Bh:
                    return typeof(AtWmbus18Bh);
                case Types.AtWmbus19:
                    return typeof(AtWmbus19);
                case Types.AtWmbusG01:
                    return typeof(AtWmbusG01);
                // Each AtWmbusMr type maps to HeatMeter and HeatEnergyConsumption and has a single
                // security entry, Full, for its Basic model. Any other model byte for them makes
                // GetConfigurationSecurity throw.
                case Types.AtWmbusMr01:
                    return typeof(AtWmbusMr01);
                case Types.AtWmbusMr01z:
                    return typeof(AtWmbusMr01z);
                case Types.AtWmbusMr02:
                    return typeof(AtWmbusMr02);
                case Types.AtWmbusMr02z:
                    return typeof(AtWmbusMr02z);
                case Types.AtWmbusMr03z:
                    return typeof(AtWmbusMr03z);
                case Types.AtWmbusMr04z:
                    return typeof(AtWmbusMr04z);
                case Types.AtWmbusMr05z:
                    return typeof(AtWmbusMr05z);
                case Types.AtWmbusMr06z:
                    return typeof(AtWmbusMr06z);
                case Types.AtWmbusMr07z:
                    return typeof(AtWmbusMr07z);
                case Types.AtWmbusMr08z:
                    return typeof(AtWmbusMr08z);
                case Types.AtWmbusMr09z:
                    return typeof(AtWmbusMr09z);
                case Types.AtWmbusMr10:
                    return typeof(AtWmbusMr10);
                case Types.AtWmbusUsb01:
                    return typeof(AtWmbusUsb01);
                // Eitn305, Eitn3051 and Eitn306 map to HeatCostAllocator and HeatEnergyCosts with
                // Full security for Basic. Ceris and CerisWmbus share that set and value but are
                // Limit, so the security level cannot be inferred from the meter set.
                case Types.Eitn305:
                    return typeof(Eitn305);
                case Types.Eitn3051:
                    return typeof(Eitn3051);
                case Types.Eitn306:
                    return typeof(Eitn306);
                case Types.CerisWmbus:
                    return typeof(CerisWmbus);
                case Types.Ceris:
                    return typeof(Ceris);
                // UnifloGxE and UnifloGxS share GasMeter and GasVolume but differ in security: GxE
                // Basic is Full and GxS Basic is Limit.
                case Types.UnifloGxE:
                    return typeof(UnifloGxE);
                case Types.UnifloGxS:
                    return typeof(UnifloGxS);
                case Types.Ultrimis:
                    return typeof(Ultrimis);
                case Types.AptWmbusNa1:
                    return typeof(AptWmbusNa1);
                case Types.AptVerti1:
                    return typeof(AptVerti1); 
                // InvonicH is in HeatMeter and HeatEnergyConsumption like the AtWmbusMr types, but
                // its Basic model is Limit rather than Full.
                case Types.InvonicH:
                    return typeof(InvonicH);
                // Any type without a case falls through to Basic instead of throwing, including a
                // value not declared in Types. A caller therefore cannot tell an unmapped type
                // from one whose model type is Basic.
                default:
                    return typeof(Basic);
            }
        }

        /// <summary>
        /// Provede konverzi na enumerator daneho typu
        /// </summary>
        /// <param name="type">Typ Zarizeni</param>
        /// <param name="enumValue">hodnota</param>
        /// <returns>Provede konverzi enumeratoru na prislusny typ</returns>
        public static Enum GetTypeModel(Types type, byte enumValue)
        {
            // Turns a raw model byte, such as the low byte of a ConfigurationSecuritySet key, into
            // the boxed model enum for the given type. The cast never checks that the byte names a
            // declared member: for a model enum with members 0 and 1, a byte of 7 still returns
            // that enum holding 7, and Enum.IsDefined is needed to detect this. Its signature
            // matches Func<Types, byte, Enum>, which lets GetDevicesTypesAndModels pass it to
            // ToTypeAndModelPair.
            switch (type)
            {
                case Types.AptGsmUt1:
                    return (AptGsmUt1)enumValue;
                case Types.CalviVo:
                    return (CalviVo)enumValue;
                case Types.SolvoDexNa2:
                    return (SolvoDexNa2)enumValue;
                case Types.SolvoDexNa3:
                    return (SolvoDexNa3)enumValue;
                case Types.SolvoDexNa4:
                    return (SolvoDexNa4)enumValue;
                case Types.SolvoDexNa5:
                    return (SolvoDexNa5)enumValue;
                case Types.SolvoDexNa6:
                    return (SolvoDexNa6)enumValue;
                case Types.AtKEthRs232:
                    return (AtkEthRs232)enumValue;
                case Types.AtKGsmRs2323Gth:
                    return (AtGsmRs2323Gth)enumValue;
                case Types.AtKEthRs232Th:
                    return (AtkEthRs232Th)enumValue;
                case Types.AtKEthRs485Rs232:
                    return (AtkEthRs485Rs232)enumValue;
                case Types.AtKGsmRs232th:
                    return (AtkGsmRs232th)enumValue;
                case Types.AtMbusNeo02:
                    return (AtMbusNeo02)enumValue;
                case Types.AtElvefenGsm01:
                    return (AtElvefenGsm01)enumValue;
                case Types.AtWmbus01:
                    return (AtWmbus01)enumValue;
                case Types.AtWmbus02:
                    return (AtWmbus02)enumValue;
                case Types.AtWmbus021:
                    return (AtWmbus021)enumValue;
                case Types.AtWmbus04:
                    return (AtWmbus04)enumValue;
                case Types.AtWmbus051:
                    return (AtWmbus051)enumValue;
                case Types.AtWmbus052:
                    return (AtWmbus052)enumValue;
                case Types.AtWmbus053:
                    return (AtWmbus053)enumValue;
                case Types.AtWmbus054:
                    return (AtWmbus054)enumValue;
                case Types.AtWmbus061:
                    return (AtWmbus061)enumValue;
                case Types.AtWmbus062:
                    return (AtWmbus062)enumValue;
                case Types.AtWmbus06th:
                    return (AtWmbus06th)enumValue;
                case Types.AtWmbus07:
                    return (AtWmbus07)enumValue;
                case Types.AtWmbus08:
                    return (AtWmbus08)enumValue;
                case Types.AtWmbus082:
                    return (AtWmbus082)enumValue;
                case Types.AtWmbus09:
                    return (AtWmbus09)enumValue;
                case Types.AtWmbus10:
                    return (AtWmbus10)enumValue;
                case Types.AtWmbus11:
                    return (AtWmbus11)enumValue;
                case Types.AtWmbus112:
                    return (AtWmbus112)enumValue;
                case Types.AtWmbus161:
                    return (AtWmbus161)enumValue;
                case Types.AtWmbus162:
                    return (AtWmbus162)enumValue;
                case Types.AtWmbus17:
                    return (AtWmbus17)enumValue;
                case Types.AtWmbus172:
                    return (AtWmbus172)enumValue;
                case Types.AtWmbus18Ah:
                    return (AtWmbus18Ah)enumValue;
                case Types.AtWmbus18Bh:
                    return (AtWmbus18Bh)enumValue;
                case Types.AtWmbus19:
                    return (AtWmbus19)enumValue;
                case Types.AtWmbusG01:
                    return (AtWmbusG01)enumValue;
                case Types.AtWmbusMr01:
                    return (AtWmbusMr01)enumValue;
                case Types.AtWmbusMr01z:
                    return (AtWmbusMr01z)enumValue;
                case Types.AtWmbusMr02:
                    return (AtWmbusMr02)enumValue;
                case Types.AtWmbusMr02z:
                    return (AtWmbusMr02z)enumValue;
                case Types.AtWmbusMr03z:
                    return (AtWmbusMr03z)enumValue;
                case Types.AtWmbusMr04z:
                    return (AtWmbusMr04z)enumValue;
                case Types.AtWmbusMr05z:
                    return (AtWmbusMr05z)enumValue;
                case Types.AtWmbusMr06z:
                    return (AtWmbusMr06z)enumValue;
                case Types.AtWmbusMr07z:
                    return (AtWmbusMr07z)enumValue;
                case Types.AtWmbusMr08z:
                    return (AtWmbusMr08z)enumValue;
                case Types.AtWmbusMr09z:
                    return (AtWmbusMr09z)enumValue;
                case Types.AtWmbusMr10:
                    return (AtWmbusMr10)enumValue;
                case Types.AtWmbusUsb01:
                    return (AtWmbusUsb01)enumValue;
                case Types.Eitn305:
                    return (Eitn305)enumValue;
                case Types.Eitn3051:
                    return (Eitn3051)enumValue;
                case Types.Eitn306:
                    return (Eitn306)enumValue;
                case Types.CerisWmbus:
                    return (CerisWmbus)enumValue;
                case Types.Ceris:
                    return (Ceris)enumValue;
                case Types.UnifloGxE:
                    return (UnifloGxE)enumValue; 
                case Types.UnifloGxS:
                    return (UnifloGxS)enumValue;
                case Types.Ultrimis:
                    return (Ultrimis)enumValue;
                case Types.AptWmbusNa1:
                    return (AptWmbusNa1)enumValue;
                case Types.AptVerti1:
                    return (AptVerti1)enumValue;
                case Types.InvonicH:
                    return (InvonicH)enumValue;
                // Unlike GetTypeModels, an unknown type here throws a plain System.Exception
                // rather than falling back to a default, so callers must catch Exception itself to
                // handle it.
                default:
                    throw new Exception("Unable to return model enum for specified type.");
            }
        }

        /// <summary>
        /// Prevod enumeratoru na byte
        /// </summary>
        public static byte GetTypeModel(Types type, Enum enumValue)
        {
            // Inverse of GetTypeModel(Types, byte): it casts the Enum to the model enum selected
            // by type and narrows it to a byte. The round trip keeps model values in 0–255 intact;
            // for example, GetTypeModel(t, GetTypeModel(t, (byte)2)) returns 2 for any listed t.
            // The type argument alone chooses the case, so it has to agree with the enum actually
            // passed.
            switch (type)
            {
                case Types.AptGsmUt1:
                    return (byte)(AptGsmUt1)enumValue;
                case Types.CalviVo:
                    return (byte)(CalviVo)enumValue;
                case Types.SolvoDexNa2:
                    return (byte)(SolvoDexNa2)enumValue;
                case Types.SolvoDexNa3:
                    return (byte)(SolvoDexNa3)enumValue;
                case Types.SolvoDexNa4:
                    return (byte)(SolvoDexNa4)enumValue;
                case Types.SolvoDexNa5:
                    return (byte)(SolvoDexNa5)enumValue;
                case Types.SolvoDexNa6:
                    return (byte)(SolvoDexNa6)enumValue;
                case Types.AtKEthRs232:
                    return (byte)(AtkEthRs232)enumValue;
                case Types.AtKGsmRs2323Gth:
                    return (byte)(AtGsmRs2323Gth)enumValue;
                case Types.AtKEthRs232Th:
                    return (byte)(AtkEthRs232Th)enumValue;
                case Types.AtKEthRs485Rs232:
                    return (byte)(AtkEthRs485Rs232)enumValue;
                case Types.AtKGsmRs232th:
                    return (byte)(AtkGsmRs232th)enumValue;
                case Types.AtMbusNeo02:
                    return (byte)(AtMbusNeo02)enumValue;
                case Types.AtElvefenGsm01:
                    return (byte)(AtElvefenGsm01)enumValue;
                case Types.AtWmbus01:
                    return (byte)(AtWmbus01)enumValue;
                case Types.AtWmbus02:
                    return (byte)(AtWmbus02)enumValue;
                case Types.AtWmbus021:
                    return (byte)(AtWmbus021)enumValue;
                case Types.AtWmbus04:
                    return (byte)(AtWmbus04)enumValue;
                case Types.AtWmbus051:
                    return (byte)(AtWmbus051)enumValue;
                case Types.AtWmbus052:
                    return (byte)(AtWmbus052)enumValue;
                case Types.AtWmbus053:
                    return (byte)(AtWmbus053)enumValue;
                case Types.AtWmbus054:
                    return (byte)(AtWmbus054)enumValue;
                case Types.AtWmbus061:
                    return (byte)(AtWmbus061)enumValue;
                case Types.AtWmbus062:
                    return (byte)(AtWmbus062)enumValue;
                case Types.AtWmbus06th:
                    return (byte)(AtWmbus06th)enumValue;
                case Types.AtWmbus07:
                    return (byte)(AtWmbus07)enumValue;
                case Types.AtWmbus08:
                    return (byte)(AtWmbus08)enumValue;
                case Types.AtWmbus082:
                    return (byte)(AtWmbus082)enumValue;
                case Types.AtWmbus09:
                    return (byte)(AtWmbus09)enumValue;
                case Types.AtWmbus10:
                    return (byte)(AtWmbus10)enumValue;
                case Types.AtWmbus11:
                    return (byte)(AtWmbus11)enumValue;
                case Types.AtWmbus112:
                    return (byte)(AtWmbus112)enumValue;
                case Types.AtWmbus161:
                    return (byte)(AtWmbus161)enumValue;
                case Types.AtWmbus162:
                    return (byte)(AtWmbus162)enumValue;
                case Types.AtWmbus17:
                    return (byte)(AtWmbus17)enumValue;
                case Types.AtWmbus172:
                    return (byte)(AtWmbus172)enumValue;
                case Types.AtWmbus18Ah:
                    return (byte)(AtWmbus18Ah)enumValue;
                case Types.AtWmbus18Bh:
                    return (byte)(AtWmbus18Bh)enumValue;
                case Types.AtWmbus19:
                    return (byte)(AtWmbus19)enumValue;
                case Types.AtWmbusG01:
                    return (byte)(AtWmbusG01)enumValue;
                case Types.AtWmbusMr01:
                    return (byte)(AtWmbusMr01)enumValue;
                case Types.AtWmbusMr01z:
                    return (byte)(AtWmbusMr01z)enumValue;
                case Types.AtWmbusMr02:
                    return (byte)(AtWmbusMr02)enumValue;
                case Types.AtWmbusMr02z:
                    return (byte)(AtWmbusMr02z)enumValue;
                case Types.AtWmbusMr03z:
                    return (byte)(AtWmbusMr03z)enumValue;
                case Types.AtWmbusMr04z:
                    return (byte)(AtWmbusMr04z)enumValue;
                case Types.AtWmbusMr05z:
                    return (byte)(AtWmbusMr05z)enumValue;
                case Types.AtWmbusMr06z:
                    return (byte)(AtWmbusMr06z)enumValue;
                case Types.AtWmbusMr07z:
                    return (byte)(AtWmbusMr07z)enumValue;
                case Types.AtWmbusMr08z:
                    return (byte)(AtWmbusMr08z)enumValue;
                case Types.AtWmbusMr09z:
                    return (byte)(AtWmbusMr09z)enumValue;
                case Types.AtWmbusMr10:
                    return (byte)(AtWmbusMr10)enumValue;
                case Types.AtWmbusUsb01:
                    return (byte)(AtWmbusUsb01)enumValue;
                case Types.Eitn305:
                    return (byte)(Eitn305)enumValue;
                case Types.Eitn3051:
                    return (byte)(Eitn3051)enumValue;
                case Types.Eitn306:
                    return (byte)(Eitn306)enumValue;
                case Types.CerisWmbus:
                    return (byte)(CerisWmbus)enumValue;
                case Types.Ceris:
                    return (byte)(Ceris)enumValue;
                case Types.UnifloGxE:
                    return (byte)(UnifloGxE)enumValue;
                case Types.UnifloGxS:
                    return (byte)(UnifloGxS)enumValue;
                case Types.Ultrimis:
                    return (byte)(Ultrimis)enumValue;
                case Types.AptWmbusNa1:
                    return (byte)(AptWmbusNa1)enumValue;
                case Types.AptVerti1:
                    return (byte)(AptVerti1)enumValue;
                case Types.InvonicH:
                    return (byte)(InvonicH)enumValue;
                // Same fallback as the byte overload: an unlisted type throws System.Exception
                // with the same message.
                default:
                    throw new Exception("Unable to return model enum for specified type.");
            }
        }

        /// <summary>
        /// Used only by the ConfigurationSecuritySet initializer, which passes model enum members.
        /// Convert.ToByte reduces a member to its numeric value and throws OverflowException if
        /// that value lies outside 0–255, so a model member with a larger value cannot be keyed
        /// here.
        /// </summary>
        private static int ToUInt32(Types type, Enum enumValue)
        {
            return ToUInt32(type, Convert.ToByte(enumValue));
        }

        /// <summary>
        /// Puts the type in bits 8 and up and the model in bits 0–7. For example, type value 12 and
        /// model 3 give (12 &lt;&lt; 8) | 3 = 3072 + 3 = 3075. The ushort cast keeps only the low
        /// 16 bits of the type, so keys stay within 0 to 16,777,215 and fit an int without becoming
        /// negative. Because the model fills the whole low byte, two different pairs never share a
        /// key while type values fit in 16 bits.
        /// </summary>
        private static int ToUInt32(Types type, byte enumValue)
        {
            // posunu typ o 8 bit vlevo a pak pricitu k tomu enumValue
            return ((ushort)type << 8) | enumValue;
        }



        /// <summary>
        /// Reverses ToUInt32. For key 3075, value &gt;&gt; 8 gives type 12 and the byte cast keeps
        /// the low 8 bits, model 3. The decoded type is cast without checking that Types declares
        /// it; keys built by ToUInt32 from declared Types values decode back to those same values.
        /// getEnum then turns the byte back into a boxed model enum, and it may throw for a type it
        /// does not handle.
        /// </summary>
        private static KeyValuePair<Types, Enum> ToTypeAndModelPair(int value, Func<Types, byte,Enum> getEnum)
        {
            // posunu o 8 bit vpravo a tim ziskam typ
            var type = (Types)(value >> 8);
            // orezu delku na 8 bit a tim ziskam model
            var model = (byte) value;
            // The model is held boxed as Enum, so callers cast it back to the concrete model enum,
            // or pass it to GetTypeModel(Types, Enum), to get its value.
            return new KeyValuePair<Types, Enum>(type, getEnum(type, model));
        }

        /// <summary>
        /// Pro predany type a zarizneni vrati Typ konfigurace
        /// </summary>
        public static TypeOfConfigurationSecurity GetConfigurationSecurity(Types type, Enum enumValue)
        {
            // Convert.ToByte turns the model enum into its numeric value first, throwing
            // OverflowException for values outside 0–255 before any lookup happens. A model enum
            // that belongs to a different device type is not detected, because only its numeric
            // value and the type argument form the key.
            return GetConfigurationSecurity(type, Convert.ToByte(enumValue));
        }

        /// <summary>
        /// Pro predany type a zarizneni vrati Typ konfigurace
        /// </summary>
        public static TypeOfConfigurationSecurity GetConfigurationSecurity(Types type, byte enumValue)
        {
            // potřebuju dostat typ a model jako jednu hodnotu
            var modelKeys = ToUInt32(type, enumValue);
            TypeOfConfigurationSecurity configurationSecurity;
            // The key is built the same way as in the initializer, so a lookup succeeds only when
            // both the type and the model byte match a listed entry. For example, AtWmbus01 with
            // AtWmbus01.Basic finds Minimal and AtWmbus161 with Basic finds Limit, while
            // AtMbusNeo02 has no entry for any model.
            if (ConfigurationSecuritySet.TryGetValue(modelKeys, out configurationSecurity))
            {
                return configurationSecurity;
            }
            // A missing pair is an error rather than a default level, so callers that may pass
            // unlisted devices, such as the AtK types or AtMbusNeo02, must catch System.Exception.
            throw new Exception("Unable to return TypeOfConfigurationSecurity enum for specified type and enumValue.");
        }



        /// <summary>
        /// Metoda vrátí páry typu+model zařízení, jejichž typ konfigurace odpovídá předané hodnotě
        /// </summary>
        /// <param name="configurationSecurity">Typ Bezpečnosti</param>
        public static List<KeyValuePair<Types, Enum>> GetDevicesTypesAndModels(TypeOfConfigurationSecurity configurationSecurity)
        {
            // A new list is built on every call, so the caller owns it and changes to it do not
            // touch ConfigurationSecuritySet. If no entry has the requested level, the result is
            // an empty list, not null.
            var models = new List<KeyValuePair<Types, Enum>>();
            
            // Scans every entry, so the cost grows with the size of the table, and Dictionary does
            // not promise that the order of results matches the initializer. GetTypeModel here is
            // a method group, and of its two overloads only (Types, byte) matches Func<Types,
            // byte, Enum>, so that one is chosen. Every type used in a ConfigurationSecuritySet
            // key has a case in that overload, so its default throw is not reached. Adding a key
            // for a new type needs a matching case, or this loop will throw.
            foreach (var pair in ConfigurationSecuritySet)
                if (pair.Value == configurationSecurity)
                    models.Add(ToTypeAndModelPair(pair.Key, GetTypeModel));
            
            // For example, asking for Full returns pairs such as (AtWmbus02, AtWmbus02.Basic) and
            // (AtWmbusMr01, AtWmbusMr01.Basic), each model rebuilt from its key byte and boxed as
            // Enum.
            return models;
        }
    }
}

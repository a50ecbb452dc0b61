/*
 * Collects the registers of a Ceris heat-cost device and fills them from received wM-Bus frames.
 * Decode(Frame) takes one of two paths: frames with short-header application data have each
 * parameter routed by its DIB and VIB to a register; other frames are picked by the header Sw
 * profile and passed as manufacturer data to E_ITN_30_6 decoders together with this collection.
 * Frame registers live in a fixed dictionary that is checked before the base register store.
 * Registers for other numbers come from CreateRegister through the base class. Two toggle fields
 * keep state across frames, so the order in which frames are decoded changes which register gets a
 * value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Parameters.Data.Profile;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using Apt.Utils.Conversion;
using Enums = AT.Communication.Devices.Wmbus.Terminals.Ceris.Enums;
using Registers = AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers;
using E_ITN_30_51_Registers = AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_51.Registers;
using E_ITN_30_6_Registers = AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_6.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris
{
    internal class RegistersCollection : RegistersCollectionDictionary
    {
        /// <summary>
        /// Built once per collection and never replaced, so every lookup of a frame code returns
        /// the same register object. The backup entries reuse the normal register classes,
        /// constructed with true.
        /// </summary>
        private readonly Dictionary<Enums.MelmerelAndCerisRegisterCodes, IRegister> _cerisFrames = new Dictionary<Enums.MelmerelAndCerisRegisterCodes, IRegister>
        {
            {Enums.MelmerelAndCerisRegisterCodes.BasicFrameCeris, new Registers.Basic()},
            {Enums.MelmerelAndCerisRegisterCodes.ConfigurationalFrame, new Registers.Configuration()},
            {Enums.MelmerelAndCerisRegisterCodes.HistoryFrame, new Registers.History()}, 
            {Enums.MelmerelAndCerisRegisterCodes.StatisticsFrame, new Registers.Statistical()},
            {Enums.MelmerelAndCerisRegisterCodes.BackupBasicFrame, new Registers.Basic(true) },
            {Enums.MelmerelAndCerisRegisterCodes.BackupHistoryFrame, new Registers.History(true) },
            {Enums.MelmerelAndCerisRegisterCodes.BackupStatisticsFrame, new Registers.Statistical(true) }
        };

        /// <summary>
        /// Serialises parameter decoding, so the two toggles and the registers they pick are not
        /// updated by two frames at once. Only the short-header path takes it.
        /// </summary>
        private object _parametersLock = new object();

        /// <summary>
        /// Flips on each storage-9 type G date decoded from a frame with exactly four parameters:
        /// false sends the next date to SealDamageDate, true sends it to HeatSinkAlarmDate.
        /// </summary>
        private bool _sealDamagedDateIsRead;
        /// <summary>
        /// Flips on each on-time-in-seconds value: false sends the next value to SealDamagedTime,
        /// true sends it to HeatSinkAlarmTime. The flag carries across frames, so a frame with an
        /// odd number of such values makes the next frame start on the other register.
        /// </summary>
        private bool _sealDamagedTimeIsRead;

        /// <summary>
        /// Factory used by the base class for numbers that are not frame codes. Several codes reuse
        /// register classes from the E_ITN_30_6 and E_ITN_30_51 terminals. Unknown numbers give
        /// null.
        /// </summary>
        protected override IRegister CreateRegister(byte number)
        {
            switch (number)
            {
                case (byte)Enums.ElmeviaAndCerisModuleRegisterCodes.SettlementDate:
                    return new E_ITN_30_6_Registers.SettlementDate();
                case (byte)Enums.ElmeviaAndCerisModuleRegisterCodes.ActualMonth:
                    return new E_ITN_30_6_Registers.ReadDate();
                case (byte)Enums.ElmeviaAndCerisModuleRegisterCodes.SealDamageDate:
                    return new E_ITN_30_51_Registers.SealDamageDate();
                case (byte)Enums.ElmeviaAndCerisModuleRegisterCodes.BearingsActualYear:
                    return new E_ITN_30_51_Registers.BearingsActualYear();
                case (byte)Enums.ElmeviaAndCerisModuleRegisterCodes.BearingsPrevYear:
                    return new E_ITN_30_51_Registers.BearingsPrevYear();
                case (byte)Enums.ElmeviaAndCerisModuleRegisterCodes.BearingsActualMonth:
                    return new E_ITN_30_6_Registers.BearingsActualMonth();
                case (byte)Enums.ElmeviaAndCerisModuleRegisterCodes.BearingsPrevMonth:
                    return new E_ITN_30_6_Registers.BearingsPrevMonth();
                case (byte)Enums.ElmeviaAndCerisModuleRegisterCodes.AverageTempPreviousMonth:
                    return new E_ITN_30_6_Registers.AverageTempPrevMonth();
                case (byte) Enums.ElmeviaAndCerisModuleRegisterCodes.BearingsHistory:
                    return new E_ITN_30_6_Registers.BearingsHistory();
                case (byte) Enums.ElmeviaAndCerisModuleRegisterCodes.EvaluationFactor:
                    return new E_ITN_30_6_Registers.EvaluationFactor();

                
                case (byte)Enums.ElmeviaAndCerisModuleRegisterCodes.CerisDate:
                    return new Registers.Date();
                case (byte)Enums.ElmeviaAndCerisModuleRegisterCodes.CurrentBearings:
                    return new Registers.CurrentBearings();
                case (byte)Enums.ElmeviaAndCerisModuleRegisterCodes.LastMidnight:
                    return new Registers.HistoryDate();
                case (byte) Enums.ElmeviaAndCerisModuleRegisterCodes.BearingsForLast12Months:
                    return new Registers.BearingsFrom12MonthsBefore();
                case (byte)Enums.ElmeviaAndCerisModuleRegisterCodes.BearingsForLastEleven:
                    return new Registers.BearingsHistory11Months();
                case (byte)Enums.ElmeviaAndCerisModuleRegisterCodes.BackupLastMidnight:
                    return new Registers.HistoryDate(true);
                case (byte)Enums.ElmeviaAndCerisModuleRegisterCodes.MaxTempOn12MonthsBefore:
                    return new Registers.MaxTemperatureFrom12MonthsBefore();
                case (byte)Enums.ElmeviaAndCerisModuleRegisterCodes.MaxTempOnEleven:
                    return new Registers.MaxTemperatureHistory11Months();
                case (byte)Enums.ElmeviaAndCerisModuleRegisterCodes.SealDamagedTime:
                    return new Registers.SealDamagedTime();
                case (byte)Enums.ElmeviaAndCerisModuleRegisterCodes.SealDamagedDate:
                    return new Registers.HeatSinkAlarmDate();
                case (byte)Enums.ElmeviaAndCerisModuleRegisterCodes.SealDamagedTime2:
                    return new Registers.HeatSinkAlarmTime();
                                   
                // Returning null lets the caller see that this device has no register for the
                // number.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Frame codes and module codes share one byte range, and the frame dictionary is checked
        /// first. A number that matches a frame code therefore never reaches the base store or
        /// CreateRegister.
        /// </summary>
        public override IRegister GetOrCreateRegister(byte number)
        {
            if (_cerisFrames.ContainsKey((Enums.MelmerelAndCerisRegisterCodes)number))
            {
                return _cerisFrames[(Enums.MelmerelAndCerisRegisterCodes) number];
            }
            return base.GetOrCreateRegister(number);
        }

        /// <summary>
        /// This collection reports no set of unsupported registers.
        /// </summary>
        public override UnsupportedRegisters UnsupportedRegisters => null; 

        /// <summary>
        /// For a frame code, returns the register only if it has been read and, unless withErrors
        /// is true, has no error; otherwise gives null. Other numbers go to the base class.
        /// </summary>
        public override IRegister GetReadRegister(byte number, bool withErrors)
        {
            if (!_cerisFrames.ContainsKey((Enums.MelmerelAndCerisRegisterCodes) number))
            {
                return base.GetReadRegister(number, withErrors);
            }
            IRegister register = _cerisFrames[(Enums.MelmerelAndCerisRegisterCodes) number];
            // The non-short-circuit & gives the same result as && here; both operands are plain
            // bools.
            if (!register.IsRead || (register.HasError & !withErrors))
            {
                return null;
            }
            return register;
        }

        /// <summary>
        /// Appends the read frame registers after the base registers, using the same read and error
        /// filter as GetReadRegister.
        /// </summary>
        public override List<IRegister> GetReadRegisters(bool withErrors)
        {
            List<IRegister> returnedRegisters = base.GetReadRegisters(withErrors);
            returnedRegisters.AddRange(_cerisFrames.Values.Where(register => register.IsRead && (withErrors || !register.HasError)));
            return returnedRegisters;
        }

        /// <summary>
        /// Routes one parameter to a register. cField is the frame's C field and count is the
        /// number of parameters in the whole frame; both affect which register is chosen.
        /// Parameters without a DIB, without a VIB or with an unhandled VIF code are skipped.
        /// </summary>
        private void Decode(Parameter parameter, byte cField, int count)
        {
            if (parameter.DIB == null)
            {
                return;
            }
            if (parameter.DIB.SpecialFunction == DifSpecialFunctions.ManufactureSpecific)
            {
                if ((parameter.Data == null) || (parameter.Data.Length == 0))
                {
                    return;
                }
                // The first data byte picks the frame register, and a C field of 0x44 adds 0x10 to
                // it. For example, first byte 0x01 becomes code 0x11 with C field 0x44 and stays
                // 0x01 otherwise. The byte cast wraps on overflow.
                Enums.MelmerelAndCerisRegisterCodes manufacturerRegisterCode = (Enums.MelmerelAndCerisRegisterCodes)(byte)(parameter.Data[0] + (cField == 0x44 ? 0x10 : 0x00));
                if (_cerisFrames.ContainsKey(manufacturerRegisterCode))
                {
                    // The frame register decodes the parameter data starting after the code byte.
                    // Codes that are not in the dictionary are ignored.
                    _cerisFrames[manufacturerRegisterCode].Decode(parameter.Data, 1);
                }
                return;
            }

            if (parameter.VIB == null)
            {
                return;
            }
            switch (parameter.VIB.VifCode)
            {
                // The cast needs ObjectValue to be a boxed DateTime; a null value throws here.
                case VIF_CODES.VIF_TIME_AND_DATE_TYPE_F_J_I:
                    {
                        ((Registers.Date)GetOrCreateRegister((byte)Enums.ElmeviaAndCerisModuleRegisterCodes.CerisDate)).Encode((DateTime)parameter.DataValue.ObjectValue);
                        break;
                    }
                // One VIF code carries two different times. The toggle alternates between them, so
                // they must arrive in a fixed order: SealDamagedTime first, then
                // HeatSinkAlarmTime.
                case VIF_CODES.VIF_ON_TIME_SEC:
                    {
                        if (_sealDamagedTimeIsRead)
                        {
                            ((Registers.HeatSinkAlarmTime)GetOrCreateRegister((byte)Enums.ElmeviaAndCerisModuleRegisterCodes.SealDamagedTime2)).Encode((int) (decimal) parameter.DataValue.ObjectValue);
                        }
                        else
                        {
                            ((Registers.SealDamagedTime)GetOrCreateRegister((byte)Enums.ElmeviaAndCerisModuleRegisterCodes.SealDamagedTime)).Encode((int)(decimal)parameter.DataValue.ObjectValue);
                        }
                        _sealDamagedTimeIsRead = !_sealDamagedTimeIsRead;
                        break;
                    }
                // Storage 8 is the backup midnight date. Storage 9 is the last midnight, except in
                // four-parameter frames, where the toggle alternates between the two seal and
                // alarm dates. Other storage numbers are ignored.
                case VIF_CODES.VIF_DATE_TYPE_G:
                    {
                        switch (parameter.DIB.Storage)
                        {
                            case 8:
                                {
                                    ((Registers.HistoryDate)GetOrCreateRegister((byte)Enums.ElmeviaAndCerisModuleRegisterCodes.BackupLastMidnight)).Encode((DateTime)parameter.DataValue.ObjectValue);
                                    break;
                                }
                            case 9:
                                {
                                    // count is the frame's total parameter count, not a count of
                                    // dates. The same type G date in a frame of any other size is
                                    // taken as LastMidnight.
                                    if (count == 4)
                                    {
                                        if (_sealDamagedDateIsRead)
                                        {
                                            ((Registers.HeatSinkAlarmDate)GetOrCreateRegister((byte)Enums.ElmeviaAndCerisModuleRegisterCodes.SealDamagedDate)).Encode((DateTime?)parameter.DataValue.ObjectValue);
                                        }
                                        else
                                        {
                                            ((Communication.Devices.Wmbus.Terminals.E_ITN_30_51.Registers.SealDamageDate)GetOrCreateRegister((byte)Enums.ElmeviaAndCerisModuleRegisterCodes.SealDamageDate)).Encode((DateTime?)parameter.DataValue.ObjectValue);
                                        }
                                        _sealDamagedDateIsRead = !_sealDamagedDateIsRead;
                                    }
                                    else
                                    {
                                        ((Registers.HistoryDate)GetOrCreateRegister((byte)Enums.ElmeviaAndCerisModuleRegisterCodes.LastMidnight)).Encode((DateTime?)parameter.DataValue.ObjectValue);
                                    }
                                    break;
                                }
                        }
                        break;
                    }
                // Storage 8 holds earlier readings: a variable-length field is a compact profile
                // whose values fill the 11-month history, and a fixed field is the value from 12
                // months before. Any other storage number is taken as the current reading.
                case VIF_CODES.VIF_UNITS_FOR_HCA:
                    {
                        if (parameter.DIB.Storage == 8)
                        {
                            // Each value is cast through decimal and int to uint, which drops any
                            // fractional part.
                            if (parameter.DIB.DataField.Type == DataFieldTypes.DIF_VARIABLE_LENGTH)
                            {
                                ((Registers.BearingsHistory11Months)GetOrCreateRegister((byte)Enums.ElmeviaAndCerisModuleRegisterCodes.BearingsForLastEleven)).Encode(((TypeCompactProfile)parameter.DataValue).Value.Values.Select(v => (uint)(int)(decimal)v.Value.ObjectValue).ToArray());
                            }
                            else
                            {
                                ((Registers.BearingsFrom12MonthsBefore)GetOrCreateRegister((byte)Enums.ElmeviaAndCerisModuleRegisterCodes.BearingsForLast12Months)).Encode((uint)(int)(decimal)parameter.DataValue.ObjectValue);
                            }
                        }
                        else
                        {
                            ((Registers.CurrentBearings)GetOrCreateRegister((byte)Enums.ElmeviaAndCerisModuleRegisterCodes.CurrentBearings)).Encode((int)(decimal)parameter.DataValue.ObjectValue);
                        }
                        break;
                    }
                // Only storage 9 is handled. The registers here decode the raw parameter bytes
                // instead of the parsed DataValue.
                case VIF_CODES.VIF_FLOW_TEMP_0_1C:
                    {
                        if (parameter.DIB.Storage == 9)
                        {
                            if (parameter.DIB.DataField.Type == DataFieldTypes.DIF_VARIABLE_LENGTH)
                            {
                                byte[] data = parameter.Data;
                                // The first three bytes of the variable-length data are skipped
                                // before the 11-month register decodes the rest.
                                GetOrCreateRegister((byte)Enums.ElmeviaAndCerisModuleRegisterCodes.MaxTempOnEleven).Decode(data.GetSubArray(3, data.Length - 3));
                            }
                            else
                            {
                                ((Registers.MaxTemperatureFrom12MonthsBefore)GetOrCreateRegister((byte)Enums.ElmeviaAndCerisModuleRegisterCodes.MaxTempOn12MonthsBefore)).Decode(parameter.Data);
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// A null frame is allowed: it fails the short-header test, and its Sw reads as 0 in the
        /// profile switch.
        /// </summary>
        internal void Decode(Frame frame)
        {
            AT.Communication.Protocols.Wmbus.ApplicationData.ShortHeaderApplicationData applicationData = frame?.ApplicationData as AT.Communication.Protocols.Wmbus.ApplicationData.ShortHeaderApplicationData;
            // A short-header frame whose parameters are null does not return here. It falls
            // through to the Sw profile switch instead.
            if (applicationData != null && applicationData.Parameters != null)
            {
                lock (_parametersLock)
                {
                    // Every parameter gets the same C field and total count, so the count-based
                    // date choice applies to the frame as a whole.
                    foreach (Parameter parameter in frame.ApplicationData.Parameters.Parameters)
                    {
                        Decode(parameter, frame.Header.CField, frame.ApplicationData.Parameters.Parameters.Count);
                    }
                }
                return;
            }
            // Sw values that match none of the listed profiles leave the collection unchanged.
            switch ((Enums.T1FrameProfiles) (frame?.Header?.Sw ?? 0))
            {
                case Enums.T1FrameProfiles.T1SettlementAndCurrentBearings:
                case Enums.T1FrameProfiles.T1SettlementAndCurrentBearingsBigEndian:
                    {
                        // Frames whose application data is missing or has an error are dropped
                        // before any manufacturer bytes are read.
                        if (frame?.ApplicationData == null || frame.ApplicationData.HasError)
                        {
                            return;
                        }
                        ManufacturerHeaderApplicationData manufacturerHeaderApplicationData = frame.ApplicationData as ManufacturerHeaderApplicationData;
                        if (manufacturerHeaderApplicationData != null)
                        {
                            // The first manufacturer byte is skipped. The decoder object is built
                            // with this collection and not kept.
                            new E_ITN_30_6.ManufacturerSpecificBasic(manufacturerHeaderApplicationData.ManufacturerData.GetSubArray(1, manufacturerHeaderApplicationData.ManufacturerData.Length - 1), this);
                        }
                        break;
                    }
                case Enums.T1FrameProfiles.T3SoftwareVersionAndEvaluationFactor:
                case Enums.T1FrameProfiles.T3SoftwareVersionAndEvaluationFactorBigEndian:
                    {
                        if (frame?.ApplicationData == null || frame.ApplicationData.HasError)
                        {
                            return;
                        }
                        ManufacturerHeaderApplicationData manufacturerHeaderApplicationData = frame.ApplicationData as ManufacturerHeaderApplicationData;
                        if (manufacturerHeaderApplicationData != null)
                        {
                            // The start offset depends on Sw: 3 when Sw is 3, 6 or 38, otherwise
                            // 1. For example, with Sw 6 and 40 manufacturer bytes, the decoder
                            // gets the 37 bytes from index 3 on.
                            new E_ITN_30_6.ManufacturerSpecificExtended(manufacturerHeaderApplicationData.ManufacturerData.GetSubArray(new[] {3, 6, 38}.Contains(frame.Header.Sw) ? 3 : 1, manufacturerHeaderApplicationData.ManufacturerData.Length - (new[] {3, 6, 38}.Contains(frame.Header.Sw) ? 3 : 1)), this);
                        }
                        break;
                    }
            }
        }
    }
}

/*
 * Builds and fills the register set of a Ceris wireless M-Bus terminal from received frames.
 * CreateRegister maps register numbers from two enums to new register objects for the base
 * dictionary. Seven composite frame registers live in a fixed per-instance dictionary, and
 * GetOrCreateRegister, GetReadRegister and GetReadRegisters check that dictionary before falling
 * back to the base class. Decode(Frame) sends short-header frames one parameter at a time, under a
 * lock, to the private Decode, which picks a target register from the DIF special function, VIF
 * code, storage number and data-field type. Manufacturer-header frames are instead trimmed and
 * handed to ManufacturerSpecificBasic or ManufacturerSpecificExtended.
 */
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Enums;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers;
using AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_51.Registers;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Parameters.Data;
using AT.Communication.Protocols.Wmbus.Parameters.Data.Profile;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using Apt.Utils.Conversion;
using System;
using System.Collections.Generic;
using System.Linq;
using E_ITN = AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_51.Registers;
using MelmerelAndCeris_30_6 = AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_6.Registers;
using CerisRegisters = AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers;
using AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_6;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris
{
    /// <summary>
    /// Коллекция регистров терминала.
    /// </summary>
    internal class RegistersCollection : RegistersCollectionDictionary
    {
        #region Implementation of Methods

        /// <summary>
        /// Создает регистр работы с терминалом.
        /// </summary>
        /// <param name="number">Номер регистра работы с терминалом.</param>
        /// <returns>Регистр работы с терминалом.</returns>
        protected override IRegister CreateRegister(byte number)
        {
            // Register numbers come from two enums, MelmerelCommand and
            // MelmerelAndCerisRegisterCodes, so their values must not overlap. If they did, the
            // earlier case label would win or the switch would not compile.
            switch (number)
            {
                case (byte)MelmerelCommand.SettlementDate:
                    return new MelmerelAndCeris_30_6.SettlementDate();
                case (byte)MelmerelCommand.ReadoutDate:
                    return new MelmerelAndCeris_30_6.ReadDate();
                case (byte)MelmerelCommand.SealDamageDate:
                    return new SealDamageDate();
                case (byte)MelmerelCommand.BearingsCurrentYear:
                    return new BearingsActualYear();
                case (byte)MelmerelCommand.BearingsPrevYear:
                    return new BearingsPrevYear();
                case (byte)MelmerelCommand.BearingsActualMonth:
                    return new MelmerelAndCeris_30_6.BearingsActualMonth();
                case (byte)MelmerelCommand.BearingsPrevMonth:
                    return new MelmerelAndCeris_30_6.BearingsPrevMonth();
                case (byte)MelmerelCommand.AverageTempPrevMonth:
                    return new MelmerelAndCeris_30_6.AverageTempPrevMonth();
                case (byte)MelmerelCommand.BearingsHistory:
                    return new MelmerelAndCeris_30_6.BearingsHistory();
                case (byte)MelmerelCommand.BearingsPointsFactor:
                    return new MelmerelAndCeris_30_6.EvaluationFactor();
                // From here on the codes mostly mirror the targets chosen by the private Decode,
                // which fetches these registers through GetOrCreateRegister.
                case (byte)MelmerelAndCerisRegisterCodes.Date:
                    return new Date();
                case (byte)MelmerelAndCerisRegisterCodes.CurrentBearings:
                    return new CurrentBearings();
                case (byte)MelmerelAndCerisRegisterCodes.HistoryDate:
                    return new HistoryDate();
                case (byte)MelmerelAndCerisRegisterCodes.BearingsFrom12MonthsBefore:
                    return new BearingsFrom12MonthsBefore();
                case (byte)MelmerelAndCerisRegisterCodes.BearingsHistory11Months:
                    return new BearingsHistory11Months();
                case (byte)MelmerelAndCerisRegisterCodes.HistoryDateSpontaneous:
                    // The spontaneous history date shares the HistoryDate type and is told apart
                    // only by the constructor flag and its own code.
                    return new HistoryDate(isSpontaneous: true);
                case (byte)MelmerelAndCerisRegisterCodes.MaxTemperatureFrom12MonthsBefore:
                    return new MaxTemperatureFrom12MonthsBefore();
                case (byte)MelmerelAndCerisRegisterCodes.MaxTemperatureHistory11Months:
                    return new MaxTemperatureHistory11Months();
                case (byte)MelmerelAndCerisRegisterCodes.SealDamagedTime:
                    return new SealDamagedTime();
                case (byte)MelmerelAndCerisRegisterCodes.HeatSinkAlarmDate:
                    return new HeatSinkAlarmDate();
                case (byte)MelmerelAndCerisRegisterCodes.HeatSinkAlarmTime:
                    return new HeatSinkAlarmTime();
                // An unknown number yields null, so callers of the base lookup must expect null
                // for codes that are neither listed here nor in _cerisFrames.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Получает регистр работы с терминалом.
        /// </summary>
        /// <param name="number"> Номер регистра работы с терминалом. </param>
        /// <returns> Регистр работы с терминалом. </returns>
        public override IRegister GetOrCreateRegister(byte number)
        {
            // Casting a byte to the enum always succeeds, even for undefined values, and such
            // values simply miss the dictionary and go to the base lookup.
            var nValue = (MelmerelAndCerisRegisterCodes)number;
            if (_cerisFrames.ContainsKey(nValue))
                return _cerisFrames[nValue];
            return base.GetOrCreateRegister(number);
        }

        public override UnsupportedRegisters UnsupportedRegisters
        {
            // Returns null rather than an empty set, so callers must null-check before using it.
            get { return null; }
        }

        /// <summary>
        /// Получает регистр работы с терминалом.
        /// </summary>
        /// <param name="number"> Номер регистра. </param>
        /// <param name="withErrors"> Значение, указывающее, что нужно включать регистры с ошибкой. </param>
        /// <returns> Регистр работы с терминалом. </returns>
        public override IRegister GetReadRegister(byte number, bool withErrors)
        {
            // Composite frames are answered here directly, because they are never stored in the
            // base dictionary.
            var nValue = (MelmerelAndCerisRegisterCodes)number;
            if (!_cerisFrames.ContainsKey(nValue))
                return base.GetReadRegister(number, withErrors);

            var frame = _cerisFrames[nValue];
            // The non-short-circuit | evaluates both sides but gives the same result as ||. For
            // example, a read frame with an error is returned only when withErrors is true, and an
            // unread frame is never returned.
            return frame.IsRead && (!frame.HasError | withErrors) ? frame : null;
        }

        /// <summary>
        /// Получает регистры работы с терминалом.
        /// </summary>
        /// <param name="withErrors"> Значение, указывающее, что нужно включать регистры с ошибкой. </param>
        /// <returns> Регистры, имеющие значения. </returns>
        public override List<IRegister> GetReadRegisters(bool withErrors)
        {
            // The base list comes first, and the frames are added to it in place, so the returned
            // list holds ordinary registers followed by frames.
            var registers = base.GetReadRegisters(withErrors);
            // Composite frames are appended to the base list when read, and only without an error
            // unless withErrors is set.
            registers.AddRange(_cerisFrames.Values.Where(register => register.IsRead && (!register.HasError | withErrors)));
            return registers;
        }

        /// <summary>
        /// Each collection instance gets its own seven frame objects. Normal and spontaneous
        /// variants of Basic, History and Statistical are separate entries, keyed by distinct
        /// codes, so the two kinds never overwrite each other.
        /// </summary>
        private readonly Dictionary<MelmerelAndCerisRegisterCodes, IRegister> _cerisFrames =
          new Dictionary<MelmerelAndCerisRegisterCodes, IRegister>
          {
        { MelmerelAndCerisRegisterCodes.Basic, new CerisRegisters.Basic() },
        { MelmerelAndCerisRegisterCodes.ConfigRead, new Configuration() },
        { MelmerelAndCerisRegisterCodes.History, new CerisRegisters.History() },
        { MelmerelAndCerisRegisterCodes.Statistical, new CerisRegisters.Statistical() },
        { MelmerelAndCerisRegisterCodes.BasicSpontaneous, new CerisRegisters.Basic(isSpontaneous: true) },
        { MelmerelAndCerisRegisterCodes.HistorySpontaneous, new CerisRegisters.History (isSpontaneous: true) },
        { MelmerelAndCerisRegisterCodes.StatisticalSpontaneous, new CerisRegisters.Statistical(isSpontaneous: true) }
          };

        /// <summary>
        /// Toggle that alternates date parameters in storage 9 between the seal-damage date and the
        /// heat-sink alarm date. It is not reset between frames, so its value carries over from one
        /// Decode call to the next.
        /// </summary>
        private bool _sealDamagedDateIsRead;
        /// <summary>
        /// The same kind of toggle for on-time seconds: false sends the next value to
        /// SealDamagedTime, and true sends it to HeatSinkAlarmTime.
        /// </summary>
        private bool _sealDamagedTimeIsRead;
        /// <summary>
        /// Serialises the parameter loop in Decode(Frame), so the toggles and registers are updated
        /// by one frame at a time.
        /// </summary>
        private object _parametersLock;

        public RegistersCollection()
        {
            _parametersLock = new object();
        }

        private void Decode(Parameter parameter, byte cField, int count)
        {
            // Parameters without a DIB carry no storage or function information, so they are
            // skipped.
            if (parameter.DIB == null)
                return;
            if (parameter.DIB.SpecialFunction == DifSpecialFunctions.ManufactureSpecific)
            {
                // The first data byte is needed as the frame code, so empty data cannot be routed.
                if (parameter.Data == null || parameter.Data.Length == 0)
                    return;

                // With a C-field of 0x44 (SND_NR, an unsolicited send in wireless M-Bus), 0x10 is
                // added to the leading byte to pick the spontaneous key. The byte cast wraps the
                // sum, so 0xF5 would become 0x05.
                var register = (MelmerelAndCerisRegisterCodes)(byte)(parameter.Data[0] + (cField == 0x44 ? 0x10 : 0));
                // Unknown frame codes are silently ignored, and the frame decodes the payload
                // starting after the code byte, at offset 1.
                if (_cerisFrames.ContainsKey(register))
                    _cerisFrames[register].Decode(parameter.Data, 1);
            }
            else
            {
                // Only the VIF code routes the remaining parameters, and any VIF not listed in the
                // switch leaves every register unchanged.
                if (parameter.VIB == null)
                    return;
                switch (parameter.VIB.VifCode)
                {
                    #region Command 0x93

                    // The parsed value is expected to already be a DateTime and is cast directly
                    // into the Date register.
                    case VIF_CODES.VIF_TIME_AND_DATE_TYPE_F_J_I: // Current date time data.
                        ((Register<DateTime>)GetOrCreateRegister((byte)MelmerelAndCerisRegisterCodes.Date)).Encode((DateTime)parameter.DataValue.ObjectValue);
                        break;
                    case VIF_CODES.VIF_ON_TIME_SEC:
                        // Consecutive on-time values alternate between the two targets. For
                        // example, first → SealDamagedTime, second → HeatSinkAlarmTime, third →
                        // SealDamagedTime again.
                        if (_sealDamagedTimeIsRead)
                        {
                            ((HeatSinkAlarmTime)GetOrCreateRegister((byte)MelmerelAndCerisRegisterCodes.HeatSinkAlarmTime)).Encode((int)(decimal)parameter.DataValue.ObjectValue);
                        }
                        else
                        {
                            ((SealDamagedTime)GetOrCreateRegister((byte)MelmerelAndCerisRegisterCodes.SealDamagedTime)).Encode((int)(decimal)parameter.DataValue.ObjectValue);
                        }
                        // The flip happens after every on-time value, whichever register received
                        // it.
                        _sealDamagedTimeIsRead = !_sealDamagedTimeIsRead;
                        break;
                    case VIF_CODES.VIF_DATE_TYPE_G:
                        // Only storage numbers 8 and 9 are handled, and dates in any other storage
                        // are dropped.
                        switch (parameter.DIB.Storage)
                        {
                            case 8: // Date for instantaneous consumption records or date for monthly consumption records.
                                ((Register<DateTime?>)GetOrCreateRegister((byte)MelmerelAndCerisRegisterCodes.HistoryDateSpontaneous)).Encode((DateTime)parameter.DataValue.ObjectValue);
                                break;
                            case 9: // Disappearance date and time (date of seal damage or of overheating)
                                // count is the total number of parameters in the frame, passed in
                                // from Decode(Frame). The seal and alarm pairing applies only to
                                // four-parameter frames, and date parameters in storage 9 of any
                                // other frame go to HistoryDate.
                                if (count == 4)
                                {
                                    // Same alternation as the on-time case: the first date goes to
                                    // the seal-damage date and the second to the heat-sink alarm
                                    // date.
                                    if (_sealDamagedDateIsRead)
                                    {
                                        ((HeatSinkAlarmDate)GetOrCreateRegister((byte)MelmerelAndCerisRegisterCodes.HeatSinkAlarmDate)).Encode((DateTime?)parameter.DataValue.ObjectValue);
                                    }
                                    else
                                    {
                                        ((E_ITN.SealDamageDate)GetOrCreateRegister((byte)MelmerelCommand.SealDamageDate)).Encode((DateTime?)parameter.DataValue.ObjectValue);
                                    }
                                    // Flipped only inside the four-parameter branch, so
                                    // HistoryDate values do not disturb the pairing.
                                    _sealDamagedDateIsRead = !_sealDamagedDateIsRead;
                                }
                                else
                                {
                                    ((Register<DateTime?>)GetOrCreateRegister((byte)MelmerelAndCerisRegisterCodes.HistoryDate)).Encode((DateTime?)parameter.DataValue.ObjectValue);
                                }
                                break;
                        }
                        break;
                    case VIF_CODES.VIF_UNITS_FOR_HCA:
                        // Storage 8 holds history readings, and any other storage is taken as the
                        // current reading.
                        if (parameter.DIB.Storage == 8)
                        {
                            // A variable-length field holds a compact profile. Each entry goes
                            // from decimal through int to UInt32, so all 11 monthly values land in
                            // one array register, while a fixed field holds the single value from
                            // 12 months before.
                            if (parameter.DIB.DataField.Type == DataFieldTypes.DIF_VARIABLE_LENGTH)
                            {
                                ((Register<UInt32[]>)GetOrCreateRegister((byte)MelmerelAndCerisRegisterCodes.BearingsHistory11Months))
                                    .Encode(((TypeCompactProfile)parameter.DataValue).Value.Values.Select(v => (UInt32)(int)(decimal)v.Value.ObjectValue).ToArray());
                            }
                            else
                            {
                                ((RegisterUInt32)GetOrCreateRegister((byte)MelmerelAndCerisRegisterCodes.BearingsFrom12MonthsBefore)).Encode((UInt32)(int)(decimal)parameter.DataValue.ObjectValue);
                            }
                        }
                        else
                        {
                            ((RegisterInt32)GetOrCreateRegister((byte)MelmerelAndCerisRegisterCodes.CurrentBearings)).Encode((int)(decimal)parameter.DataValue.ObjectValue);
                        }
                        break;
                    case VIF_CODES.VIF_FLOW_TEMP_0_1C:
                        // Only storage 9 temperatures are kept. They are decoded from the raw
                        // bytes rather than the parsed value, and the profile form skips its first
                        // 3 bytes before decoding.
                        if (parameter.DIB.Storage == 9)
                        {
                            if (parameter.DIB.DataField.Type == DataFieldTypes.DIF_VARIABLE_LENGTH) GetOrCreateRegister((byte)MelmerelAndCerisRegisterCodes.MaxTemperatureHistory11Months).Decode(parameter.Data.GetSubArray(3, parameter.Data.Length - 3));
                            else ((RegisterUInt16)GetOrCreateRegister((byte)MelmerelAndCerisRegisterCodes.MaxTemperatureFrom12MonthsBefore)).Decode(parameter.Data);
                        }
                        break;
                        #endregion
                }
            }
        }


        
        #endregion

        /// <summary>
        /// Parameters are decoded in frame order, which matters because the two toggles assign
        /// paired values by arrival order.
        /// </summary>
        internal void Decode(Frame frame)
        {
            // A null frame gives a null asha and falls through to the switch, where Sw becomes 0
            // and no case should match.
            var asha = frame?.ApplicationData as ShortHeaderApplicationData;
            if (asha?.Parameters != null)
                lock (_parametersLock)
                {
                    // Each parameter gets the frame's C-field and the same total count, so the
                    // count test in storage 9 sees the whole frame, not the parameter's position.
                    foreach (var parameter in frame.ApplicationData.Parameters.Parameters)
                    {
                        Decode(parameter, frame.Header.CField, frame.ApplicationData.Parameters.Parameters.Count);
                    }
                }
            else
                switch ((T1FrameProfiles)(frame?.Header.Sw ?? 0))
                {
                    // Both plain and encrypted Metra profiles share one path, and application data
                    // with an error stops decoding.
                    case T1FrameProfiles.Metra:
                    case T1FrameProfiles.MetraEncrypted:
                        if (frame?.ApplicationData == null || frame.ApplicationData.HasError)
                            return;

                        var applicationDataMetra = frame.ApplicationData as ManufacturerHeaderApplicationData;
                        if (applicationDataMetra != null)
                        {
                            // The first manufacturer byte is dropped before the rest is passed on
                            // with this collection. The created object is not kept, so any
                            // register updates have to happen in its constructor.
                            new ManufacturerSpecificBasic(applicationDataMetra.ManufacturerData.GetSubArray(1, applicationDataMetra.ManufacturerData.Length - 1), this);
                        }
                        break;
                    case T1FrameProfiles.Ulteria:
                    case T1FrameProfiles.UlteriaEncrypted:
                        if (frame?.ApplicationData == null || frame.ApplicationData.HasError)
                            return;

                        // Ulteria frames follow the same null and error checks as Metra ones.
                        var applicationDataUltera = frame.ApplicationData as ManufacturerHeaderApplicationData;
                        if (applicationDataUltera != null)
                        {
                            // When Sw is 3, 6 or 38, 3 leading bytes are skipped, otherwise 1. For
                            // example, 20 bytes with Sw 6 give offset 3 and length 17.
                            new ManufacturerSpecificExtended
                            (
                              applicationDataUltera.ManufacturerData.GetSubArray
                              (
                                new[] { 3, 6, 38 }.Contains(frame.Header.Sw) ? 3 : 1,
                                applicationDataUltera.ManufacturerData.Length
                                    - (new[] { 3, 6, 38 }.Contains(frame.Header.Sw) ? 3 : 1)
                              ),
                              this
                            );
                        }
                        break;
                }
        }
    }
}

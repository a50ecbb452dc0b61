/*
 * Creates concrete terminal objects for wireless M-Bus device families and gives them a common
 * base that reports type, hardware and software bytes and a model value. Two static factories
 * switch on the device type. One also turns a raw model byte into that family's model enum, checks
 * it against the models the family supports and stores it in Model; the other only picks the
 * class. Both forward the crypto engine and key to families whose constructors take them, and the
 * SOLVODEX classes also get the software type. An unknown device type or unsupported model ends in
 * ArgumentOutOfRangeException.
 */
using System;
using AT.Communication.Protocols.Frames;
using AT.Enums;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using AT.Prototypes;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices
{
    /// <summary>
    /// Abstract base for every object the factories return; subclasses supply Type, Hw and Sw, and
    /// disposal comes from DisposableBase.
    /// </summary>
    public abstract class DeviceBase : DisposableBase, IDevice
    {
        /// <summary>
        /// Typed as the general Enum so one property can hold whichever family-specific model enum
        /// applies, such as AtWmbus01.Station. The byte-based GetDevice fills it through an object
        /// initializer, which runs after the device constructor has finished.
        /// </summary>
        public Enum Model { get; set; }

        /// <summary>
        /// Identifies the device family; ToString prints this value and nothing else.
        /// </summary>
        public abstract Types Type { get; }
        /// <summary>
        /// Hardware byte, read-only at this level; each subclass decides what it returns.
        /// </summary>
        public abstract byte Hw { get; }

        /// <summary>
        /// Software byte; unlike Hw it declares a setter, so callers can change it after
        /// construction.
        /// </summary>
        public abstract byte Sw { get; set; }

        /// <summary>
        /// Builds the device for deviceType and validates model against the models that family
        /// accepts. The byte is first resolved to a model value, then cast to the family's own enum
        /// in each case. A value with no matching label throws ArgumentOutOfRangeException naming
        /// "model", and an unlisted deviceType throws one naming "deviceType". The crypto engine
        /// and key are passed on without any check here and only reach families whose constructors
        /// take them.
        /// </summary>
        public static DeviceBase GetDevice(SoftwareType softwareType, Types deviceType, byte model,
            CryptoEngineBase cryptoEngineBase, byte[] cryptographicKey)
        {
            // The model byte is interpreted per device type by Helper; each case below casts the
            // result to its own family enum before comparing it with the accepted labels.
            var modelEnum = Helper.GetTypeModel(deviceType, model);

            switch (deviceType)
            {
                #region AtWmbus01

                // AtWmbus01 accepts Station and Repeater only; any other model value falls to the
                // default branch and throws.
                case Types.AtWmbus01:
                    switch ((AtWmbus01)modelEnum)
                    {
                        case AtWmbus01.Station:
                        case AtWmbus01.Repeater:
                            // Built with the parameterless constructor, so cryptoEngineBase and
                            // cryptographicKey are dropped for this family; the shared return
                            // means Station and Repeater differ only in the Model value set here.
                            return new Wmbus.Terminals.AT_Wmbus_01.Device {Model = (AtWmbus01) modelEnum};
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region AtWmbus04

                // Same rule as AtWmbus01: Station or Repeater, built without crypto arguments.
                case Types.AtWmbus04:
                    switch ((AtWmbus04)modelEnum)
                    {
                        case AtWmbus04.Station:
                        case AtWmbus04.Repeater:
                            return new Wmbus.Terminals.AT_Wmbus_04.Device { Model = (AtWmbus04)modelEnum };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }


                #endregion

                #region AtWmbus07

                // AtWmbus07 likewise allows Station and Repeater with no Terminal model, and takes
                // no crypto engine.
                case Types.AtWmbus07:
                    switch ((AtWmbus07)modelEnum)
                    {
                        case AtWmbus07.Station:
                        case AtWmbus07.Repeater:
                            return new Wmbus.Terminals.AT_Wmbus_07.Device { Model = (AtWmbus07)modelEnum };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region AtWmbus08

                // From AtWmbus08 on, Terminal is a third accepted model alongside Station and
                // Repeater. The labels share one return, so all three produce the same class and
                // differ only in Model.
                case Types.AtWmbus08:
                    switch ((AtWmbus08) modelEnum)
                    {
                        case AtWmbus08.Repeater:
                        case AtWmbus08.Station:
                        case AtWmbus08.Terminal:
                            return new Wmbus.Terminals.AT_Wmbus_08.Device {Model = (AtWmbus08) modelEnum};
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region AtWmbus09

                // AtWmbus09 accepts Station, Repeater or Terminal and is built with the
                // parameterless constructor.
                case Types.AtWmbus09:
                    switch ((AtWmbus09)modelEnum)
                    {
                        case AtWmbus09.Station:
                        case AtWmbus09.Repeater:
                        case AtWmbus09.Terminal:
                            return new Wmbus.Terminals.AT_Wmbus_09.Device { Model = (AtWmbus09)modelEnum };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region AtWmbus10

                // AtWmbus10 accepts the same three models as 08 and 09, again without crypto
                // arguments.
                case Types.AtWmbus10:
                    switch ((AtWmbus10)modelEnum)
                    {
                        case AtWmbus10.Repeater:
                        case AtWmbus10.Station:
                        case AtWmbus10.Terminal:
                            return new Wmbus.Terminals.AT_Wmbus_10.Device { Model = (AtWmbus10)modelEnum };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }


                #endregion

                #region AtWmbus11

                // AtWmbus11 accepts Repeater, Station and Terminal and takes no crypto engine.
                case Types.AtWmbus11:
                    switch ((AtWmbus11) modelEnum)
                    {
                        case AtWmbus11.Repeater:
                        case AtWmbus11.Station:
                        case AtWmbus11.Terminal:
                            return new Wmbus.Terminals.AT_Wmbus_11.Device {Model = (AtWmbus11) modelEnum};
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region AtWmbus11_2

                // The Types value AtWmbus112 maps to the AT_Wmbus_11_2 class. It accepts the same
                // three models as AtWmbus11 but builds a separate class with its own model enum.
                case Types.AtWmbus112:
                    switch ((AtWmbus112) modelEnum)
                    {
                        case AtWmbus112.Repeater:
                        case AtWmbus112.Station:
                        case AtWmbus112.Terminal:
                            return new Wmbus.Terminals.AT_Wmbus_11_2.Device {Model = (AtWmbus112) modelEnum};
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region AtWmbus16_1

                // AtWmbus161 is the first family in this switch that receives the crypto engine
                // and key. It accepts only Station, so a Repeater or Terminal value for this type
                // throws.
                case Types.AtWmbus161:
                    switch ((AtWmbus161) modelEnum)
                    {
                        case AtWmbus161.Station:
                            // Both crypto arguments are forwarded exactly as given, so a null
                            // engine or key reaches the device unchanged; how that is handled is
                            // left to the device class.
                            return new Wmbus.Terminals.AT_Wmbus_16_1.Device(cryptoEngineBase, cryptographicKey)
                            {
                                Model = (AtWmbus161) modelEnum
                            };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion
                #region AtWmbus16_2

                // AtWmbus162 has the widest accepted set in this switch: Station, Repeater,
                // Terminal, Sos and StationWired, all mapped to one crypto-capable class.
                case Types.AtWmbus162:
                    switch ((AtWmbus162) modelEnum)
                    {
                        case AtWmbus162.Station:
                        case AtWmbus162.Repeater:
                        case AtWmbus162.Terminal:
                        case AtWmbus162.Sos:
                        case AtWmbus162.StationWired:
                            return new Wmbus.Terminals.AT_Wmbus_16_2.Device(cryptoEngineBase, cryptographicKey)
                            {
                                Model = (AtWmbus162) modelEnum
                            };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

#endregion
                #region AtWmbus17

                // AtWmbus17 accepts only Mixer and is built with the crypto engine and key.
                case Types.AtWmbus17:
                    switch ((AtWmbus17) modelEnum)
                    {
                        case AtWmbus17.Mixer:
                            return new Wmbus.Terminals.AT_Wmbus_17.Device(cryptoEngineBase, cryptographicKey)
                            {
                                Model = (AtWmbus17) modelEnum
                            };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region AtWmbus18_Ah

                // AtWmbus18Ah and AtWmbus18Bh are separate families with separate classes and
                // enums, and each allows only Mixer.
                case Types.AtWmbus18Ah:
                    switch ((AtWmbus18Ah) modelEnum)
                    {
                        case AtWmbus18Ah.Mixer:
                            return new Wmbus.Terminals.AT_Wmbus_18_AH.Device(cryptoEngineBase, cryptographicKey)
                            {
                                Model = (AtWmbus18Ah) modelEnum
                            };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region AtWmbus18_Bh

                // Same single-model rule as AtWmbus18Ah, built from the BH class with crypto
                // arguments.
                case Types.AtWmbus18Bh:
                    switch ((AtWmbus18Bh) modelEnum)
                    {
                        case AtWmbus18Bh.Mixer:
                            return new Wmbus.Terminals.AT_Wmbus_18_BH.Device(cryptoEngineBase, cryptographicKey)
                            {
                                Model = (AtWmbus18Bh) modelEnum
                            };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region AtWmbus19

                // AtWmbus19 takes crypto arguments but, unlike AtWmbus162, allows only Station and
                // Repeater.
                case Types.AtWmbus19:
                    switch ((AtWmbus19) modelEnum)
                    {
                        case AtWmbus19.Station:
                        case AtWmbus19.Repeater:
                            return new Wmbus.Terminals.AT_Wmbus_19.Device(cryptoEngineBase, cryptographicKey)
                            {
                                Model = (AtWmbus19) modelEnum
                            };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region Eitn305

                // Eitn305 accepts only Station and is built without crypto arguments.
                case Types.Eitn305:
                    switch ((Eitn305) modelEnum)
                    {
                        case Eitn305.Station:
                            return new Wmbus.Terminals.E_ITN_30_5.Device
                            {Model = (Eitn305) modelEnum};
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region Eitn3051

                // Eitn3051 has its own class, E_ITN_30_51, separate from the Eitn305 one, and also
                // accepts only Station.
                case Types.Eitn3051:
                    switch ((Eitn3051)modelEnum)
                    {
                        case Eitn3051.Station:
                            return new Wmbus.Terminals.E_ITN_30_51.Device { Model = (Eitn3051)modelEnum };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion
                #region Eitn306

                // Eitn306, unlike Eitn305 and Eitn3051, receives the crypto engine and key;
                // Station is its only accepted model.
                case Types.Eitn306:
                    switch ((Eitn306) modelEnum)
                    {
                        case Eitn306.Station:
                            return new Wmbus.Terminals.E_ITN_30_6.Device(cryptoEngineBase, cryptographicKey)
                            {
                                Model = (Eitn306) modelEnum
                            };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion
                #region Ceris

                // Ceris accepts only the MBus model and is built with crypto arguments.
                case Types.Ceris:
                    switch ((Ceris)modelEnum)
                    {
                        case Ceris.MBus:
                            return new Wmbus.Terminals.Ceris.Device(cryptoEngineBase, cryptographicKey)
                            {
                                Model = (Ceris)modelEnum
                            };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

#endregion
                #region UnifloGxS

                // UnifloGxS accepts only Station_M_Bus and is built with the crypto engine and
                // key.
                case Types.UnifloGxS:
                    switch ((UnifloGxS) modelEnum)
                    {
                        case UnifloGxS.Station_M_Bus:
                            return new Wmbus.Terminals.Uniflo_GxS.Device(cryptoEngineBase, cryptographicKey)
                            {
                                Model = (UnifloGxS) modelEnum
                            };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion
                #region UnifloGxE

                // UnifloGxE, by contrast, uses a parameterless constructor and accepts only
                // Station.
                case Types.UnifloGxE:
                    switch ((UnifloGxE) modelEnum)
                    {
                        case UnifloGxE.Station:
                            return new Wmbus.Terminals.Uniflo_GxE.Device
                            {Model = (UnifloGxE) modelEnum};
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region AtWmbusG01

                // AtWmbusG01 accepts only Communication and takes crypto arguments.
                case Types.AtWmbusG01:
                    switch ((AtWmbusG01) modelEnum)
                    {
                        case AtWmbusG01.Communication:
                            return new Wmbus.Terminals.AT_Wmbus_G_01.Device(cryptoEngineBase, cryptographicKey)
                            {
                                Model = (AtWmbusG01) modelEnum
                            };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region AtWmbusMr01

                // The Mr families without a z suffix (Mr01, Mr02) accept Notification, the z
                // variants below accept Repeater, and Mr10 accepts Station; none of them receive
                // crypto arguments.
                case Types.AtWmbusMr01:
                    switch ((AtWmbusMr01) modelEnum)
                    {
                        case AtWmbusMr01.Notification:
                            return new Wmbus.Terminals.AT_Wmbus_Mr_01.Device
                            {Model = (AtWmbusMr01) modelEnum};
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region AtWmbusMr01Z

                // AtWmbusMr01z accepts Repeater only and is built with the parameterless
                // constructor.
                case Types.AtWmbusMr01z:
                    switch ((AtWmbusMr01z) modelEnum)
                    {
                        case AtWmbusMr01z.Repeater:
                            return new Wmbus.Terminals.AT_Wmbus_Mr_01Z.Device
                            {Model = (AtWmbusMr01z) modelEnum};
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region AtWmbusMr02

                // AtWmbusMr02 mirrors Mr01: Notification only, no crypto.
                case Types.AtWmbusMr02:
                    switch ((AtWmbusMr02) modelEnum)
                    {
                        case AtWmbusMr02.Notification:
                            return new Wmbus.Terminals.AT_Wmbus_Mr_02.Device
                            {Model = (AtWmbusMr02) modelEnum};
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region AtWmbusMr02Z

                // AtWmbusMr02z accepts Repeater only, parameterless.
                case Types.AtWmbusMr02z:
                    switch ((AtWmbusMr02z) modelEnum)
                    {
                        case AtWmbusMr02z.Repeater:
                            return new Wmbus.Terminals.AT_Wmbus_Mr_02Z.Device
                            {Model = (AtWmbusMr02z) modelEnum};
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region AtWmbusMr03Z

                // AtWmbusMr03z accepts Repeater only; any other model throws.
                case Types.AtWmbusMr03z:
                    switch ((AtWmbusMr03z) modelEnum)
                    {
                        case AtWmbusMr03z.Repeater:
                            return new Wmbus.Terminals.AT_Wmbus_Mr_03Z.Device
                            {Model = (AtWmbusMr03z) modelEnum};
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region AtWmbusMr04Z

                // AtWmbusMr04z accepts Repeater only, built without crypto.
                case Types.AtWmbusMr04z:
                    switch ((AtWmbusMr04z) modelEnum)
                    {
                        case AtWmbusMr04z.Repeater:
                            return new Wmbus.Terminals.AT_Wmbus_Mr_04Z.Device
                            {Model = (AtWmbusMr04z) modelEnum};
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region AtWmbusMr05Z

                // AtWmbusMr05z accepts Repeater only, built without crypto.
                case Types.AtWmbusMr05z:
                    switch ((AtWmbusMr05z) modelEnum)
                    {
                        case AtWmbusMr05z.Repeater:
                            return new Wmbus.Terminals.AT_Wmbus_Mr_05Z.Device
                            {Model = (AtWmbusMr05z) modelEnum};
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region AtWmbusMr06Z

                // AtWmbusMr06z accepts Repeater only, built without crypto.
                case Types.AtWmbusMr06z:
                    switch ((AtWmbusMr06z) modelEnum)
                    {
                        case AtWmbusMr06z.Repeater:
                            return new Wmbus.Terminals.AT_Wmbus_Mr_06Z.Device
                            {Model = (AtWmbusMr06z) modelEnum};
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region AtWmbusMr07Z

                // AtWmbusMr07z accepts Repeater only, built without crypto.
                case Types.AtWmbusMr07z:
                    switch ((AtWmbusMr07z) modelEnum)
                    {
                        case AtWmbusMr07z.Repeater:
                            return new Wmbus.Terminals.AT_Wmbus_Mr_07Z.Device
                            {Model = (AtWmbusMr07z) modelEnum};
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region AtWmbusMr08Z

                // AtWmbusMr08z accepts Repeater only, built without crypto.
                case Types.AtWmbusMr08z:
                    switch ((AtWmbusMr08z) modelEnum)
                    {
                        case AtWmbusMr08z.Repeater:
                            return new Wmbus.Terminals.AT_Wmbus_Mr_08Z.Device
                            {Model = (AtWmbusMr08z) modelEnum};
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region AtWmbusMr09Z

                // AtWmbusMr09z accepts Repeater only, the last of the z repeaters in this switch.
                case Types.AtWmbusMr09z:
                    switch ((AtWmbusMr09z) modelEnum)
                    {
                        case AtWmbusMr09z.Repeater:
                            return new Wmbus.Terminals.AT_Wmbus_Mr_09Z.Device
                            {Model = (AtWmbusMr09z) modelEnum};
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region AtWmbusMr10

                // AtWmbusMr10 is the only Mr family here whose accepted model is Station.
                case Types.AtWmbusMr10:
                    switch ((AtWmbusMr10) modelEnum)
                    {
                        case AtWmbusMr10.Station:
                            return new Wmbus.Terminals.AT_Wmbus_Mr_10.Device
                            {Model = (AtWmbusMr10) modelEnum};
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region CalviVo

                // The SOLVODEX types are the only ones that also receive softwareType; every other
                // device ignores it.
                case Types.CalviVo:
                    // The CalviVo device type is served by the SOLVODEX_NA_1 class, and only the
                    // Universal model is accepted.
                    switch ((CalviVo) modelEnum)
                    {
                        case CalviVo.Universal:
                            // softwareType is passed first, then the crypto engine and key, the
                            // same argument order used for every SOLVODEX class below.
                            return
                                new Wmbus.Terminals.SOLVODEX_NA_1.Device(softwareType, cryptoEngineBase, cryptographicKey)
                                {Model = (CalviVo) modelEnum};
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region SolvoDexNa2

                // SolvoDexNa2 follows the CalviVo pattern with its own class: Universal only,
                // three constructor arguments.
                case Types.SolvoDexNa2:
                    switch ((SolvoDexNa2) modelEnum)
                    {
                        case SolvoDexNa2.Universal:
                            return
                                new Wmbus.Terminals.SOLVODEX_NA_2.Device(softwareType, cryptoEngineBase, cryptographicKey)
                                {Model = (SolvoDexNa2) modelEnum};
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region SolvoDexNa3

                // SolvoDexNa3 accepts only Universal and gets softwareType plus crypto arguments.
                case Types.SolvoDexNa3:
                    switch ((SolvoDexNa3) modelEnum)
                    {
                        case SolvoDexNa3.Universal:
                            return
                                new Wmbus.Terminals.SOLVODEX_NA_3.Device(softwareType, cryptoEngineBase, cryptographicKey)
                                {Model = (SolvoDexNa3) modelEnum};
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region SolvoDexNa4

                // SolvoDexNa4 accepts only Universal and gets softwareType plus crypto arguments.
                case Types.SolvoDexNa4:
                    switch ((SolvoDexNa4) modelEnum)
                    {
                        case SolvoDexNa4.Universal:
                            return
                                new Wmbus.Terminals.SOLVODEX_NA_4.Device(softwareType, cryptoEngineBase, cryptographicKey)
                                {Model = (SolvoDexNa4) modelEnum};
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region SolvoDexNa5

                // SolvoDexNa5 accepts only Universal and gets softwareType plus crypto arguments.
                case Types.SolvoDexNa5:
                    switch ((SolvoDexNa5) modelEnum)
                    {
                        case SolvoDexNa5.Universal:
                            return
                                new Wmbus.Terminals.SOLVODEX_NA_5.Device(softwareType, cryptoEngineBase, cryptographicKey)
                                {Model = (SolvoDexNa5) modelEnum};
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }

                #endregion

                #region SolvoDexNa6

                // SolvoDexNa6 accepts only Universal and gets softwareType plus crypto arguments.
                case Types.SolvoDexNa6:
                    switch ((SolvoDexNa6) modelEnum)
                    {
                        case SolvoDexNa6.Universal:
                            return
                                new Wmbus.Terminals.SOLVODEX_NA_6.Device(softwareType, cryptoEngineBase, cryptographicKey)
                                {Model = (SolvoDexNa6) modelEnum};
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                    #endregion

                // Reached for any Types value without a case here; the exception names deviceType
                // rather than model.
                default:
                    throw new ArgumentOutOfRangeException("deviceType");
            }
        }

        /// <summary>
        /// Builds the device for deviceType without a model byte, so there is no model validation
        /// and Model is not assigned here. The caller gets whatever the device class sets, if
        /// anything. Constructor arguments match the other overload case by case, and a family
        /// present in only one switch throws in the other.
        /// </summary>
        public static DeviceBase GetDevice(SoftwareType softwareType, Types deviceType, CryptoEngineBase cryptoEngineBase,
            byte[] cryptographicKey)
        {
            switch (deviceType)
            {
                #region AtWmbus01

                // Each case returns a new instance; families built without crypto drop
                // cryptoEngineBase and cryptographicKey here just as in the other overload.
                case Types.AtWmbus01:
                    return
                        new Wmbus.Terminals.AT_Wmbus_01.Device();

                #endregion

                #region AtWmbus04

                // AtWmbus04 is built with the parameterless constructor.
                case Types.AtWmbus04:
                    return
                        new Wmbus.Terminals.AT_Wmbus_04.Device();

                #endregion

                #region AtWmbus07

                // AtWmbus07 is built with the parameterless constructor.
                case Types.AtWmbus07:
                    return
                        new Wmbus.Terminals.AT_Wmbus_07.Device();

                #endregion

                #region AtWmbus08

                // AtWmbus08 is built with the parameterless constructor.
                case Types.AtWmbus08:
                    return
                        new Wmbus.Terminals.AT_Wmbus_08.Device();

                #endregion

                #region AtWmbus09

                // AtWmbus09 is built with the parameterless constructor.
                case Types.AtWmbus09:
                    return
                        new Wmbus.Terminals.AT_Wmbus_09.Device();

                #endregion

                #region AtWmbus10

                // AtWmbus10 is built with the parameterless constructor.
                case Types.AtWmbus10:
                    return
                        new Wmbus.Terminals.AT_Wmbus_10.Device();

                #endregion

                #region AtWmbus11

                // AtWmbus11 is built with the parameterless constructor.
                case Types.AtWmbus11:
                    return
                        new Wmbus.Terminals.AT_Wmbus_11.Device();

                #endregion

                #region AtWmbus11_2

                // AtWmbus112 maps to the AT_Wmbus_11_2 class, as in the byte-based overload.
                case Types.AtWmbus112:
                    return
                        new Wmbus.Terminals.AT_Wmbus_11_2.Device();

#endregion

                #region AtWmbus16_1

                // Crypto-capable construction starts with AtWmbus161; the engine and key are
                // passed through unchecked.
                case Types.AtWmbus161:
                    return
                        new Wmbus.Terminals.AT_Wmbus_16_1.Device(cryptoEngineBase, cryptographicKey);

                #endregion
                #region AtWmbus16_2

                // AtWmbus162 receives the crypto engine and key.
                case Types.AtWmbus162:
                    return
                        new Wmbus.Terminals.AT_Wmbus_16_2.Device(cryptoEngineBase, cryptographicKey);

#endregion
                #region AtWmbus17

                // AtWmbus17 receives the crypto engine and key.
                case Types.AtWmbus17:
                    return
                        new Wmbus.Terminals.AT_Wmbus_17.Device(cryptoEngineBase, cryptographicKey);

                #endregion

                #region AtWmbus18_Ah

                // AtWmbus18Ah receives the crypto engine and key.
                case Types.AtWmbus18Ah:
                    return
                        new Wmbus.Terminals.AT_Wmbus_18_AH.Device(cryptoEngineBase, cryptographicKey);

                #endregion

                #region AtWmbus18_Bh

                // AtWmbus18Bh receives the crypto engine and key.
                case Types.AtWmbus18Bh:
                    return
                        new Wmbus.Terminals.AT_Wmbus_18_BH.Device(cryptoEngineBase, cryptographicKey);

                #endregion

                #region AtWmbus19

                // AtWmbus19 receives the crypto engine and key.
                case Types.AtWmbus19:
                    return
                        new Wmbus.Terminals.AT_Wmbus_19.Device(cryptoEngineBase, cryptographicKey);

                #endregion

                #region Eitn305

                // Eitn305 is built without crypto arguments.
                case Types.Eitn305:
                    return
                        new Wmbus.Terminals.E_ITN_30_5.Device();

                #endregion

                #region Eitn3051

                // Eitn3051 is built without crypto arguments, using its own E_ITN_30_51 class.
                case Types.Eitn3051:
                    return
                        new Wmbus.Terminals.E_ITN_30_51.Device();

                #endregion

                #region Eitn306

                // Eitn306 receives the crypto engine and key, unlike the other two Eitn types.
                case Types.Eitn306:
                    return
                        new Wmbus.Terminals.E_ITN_30_6.Device(cryptoEngineBase, cryptographicKey);
                #endregion
                #region Ceris

                // Ceris receives the crypto engine and key.
                case Types.Ceris:
                    return
                        new Wmbus.Terminals.Ceris.Device(cryptoEngineBase, cryptographicKey);
#endregion
                #region UnifloGxS

                // UnifloGxS receives the crypto engine and key.
                case Types.UnifloGxS:
                    return
                        new Wmbus.Terminals.Uniflo_GxS.Device(cryptoEngineBase, cryptographicKey);

                #endregion

                #region UnifloGxE

                // UnifloGxE is built without crypto arguments.
                case Types.UnifloGxE:
                    return
                        new Wmbus.Terminals.Uniflo_GxE.Device();

                #endregion

                #region AtWmbusG01

                // AtWmbusG01 receives the crypto engine and key.
                case Types.AtWmbusG01:
                    return
                        new Wmbus.Terminals.AT_Wmbus_G_01.Device(cryptoEngineBase, cryptographicKey);

                #endregion

                #region AtWmbusMr01

                // From here through AtWmbusMr10, every Mr family uses the parameterless
                // constructor.
                case Types.AtWmbusMr01:
                    return
                        new Wmbus.Terminals.AT_Wmbus_Mr_01.Device();

                #endregion

                #region AtWmbusMr01Z

                // AtWmbusMr01z is built without crypto arguments.
                case Types.AtWmbusMr01z:
                    return
                        new Wmbus.Terminals.AT_Wmbus_Mr_01Z.Device();

                #endregion

                #region AtWmbusMr02

                // AtWmbusMr02 is built without crypto arguments.
                case Types.AtWmbusMr02:
                    return
                        new Wmbus.Terminals.AT_Wmbus_Mr_02.Device();

                #endregion

                #region AtWmbusMr02Z

                // AtWmbusMr02z is built without crypto arguments.
                case Types.AtWmbusMr02z:
                    return
                        new Wmbus.Terminals.AT_Wmbus_Mr_02Z.Device();

                #endregion

                #region AtWmbusMr03Z

                // AtWmbusMr03z is built without crypto arguments.
                case Types.AtWmbusMr03z:
                    return
                        new Wmbus.Terminals.AT_Wmbus_Mr_03Z.Device();

                #endregion

                #region AtWmbusMr04Z

                // AtWmbusMr04z is built without crypto arguments.
                case Types.AtWmbusMr04z:
                    return
                        new Wmbus.Terminals.AT_Wmbus_Mr_04Z.Device();

                #endregion

                #region AtWmbusMr05Z

                // AtWmbusMr05z is built without crypto arguments.
                case Types.AtWmbusMr05z:
                    return
                        new Wmbus.Terminals.AT_Wmbus_Mr_05Z.Device();

                #endregion

                #region AtWmbusMr06Z

                // AtWmbusMr06z is built without crypto arguments.
                case Types.AtWmbusMr06z:
                    return
                        new Wmbus.Terminals.AT_Wmbus_Mr_06Z.Device();

                #endregion

                #region AtWmbusMr07Z

                // AtWmbusMr07z is built without crypto arguments.
                case Types.AtWmbusMr07z:
                    return
                        new Wmbus.Terminals.AT_Wmbus_Mr_07Z.Device();

                #endregion

                #region AtWmbusMr08Z

                // AtWmbusMr08z is built without crypto arguments.
                case Types.AtWmbusMr08z:
                    return
                        new Wmbus.Terminals.AT_Wmbus_Mr_08Z.Device();

                #endregion

                #region AtWmbusMr09Z

                // AtWmbusMr09z is built without crypto arguments.
                case Types.AtWmbusMr09z:
                    return
                        new Wmbus.Terminals.AT_Wmbus_Mr_09Z.Device();

                #endregion

                #region AtWmbusMr10

                // AtWmbusMr10 is built without crypto arguments.
                case Types.AtWmbusMr10:
                    return
                        new Wmbus.Terminals.AT_Wmbus_Mr_10.Device();

                #endregion

                #region CalviVo

                // CalviVo again maps to SOLVODEX_NA_1, and softwareType is forwarded along with
                // the crypto engine and key.
                case Types.CalviVo:
                    return
                        new Wmbus.Terminals.SOLVODEX_NA_1.Device(softwareType, cryptoEngineBase, cryptographicKey);

                #endregion

                #region SolvoDexNa2

                // SolvoDexNa2 receives softwareType, crypto engine and key.
                case Types.SolvoDexNa2:
                    return
                        new Wmbus.Terminals.SOLVODEX_NA_2.Device(softwareType, cryptoEngineBase, cryptographicKey);

                #endregion

                #region SolvoDexNa3

                // SolvoDexNa3 receives softwareType, crypto engine and key.
                case Types.SolvoDexNa3:
                    return
                        new Wmbus.Terminals.SOLVODEX_NA_3.Device(softwareType, cryptoEngineBase, cryptographicKey);

                #endregion

                #region SolvoDexNa4

                // SolvoDexNa4 receives softwareType, crypto engine and key.
                case Types.SolvoDexNa4:
                    return
                        new Wmbus.Terminals.SOLVODEX_NA_4.Device(softwareType, cryptoEngineBase, cryptographicKey);

                #endregion

                #region SolvoDexNa5

                // SolvoDexNa5 receives softwareType, crypto engine and key.
                case Types.SolvoDexNa5:
                    return
                        new Wmbus.Terminals.SOLVODEX_NA_5.Device(softwareType, cryptoEngineBase, cryptographicKey);

                #endregion

                #region SolvoDexNa6

                // SolvoDexNa6 receives softwareType, crypto engine and key.
                case Types.SolvoDexNa6:
                    return
                        new Wmbus.Terminals.SOLVODEX_NA_6.Device(softwareType, cryptoEngineBase, cryptographicKey);

                #endregion

                // Same outcome as the first overload for a device type with no case.
                default:
                    throw new ArgumentOutOfRangeException("deviceType");
            }
        }

        #region Object Overrides

        /// <summary>
        /// Prints only the device family. For example, when Type returns Types.AtWmbus01 the result
        /// is "DeviceType: AtWmbus01"; Model, Hw and Sw are not included.
        /// </summary>
        public override string ToString()
        {
            return string.Format("DeviceType: {0}", Type);
        }

        #endregion
    }

   
}

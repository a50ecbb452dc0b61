/*
 * Selects and constructs the concrete device driver for a device type, and gives all drivers a
 * shared abstract base exposing their type, two byte properties and a model value. Callers pass a
 * Types value and either a raw model byte or no model at all. The model-byte overload converts the
 * byte with Helper.GetTypeModel, validates it with a nested switch per type and stores it in Model
 * for most types. The other overload builds the driver with no model conversion or check. Every
 * path either returns a newly constructed driver or throws, so neither overload ever returns null.
 */
using System;
using AT.Models.Devices;
using AT.Prototypes;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices
{
    /// <summary>
    /// Abstract root for the concrete drivers that GetDevice builds; subclasses must supply Type,
    /// Hw and Sw, while Model is an ordinary settable property that the factory fills in. Because
    /// GetDevice returns DeviceBase, callers that need driver-specific members must cast to the
    /// concrete Device class.
    /// </summary>
    public abstract class DeviceBase : DisposableBase, IDevice
    {
        /// <summary>
        /// Each subclass returns its own type; GetDevice never assigns it, so the value ToString
        /// prints comes from the driver itself, not from the deviceType argument passed to the
        /// factory.
        /// </summary>
        public abstract AT.Models.Devices.Types Type { get; }

        /// <summary>
        /// Read-only at this level, so only a subclass decides its value; Sw below differs in
        /// having an abstract setter, which lets outside code assign it.
        /// </summary>
        public abstract Byte Hw { get; }

        public abstract Byte Sw { get; set; }
        /// <summary>
        /// Typed as the base Enum so one property can hold whichever per-type model enum a driver
        /// uses, such as AtWmbus08 or SolvoDexNa6. The model-byte GetDevice overload assigns it
        /// through an object initializer for every type except the APT_ELF2_1 pair. The other
        /// overload never assigns it, so after that call it keeps whatever the driver's constructor
        /// left, which is null if the constructor does not set it.
        /// </summary>
        public Enum Model { get; set; }

        /// <summary>
        /// Builds the driver for a device type and raw model byte. Each type accepts only the
        /// models listed under it. Any other model throws ArgumentOutOfRangeException named
        /// "model", and an unlisted type throws one named "deviceType". Only the SOLVODEX_NA types
        /// receive softwareType. The crypto engine and key go only to drivers whose constructor
        /// takes them; the rest ignore both arguments.
        /// </summary>
        public static DeviceBase GetDevice(AT.Enums.SoftwareType softwareType, Types deviceType, byte model, CryptoEngineBase cryptoEngineBase, byte[] cryptographicKey)
        {
            // Converts the raw byte into the model enum that belongs to deviceType. The inner
            // casts below treat the result as that type's own enum, so GetTypeModel and this
            // switch must agree on which enum goes with which type. The call runs before the outer
            // switch, so it happens even for the APT_ELF2_1 types, whose branches never read
            // deviceModel.
            var deviceModel = Helper.GetTypeModel(deviceType, model);
            // Two-level dispatch: the outer switch picks the type and, for most types, an inner
            // switch over the converted model holds one case label per accepted model. Accepting a
            // new model therefore means adding a label under its type. A new type needs a whole
            // outer case, or it reaches the outer default.
            switch (deviceType)
            {
                // Example: AT_WMBUS_01 with a byte that GetTypeModel maps to
                // AtWmbus01.AT_WMBUS_01PM falls through the shared labels to the single
                // construction. That gives an AT_Wmbus_01 driver whose Model is AT_WMBUS_01PM,
                // because the PM variant has no separate driver class.
                case Types.AT_WMBUS_01:
                    switch ((Models.Devices.Models.AtWmbus01)deviceModel)
                    {
                        case Models.Devices.Models.AtWmbus01.AT_WMBUS_01:
                        case Models.Devices.Models.AtWmbus01.AT_WMBUS_01PM:
                            // Model is set by the object initializer, which runs after the
                            // constructor returns, so code inside the driver's constructor cannot
                            // see the model and would read the property's default.
                            return new Wmbus.Terminals.AT_Wmbus_01.Device { Model = (Models.Devices.Models.AtWmbus01)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.AT_WMBUS_04:
                    switch ((Models.Devices.Models.AtWmbus04)deviceModel)
                    {
                        case Models.Devices.Models.AtWmbus04.AT_WMBUS_04:
                        case Models.Devices.Models.AtWmbus04.AT_WMBUS_04PM:
                            return new Wmbus.Terminals.AT_Wmbus_04.Device { Model = (Models.Devices.Models.AtWmbus04)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.AT_WMBUS_07:
                    switch ((Models.Devices.Models.AtWmbus07)deviceModel)
                    {
                        case Models.Devices.Models.AtWmbus07.AT_WMBUS_07:
                        case Models.Devices.Models.AtWmbus07.AT_WMBUS_07PM:
                            return new Wmbus.Terminals.AT_Wmbus_07.Device { Model = (Models.Devices.Models.AtWmbus07)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.AT_WMBUS_08:
                    switch ((Models.Devices.Models.AtWmbus08)deviceModel)
                    {
                        case Models.Devices.Models.AtWmbus08.AT_WMBUS_08:
                        case Models.Devices.Models.AtWmbus08.AT_WMBUS_08PM:
                        // From AT_WMBUS_08 through AT_WMBUS_11 a third model, PMD3, is accepted in
                        // addition to the base and PM models, while AT_WMBUS_01, 04 and 07 accept
                        // only two.
                        case Models.Devices.Models.AtWmbus08.AT_WMBUS_08PMD3:
                            return new Wmbus.Terminals.AT_Wmbus_08.Device { Model = (Models.Devices.Models.AtWmbus08)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.AT_WMBUS_09:
                    switch ((Models.Devices.Models.AtWmbus09)deviceModel)
                    {
                        case Models.Devices.Models.AtWmbus09.AT_WMBUS_09:
                        case Models.Devices.Models.AtWmbus09.AT_WMBUS_09PM:
                        case Models.Devices.Models.AtWmbus09.AT_WMBUS_09PMD3:
                            return new Wmbus.Terminals.AT_Wmbus_09.Device { Model = (Models.Devices.Models.AtWmbus09)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.AT_WMBUS_10:
                    switch ((Models.Devices.Models.AtWmbus10)deviceModel)
                    {
                        case Models.Devices.Models.AtWmbus10.AT_WMBUS_10:
                        case Models.Devices.Models.AtWmbus10.AT_WMBUS_10PM:
                        case Models.Devices.Models.AtWmbus10.AT_WMBUS_10PMD3:
                            return new Wmbus.Terminals.AT_Wmbus_10.Device { Model = (Models.Devices.Models.AtWmbus10)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.AT_WMBUS_11:
                    switch ((Models.Devices.Models.AtWmbus11)deviceModel)
                    {
                        case Models.Devices.Models.AtWmbus11.AT_WMBUS_11:
                        case Models.Devices.Models.AtWmbus11.AT_WMBUS_11PM:
                        case Models.Devices.Models.AtWmbus11.AT_WMBUS_11PMD3:
                            return new Wmbus.Terminals.AT_Wmbus_11.Device { Model = (Models.Devices.Models.AtWmbus11)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.AT_WMBUS_11_2:
                    // AT_WMBUS_11_2 switches on its own enum, AtWmbus112, whose members carry the
                    // same names as those of AtWmbus11. The labels here refer to AtWmbus112
                    // members, so the resulting Model holds an AtWmbus112 value and not an
                    // AtWmbus11 one, even though both print the same name.
                    switch ((Models.Devices.Models.AtWmbus112)deviceModel)
                    {
                        case Models.Devices.Models.AtWmbus112.AT_WMBUS_11:
                        case Models.Devices.Models.AtWmbus112.AT_WMBUS_11PM:
                        case Models.Devices.Models.AtWmbus112.AT_WMBUS_11PMD3:
                            return new Wmbus.Terminals.AT_Wmbus_11_2.Device { Model = (Models.Devices.Models.AtWmbus112)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.AT_WMBUS_16_1:
                    switch ((Models.Devices.Models.AtWmbus161)deviceModel)
                    {
                        case Models.Devices.Models.AtWmbus161.AT_WMBUS_16_1:
                            // The crypto engine and key are forwarded exactly as received, with no
                            // null check in this method, so any validation of them is up to the
                            // driver constructor.
                            return new Wmbus.Terminals.AT_Wmbus_16_1.Device(cryptoEngineBase, cryptographicKey) { Model = (Models.Devices.Models.AtWmbus161)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.AT_WMBUS_16_2:
                    switch ((Models.Devices.Models.AtWmbus162)deviceModel)
                    {
                        case Models.Devices.Models.AtWmbus162.AT_WMBUS_16_2:
                        case Models.Devices.Models.AtWmbus162.AT_WMBUS_16_2PM:
                        case Models.Devices.Models.AtWmbus162.AT_WMBUS_16_2PMD3:
                        // AT_WMBUS_16_2 has the longest accepted list, five models, all built by
                        // one driver class, so any difference among them, DRIVER and AT_MULTI
                        // included, can only come from the Model value set on the driver.
                        case Models.Devices.Models.AtWmbus162.AT_WMBUS_16_2DRIVER:
                        case Models.Devices.Models.AtWmbus162.AT_WMBUS_16_2AT_MULTI:
                            return new Wmbus.Terminals.AT_Wmbus_16_2.Device(cryptoEngineBase, cryptographicKey) { Model = (Models.Devices.Models.AtWmbus162)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.AT_WMBUS_17:
                    switch ((Models.Devices.Models.AtWmbus17)deviceModel)
                    {
                        case Models.Devices.Models.AtWmbus17.AT_WMBUS_17:
                            return new Wmbus.Terminals.AT_Wmbus_17.Device(cryptoEngineBase, cryptographicKey) { Model = (Models.Devices.Models.AtWmbus17)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.AT_WMBUS_18_AH:
                    switch ((Models.Devices.Models.AtWmbus18Ah)deviceModel)
                    {
                        case Models.Devices.Models.AtWmbus18Ah.AT_WMBUS_18AH:
                            return new Wmbus.Terminals.AT_Wmbus_18_AH.Device(cryptoEngineBase, cryptographicKey) { Model = (Models.Devices.Models.AtWmbus18Ah)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.AT_WMBUS_18_BH:
                    switch ((Models.Devices.Models.AtWmbus18Bh)deviceModel)
                    {
                        case Models.Devices.Models.AtWmbus18Bh.AT_WMBUS_18BH:
                            return new Wmbus.Terminals.AT_Wmbus_18_BH.Device(cryptoEngineBase, cryptographicKey) { Model = (Models.Devices.Models.AtWmbus18Bh)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.AT_WMBUS_19:
                    switch ((Models.Devices.Models.AtWmbus19)deviceModel)
                    {
                        case Models.Devices.Models.AtWmbus19.AT_WMBUS_19:
                        // AT_WMBUS_19's second accepted model is PM_COM; there is no plain PM
                        // label under this type, so a byte that maps to any other member throws.
                        case Models.Devices.Models.AtWmbus19.AT_WMBUS_19PM_COM:
                            return new Wmbus.Terminals.AT_Wmbus_19.Device(cryptoEngineBase, cryptographicKey) { Model = (Models.Devices.Models.AtWmbus19)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                // The eITN30 types accept models whose names do not follow the type name. eITN30_5
                // and eITN30_51 build drivers without crypto arguments, while eITN30_6 further
                // down passes them.
                case Types.eITN30_5:
                    switch ((Models.Devices.Models.Eitn305)deviceModel)
                    {
                        case Models.Devices.Models.Eitn305.SISWAY_SRM_LN5_003_M4C7:
                            return new Wmbus.Terminals.E_ITN_30_5.Device { Model = (Models.Devices.Models.Eitn305)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.eITN30_51:
                    switch ((Models.Devices.Models.Eitn3051)deviceModel)
                    {
                        case Models.Devices.Models.Eitn3051.SISWAY_SRM_I1NO1LNN_M4C7:
                            return new Wmbus.Terminals.E_ITN_30_51.Device { Model = (Models.Devices.Models.Eitn3051)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.eITN30_6:
                    switch ((Models.Devices.Models.Eitn306)deviceModel)
                    {
                        case Models.Devices.Models.Eitn306.AT_UMRT_02:
                            return new Wmbus.Terminals.E_ITN_30_6.Device(cryptoEngineBase, cryptographicKey) { Model = (Models.Devices.Models.Eitn306)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                // Ceris accepts only AT_UMRT_02_CERIS, a member of its own enum distinct from
                // eITN30_6's AT_UMRT_02, so the two types never share a model value.
                case Types.Ceris:
                    switch ((Models.Devices.Models.Ceris)deviceModel)
                    {
                        case Models.Devices.Models.Ceris.AT_UMRT_02_CERIS:
                            return new Wmbus.Terminals.Ceris.Device(cryptoEngineBase, cryptographicKey) { Model = (Models.Devices.Models.Ceris)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.Uniflo_GxS:
                    switch ((Models.Devices.Models.UnifloGxS)deviceModel)
                    {
                        case Models.Devices.Models.UnifloGxS.AT_Uniflo_GxS:
                            return new Wmbus.Terminals.Uniflo_GxS.Device(cryptoEngineBase, cryptographicKey) { Model = (Models.Devices.Models.UnifloGxS)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                // Uniflo_GxE, unlike Uniflo_GxS above, builds its driver without the crypto engine
                // and key.
                case Types.Uniflo_GxE:
                    switch ((Models.Devices.Models.UnifloGxE)deviceModel)
                    {
                        case Models.Devices.Models.UnifloGxE.AT_Uniflo_GxE:
                            return new Wmbus.Terminals.Uniflo_GxE.Device { Model = (Models.Devices.Models.UnifloGxE)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.At_Wmbus_G01:
                    switch ((Models.Devices.Models.AtWmbusG01)deviceModel)
                    {
                        case Models.Devices.Models.AtWmbusG01.AT_Wmbus_G_01:
                            return new Wmbus.Terminals.AT_Wmbus_G_01.Device(cryptoEngineBase, cryptographicKey) { Model = (Models.Devices.Models.AtWmbusG01)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                // Each AT_Wmbus_Mr type has its own model enum with a single accepted member named
                // regular, so a byte passes only if GetTypeModel maps it to regular. None of these
                // drivers receives the crypto engine or key.
                case Types.AT_Wmbus_Mr_01:
                    switch ((Models.Devices.Models.AtWmbusMr01)deviceModel)
                    {
                        case Models.Devices.Models.AtWmbusMr01.regular:
                            return new Wmbus.Terminals.AT_Wmbus_Mr_01.Device { Model = (Models.Devices.Models.AtWmbusMr01)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.AT_Wmbus_Mr_01Z:
                    switch ((Models.Devices.Models.AtWmbusMr01z)deviceModel)
                    {
                        case Models.Devices.Models.AtWmbusMr01z.regular:
                            return new Wmbus.Terminals.AT_Wmbus_Mr_01Z.Device { Model = (Models.Devices.Models.AtWmbusMr01z)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.AT_Wmbus_Mr_02:
                    switch ((Models.Devices.Models.AtWmbusMr02)deviceModel)
                    {
                        case Models.Devices.Models.AtWmbusMr02.regular:
                            return new Wmbus.Terminals.AT_Wmbus_Mr_02.Device { Model = (Models.Devices.Models.AtWmbusMr02)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.AT_Wmbus_Mr_02Z:
                    switch ((Models.Devices.Models.AtWmbusMr02z)deviceModel)
                    {
                        case Models.Devices.Models.AtWmbusMr02z.regular:
                            return new Wmbus.Terminals.AT_Wmbus_Mr_02Z.Device { Model = (Models.Devices.Models.AtWmbusMr02z)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.AT_Wmbus_Mr_03Z:
                    switch ((Models.Devices.Models.AtWmbusMr03z)deviceModel)
                    {
                        case Models.Devices.Models.AtWmbusMr03z.regular:
                            return new Wmbus.Terminals.AT_Wmbus_Mr_03Z.Device { Model = (Models.Devices.Models.AtWmbusMr03z)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.AT_Wmbus_Mr_04Z:
                    switch ((Models.Devices.Models.AtWmbusMr04z)deviceModel)
                    {
                        case Models.Devices.Models.AtWmbusMr04z.regular:
                            return new Wmbus.Terminals.AT_Wmbus_Mr_04Z.Device { Model = (Models.Devices.Models.AtWmbusMr04z)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.AT_Wmbus_Mr_05Z:
                    switch ((Models.Devices.Models.AtWmbusMr05z)deviceModel)
                    {
                        case Models.Devices.Models.AtWmbusMr05z.regular:
                            return new Wmbus.Terminals.AT_Wmbus_Mr_05Z.Device { Model = (Models.Devices.Models.AtWmbusMr05z)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.AT_Wmbus_Mr_06Z:
                    switch ((Models.Devices.Models.AtWmbusMr06z)deviceModel)
                    {
                        case Models.Devices.Models.AtWmbusMr06z.regular:
                            return new Wmbus.Terminals.AT_Wmbus_Mr_06Z.Device { Model = (Models.Devices.Models.AtWmbusMr06z)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.AT_Wmbus_Mr_07Z:
                    switch ((Models.Devices.Models.AtWmbusMr07z)deviceModel)
                    {
                        case Models.Devices.Models.AtWmbusMr07z.regular:
                            return new Wmbus.Terminals.AT_Wmbus_Mr_07Z.Device { Model = (Models.Devices.Models.AtWmbusMr07z)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.AT_Wmbus_Mr_08Z:
                    switch ((Models.Devices.Models.AtWmbusMr08z)deviceModel)
                    {
                        case Models.Devices.Models.AtWmbusMr08z.regular:
                            return new Wmbus.Terminals.AT_Wmbus_Mr_08Z.Device { Model = (Models.Devices.Models.AtWmbusMr08z)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.AT_Wmbus_Mr_09Z:
                    switch ((Models.Devices.Models.AtWmbusMr09z)deviceModel)
                    {
                        case Models.Devices.Models.AtWmbusMr09z.regular:
                            return new Wmbus.Terminals.AT_Wmbus_Mr_09Z.Device { Model = (Models.Devices.Models.AtWmbusMr09z)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.AT_Wmbus_Mr_10:
                    switch ((Models.Devices.Models.AtWmbusMr10)deviceModel)
                    {
                        case Models.Devices.Models.AtWmbusMr10.regular:
                            return new Wmbus.Terminals.AT_Wmbus_Mr_10.Device { Model = (Models.Devices.Models.AtWmbusMr10)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.SOLVODEX_NA_1:
                    // SOLVODEX_NA_1 switches on the CalviVo enum, while SOLVODEX_NA_2 to
                    // SOLVODEX_NA_6 each switch on an enum named after the type.
                    switch ((Models.Devices.Models.CalviVo)deviceModel)
                    {
                        case Models.Devices.Models.CalviVo.SOLVODEX_NA_1:
                            // The SOLVODEX_NA drivers are the only ones that also receive
                            // softwareType, ahead of the crypto engine and key.
                            return new Wmbus.Terminals.SOLVODEX_NA_1.Device(softwareType, cryptoEngineBase, cryptographicKey) { Model = (Models.Devices.Models.CalviVo)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.SOLVODEX_NA_2:
                    switch ((Models.Devices.Models.SolvoDexNa2)deviceModel)
                    {
                        case Models.Devices.Models.SolvoDexNa2.SOLVODEX_NA_2:
                            return new Wmbus.Terminals.SOLVODEX_NA_2.Device(softwareType, cryptoEngineBase, cryptographicKey) { Model = (Models.Devices.Models.SolvoDexNa2)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.SOLVODEX_NA_3:
                    switch ((Models.Devices.Models.SolvoDexNa3)deviceModel)
                    {
                        case Models.Devices.Models.SolvoDexNa3.SOLVODEX_NA_3:
                            return new Wmbus.Terminals.SOLVODEX_NA_3.Device(softwareType, cryptoEngineBase, cryptographicKey) { Model = (Models.Devices.Models.SolvoDexNa3)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.SOLVODEX_NA_4:
                    switch ((Models.Devices.Models.SolvoDexNa4)deviceModel)
                    {
                        case Models.Devices.Models.SolvoDexNa4.SOLVODEX_NA_4:
                            return new Wmbus.Terminals.SOLVODEX_NA_4.Device(softwareType, cryptoEngineBase, cryptographicKey) { Model = (Models.Devices.Models.SolvoDexNa4)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.SOLVODEX_NA_5:
                    switch ((Models.Devices.Models.SolvoDexNa5)deviceModel)
                    {
                        case Models.Devices.Models.SolvoDexNa5.SOLVODEX_NA_5:
                            return new Wmbus.Terminals.SOLVODEX_NA_5.Device(softwareType, cryptoEngineBase, cryptographicKey) { Model = (Models.Devices.Models.SolvoDexNa5)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                case Types.SOLVODEX_NA_6:
                    switch ((Models.Devices.Models.SolvoDexNa6)deviceModel)
                    {
                        // SOLVODEX_NA_6 accepts a model named AT_WMBUS_21_NA rather than one
                        // matching the type name.
                        case Models.Devices.Models.SolvoDexNa6.AT_WMBUS_21_NA:
                            return new Wmbus.Terminals.SOLVODEX_NA_6.Device(softwareType, cryptoEngineBase, cryptographicKey) { Model = (Models.Devices.Models.SolvoDexNa6)deviceModel };
                        default:
                            throw new ArgumentOutOfRangeException("model");
                    }
                // The APT_ELF2_1 types skip model validation: the converted byte is ignored and a
                // fixed AptElf21 value is passed to the constructor instead. Both types share one
                // driver class and differ only in that argument, Elf21 for the plain type and
                // Elf21Ext for the extended one. No Model initializer is applied, so Model is
                // whatever that constructor sets.
                case Types.APT_ELF2_1:
                    return new Wmbus.Terminals.APT_ELF2_1.Device(Models.Devices.Models.AptElf21.Elf21, cryptoEngineBase, cryptographicKey);
                case Types.APT_ELF2_1_EXT:
                    return new Wmbus.Terminals.APT_ELF2_1.Device(Models.Devices.Models.AptElf21.Elf21Ext, cryptoEngineBase, cryptographicKey);
                // Reached by any Types value without a case here, including values outside the
                // named members, which a cast from an integer can produce.
                default:
                    throw new ArgumentOutOfRangeException("deviceType");
            }
        }

        /// <summary>
        /// Builds a driver from the type alone, without Helper.GetTypeModel and without any model
        /// check, so it can only fail on the type. It leaves Model unassigned. Routing of
        /// softwareType, the crypto engine and the key matches the model-byte overload case by
        /// case. It covers fewer types: the APT_ELF2_1 pair has no case here.
        /// </summary>
        public static DeviceBase GetDevice(AT.Enums.SoftwareType softwareType, Types deviceType, CryptoEngineBase cryptoEngineBase, byte[] cryptographicKey)
        {
            switch (deviceType)
            {
                case Types.AT_WMBUS_01:
                    // Drivers without crypto take no arguments in this overload, and with no
                    // object initializer the returned driver's Model is only what its constructor
                    // sets.
                    return new Wmbus.Terminals.AT_Wmbus_01.Device();
                case Types.AT_WMBUS_04:
                    return new Wmbus.Terminals.AT_Wmbus_04.Device();
                case Types.AT_WMBUS_07:
                    return new Wmbus.Terminals.AT_Wmbus_07.Device();
                case Types.AT_WMBUS_08:
                    return new Wmbus.Terminals.AT_Wmbus_08.Device();
                case Types.AT_WMBUS_09:
                    return new Wmbus.Terminals.AT_Wmbus_09.Device();
                case Types.AT_WMBUS_10:
                    return new Wmbus.Terminals.AT_Wmbus_10.Device();
                case Types.AT_WMBUS_11:
                    return new Wmbus.Terminals.AT_Wmbus_11.Device();
                case Types.AT_WMBUS_11_2:
                    return new Wmbus.Terminals.AT_Wmbus_11_2.Device();
                case Types.AT_WMBUS_16_1:
                    return new Wmbus.Terminals.AT_Wmbus_16_1.Device(cryptoEngineBase, cryptographicKey);
                case Types.AT_WMBUS_16_2:
                    return new Wmbus.Terminals.AT_Wmbus_16_2.Device(cryptoEngineBase, cryptographicKey);
                case Types.AT_WMBUS_17:
                    return new Wmbus.Terminals.AT_Wmbus_17.Device(cryptoEngineBase, cryptographicKey);
                case Types.AT_WMBUS_18_AH:
                    return new Wmbus.Terminals.AT_Wmbus_18_AH.Device(cryptoEngineBase, cryptographicKey);
                case Types.AT_WMBUS_18_BH:
                    return new Wmbus.Terminals.AT_Wmbus_18_BH.Device(cryptoEngineBase, cryptographicKey);
                case Types.AT_WMBUS_19:
                    return new Wmbus.Terminals.AT_Wmbus_19.Device(cryptoEngineBase, cryptographicKey);
                case Types.eITN30_5:
                    return new Wmbus.Terminals.E_ITN_30_5.Device();
                case Types.eITN30_51:
                    return new Wmbus.Terminals.E_ITN_30_51.Device();
                case Types.eITN30_6:
                    return new Wmbus.Terminals.E_ITN_30_6.Device(cryptoEngineBase, cryptographicKey);
                case Types.Ceris:
                    return new Wmbus.Terminals.Ceris.Device(cryptoEngineBase, cryptographicKey);
                case Types.Uniflo_GxS:
                    return new Wmbus.Terminals.Uniflo_GxS.Device(cryptoEngineBase, cryptographicKey);
                case Types.Uniflo_GxE:
                    return new Wmbus.Terminals.Uniflo_GxE.Device();
                case Types.At_Wmbus_G01:
                    return new Wmbus.Terminals.AT_Wmbus_G_01.Device(cryptoEngineBase, cryptographicKey);
                case Types.AT_Wmbus_Mr_01:
                    return new Wmbus.Terminals.AT_Wmbus_Mr_01.Device();
                case Types.AT_Wmbus_Mr_01Z:
                    return new Wmbus.Terminals.AT_Wmbus_Mr_01Z.Device();
                case Types.AT_Wmbus_Mr_02:
                    return new Wmbus.Terminals.AT_Wmbus_Mr_02.Device();
                case Types.AT_Wmbus_Mr_02Z:
                    return new Wmbus.Terminals.AT_Wmbus_Mr_02Z.Device();
                case Types.AT_Wmbus_Mr_03Z:
                    return new Wmbus.Terminals.AT_Wmbus_Mr_03Z.Device();
                case Types.AT_Wmbus_Mr_04Z:
                    return new Wmbus.Terminals.AT_Wmbus_Mr_04Z.Device();
                case Types.AT_Wmbus_Mr_05Z:
                    return new Wmbus.Terminals.AT_Wmbus_Mr_05Z.Device();
                case Types.AT_Wmbus_Mr_06Z:
                    return new Wmbus.Terminals.AT_Wmbus_Mr_06Z.Device();
                case Types.AT_Wmbus_Mr_07Z:
                    return new Wmbus.Terminals.AT_Wmbus_Mr_07Z.Device();
                case Types.AT_Wmbus_Mr_08Z:
                    return new Wmbus.Terminals.AT_Wmbus_Mr_08Z.Device();
                case Types.AT_Wmbus_Mr_09Z:
                    return new Wmbus.Terminals.AT_Wmbus_Mr_09Z.Device();
                case Types.AT_Wmbus_Mr_10:
                    return new Wmbus.Terminals.AT_Wmbus_Mr_10.Device();
                case Types.SOLVODEX_NA_1:
                    return new Wmbus.Terminals.SOLVODEX_NA_1.Device(softwareType, cryptoEngineBase, cryptographicKey);
                case Types.SOLVODEX_NA_2:
                    return new Wmbus.Terminals.SOLVODEX_NA_2.Device(softwareType, cryptoEngineBase, cryptographicKey);
                case Types.SOLVODEX_NA_3:
                    return new Wmbus.Terminals.SOLVODEX_NA_3.Device(softwareType, cryptoEngineBase, cryptographicKey);
                case Types.SOLVODEX_NA_4:
                    return new Wmbus.Terminals.SOLVODEX_NA_4.Device(softwareType, cryptoEngineBase, cryptographicKey);
                case Types.SOLVODEX_NA_5:
                    return new Wmbus.Terminals.SOLVODEX_NA_5.Device(softwareType, cryptoEngineBase, cryptographicKey);
                case Types.SOLVODEX_NA_6:
                    return new Wmbus.Terminals.SOLVODEX_NA_6.Device(softwareType, cryptoEngineBase, cryptographicKey);
                // Throws for APT_ELF2_1, APT_ELF2_1_EXT and any other Types value without a case,
                // with the parameter name deviceType.
                default:
                    throw new ArgumentOutOfRangeException("deviceType");
            }
        }

        /// <summary>
        /// Formats only the type, so two drivers of the same type with different models give the
        /// same text. For example, an AT_WMBUS_08 driver yields "DeviceType: AT_WMBUS_08" when Type
        /// holds a named enum member.
        /// </summary>
        public override string ToString()
        {
            return string.Format("DeviceType: {0}", Type);
        }
    }
}

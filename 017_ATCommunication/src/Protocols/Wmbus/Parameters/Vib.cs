/*
 * Models one M-Bus value information block, a VIF byte plus its VIFE bytes, decoded into a code, a
 * unit, a scale factor and an optional combinable extension. The byte constructor does the
 * decoding. SetVifType classifies the VIF, a switch on that class extracts VifCode,
 * VifeCombinableType and any manufacturer-specific tail, and SetMultiplierAndUnits maps VifCode to
 * Unit, Multiplier and ValueType. The encoding constructor builds bytes with GetVifByte and
 * GetVifeBytes and feeds them back through the byte constructor, so both paths end in the same
 * decoded form. Apart from the public VifeAction field, all state is fixed once construction ends.
 */
using Apt.Utils.Conversion;
using AT.Communication.Protocols.Wmbus.Data;
using System;

namespace AT.Communication.Protocols.Wmbus.Parameters
{
    /// <summary>
    /// Every constructor ends in Vib(byte, byte[]), so every instance's properties come from one
    /// decoding pass over Vif and Vife; the other two constructors only prepare those bytes.
    /// Properties have private setters and are written only during that pass, so later edits to the
    /// VIFE array do not change VifCode, Unit, Multiplier or the others.
    /// </summary>
    public class Vib
    {
        /// <summary>
        /// Public and writable at any time, unlike the properties below. The byte constructor never
        /// assigns it, so a decoded instance keeps WriteValue. Only the encoding constructor sets
        /// it, and the copy constructor does not carry it over from its source.
        /// </summary>
        public VifeAction VifeAction = VifeAction.WriteValue; //default

        /// <summary>
        /// Class of the VIF chosen by SetVifType; it selects which branch of the constructor's
        /// switch decodes the VIFE bytes. For a Vif of 0x7B or 0x7D with the top bit clear, no rule
        /// in SetVifType matches, so it keeps the default value of VifTypes.
        /// </summary>
        public VifTypes VifType
        {
            get;
            private set;
        }

        /// <summary>
        /// Null when no combinable extension was decoded: no VIFE bytes, no extension bit on the
        /// byte before them, or a PlainText or ManufacturerSpecific VIF. Otherwise it holds either
        /// a one-byte code (a VIFE's low seven bits) or a two-byte code built from 0xFC shifted up
        /// by eight and ORed with the next byte's low seven bits.
        /// </summary>
        public VifeCombinableTypes? VifeCombinableType
        {
            get;
            private set;
        }

        /// <summary>
        /// Raw first byte as passed in, extension bit included; SetVifType, the Primary branch and
        /// the Linear test compare it directly.
        /// </summary>
        public byte Vif
        {
            get;
            private set;
        }

        /// <summary>
        /// VIFE bytes in wire order. The byte constructor stores the array it received, not a copy,
        /// so later edits by the caller show up here while the decoded properties keep their
        /// values; the copy constructor clones before handing bytes on. It must not be null for
        /// Primary, Linear, Any or ManufacturerSpecific VIFs, whose branches read Length or pass it
        /// to SetManufacturerSpecificVife.
        /// </summary>
        public byte[] Vife
        {
            get;
            private set;
        }

        /// <summary>
        /// Decoded code that drives SetMultiplierAndUnits. Primary, PlainText, Any and
        /// ManufacturerSpecific VIFs give Vif with the top bit cleared, so at most 0x7F. A Linear
        /// VIF gives Vif in the high byte and the first VIFE's low seven bits in the low byte, so
        /// 0xFD and 0x8E give 0xFD0E. It stays VIF_UNKNOWN when a Linear VIF has no VIFE bytes or
        /// when no branch runs.
        /// </summary>
        public VIF_CODES VifCode
        {
            get;
            private set;
        }

        /// <summary>
        /// Quantity the code stands for, set only by SetMultiplierAndUnits. For codes it does not
        /// list, including VIF_FD_DIMENSIONLESS_NO_VIF and the default branch, it keeps the default
        /// value of ValueTypes.
        /// </summary>
        public ValueTypes ValueType
        {
            get;
            private set;
        }

        /// <summary>
        /// Unit of the scaled value, set only by SetMultiplierAndUnits. Date, identification,
        /// counter and other codes whose cases assign only ValueType leave it at the default value
        /// of Units.
        /// </summary>
        public Units Unit
        {
            get;
            private set;
        }

        /// <summary>
        /// Bytes that follow a manufacturer-specific marker, or all VIFE bytes for a
        /// ManufacturerSpecific VIF. It is null rather than empty when the marker is the last byte,
        /// when a ManufacturerSpecific VIF has no VIFE, or when no marker was seen, because
        /// SetManufacturerSpecificVife returns early when nothing is left to copy.
        /// </summary>
        public byte[] ManufacturerSpecificVife
        {
            get;
            private set;
        }

        /// <summary>
        /// True only when a combinable type was decoded and it is one of the seventeen record-error
        /// members listed in IsRecordError. It is computed on each read from VifeCombinableType, so
        /// it needs no state of its own and cannot drift from the decoded value.
        /// </summary>
        public bool RecordHasError
        {
            get
            {
                return VifeCombinableType != null && IsRecordError(VifeCombinableType.Value);
            }
        }

        /// <summary>
        /// Decimal scale for the code's raw value. It is set to 1 before decoding and replaced only
        /// by the SetMultiplierAndUnits cases that assign it. Decimal keeps factors down to
        /// 0.000000000001 exact. For example, VIF_ENERGY_0_01WH gives 0.01, and a raw 1234 times
        /// that factor is 12.34 Wh. Time codes and unlisted codes keep 1.
        /// </summary>
        public decimal Multiplier
        {
            get;
            private set;
        }

        /// <summary>
        /// Copies by re-decoding: the source's Vif and a clone of its Vife go through the byte
        /// constructor, so every derived property is recomputed rather than copied field by field.
        /// The clone keeps the two instances from sharing one VIFE array. VifeAction is not taken
        /// from the source and reads WriteValue on the new instance.
        /// </summary>
        public Vib(Vib vib)
            : this(vib.Vif, CloneVife(vib.Vife))
        {
        }

        /// <summary>
        /// Encodes a code into wire bytes and then decodes them through the byte constructor, so
        /// the properties describe the bytes that were built. Both helpers receive the same four
        /// arguments: GetVifByte produces the VIF and its extension bit, and GetVifeBytes produces
        /// the bytes that follow. manufacturerVife must be non-null when vifCode is
        /// VIF_MANUFACTURER_SPECIFIC or when the combinable type is the manufacturer-specific
        /// marker, because GetVifeBytes reads its Length without a check.
        /// </summary>
        public Vib(VIF_CODES vifCode, VifeCombinableTypes? vifeCombinableType, byte[] manufacturerVife, VifeAction? vifeAction)
            : this(GetVifByte(vifCode, vifeCombinableType, manufacturerVife, vifeAction), GetVifeBytes(vifCode, vifeCombinableType, manufacturerVife, vifeAction))
        {
            // Runs after the chained constructor has finished, so it replaces the WriteValue from
            // the field initializer. A null action also becomes WriteValue, matching the helpers,
            // which add no action byte for null or WriteValue.
            VifeAction = vifeAction ?? VifeAction.WriteValue;
        }

        /// <summary>
        /// Decoding constructor and the end point of the other two. Order matters: Vif must be set
        /// before SetVifType, Vife before the switch because the Linear branch reads the property,
        /// and the switch before SetMultiplierAndUnits because that method reads the final VifCode.
        /// A VIFE is decoded only when the byte before it carries the extension bit, except in the
        /// Any and ManufacturerSpecific branches.
        /// </summary>
        public Vib(byte vif, byte[] vife)
        {
            // These defaults remain when no branch assigns a code, as with a Linear VIF that has
            // no VIFE, and when the matched case sets no factor.
            VifCode = VIF_CODES.VIF_UNKNOWN;
            Multiplier = 1M;
            Vif = vif;
            SetVifType();
            Vife = vife;
            switch (VifType)
            {
                // Ordinary one-byte VIF: the code is its low seven bits. VIFE bytes are read as a
                // combinable extension only if Vif's own extension bit is set, so bytes present
                // without that bit stay in Vife undecoded.
                case VifTypes.Primary:
                    VifCode = (VIF_CODES)(vif & 0x7f);
                    // ExtensionBit.Set(0x00, true) serves as the mask for the extension bit, so
                    // this tests whether Vif announces a VIFE. A non-empty vife with the bit clear
                    // leaves VifeCombinableType null.
                    if (vife.Length != 0 && (Vif & ExtensionBit.Set(0x00, true)) > 0)
                    {
                        // A first VIFE of 0xFC starts a two-byte combinable code, but only when a
                        // second byte exists. A lone 0xFC falls to the else branch and is decoded
                        // as the one-byte code 0x7C.
                        if (vife[0] == 0xFC && (vife[0] & ExtensionBit.Set(0x00, true)) > 0 && vife.Length > 1)
                        {
                            // Keeps the whole 0xFC in the high byte and the second byte's low
                            // seven bits in the low byte, so vife {0xFC, 0x83} gives 0xFC03.
                            // Masking drops the second byte's extension bit, so the extension bits
                            // GetVifeBytes forces on do not change the decoded value.
                            VifeCombinableType = (VifeCombinableTypes)((vife[0] << 8) | (vife[1] & 0x7f));

                            if (VifeCombinableType == VifeCombinableTypes.VIFE_NEXT_VIFES_AND_DATA_ARE_MANUFACTURER_SPECIFIC)
                            {
                                // The marker took two bytes, so the manufacturer tail starts at
                                // index 2; a four-byte vife therefore yields a two-byte
                                // ManufacturerSpecificVife.
                                SetManufacturerSpecificVife(vife, 2);
                            }
                        }
                        else
                        {
                            // One-byte combinable code from the first VIFE's low seven bits, so
                            // 0x95 gives 0x15. Bytes after it are not decoded unless it is the
                            // manufacturer-specific marker, whose tail then starts at index 1.
                            VifeCombinableType = (VifeCombinableTypes)(vife[0] & 0x7f);
                            if (VifeCombinableType == VifeCombinableTypes.VIFE_NEXT_VIFES_AND_DATA_ARE_MANUFACTURER_SPECIFIC)
                            {
                                SetManufacturerSpecificVife(vife, 1);
                            }
                        }
                    }
                    break;
                // Plain-text VIF: only the code 0x7C is recorded. The VIFE bytes stay in Vife
                // undecoded, and no combinable type or manufacturer tail is set.
                case VifTypes.PlainText:
                    VifCode = (VIF_CODES)(vif & 0x7f);
                    break;
                // Two-byte VIF, taken only when Vif is exactly 0xFB or 0xFD. The first VIFE
                // completes the code, so any combinable extension starts one index later than in
                // the Primary branch. With an empty vife nothing is assigned and VifCode stays
                // VIF_UNKNOWN.
                case VifTypes.Linear:
                    if (vife.Length != 0)
                    {
                        // & binds tighter than |, so this is (vif << 8) | (vife[0] & 0x7f); Vif
                        // 0xFB and VIFE 0x85 give 0xFB05. The first VIFE's extension bit is
                        // dropped from the code and tested below instead.
                        VifCode = (VIF_CODES)((vif << 8) | vife[0] & 0x7f);
                        // A combinable extension needs a second VIFE and the extension bit on the
                        // first one. Vife and vife are the same array here, which is why the Vife
                        // assignment has to come before the switch.
                        if (vife.Length > 1 && (Vife[0] & ExtensionBit.Set(0x00, true)) > 0)
                        {
                            // Same 0xFC two-byte rule as the Primary branch, shifted by one index:
                            // vife {0x85, 0xFC, 0x83} gives combinable 0xFC03, and a manufacturer
                            // tail, if the marker matches, starts at index 3.
                            if (vife[1] == 0xFC && (vife[1] & ExtensionBit.Set(0x00, true)) > 0 && vife.Length > 2)
                            {
                                VifeCombinableType = (VifeCombinableTypes)((vife[1] << 8) | (vife[2] & 0x7f));

                                if (VifeCombinableType == VifeCombinableTypes.VIFE_NEXT_VIFES_AND_DATA_ARE_MANUFACTURER_SPECIFIC)
                                {
                                    // Three bytes precede the tail here: the code-completing first
                                    // VIFE and the two-byte marker.
                                    SetManufacturerSpecificVife(vife, 3);
                                }
                            }
                            else
                            {
                                // One-byte combinable code from the second VIFE. A
                                // manufacturer-specific marker here puts the tail at index 2,
                                // after the code byte and the marker.
                                VifeCombinableType = (VifeCombinableTypes)(vife[1] & 0x7f);
                                if (VifeCombinableType == VifeCombinableTypes.VIFE_NEXT_VIFES_AND_DATA_ARE_MANUFACTURER_SPECIFIC)
                                {
                                    SetManufacturerSpecificVife(vife, 2);
                                }
                            }
                        }
                    }
                    break;
                // VIF with low bits 0x7E: the code is 0x7E. The first VIFE, if any, is read as a
                // one-byte combinable code without checking Vif's extension bit and without the
                // 0xFC two-byte form, so {0xFC, 0x83} decodes as 0x7C in this branch.
                case VifTypes.Any:
                    VifCode = (VIF_CODES)(vif & 0x7f);
                    if (vife.Length != 0)
                    {
                        VifeCombinableType = (VifeCombinableTypes)(vife[0] & 0x7f);
                        if (VifeCombinableType == VifeCombinableTypes.VIFE_NEXT_VIFES_AND_DATA_ARE_MANUFACTURER_SPECIFIC)
                        {
                            SetManufacturerSpecificVife(vife, 1);
                        }
                    }
                    break;
                // Manufacturer-specific VIF: the code is 0x7F and every VIFE byte from index 0
                // goes to ManufacturerSpecificVife; no combinable type is decoded. A null vife
                // throws ArgumentNullException from SetManufacturerSpecificVife, and an empty one
                // leaves the tail null.
                case VifTypes.ManufacturerSpecific:
                    VifCode = (VIF_CODES)(vif & 0x7f);
                    SetManufacturerSpecificVife(vife, 0);
                    break;
            }
            // Runs last because it switches on the VifCode the branches above settled. It
            // overwrites Unit, ValueType and Multiplier only for codes it lists.
            SetMultiplierAndUnits();
        }

        /// <summary>
        /// Text listing the decoded fields. The combinable type is appended after one space only
        /// when present, so a record without one ends right after the multiplier value, as in
        /// VifCode: X, Type:Y, Unit: Z, Multiplier: 0.01.
        /// </summary>
        public override string ToString()
        {
            return String.Format("VifCode: {0}, Type:{1}, Unit: {2}, Multiplier: {3}{4}",
                                 VifCode,
                                 ValueType,
                                 Unit,
                                 Multiplier,
                                 VifeCombinableType == null ? string.Empty : String.Format(" {0}", VifeCombinableType.Value));
        }

        /// <summary>
        /// Builds the VIF byte for the encoding constructor. A code above 0xFF is a two-byte code
        /// whose high byte becomes the VIF, always with the extension bit set because the low byte
        /// follows as the first VIFE. A code of value 0xFD12 yields 0xFD with the bit set and
        /// leaves 0x12 to GetVifeBytes. A code up to 0xFF is used as it is.
        /// </summary>
        private static byte GetVifByte(VIF_CODES vifCode, VifeCombinableTypes? vifeCombinableType, byte[] manufacturerVife, VifeAction? vifeAction)
        {
            int vifCodeAsInt = (int)vifCode;
            byte vif;
            if (vifCodeAsInt > 0xFF)
            {
                vif = (byte)(vifCodeAsInt >> 8);
                vif = ExtensionBit.Set(vif, true);
            }
            else
            {
                vif = (byte)(vifCodeAsInt & 0xFF);
            }

            // Also sets the extension bit when a VIFE will follow for another reason: a combinable
            // type, an action other than WriteValue, or a manufacturer-specific code with at least
            // one manufacturer byte. Only that last test guards against a null manufacturerVife.
            // For a one-byte code with none of these, the byte is returned unchanged.
            if ((vifeCombinableType != null) || ((vifeAction != null && vifeAction.Value != VifeAction.WriteValue) || (vifCode == VIF_CODES.VIF_MANUFACTURER_SPECIFIC && manufacturerVife != null && manufacturerVife.Length > 0)))
            {
                vif = ExtensionBit.Set(vif, true);
            }

            return vif;
        }

        /// <summary>
        /// Builds the VIFE bytes in the order the decoder reads them. First comes the low byte of a
        /// two-byte code, then either the manufacturer bytes for VIF_MANUFACTURER_SPECIFIC or the
        /// combinable type with its manufacturer tail, then one action byte. A first pass sizes the
        /// array and a second fills it, so both passes must test the same conditions. A code of
        /// value 0x1234, combinable 0x56 and an action of value 7 give three bytes: 0x34, 0x56, 7.
        /// </summary>
        private static byte[] GetVifeBytes(VIF_CODES vifCode, VifeCombinableTypes? vifeCombinableType, byte[] manufacturerVife, VifeAction? vifeAction)
        {
            int length = 0;
            int vifCodeAsInt = (int)vifCode;
            // A two-byte code contributes its low byte here; its high byte went into the VIF.
            if (vifCodeAsInt > 0xFF)
            {
                length++;
            }
            int? vifeCombinableTypeAsInt = null;
            // For a manufacturer-specific code, the combinable type is ignored entirely.
            // manufacturerVife.Length is read without a null check, so the caller must pass an
            // array, which may be empty.
            if (vifCode == VIF_CODES.VIF_MANUFACTURER_SPECIFIC)
            {
                length += manufacturerVife.Length;
            }
            else if(vifeCombinableType != null)
            {
                vifeCombinableTypeAsInt = (int)vifeCombinableType.Value;
                // Combinable types above 0xFF, such as the 0xFC-prefixed ones, take two bytes.
                if (vifeCombinableTypeAsInt > 0xFF)
                {
                    length += 2;
                }
                else
                {
                    length += 1;
                }
                // The manufacturer-specific marker is followed by the caller's bytes, so
                // manufacturerVife must be non-null here as well.
                if (vifeCombinableType.Value == VifeCombinableTypes.VIFE_NEXT_VIFES_AND_DATA_ARE_MANUFACTURER_SPECIFIC)
                {
                    length += manufacturerVife.Length;
                }
            }
            int? vifeActionAsInt = null;
            // WriteValue, like null, adds no byte. Any other action adds exactly one byte at the
            // end.
            if (vifeAction != null && vifeAction != VifeAction.WriteValue)
            {
                vifeActionAsInt = (int)vifeAction.Value;
                length++;
            }

            // Returns ArrayExtension.Empty instead of a new zero-length array when nothing follows
            // the VIF, for example a one-byte code with no combinable type and the WriteValue
            // action.
            if (length == 0)
            {
                return ArrayExtension.Empty;
            }

            byte[] result = new byte[length];
            int index = 0;
            // Fill pass: index tracks the next free slot, and the action byte, when present, takes
            // the final slot.
            if (vifCodeAsInt > 0xFF)
            {
                result[index] = (byte)(vifCodeAsInt & 0xFF);
                index++;
            }
            if (vifCode == VIF_CODES.VIF_MANUFACTURER_SPECIFIC)
            {
                Array.Copy(manufacturerVife, 0, result, index, manufacturerVife.Length);
                index += manufacturerVife.Length;
            }
            else
            {
                if (vifeCombinableTypeAsInt != null)
                {
                    // A two-byte combinable value is written high byte first, so 0xFC03 becomes
                    // 0xFC then 0x03, the order in which the decoder rebuilds it; a one-byte value
                    // is written once.
                    if (vifeCombinableTypeAsInt.Value > 0xFF)
                    {
                        result[index] = (byte)(vifeCombinableTypeAsInt.Value >> 8);
                        index++;
                        result[index] = (byte)(vifeCombinableTypeAsInt.Value & 0xFF);
                    }
                    result[index] = (byte)(vifeCombinableTypeAsInt.Value & 0xFF);
                    index++;
                    if (vifeCombinableType.Value == VifeCombinableTypes.VIFE_NEXT_VIFES_AND_DATA_ARE_MANUFACTURER_SPECIFIC)
                    {
                        Array.Copy(manufacturerVife, 0, result, index, manufacturerVife.Length);
                        index += manufacturerVife.Length;
                    }
                }
            }
            // The action byte always lands in the last slot, after any manufacturer bytes, and
            // only its low eight bits are kept.
            if (vifeActionAsInt != null)
            {
                result[index] = (byte)(vifeActionAsInt.Value & 0xFF);
            }

            // Sets the extension bit on every byte but the last, so a decoder keeps reading up to
            // the final byte; the last byte is left as written, not cleared. Manufacturer bytes
            // get the bit in the output only, since Array.Copy copied them and the caller's array
            // is untouched. A code low byte 0x12 followed by an action becomes 0x12 with the
            // extension bit set, then the action byte.
            for (int i = 0; i < result.Length-1; i++)
            {
                result[i] = ExtensionBit.Set(result[i], true);
            }

            return result;
        }

        /// <summary>
        /// Null-preserving copy used by the copy constructor, so the new instance never shares the
        /// source's VIFE array.
        /// </summary>
        private static byte[] CloneVife(byte[] dife)
        {
            return dife == null ? null : ArrayExtension.Clone(dife);
        }

        /// <summary>
        /// Membership test over the seventeen record-error combinable types listed below; any value
        /// not listed returns false.
        /// </summary>
        private bool IsRecordError(VifeCombinableTypes vifeCombinableTypes)
        {
            switch (vifeCombinableTypes)
            {
                case VifeCombinableTypes.VIFE_RECORD_ERROR_TOO_MANY_DIFES:
                case VifeCombinableTypes.VIFE_RECORD_ERROR_STORAGE_NUMBER_NOT_IMPLEMENTED:
                case VifeCombinableTypes.VIFE_RECORD_ERROR_UNIT_NUMBER_NOT_IMPLEMENTED:
                case VifeCombinableTypes.VIFE_RECORD_ERROR_TARIFF_NUMBER_NOT_IMPLEMENTED:
                case VifeCombinableTypes.VIFE_RECORD_ERROR_FUNCTION_NOT_IMPLEMENTED:
                case VifeCombinableTypes.VIFE_RECORD_ERROR_DATA_CLASS_NOT_IMPLEMENTED:
                case VifeCombinableTypes.VIFE_RECORD_ERROR_DATA_SIZE_NOT_IMPLEMENTED:
                case VifeCombinableTypes.VIFE_RECORD_ERROR_TOO_MANY_VIFES:
                case VifeCombinableTypes.VIFE_RECORD_ERROR_ILLEGAL_VIF_GROUP:
                case VifeCombinableTypes.VIFE_RECORD_ERROR_ILLEGAL_VIF_EXPOTENT:
                case VifeCombinableTypes.VIFE_RECORD_ERROR_VIF_DIF_MISMATCH:
                case VifeCombinableTypes.VIFE_RECORD_ERROR_UNIMPLEMENTED_ACTION:
                case VifeCombinableTypes.VIFE_RECORD_ERROR_NO_DATA_AVAILABLE_UNDEFINED_VALUE:
                case VifeCombinableTypes.VIFE_RECORD_ERROR_DATA_OVERFLOW:
                case VifeCombinableTypes.VIFE_RECORD_ERROR_DATA_UNDERFLOW:
                case VifeCombinableTypes.VIFE_RECORD_ERROR_DATA_ERROR:
                case VifeCombinableTypes.VIFE_RECORD_ERROR_PREMATURE_END_OF_RECORD:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Stores the VIFE bytes from pointer to the end as ManufacturerSpecificVife. pointer is
        /// the index just past the marker, or 0 for a ManufacturerSpecific VIF. Each caller's own
        /// length checks keep pointer at most vife.Length.
        /// </summary>
        private void SetManufacturerSpecificVife(byte[] vife, int pointer)
        {
            if (vife == null)
            {
                throw new ArgumentNullException("vife");
            }
            // Nothing after the marker: it returns without assigning, so ManufacturerSpecificVife
            // stays null rather than empty. A three-byte Linear vife ending in the two-byte marker
            // gives pointer 3 and Length 3, which takes this path.
            if (vife.Length == pointer)
            {
                return;
            }
            ManufacturerSpecificVife = vife.Copy(pointer, vife.Length - pointer);
        }

        /// <summary>
        /// Classifies Vif mostly by its low seven bits: below 0x7B is Primary, 0x7C is PlainText,
        /// 0x7E is Any and 0x7F is ManufacturerSpecific. Linear is the one class that compares the
        /// whole byte, so it needs exactly 0xFB or 0xFD. A value of 0x7B or 0x7D matches nothing
        /// and VifType is not assigned. The tests exclude one another, so reordering them does not
        /// change the result.
        /// </summary>
        private void SetVifType()
        {
            if ((Vif & 0x7F) < 0x7B)
            {
                VifType = VifTypes.Primary;
            }
            else if ((Vif & 0x7F) == 0x7C)
            {
                VifType = VifTypes.PlainText;
            }
            else if ((Vif & 0x7F) == 0x7E)
            {
                VifType = VifTypes.Any;
            }
            else if (Vif == 0xFB || Vif == 0xFD)
            {
                VifType = VifTypes.Linear;
            }
            else if ((Vif & 0x7F) == 0x7F)
            {
                VifType = VifTypes.ManufacturerSpecific;
            }
        }

        /// <summary>
        /// Table from VifCode to Unit, ValueType and Multiplier. Each case assigns only the fields
        /// it knows: Multiplier otherwise keeps the 1 set by the constructor, and Unit and
        /// ValueType keep their defaults. Most cases come in decade families sharing one Unit and
        /// ValueType and differing only in factor. The switch matches by value, so a code cast from
        /// a number no case lists falls to default.
        /// </summary>
        private void SetMultiplierAndUnits()
        {
            VIF_CODES tmp = VifCode;
            switch (tmp)
            {
                // Energy in Wh over eight steps from 0.001 to 10000; a raw 250 under
                // VIF_ENERGY_100WH is 25000 Wh.
                case VIF_CODES.VIF_ENERGY_0_001WH:
                    Unit = Units.EnergyWh;
                    Multiplier = 0.001M;
                    ValueType = ValueTypes.Energy;
                    break;
                case VIF_CODES.VIF_ENERGY_0_01WH:
                    Unit = Units.EnergyWh;
                    Multiplier = 0.01M;
                    ValueType = ValueTypes.Energy;
                    break;
                case VIF_CODES.VIF_ENERGY_0_1WH:
                    Unit = Units.EnergyWh;
                    Multiplier = 0.1M;
                    ValueType = ValueTypes.Energy;
                    break;
                case VIF_CODES.VIF_ENERGY_1WH:
                    Unit = Units.EnergyWh;
                    Multiplier = 1M;
                    ValueType = ValueTypes.Energy;
                    break;
                case VIF_CODES.VIF_ENERGY_10WH:
                    Unit = Units.EnergyWh;
                    Multiplier = 10M;
                    ValueType = ValueTypes.Energy;
                    break;
                case VIF_CODES.VIF_ENERGY_100WH:
                    Unit = Units.EnergyWh;
                    Multiplier = 100M;
                    ValueType = ValueTypes.Energy;
                    break;
                case VIF_CODES.VIF_ENERGY_1000WH:
                    Unit = Units.EnergyWh;
                    Multiplier = 1000M;
                    ValueType = ValueTypes.Energy;
                    break;
                case VIF_CODES.VIF_ENERGY_10000WH:
                    Unit = Units.EnergyWh;
                    Multiplier = 10000M;
                    ValueType = ValueTypes.Energy;
                    break;
                // The same eight steps in kJ. ValueType is still Energy, so only Unit separates
                // these from the Wh family.
                case VIF_CODES.VIF_ENERGY_0_001KJ:
                    Unit = Units.EnergyKj;
                    Multiplier = 0.001M;
                    ValueType = ValueTypes.Energy;
                    break;
                case VIF_CODES.VIF_ENERGY_0_01KJ:
                    Unit = Units.EnergyKj;
                    Multiplier = 0.01M;
                    ValueType = ValueTypes.Energy;
                    break;
                case VIF_CODES.VIF_ENERGY_0_1KJ:
                    Unit = Units.EnergyKj;
                    Multiplier = 0.1M;
                    ValueType = ValueTypes.Energy;
                    break;
                case VIF_CODES.VIF_ENERGY_1KJ:
                    Unit = Units.EnergyKj;
                    Multiplier = 1M;
                    ValueType = ValueTypes.Energy;
                    break;
                case VIF_CODES.VIF_ENERGY_10KJ:
                    Unit = Units.EnergyKj;
                    Multiplier = 10M;
                    ValueType = ValueTypes.Energy;
                    break;
                case VIF_CODES.VIF_ENERGY_100KJ:
                    Unit = Units.EnergyKj;
                    Multiplier = 100M;
                    ValueType = ValueTypes.Energy;
                    break;
                case VIF_CODES.VIF_ENERGY_1000KJ:
                    Unit = Units.EnergyKj;
                    Multiplier = 1000M;
                    ValueType = ValueTypes.Energy;
                    break;
                case VIF_CODES.VIF_ENERGY_10000KJ:
                    Unit = Units.EnergyKj;
                    Multiplier = 10000M;
                    ValueType = ValueTypes.Energy;
                    break;
                // Volume in litres from 0.001 to 10000; a raw 1234 under VIF_VOLUME_0_001L is
                // 1.234 L.
                case VIF_CODES.VIF_VOLUME_0_001L:
                    Unit = Units.VolumeL;
                    Multiplier = 0.001M;
                    ValueType = ValueTypes.Volume;
                    break;
                case VIF_CODES.VIF_VOLUME_0_01L:
                    Unit = Units.VolumeL;
                    Multiplier = 0.01M;
                    ValueType = ValueTypes.Volume;
                    break;
                case VIF_CODES.VIF_VOLUME_0_1L:
                    Unit = Units.VolumeL;
                    Multiplier = 0.1M;
                    ValueType = ValueTypes.Volume;
                    break;
                case VIF_CODES.VIF_VOLUME_1L:
                    Unit = Units.VolumeL;
                    Multiplier = 1M;
                    ValueType = ValueTypes.Volume;
                    break;
                case VIF_CODES.VIF_VOLUME_10L:
                    Unit = Units.VolumeL;
                    Multiplier = 10M;
                    ValueType = ValueTypes.Volume;
                    break;
                case VIF_CODES.VIF_VOLUME_100L:
                    Unit = Units.VolumeL;
                    Multiplier = 100M;
                    ValueType = ValueTypes.Volume;
                    break;
                case VIF_CODES.VIF_VOLUME_1000L:
                    Unit = Units.VolumeL;
                    Multiplier = 1000M;
                    ValueType = ValueTypes.Volume;
                    break;
                case VIF_CODES.VIF_VOLUME_10000L:
                    Unit = Units.VolumeL;
                    Multiplier = 10000M;
                    ValueType = ValueTypes.Volume;
                    break;
                // Mass in kg from 0.001 to 10000, the same shape as the volume family.
                case VIF_CODES.VIF_MASS_0_001KG:
                    Unit = Units.MassKg;
                    Multiplier = 0.001M;
                    ValueType = ValueTypes.Mass;
                    break;
                case VIF_CODES.VIF_MASS_0_01KG:
                    Unit = Units.MassKg;
                    Multiplier = 0.01M;
                    ValueType = ValueTypes.Mass;
                    break;
                case VIF_CODES.VIF_MASS_0_1KG:
                    Unit = Units.MassKg;
                    Multiplier = 0.1M;
                    ValueType = ValueTypes.Mass;
                    break;
                case VIF_CODES.VIF_MASS_1KG:
                    Unit = Units.MassKg;
                    Multiplier = 1M;
                    ValueType = ValueTypes.Mass;
                    break;
                case VIF_CODES.VIF_MASS_10KG:
                    Unit = Units.MassKg;
                    Multiplier = 10M;
                    ValueType = ValueTypes.Mass;
                    break;
                case VIF_CODES.VIF_MASS_100KG:
                    Unit = Units.MassKg;
                    Multiplier = 100M;
                    ValueType = ValueTypes.Mass;
                    break;
                case VIF_CODES.VIF_MASS_1000KG:
                    Unit = Units.MassKg;
                    Multiplier = 1000M;
                    ValueType = ValueTypes.Mass;
                    break;
                case VIF_CODES.VIF_MASS_10000KG:
                    Unit = Units.MassKg;
                    Multiplier = 10000M;
                    ValueType = ValueTypes.Mass;
                    break;
                // On-time codes set only Unit and ValueType. The factor stays 1 because the unit
                // (seconds, minutes, hours or days) carries the step instead of a multiplier.
                case VIF_CODES.VIF_ON_TIME_SEC:
                    Unit = Units.TimeSeconds;
                    ValueType = ValueTypes.OnTime;
                    break;
                case VIF_CODES.VIF_ON_TIME_MIN:
                    Unit = Units.TimeMinutes;
                    ValueType = ValueTypes.OnTime;
                    break;
                case VIF_CODES.VIF_ON_TIME_HOURS:
                    Unit = Units.TimeHours;
                    ValueType = ValueTypes.OnTime;
                    break;
                case VIF_CODES.VIF_ON_TIME_DAYS:
                    Unit = Units.TimeDays;
                    ValueType = ValueTypes.OnTime;
                    break;
                // Operating time uses the same four units as on-time and likewise leaves
                // Multiplier at 1.
                case VIF_CODES.VIF_OPERATING_TIME_SEC:
                    Unit = Units.TimeSeconds;
                    ValueType = ValueTypes.OperatingTime;
                    break;
                case VIF_CODES.VIF_OPERATING_TIME_MIN:
                    Unit = Units.TimeMinutes;
                    ValueType = ValueTypes.OperatingTime;
                    break;
                case VIF_CODES.VIF_OPERATING_TIME_HOURS:
                    Unit = Units.TimeHours;
                    ValueType = ValueTypes.OperatingTime;
                    break;
                case VIF_CODES.VIF_OPERATING_TIME_DAYS:
                    Unit = Units.TimeDays;
                    ValueType = ValueTypes.OperatingTime;
                    break;
                // Power in W from 0.001 to 10000. These cases assign ValueType before Multiplier,
                // which changes nothing because the fields are independent.
                case VIF_CODES.VIF_POWER_0_001W:
                    Unit = Units.PowerW;
                    ValueType = ValueTypes.Power;
                    Multiplier = 0.001M;
                    break;
                case VIF_CODES.VIF_POWER_0_01W:
                    Unit = Units.PowerW;
                    ValueType = ValueTypes.Power;
                    Multiplier = 0.01M;
                    break;
                case VIF_CODES.VIF_POWER_0_1W:
                    Unit = Units.PowerW;
                    ValueType = ValueTypes.Power;
                    Multiplier = 0.1M;
                    break;
                case VIF_CODES.VIF_POWER_1W:
                    Unit = Units.PowerW;
                    ValueType = ValueTypes.Power;
                    Multiplier = 1M;
                    break;
                case VIF_CODES.VIF_POWER_10W:
                    Unit = Units.PowerW;
                    ValueType = ValueTypes.Power;
                    Multiplier = 10M;
                    break;
                case VIF_CODES.VIF_POWER_100W:
                    Unit = Units.PowerW;
                    ValueType = ValueTypes.Power;
                    Multiplier = 100M;
                    break;
                case VIF_CODES.VIF_POWER_1000W:
                    Unit = Units.PowerW;
                    ValueType = ValueTypes.Power;
                    Multiplier = 1000M;
                    break;
                case VIF_CODES.VIF_POWER_10000W:
                    Unit = Units.PowerW;
                    ValueType = ValueTypes.Power;
                    Multiplier = 10000M;
                    break;
                // Power in kJ/h. From the 1 kJ/h step on, the factors are int literals converted
                // implicitly to decimal, giving the same values as M-suffixed literals.
                case VIF_CODES.VIF_POWER_0_001KJPH:
                    Unit = Units.PowerKjH;
                    ValueType = ValueTypes.Power;
                    Multiplier = 0.001M;
                    break;
                case VIF_CODES.VIF_POWER_0_01KJPH:
                    Unit = Units.PowerKjH;
                    ValueType = ValueTypes.Power;
                    Multiplier = 0.01M;
                    break;
                case VIF_CODES.VIF_POWER_0_1KJPH:
                    Unit = Units.PowerKjH;
                    ValueType = ValueTypes.Power;
                    Multiplier = 0.1M;
                    break;
                case VIF_CODES.VIF_POWER_1KJPH:
                    Unit = Units.PowerKjH;
                    ValueType = ValueTypes.Power;
                    Multiplier = 1;
                    break;
                case VIF_CODES.VIF_POWER_10KJPH:
                    Unit = Units.PowerKjH;
                    ValueType = ValueTypes.Power;
                    Multiplier = 10;
                    break;
                case VIF_CODES.VIF_POWER_100KJPH:
                    Unit = Units.PowerKjH;
                    ValueType = ValueTypes.Power;
                    Multiplier = 100;
                    break;
                case VIF_CODES.VIF_POWER_1000KJPH:
                    Unit = Units.PowerKjH;
                    ValueType = ValueTypes.Power;
                    Multiplier = 1000;
                    break;
                case VIF_CODES.VIF_POWER_10000KJPH:
                    Unit = Units.PowerKjH;
                    ValueType = ValueTypes.Power;
                    Multiplier = 10000;
                    break;
                // Volume flow in l/h from 0.001 to 10000.
                case VIF_CODES.VIF_VOLUME_FLOW_0_001LPH:
                    Unit = Units.VolumeFlowLh;
                    ValueType = ValueTypes.VolumeFlow;
                    Multiplier = 0.001M;
                    break;
                case VIF_CODES.VIF_VOLUME_FLOW_0_01LPH:
                    Unit = Units.VolumeFlowLh;
                    ValueType = ValueTypes.VolumeFlow;
                    Multiplier = 0.01M;
                    break;
                case VIF_CODES.VIF_VOLUME_FLOW_0_1LPH:
                    Unit = Units.VolumeFlowLh;
                    ValueType = ValueTypes.VolumeFlow;
                    Multiplier = 0.1M;
                    break;
                case VIF_CODES.VIF_VOLUME_FLOW_1LPH:
                    Unit = Units.VolumeFlowLh;
                    ValueType = ValueTypes.VolumeFlow;
                    Multiplier = 1M;
                    break;
                case VIF_CODES.VIF_VOLUME_FLOW_10LPH:
                    Unit = Units.VolumeFlowLh;
                    ValueType = ValueTypes.VolumeFlow;
                    Multiplier = 10;
                    break;
                case VIF_CODES.VIF_VOLUME_FLOW_100LPH:
                    Unit = Units.VolumeFlowLh;
                    ValueType = ValueTypes.VolumeFlow;
                    Multiplier = 100;
                    break;
                case VIF_CODES.VIF_VOLUME_FLOW_1000LPH:
                    Unit = Units.VolumeFlowLh;
                    ValueType = ValueTypes.VolumeFlow;
                    Multiplier = 1000;
                    break;
                case VIF_CODES.VIF_VOLUME_FLOW_10000LPH:
                    Unit = Units.VolumeFlowLh;
                    ValueType = ValueTypes.VolumeFlow;
                    Multiplier = 10000;
                    break;
                // Volume flow in l/min starts one decade lower, at 0.0001, and stops at 1000, so
                // it still has eight steps.
                case VIF_CODES.VIF_VOLUME_FLOW_0_0001LPM:
                    Unit = Units.VolumeFlowLMin;
                    ValueType = ValueTypes.VolumeFlow;
                    Multiplier = 0.0001M;
                    break;
                case VIF_CODES.VIF_VOLUME_FLOW_0_001LPM:
                    Unit = Units.VolumeFlowLMin;
                    ValueType = ValueTypes.VolumeFlow;
                    Multiplier = 0.001M;
                    break;
                case VIF_CODES.VIF_VOLUME_FLOW_0_01LPM:
                    Unit = Units.VolumeFlowLMin;
                    ValueType = ValueTypes.VolumeFlow;
                    Multiplier = 0.01M;
                    break;
                case VIF_CODES.VIF_VOLUME_FLOW_0_1LPM:
                    Unit = Units.VolumeFlowLMin;
                    ValueType = ValueTypes.VolumeFlow;
                    Multiplier = 0.1M;
                    break;
                case VIF_CODES.VIF_VOLUME_FLOW_1LPM:
                    Unit = Units.VolumeFlowLMin;
                    ValueType = ValueTypes.VolumeFlow;
                    Multiplier = 1;
                    break;
                case VIF_CODES.VIF_VOLUME_FLOW_10LPM:
                    Unit = Units.VolumeFlowLMin;
                    ValueType = ValueTypes.VolumeFlow;
                    Multiplier = 10;
                    break;
                case VIF_CODES.VIF_VOLUME_FLOW_100LPM:
                    Unit = Units.VolumeFlowLMin;
                    ValueType = ValueTypes.VolumeFlow;
                    Multiplier = 100;
                    break;
                case VIF_CODES.VIF_VOLUME_FLOW_1000LPM:
                    Unit = Units.VolumeFlowLMin;
                    ValueType = ValueTypes.VolumeFlow;
                    Multiplier = 1000;
                    break;
                // Volume flow in ml/s from 0.001 to 10000.
                case VIF_CODES.VIF_VOLUME_FLOW_0_001MLPS:
                    Unit = Units.VolumeFlowMls;
                    ValueType = ValueTypes.VolumeFlow;
                    Multiplier = 0.001M;
                    break;
                case VIF_CODES.VIF_VOLUME_FLOW_0_01MLPS:
                    Unit = Units.VolumeFlowMls;
                    ValueType = ValueTypes.VolumeFlow;
                    Multiplier = 0.01M;
                    break;
                case VIF_CODES.VIF_VOLUME_FLOW_0_1MLPS:
                    Unit = Units.VolumeFlowMls;
                    ValueType = ValueTypes.VolumeFlow;
                    Multiplier = 0.1M;
                    break;
                case VIF_CODES.VIF_VOLUME_FLOW_1MLPS:
                    Unit = Units.VolumeFlowMls;
                    ValueType = ValueTypes.VolumeFlow;
                    Multiplier = 1;
                    break;
                case VIF_CODES.VIF_VOLUME_FLOW_10MLPS:
                    Unit = Units.VolumeFlowMls;
                    ValueType = ValueTypes.VolumeFlow;
                    Multiplier = 10;
                    break;
                case VIF_CODES.VIF_VOLUME_FLOW_100MLPS:
                    Unit = Units.VolumeFlowMls;
                    ValueType = ValueTypes.VolumeFlow;
                    Multiplier = 100;
                    break;
                case VIF_CODES.VIF_VOLUME_FLOW_1000MLPS:
                    Unit = Units.VolumeFlowMls;
                    ValueType = ValueTypes.VolumeFlow;
                    Multiplier = 1000;
                    break;
                case VIF_CODES.VIF_VOLUME_FLOW_10000MLPS:
                    Unit = Units.VolumeFlowMls;
                    ValueType = ValueTypes.VolumeFlow;
                    Multiplier = 10000;
                    break;
                // Mass flow in kg/h from 0.001 to 10000.
                case VIF_CODES.VIF_MASS_FLOW_0_001KGPH:
                    Unit = Units.MassFlowKgh;
                    ValueType = ValueTypes.MassFlow;
                    Multiplier = 0.001M;
                    break;
                case VIF_CODES.VIF_MASS_FLOW_0_01KGPH:
                    Unit = Units.MassFlowKgh;
                    ValueType = ValueTypes.MassFlow;
                    Multiplier = 0.01M;
                    break;
                case VIF_CODES.VIF_MASS_FLOW_0_1KGPH:
                    Unit = Units.MassFlowKgh;
                    ValueType = ValueTypes.MassFlow;
                    Multiplier = 0.1M;
                    break;
                case VIF_CODES.VIF_MASS_FLOW_1KGPH:
                    Unit = Units.MassFlowKgh;
                    ValueType = ValueTypes.MassFlow;
                    Multiplier = 1;
                    break;
                case VIF_CODES.VIF_MASS_FLOW_10KGPH:
                    Unit = Units.MassFlowKgh;
                    ValueType = ValueTypes.MassFlow;
                    Multiplier = 10;
                    break;
                case VIF_CODES.VIF_MASS_FLOW_100KGPH:
                    Unit = Units.MassFlowKgh;
                    ValueType = ValueTypes.MassFlow;
                    Multiplier = 100;
                    break;
                case VIF_CODES.VIF_MASS_FLOW_1000KGPH:
                    Unit = Units.MassFlowKgh;
                    ValueType = ValueTypes.MassFlow;
                    Multiplier = 1000;
                    break;
                case VIF_CODES.VIF_MASS_FLOW_10000KGPH:
                    Unit = Units.MassFlowKgh;
                    ValueType = ValueTypes.MassFlow;
                    Multiplier = 10000;
                    break;
                // Flow temperature in degrees C with four steps from 0.001 to 1; a raw 6543 under
                // VIF_FLOW_TEMP_0_01C is 65.43.
                case VIF_CODES.VIF_FLOW_TEMP_0_001C:
                    Unit = Units.TempC;
                    ValueType = ValueTypes.FlowTemp;
                    Multiplier = 0.001M;
                    break;
                case VIF_CODES.VIF_FLOW_TEMP_0_01C:
                    Unit = Units.TempC;
                    ValueType = ValueTypes.FlowTemp;
                    Multiplier = 0.01M;
                    break;
                case VIF_CODES.VIF_FLOW_TEMP_0_1C:
                    Unit = Units.TempC;
                    ValueType = ValueTypes.FlowTemp;
                    Multiplier = 0.1M;
                    break;
                case VIF_CODES.VIF_FLOW_TEMP_1C:
                    Unit = Units.TempC;
                    ValueType = ValueTypes.FlowTemp;
                    Multiplier = 1;
                    break;
                // Return temperature uses the same four steps and unit as flow temperature; only
                // ValueType differs.
                case VIF_CODES.VIF_RETURN_TEMP_0_001C:
                    Unit = Units.TempC;
                    ValueType = ValueTypes.ReturnTemp;
                    Multiplier = 0.001M;
                    break;
                case VIF_CODES.VIF_RETURN_TEMP_0_01C:
                    Unit = Units.TempC;
                    ValueType = ValueTypes.ReturnTemp;
                    Multiplier = 0.01M;
                    break;
                case VIF_CODES.VIF_RETURN_TEMP_0_1C:
                    Unit = Units.TempC;
                    ValueType = ValueTypes.ReturnTemp;
                    Multiplier = 0.1M;
                    break;
                case VIF_CODES.VIF_RETURN_TEMP_1C:
                    Unit = Units.TempC;
                    ValueType = ValueTypes.ReturnTemp;
                    Multiplier = 1;
                    break;
                // Temperature difference is counted in mK with factors 1 to 1000 and no fractional
                // step; a raw 42 under VIF_TEMP_DIFFERENCE_100MK is 4200 mK.
                case VIF_CODES.VIF_TEMP_DIFFERENCE_1MK:
                    Unit = Units.TempMk;
                    ValueType = ValueTypes.TempDifference;
                    Multiplier = 1;
                    break;
                case VIF_CODES.VIF_TEMP_DIFFERENCE_10MK:
                    Unit = Units.TempMk;
                    ValueType = ValueTypes.TempDifference;
                    Multiplier = 10;
                    break;
                case VIF_CODES.VIF_TEMP_DIFFERENCE_100MK:
                    Unit = Units.TempMk;
                    ValueType = ValueTypes.TempDifference;
                    Multiplier = 100;
                    break;
                case VIF_CODES.VIF_TEMP_DIFFERENCE_1000MK:
                    Unit = Units.TempMk;
                    ValueType = ValueTypes.TempDifference;
                    Multiplier = 1000;
                    break;
                // External temperature from 0.001 to 1 degree C, like flow and return temperature.
                case VIF_CODES.VIF_EXTERNAL_TEMP_0_001C:
                    Unit = Units.TempC;
                    ValueType = ValueTypes.ExternalTemp;
                    Multiplier = 0.001M;
                    break;
                case VIF_CODES.VIF_EXTERNAL_TEMP_0_01C:
                    Unit = Units.TempC;
                    ValueType = ValueTypes.ExternalTemp;
                    Multiplier = 0.01M;
                    break;
                case VIF_CODES.VIF_EXTERNAL_TEMP_0_1C:
                    Unit = Units.TempC;
                    ValueType = ValueTypes.ExternalTemp;
                    Multiplier = 0.1M;
                    break;
                case VIF_CODES.VIF_EXTERNAL_TEMP_1C:
                    Unit = Units.TempC;
                    ValueType = ValueTypes.ExternalTemp;
                    Multiplier = 1;
                    break;
                // Pressure in mbar with factors 1 to 1000.
                case VIF_CODES.VIF_PRESSURE_1MBAR:
                    Unit = Units.PressureMBar;
                    ValueType = ValueTypes.Pressure;
                    Multiplier = 1;
                    break;
                case VIF_CODES.VIF_PRESSURE_10MBAR:
                    Unit = Units.PressureMBar;
                    ValueType = ValueTypes.Pressure;
                    Multiplier = 10;
                    break;
                case VIF_CODES.VIF_PRESSURE_100MBAR:
                    Unit = Units.PressureMBar;
                    ValueType = ValueTypes.Pressure;
                    Multiplier = 100;
                    break;
                case VIF_CODES.VIF_PRESSURE_1000MBAR:
                    Unit = Units.PressureMBar;
                    ValueType = ValueTypes.Pressure;
                    Multiplier = 1000;
                    break;
                // Both date codes map to the one ValueTypes.Datetime and set neither Unit nor
                // Multiplier, so the two differ only in VifCode.
                case VIF_CODES.VIF_DATE_TYPE_G:
                    ValueType = ValueTypes.Datetime;
                    break;
                case VIF_CODES.VIF_TIME_AND_DATE_TYPE_F_J_I:
                    ValueType = ValueTypes.Datetime;
                    break;
                // VIF_UNITS_FOR_HCA sets ValueType only, with no unit and a factor of 1.
                case VIF_CODES.VIF_UNITS_FOR_HCA:
                    ValueType = ValueTypes.Hca;
                    break;
                // Average duration over four time units, factor 1.
                case VIF_CODES.VIF_AVG_DURATION_SEC:
                    Unit = Units.TimeSeconds;
                    ValueType = ValueTypes.AvgDuration;
                    break;
                case VIF_CODES.VIF_AVG_DURATION_MIN:
                    Unit = Units.TimeMinutes;
                    ValueType = ValueTypes.AvgDuration;
                    break;
                case VIF_CODES.VIF_AVG_DURATION_HOURS:
                    Unit = Units.TimeHours;
                    ValueType = ValueTypes.AvgDuration;
                    break;
                case VIF_CODES.VIF_AVG_DURATION_DAYS:
                    Unit = Units.TimeDays;
                    ValueType = ValueTypes.AvgDuration;
                    break;
                // ACT duration over four time units, factor 1.
                case VIF_CODES.VIF_ACT_DURATION_SEC:
                    Unit = Units.TimeSeconds;
                    ValueType = ValueTypes.ActDuration;
                    break;
                case VIF_CODES.VIF_ACT_DURATION_MIN:
                    Unit = Units.TimeMinutes;
                    ValueType = ValueTypes.ActDuration;
                    break;
                case VIF_CODES.VIF_ACT_DURATION_HOURS:
                    Unit = Units.TimeHours;
                    ValueType = ValueTypes.ActDuration;
                    break;
                case VIF_CODES.VIF_ACT_DURATION_DAYS:
                    Unit = Units.TimeDays;
                    ValueType = ValueTypes.ActDuration;
                    break;
                // VIF_FABRICATION_NO, VIF_ENH_IDENTIFICATION and VIF_BUS_ADDRESS set ValueType
                // only, leaving Unit at its default and Multiplier at 1.
                case VIF_CODES.VIF_FABRICATION_NO:
                    ValueType = ValueTypes.FabricationNo;
                    break;
                case VIF_CODES.VIF_ENH_IDENTIFICATION:
                    ValueType = ValueTypes.EnhIdentification;
                    break;
                case VIF_CODES.VIF_BUS_ADDRESS:
                    ValueType = ValueTypes.BusAddress;
                    break;
                // Energy in MWh with steps 0.1 and 1; ValueType is the same Energy used by the Wh
                // and kJ families.
                case VIF_CODES.VIF_FB_ENERGY_0_1MWH:
                    Unit = Units.EnergyMWh;
                    ValueType = ValueTypes.Energy;
                    Multiplier = 0.1M;
                    break;
                case VIF_CODES.VIF_FB_ENERGY_1MWH:
                    Unit = Units.EnergyMWh;
                    ValueType = ValueTypes.Energy;
                    Multiplier = 1;
                    break;
                // Reactive energy in kVArh with factors 1 and 10.
                case VIF_CODES.VIF_FB_REACTIVE_ENERGY_1KVARH:
                    Unit = Units.EnergykVaRh;
                    ValueType = ValueTypes.ReactiveEnergy;
                    Multiplier = 1;
                    break;
                case VIF_CODES.VIF_FB_REACTIVE_ENERGY_10KVARH:
                    Unit = Units.EnergykVaRh;
                    ValueType = ValueTypes.ReactiveEnergy;
                    Multiplier = 10;
                    break;
                // Apparent energy in kVAh with factors 1 and 10.
                case VIF_CODES.VIF_FB_APPARENT_ENERGY_1KVAH:
                    Unit = Units.EnergykVah;
                    ValueType = ValueTypes.ApparentEnergy;
                    Multiplier = 1;
                    break;
                case VIF_CODES.VIF_FB_APPARENT_ENERGY_10KVAH:
                    Unit = Units.EnergykVah;
                    ValueType = ValueTypes.ApparentEnergy;
                    Multiplier = 10;
                    break;
                // Energy in GJ with steps 0.1 and 1.
                case VIF_CODES.VIF_FB_ENERGY_0_1GJ:
                    Unit = Units.EnergyGj;
                    ValueType = ValueTypes.Energy;
                    Multiplier = 0.1M;
                    break;
                case VIF_CODES.VIF_FB_ENERGY_1GJ:
                    Unit = Units.EnergyGj;
                    ValueType = ValueTypes.Energy;
                    Multiplier = 1;
                    break;
                // Energy in the EnergykMCal unit over four steps from 0.1 to 100.
                case VIF_CODES.VIF_FB_ENERGY_0_1MCAL:
                    Unit = Units.EnergykMCal;
                    ValueType = ValueTypes.Energy;
                    Multiplier = 0.1M;
                    break;
                case VIF_CODES.VIF_FB_ENERGY_1MCAL:
                    Unit = Units.EnergykMCal;
                    ValueType = ValueTypes.Energy;
                    Multiplier = 1;
                    break;
                case VIF_CODES.VIF_FB_ENERGY_10MCAL:
                    Unit = Units.EnergykMCal;
                    ValueType = ValueTypes.Energy;
                    Multiplier = 10;
                    break;
                case VIF_CODES.VIF_FB_ENERGY_100MCAL:
                    Unit = Units.EnergykMCal;
                    ValueType = ValueTypes.Energy;
                    Multiplier = 100;
                    break;
                // Volume in m3; only the 100 and 1000 steps appear in this table.
                case VIF_CODES.VIF_FB_VOLUME_100M3:
                    Unit = Units.VolumeM3;
                    ValueType = ValueTypes.Volume;
                    Multiplier = 100;
                    break;
                case VIF_CODES.VIF_FB_VOLUME_1000M3:
                    Unit = Units.VolumeM3;
                    ValueType = ValueTypes.Volume;
                    Multiplier = 1000;
                    break;
                // Reactive power in kVAr from 0.001 to 1.
                case VIF_CODES.VIF_FB_REACTIVE_POWER_0_001KVAR:
                    Unit = Units.PowerKvaR;
                    ValueType = ValueTypes.ReactivePower;
                    Multiplier = 0.001M;
                    break;
                case VIF_CODES.VIF_FB_REACTIVE_POWER_0_01KVAR:
                    Unit = Units.PowerKvaR;
                    ValueType = ValueTypes.ReactivePower;
                    Multiplier = 0.01M;
                    break;
                case VIF_CODES.VIF_FB_REACTIVE_POWER_0_1KVAR:
                    Unit = Units.PowerKvaR;
                    ValueType = ValueTypes.ReactivePower;
                    Multiplier = 0.1M;
                    break;
                case VIF_CODES.VIF_FB_REACTIVE_POWER_1KVAR:
                    Unit = Units.PowerKvaR;
                    ValueType = ValueTypes.ReactivePower;
                    Multiplier = 1;
                    break;
                // Mass in tonnes at 100 and 1000. ValueType is Mass as for kg, so only Unit
                // separates them.
                case VIF_CODES.VIF_FB_MASS_100T:
                    Unit = Units.MassT;
                    ValueType = ValueTypes.Mass;
                    Multiplier = 100;
                    break;
                case VIF_CODES.VIF_FB_MASS_1000T:
                    Unit = Units.MassT;
                    ValueType = ValueTypes.Mass;
                    Multiplier = 1000;
                    break;
                // Relative humidity in percent with steps 0.1 and 1.
                case VIF_CODES.VIF_FB_RELATIVE_HUMIDITY_0_1PRECENT:
                    Unit = Units.HumidityPrecent;
                    ValueType = ValueTypes.RelativeHumidity;
                    Multiplier = 0.1M;
                    break;
                case VIF_CODES.VIF_FB_RELATIVE_HUMIDITY_1PRECENT:
                    Unit = Units.HumidityPrecent;
                    ValueType = ValueTypes.RelativeHumidity;
                    Multiplier = 1;
                    break;
                // Volume in cubic feet. This family lists the 1 step before the 0.1 step, which
                // has no effect in a switch.
                case VIF_CODES.VIF_FB_VOLUME_1FEET3:
                    Unit = Units.VolumeFeet3;
                    ValueType = ValueTypes.Volume;
                    Multiplier = 1;
                    break;
                case VIF_CODES.VIF_FB_VOLUME_0_1FEET3:
                    Unit = Units.VolumeFeet3;
                    ValueType = ValueTypes.Volume;
                    Multiplier = 0.1M;
                    break;
                // Power in MW with steps 0.1 and 1.
                case VIF_CODES.VIF_FB_POWER_0_1MW:
                    Unit = Units.PowerMw;
                    ValueType = ValueTypes.Power;
                    Multiplier = 0.1M;
                    break;
                case VIF_CODES.VIF_FB_POWER_1MW:
                    Unit = Units.PowerMw;
                    ValueType = ValueTypes.Power;
                    Multiplier = 1;
                    break;
                // PHASE_UTOU and PHASE_UTOI map to separate ValueTypes with the same degree unit
                // and factor 0.1.
                case VIF_CODES.VIF_FB_PHASE_UTOU_0_1DEGREE:
                    Unit = Units.PhaseDegree;
                    ValueType = ValueTypes.PhaseUtoU;
                    Multiplier = 0.1M;
                    break;
                case VIF_CODES.VIF_FB_PHASE_UTOI_0_1DEGREE:
                    Unit = Units.PhaseDegree;
                    ValueType = ValueTypes.PhaseUtoI;
                    Multiplier = 0.1M;
                    break;
                // Frequency in Hz from 0.001 to 1.
                case VIF_CODES.VIF_FB_FREQUENCY_0_001HZ:
                    Unit = Units.FrequencyHz;
                    ValueType = ValueTypes.Frequency;
                    Multiplier = 0.001M;
                    break;
                case VIF_CODES.VIF_FB_FREQUENCY_0_01HZ:
                    Unit = Units.FrequencyHz;
                    ValueType = ValueTypes.Frequency;
                    Multiplier = 0.01M;
                    break;
                case VIF_CODES.VIF_FB_FREQUENCY_0_1HZ:
                    Unit = Units.FrequencyHz;
                    ValueType = ValueTypes.Frequency;
                    Multiplier = 0.1M;
                    break;
                case VIF_CODES.VIF_FB_FREQUENCY_1HZ:
                    Unit = Units.FrequencyHz;
                    ValueType = ValueTypes.Frequency;
                    Multiplier = 1;
                    break;
                // Power in GJ/h with steps 0.1 and 1.
                case VIF_CODES.VIF_FB_POWER_0_1GJPH:
                    Unit = Units.PowerGjh;
                    ValueType = ValueTypes.Power;
                    Multiplier = 0.1M;
                    break;
                case VIF_CODES.VIF_FB_POWER_1GJPH:
                    Unit = Units.PowerGjh;
                    ValueType = ValueTypes.Power;
                    Multiplier = 1;
                    break;
                // Apparent power in kVA from 0.001 to 1.
                case VIF_CODES.VIF_FB_APPARENT_POWER_0_001KVA:
                    Unit = Units.PowerKvA;
                    ValueType = ValueTypes.ApparentPower;
                    Multiplier = 0.001M;
                    break;
                case VIF_CODES.VIF_FB_APPARENT_POWER_0_01KVA:
                    Unit = Units.PowerKvA;
                    ValueType = ValueTypes.ApparentPower;
                    Multiplier = 0.01M;
                    break;
                case VIF_CODES.VIF_FB_APPARENT_POWER_0_1KVA:
                    Unit = Units.PowerKvA;
                    ValueType = ValueTypes.ApparentPower;
                    Multiplier = 0.1M;
                    break;
                case VIF_CODES.VIF_FB_APPARENT_POWER_1KVA:
                    Unit = Units.PowerKvA;
                    ValueType = ValueTypes.ApparentPower;
                    Multiplier = 1;
                    break;
                // Cold/warm temperature limit in degrees C from 0.001 to 1.
                case VIF_CODES.VIF_FB_COLD_WARM_TEMP_LIMIT_0_001CELSIUS:
                    Unit = Units.TempC;
                    ValueType = ValueTypes.ColdWarmTempLimit;
                    Multiplier = 0.001M;
                    break;
                case VIF_CODES.VIF_FB_COLD_WARM_TEMP_LIMIT_0_01CELSIUS:
                    Unit = Units.TempC;
                    ValueType = ValueTypes.ColdWarmTempLimit;
                    Multiplier = 0.01M;
                    break;
                case VIF_CODES.VIF_FB_COLD_WARM_TEMP_LIMIT_0_1CELSIUS:
                    Unit = Units.TempC;
                    ValueType = ValueTypes.ColdWarmTempLimit;
                    Multiplier = 0.1M;
                    break;
                case VIF_CODES.VIF_FB_COLD_WARM_TEMP_LIMIT_1CELSIUS:
                    Unit = Units.TempC;
                    ValueType = ValueTypes.ColdWarmTempLimit;
                    Multiplier = 1;
                    break;
                // CUM_MAX_OF_ACTIVE_POWER in W uses the same eight factors as the plain W power
                // family but has its own ValueType.
                case VIF_CODES.VIF_FB_CUM_MAX_OF_ACTIVE_POWER_0_001W:
                    Unit = Units.PowerW;
                    ValueType = ValueTypes.CumMaxOfActivePower;
                    Multiplier = 0.001M;
                    break;
                case VIF_CODES.VIF_FB_CUM_MAX_OF_ACTIVE_POWER_0_01W:
                    Unit = Units.PowerW;
                    ValueType = ValueTypes.CumMaxOfActivePower;
                    Multiplier = 0.01M;
                    break;
                case VIF_CODES.VIF_FB_CUM_MAX_OF_ACTIVE_POWER_0_1W:
                    Unit = Units.PowerW;
                    ValueType = ValueTypes.CumMaxOfActivePower;
                    Multiplier = 0.1M;
                    break;
                case VIF_CODES.VIF_FB_CUM_MAX_OF_ACTIVE_POWER_1W:
                    Unit = Units.PowerW;
                    ValueType = ValueTypes.CumMaxOfActivePower;
                    Multiplier = 1;
                    break;
                case VIF_CODES.VIF_FB_CUM_MAX_OF_ACTIVE_POWER_10W:
                    Unit = Units.PowerW;
                    ValueType = ValueTypes.CumMaxOfActivePower;
                    Multiplier = 10;
                    break;
                case VIF_CODES.VIF_FB_CUM_MAX_OF_ACTIVE_POWER_100W:
                    Unit = Units.PowerW;
                    ValueType = ValueTypes.CumMaxOfActivePower;
                    Multiplier = 100;
                    break;
                case VIF_CODES.VIF_FB_CUM_MAX_OF_ACTIVE_POWER_1000W:
                    Unit = Units.PowerW;
                    ValueType = ValueTypes.CumMaxOfActivePower;
                    Multiplier = 1000;
                    break;
                case VIF_CODES.VIF_FB_CUM_MAX_OF_ACTIVE_POWER_10000W:
                    Unit = Units.PowerW;
                    ValueType = ValueTypes.CumMaxOfActivePower;
                    Multiplier = 10000;
                    break;
                // Identity and version codes from here on set ValueType only; Unit stays at its
                // default and Multiplier at 1.
                case VIF_CODES.VIF_FD_UNIQUE_MESSAGE_IDENTIFICATION:
                    ValueType = ValueTypes.UniqueMessageIdentification;;
                    break;
                case VIF_CODES.VIF_FD_DEVICE_TYPE:
                    ValueType = ValueTypes.DeviceType;
                    break;
                case VIF_CODES.VIF_FD_MANUFACTURER:
                    ValueType = ValueTypes.Manufacturer;
                    break;
                case VIF_CODES.VIF_FD_PARAMETER_SET_IDENTIFICATION:
                    ValueType = ValueTypes.ParameterSetIdentification;
                    break;
                case VIF_CODES.VIF_FD_MODEL_VERSION:
                    ValueType = ValueTypes.ModelVersion;
                    break;
                case VIF_CODES.VIF_FD_HARDWARE_VERSION_NUMBER:
                    ValueType = ValueTypes.HardwareVersionNumber;
                    break;
                case VIF_CODES.VIF_FD_HARDWARE_METROLOGY_FRIMWARE_VERSION_NUMBER:
                    ValueType = ValueTypes.HardwareMertologyFrimwareVersionNumber;
                    break;
                case VIF_CODES.VIF_FD_OTHER_SOFTWARE_VERSION_NUMBER:
                    ValueType = ValueTypes.OtherSoftwareVersionNumber;
                    break;
                case VIF_CODES.VIF_FD_CUSTOMER_LOCATION:
                    ValueType = ValueTypes.CustomerLocation;
                    break;
                case VIF_CODES.VIF_FD_CUSTOMER:
                    ValueType = ValueTypes.Customer;
                    break;
                // Access codes and the password code set ValueType only.
                case VIF_CODES.VIF_FD_ACCESS_CODE_USER:
                    ValueType = ValueTypes.AccessCodeUser;
                    break;
                case VIF_CODES.VIF_FD_ACCESS_CODE_OPERATOR:
                    ValueType = ValueTypes.AccessCodeOperator;
                    break;
                case VIF_CODES.VIF_FD_ACCESS_CODE_SYSTEM_OPERATOR:
                    ValueType = ValueTypes.AccessCodeSystemOperator;
                    break;
                case VIF_CODES.VIF_FD_ACCESS_CODE_DEVELOPER:
                    ValueType = ValueTypes.AccessCodeDeveloper;
                    break;
                case VIF_CODES.VIF_FD_PASSWORD:
                    ValueType = ValueTypes.Password;
                    break;
                // Error flags, error mask and security key carry no unit or factor.
                case VIF_CODES.VIF_FD_ERROR_FLAGS_BINARY_DEVICE_SPECIFIC:
                    ValueType = ValueTypes.ErrorFlagsBinary;
                    break;
                case VIF_CODES.VIF_FD_ERROR_MASK:
                    ValueType = ValueTypes.ErrorMask;
                    break;
                case VIF_CODES.VIF_FD_SECURITY_KEY:
                    ValueType = ValueTypes.SecurityKey;
                    break;
                // Digital output and input set ValueType only.
                case VIF_CODES.VIF_FD_DIGITAL_OUTPUT_BINARY:
                    ValueType = ValueTypes.DigitalOutput;
                    break;
                case VIF_CODES.VIF_FD_DIGITAL_INPUT_BINARY:
                    ValueType = ValueTypes.DigitalInput;
                    break;
                // Baud rate, response delay, retry and remote control set ValueType only; the
                // response delay is given no time unit here.
                case VIF_CODES.VIF_FD_BAUD_RATE:
                    ValueType = ValueTypes.BaudRate;
                    break;
                case VIF_CODES.VIF_FD_RESPONSE_DELATY_TIME:
                    ValueType = ValueTypes.ResponseDelayTime;
                    break;
                case VIF_CODES.VIF_FD_RETRY:
                    ValueType = ValueTypes.Retry;
                    break;
                case VIF_CODES.VIF_FD_REMOTE_CONTROL:
                    ValueType = ValueTypes.RemoteControl;
                    break;
                // Cyclic storage numbers and storage block size set ValueType only.
                case VIF_CODES.VIF_FD_FIRST_STORAGE_NO_FOR_CYCLIC_STORAGE:
                    ValueType = ValueTypes.FirstStorageNumber;
                    break;
                case VIF_CODES.VIF_FD_LAST_STORAGE_NO_FOR_CYCLIC_STORAGE:
                    ValueType = ValueTypes.LastStorageNumber;
                    break;
                case VIF_CODES.VIF_FD_SIZE_OF_STORAGE_BLOCK:
                    ValueType = ValueTypes.SizeOfStorageBlock;
                    break;
                // Operator data, the data container, counters and control signal set ValueType
                // only.
                case VIF_CODES.VIF_FD_OPERATOR_SPECIFIC_DATA:
                    ValueType = ValueTypes.OperatorSpecificData;
                    break;
                case VIF_CODES.VIF_FD_DATA_CONTAINER_OF_WIRELESS_MBUS:
                    ValueType = ValueTypes.DataContainerOfWirelessMBus;
                    break;
                case VIF_CODES.VIF_FD_RESET_COUNTER:
                    ValueType = ValueTypes.ResetCounter;
                    break;
                case VIF_CODES.VIF_FD_CUMULATION_COUNTER:
                    ValueType = ValueTypes.CumulationCounter;
                    break;
                case VIF_CODES.VIF_FD_CONTROL_SIGNAL:
                    ValueType = ValueTypes.ConstrolSignal;
                    break;
                // Calendar, parameter-state, listening-window, daylight-saving and stop-count
                // codes, down to the manufacturer-specific data container, set ValueType only.
                case VIF_CODES.VIF_FD_DAY_OF_WEEK:
                    ValueType = ValueTypes.DayOfWeek;
                    break;
                case VIF_CODES.VIF_FD_WEEK_NUMBER:
                    ValueType = ValueTypes.WeekNumber;
                    break;
                case VIF_CODES.VIF_FD_TIME_POINT_OF_DAY_CHANGE:
                    ValueType = ValueTypes.TimePointOfDayChange;
                    break;
                case VIF_CODES.VIF_FD_STATE_OF_PARAMETER_ACTIVATION:
                    ValueType = ValueTypes.StateOfParameterActivation;
                    break;
                case VIF_CODES.VIF_FD_SPECIAL_SUPLIER_INFORMATION:
                    ValueType = ValueTypes.SpecialSuplierInformation;
                    break;
                case VIF_CODES.VIF_FD_LISTENING_WINDOW_MANAGEMENT:
                    ValueType = ValueTypes.ListeningWindowManagement;
                    break;
                case VIF_CODES.VIF_FD_DAYLIGHT_SAVINGS:
                    ValueType = ValueTypes.DaylightSavings;
                    break;
                case VIF_CODES.VIF_FD_NUMBER_TIMES_THE_METER_WAS_STOPPED:
                    ValueType = ValueTypes.NumberOfTimesTheMeterWasStopped;
                    break;
                case VIF_CODES.VIF_FD_DATA_CONTAINER_MANUFACTURE_SPECIFIC:
                    ValueType = ValueTypes.DataContainerManufacturerSpecific;
                    break;
                // Credit in the local currency unit from 0.001 to 1.
                case VIF_CODES.VIF_FD_CREDIT_0_001_LOCAL_CURRENCY_UNIT:
                    Unit = Units.LocalLegalCurrency;
                    ValueType = ValueTypes.Credit;
                    Multiplier = 0.001M;
                    break;
                case VIF_CODES.VIF_FD_CREDIT_0_01_LOCAL_CURRENCY_UNIT:
                    Unit = Units.LocalLegalCurrency;
                    ValueType = ValueTypes.Credit;
                    Multiplier = 0.01M;
                    break;
                case VIF_CODES.VIF_FD_CREDIT_0_1_LOCAL_CURRENCY_UNIT:
                    Unit = Units.LocalLegalCurrency;
                    ValueType = ValueTypes.Credit;
                    Multiplier = 0.1M;
                    break;
                case VIF_CODES.VIF_FD_CREDIT_1_LOCAL_CURRENCY_UNIT:
                    Unit = Units.LocalLegalCurrency;
                    ValueType = ValueTypes.Credit;
                    Multiplier = 1;
                    break;
                // Debit uses the same four steps and unit as credit, with its own ValueType.
                case VIF_CODES.VIF_FD_DEBIT_0_001_LOCAL_CURRENCY_UNIT:
                    Unit = Units.LocalLegalCurrency;
                    ValueType = ValueTypes.Debit;
                    Multiplier = 0.001M;
                    break;
                case VIF_CODES.VIF_FD_DEBIT_0_01_LOCAL_CURRENCY_UNIT:
                    Unit = Units.LocalLegalCurrency;
                    ValueType = ValueTypes.Debit;
                    Multiplier = 0.01M;
                    break;
                case VIF_CODES.VIF_FD_DEBIT_0_1_LOCAL_CURRENCY_UNIT:
                    Unit = Units.LocalLegalCurrency;
                    ValueType = ValueTypes.Debit;
                    Multiplier = 0.1M;
                    break;
                case VIF_CODES.VIF_FD_DEBIT_1_LOCAL_CURRENCY_UNIT:
                    Unit = Units.LocalLegalCurrency;
                    ValueType = ValueTypes.Debit;
                    Multiplier = 1;
                    break;
                // Storage interval over six time units from seconds to years, factor 1.
                case VIF_CODES.VIF_FD_SORAGE_INTERVAL_SEC:
                    Unit = Units.TimeSeconds;
                    ValueType = ValueTypes.StorageInterval;
                    break;
                case VIF_CODES.VIF_FD_SORAGE_INTEAL_MIN:
                    Unit = Units.TimeMinutes;
                    ValueType = ValueTypes.StorageInterval;
                    break;
                case VIF_CODES.VIF_FD_SORAGE_INTERVAL_HOURS:
                    Unit = Units.TimeHours;
                    ValueType = ValueTypes.StorageInterval;
                    break;
                case VIF_CODES.VIF_FD_SORAGE_INTERVAL_DAYS:
                    Unit = Units.TimeDays;
                    ValueType = ValueTypes.StorageInterval;
                    break;
                case VIF_CODES.VIF_FD_SORAGE_INTERVAL_MONTHS:
                    Unit = Units.TimeMonths;
                    ValueType = ValueTypes.StorageInterval;
                    break;
                case VIF_CODES.VIF_FD_SORAGE_INTERVAL_YEARS:
                    Unit = Units.TimeYears;
                    ValueType = ValueTypes.StorageInterval;
                    break;
                // Time point in seconds, factor 1.
                case VIF_CODES.VIF_FD_TIME_POINT_SECONDS:
                    Unit = Units.TimeSeconds;
                    ValueType = ValueTypes.TimePoint;
                    break;
                // Duration since last readout from seconds to days.
                case VIF_CODES.VIF_FD_DURATION_SINCE_LAST_READOUT_SEC:
                    Unit = Units.TimeSeconds;
                    ValueType = ValueTypes.DurationSinceLastReadout;
                    break;
                case VIF_CODES.VIF_FD_DURATION_SINCE_LAST_READOUT_MIN:
                    Unit = Units.TimeMinutes;
                    ValueType = ValueTypes.DurationSinceLastReadout;
                    break;
                case VIF_CODES.VIF_FD_DURATION_SINCE_LAST_READOUT_HOURS:
                    Unit = Units.TimeHours;
                    ValueType = ValueTypes.DurationSinceLastReadout;
                    break;
                case VIF_CODES.VIF_FD_DURATION_SINCE_LAST_READOUT_DAYS:
                    Unit = Units.TimeDays;
                    ValueType = ValueTypes.DurationSinceLastReadout;
                    break;
                // The tariff start date-time has no unit. Tariff duration starts at minutes, with
                // no seconds case.
                case VIF_CODES.VIF_FD_START_DATE_TIME_OF_TARIFF:
                    ValueType = ValueTypes.StartDateTimeOfTariff;
                    break;
                case VIF_CODES.VIF_FD_DURATION_OF_TARIFF_MIN:
                    Unit = Units.TimeMinutes;
                    ValueType = ValueTypes.DurationOfTariff;
                    break;
                case VIF_CODES.VIF_FD_DURATION_OF_TARIFF_HOURS:
                    Unit = Units.TimeHours;
                    ValueType = ValueTypes.DurationOfTariff;
                    break;
                case VIF_CODES.VIF_FD_DURATION_OF_TARIFF_DAYS:
                    Unit = Units.TimeDays;
                    ValueType = ValueTypes.DurationOfTariff;
                    break;
                // Tariff period over six units from seconds to years.
                case VIF_CODES.VIF_FD_PERIOD_OF_TARIFF_SEC:
                    Unit = Units.TimeSeconds;
                    ValueType = ValueTypes.PeriodOfTariff;
                    break;
                case VIF_CODES.VIF_FD_PERIOD_OF_TARIFF_MIN:
                    Unit = Units.TimeMinutes;
                    ValueType = ValueTypes.PeriodOfTariff;
                    break;
                case VIF_CODES.VIF_FD_PERIOD_OF_TARIFF_HOURS:
                    Unit = Units.TimeHours;
                    ValueType = ValueTypes.PeriodOfTariff;
                    break;
                case VIF_CODES.VIF_FD_PERIOD_OF_TARIFF_DAYS:
                    Unit = Units.TimeDays;
                    ValueType = ValueTypes.PeriodOfTariff;
                    break;
                case VIF_CODES.VIF_FD_PERIOD_OF_TARIFF_MONTHS:
                    Unit = Units.TimeMonths;
                    ValueType = ValueTypes.PeriodOfTariff;
                    break;
                case VIF_CODES.VIF_FD_PERIOD_OF_TARIFF_YEARS:
                    Unit = Units.TimeYears;
                    ValueType = ValueTypes.PeriodOfTariff;
                    break;
                // Period of nominal data transmissions from seconds to days.
                case VIF_CODES.VIF_FD_PERIOD_OF_NOMINAL_DATA_TRANSMISSIONS_SEC:
                    Unit = Units.TimeSeconds;
                    ValueType = ValueTypes.PeriodOfNominalDataTransmission;
                    break;
                case VIF_CODES.VIF_FD_PERIOD_OF_NOMINAL_DATA_TRANSMISSIONS_MIN:
                    Unit = Units.TimeMinutes;
                    ValueType = ValueTypes.PeriodOfNominalDataTransmission;
                    break;
                case VIF_CODES.VIF_FD_PERIOD_OF_NOMINAL_DATA_TRANSMISSIONS_HOURS:
                    Unit = Units.TimeHours;
                    ValueType = ValueTypes.PeriodOfNominalDataTransmission;
                    break;
                case VIF_CODES.VIF_FD_PERIOD_OF_NOMINAL_DATA_TRANSMISSIONS_DAYS:
                    Unit = Units.TimeDays;
                    ValueType = ValueTypes.PeriodOfNominalDataTransmission;
                    break;
                // Duration since last cumulation starts at hours and runs to years.
                case VIF_CODES.VIF_FD_DURATION_SINCE_LAST_CUMULATION_HOURS:
                    Unit = Units.TimeHours;
                    ValueType = ValueTypes.DurationSinceLastCumulation;
                    break;
                case VIF_CODES.VIF_FD_DURATION_SINCE_LAST_CUMULATION_DAYS:
                    Unit = Units.TimeDays;
                    ValueType = ValueTypes.DurationSinceLastCumulation;
                    break;
                case VIF_CODES.VIF_FD_DURATION_SINCE_LAST_CUMULATION_MONTHS:
                    Unit = Units.TimeMonths;
                    ValueType = ValueTypes.DurationSinceLastCumulation;
                    break;
                case VIF_CODES.VIF_FD_DURATION_SINCE_LAST_CUMULATION_YEARS:
                    Unit = Units.TimeYears;
                    ValueType = ValueTypes.DurationSinceLastCumulation;
                    break;
                // Battery operating time from hours to years.
                case VIF_CODES.VIF_FD_OPERATING_TIME_BATTERY_HOURS:
                    Unit = Units.TimeHours;
                    ValueType = ValueTypes.OperationTimeBatttery;
                    break;
                case VIF_CODES.VIF_FD_OPERATING_TIME_BATTERY_DAYS:
                    Unit = Units.TimeDays;
                    ValueType = ValueTypes.OperationTimeBatttery;
                    break;
                case VIF_CODES.VIF_FD_OPERATING_TIME_BATTERY_MONTHS:
                    Unit = Units.TimeMonths;
                    ValueType = ValueTypes.OperationTimeBatttery;
                    break;
                case VIF_CODES.VIF_FD_OPERATING_TIME_BATTERY_YEARS:
                    Unit = Units.TimeYears;
                    ValueType = ValueTypes.OperationTimeBatttery;
                    break;
                // Date and time of battery change sets ValueType only.
                case VIF_CODES.VIF_FD_DATE_AND_TIME_OF_BATTERY_CHANGE:
                    ValueType = ValueTypes.DateAndTimeOfBatteryChange;
                    break;
                // RF level gets the RfLevelDbm unit and keeps factor 1.
                case VIF_CODES.VIF_FD_RF_LEVEL_DBM:
                    Unit = Units.RfLevelDbm;
                    ValueType = ValueTypes.RfLevel;
                    break;
                // An explicit case that assigns nothing, leaving all three fields as they are for
                // an unlisted code.
                case VIF_CODES.VIF_FD_DIMENSIONLESS_NO_VIF:
                    break;
                // Remaining battery lifetime in days, factor 1.
                case VIF_CODES.VIF_FD_REMAINING_BATTERY_LIFE_TIME_DAYS:
                    Unit = Units.TimeDays;
                    ValueType = ValueTypes.RemainingBatteryLifeTime;
                    break;
                // Voltage in V over sixteen decades from 0.000000001 to 1000000; decimal
                // represents each factor exactly.
                case VIF_CODES.VIF_FD_VOLTAGE_0_000000001V:
                    Unit = Units.VoltageV;
                    ValueType = ValueTypes.Voltage;
                    Multiplier = 0.000000001M;
                    break;
                case VIF_CODES.VIF_FD_VOLTAGE_0_00000001V:
                    Unit = Units.VoltageV;
                    ValueType = ValueTypes.Voltage;
                    Multiplier = 0.00000001M;
                    break;
                case VIF_CODES.VIF_FD_VOLTAGE_0_0000001V:
                    Unit = Units.VoltageV;
                    ValueType = ValueTypes.Voltage;
                    Multiplier = 0.0000001M;
                    break;
                case VIF_CODES.VIF_FD_VOLTAGE_0_000001V:
                    Unit = Units.VoltageV;
                    ValueType = ValueTypes.Voltage;
                    Multiplier = 0.000001M;
                    break;
                case VIF_CODES.VIF_FD_VOLTAGE_0_00001V:
                    Unit = Units.VoltageV;
                    ValueType = ValueTypes.Voltage;
                    Multiplier = 0.00001M;
                    break;
                case VIF_CODES.VIF_FD_VOLTAGE_0_0001V:
                    Unit = Units.VoltageV;
                    ValueType = ValueTypes.Voltage;
                    Multiplier = 0.0001M;
                    break;
                case VIF_CODES.VIF_FD_VOLTAGE_0_001V:
                    Unit = Units.VoltageV;
                    ValueType = ValueTypes.Voltage;
                    Multiplier = 0.001M;
                    break;
                case VIF_CODES.VIF_FD_VOLTAGE_0_01V:
                    Unit = Units.VoltageV;
                    ValueType = ValueTypes.Voltage;
                    Multiplier = 0.01M;
                    break;
                case VIF_CODES.VIF_FD_VOLTAGE_0_1V:
                    Unit = Units.VoltageV;
                    ValueType = ValueTypes.Voltage;
                    Multiplier = 0.1M;
                    break;
                case VIF_CODES.VIF_FD_VOLTAGE_1V:
                    Unit = Units.VoltageV;
                    ValueType = ValueTypes.Voltage;
                    Multiplier = 1;
                    break;
                case VIF_CODES.VIF_FD_VOLTAGE_10V:
                    Unit = Units.VoltageV;
                    ValueType = ValueTypes.Voltage;
                    Multiplier = 10;
                    break;
                case VIF_CODES.VIF_FD_VOLTAGE_100V:
                    Unit = Units.VoltageV;
                    ValueType = ValueTypes.Voltage;
                    Multiplier = 100;
                    break;
                case VIF_CODES.VIF_FD_VOLTAGE_1000V:
                    Unit = Units.VoltageV;
                    ValueType = ValueTypes.Voltage;
                    Multiplier = 1000;
                    break;
                case VIF_CODES.VIF_FD_VOLTAGE_10000V:
                    Unit = Units.VoltageV;
                    ValueType = ValueTypes.Voltage;
                    Multiplier = 10000;
                    break;
                case VIF_CODES.VIF_FD_VOLTAGE_100000V:
                    Unit = Units.VoltageV;
                    ValueType = ValueTypes.Voltage;
                    Multiplier = 100000;
                    break;
                case VIF_CODES.VIF_FD_VOLTAGE_1000000V:
                    Unit = Units.VoltageV;
                    ValueType = ValueTypes.Voltage;
                    Multiplier = 1000000;
                    break;
                // Current in A over sixteen decades from 0.000000000001 to 1000; a raw 1500 under
                // VIF_FD_CURRENT_0_001A is 1.5 A.
                case VIF_CODES.VIF_FD_CURRENT_0_000000000001A:
                    Unit = Units.CurrentA;
                    ValueType = ValueTypes.Current;
                    Multiplier = 0.000000000001M;
                    break;
                case VIF_CODES.VIF_FD_CURRENT_0_00000000001A:
                    Unit = Units.CurrentA;
                    ValueType = ValueTypes.Current;
                    Multiplier = 0.00000000001M;
                    break;
                case VIF_CODES.VIF_FD_CURRENT_0_0000000001A:
                    Unit = Units.CurrentA;
                    ValueType = ValueTypes.Current;
                    Multiplier = 0.0000000001M;
                    break;
                case VIF_CODES.VIF_FD_CURRENT_0_000000001A:
                    Unit = Units.CurrentA;
                    ValueType = ValueTypes.Current;
                    Multiplier = 0.000000001M;
                    break;
                case VIF_CODES.VIF_FD_CURRENT_0_00000001A:
                    Unit = Units.CurrentA;
                    ValueType = ValueTypes.Current;
                    Multiplier = 0.00000001M;
                    break;
                case VIF_CODES.VIF_FD_CURRENT_0_0000001A:
                    Unit = Units.CurrentA;
                    ValueType = ValueTypes.Current;
                    Multiplier = 0.0000001M;
                    break;
                case VIF_CODES.VIF_FD_CURRENT_0_000001A:
                    Unit = Units.CurrentA;
                    ValueType = ValueTypes.Current;
                    Multiplier = 0.000001M;
                    break;
                case VIF_CODES.VIF_FD_CURRENT_0_00001A:
                    Unit = Units.CurrentA;
                    ValueType = ValueTypes.Current;
                    Multiplier = 0.00001M;
                    break;
                case VIF_CODES.VIF_FD_CURRENT_0_0001A:
                    Unit = Units.CurrentA;
                    ValueType = ValueTypes.Current;
                    Multiplier = 0.0001M;
                    break;
                case VIF_CODES.VIF_FD_CURRENT_0_001A:
                    Unit = Units.CurrentA;
                    ValueType = ValueTypes.Current;
                    Multiplier = 0.001M;
                    break;
                case VIF_CODES.VIF_FD_CURRENT_0_01A:
                    Unit = Units.CurrentA;
                    ValueType = ValueTypes.Current;
                    Multiplier = 0.01M;
                    break;
                case VIF_CODES.VIF_FD_CURRENT_0_1A:
                    Unit = Units.CurrentA;
                    ValueType = ValueTypes.Current;
                    Multiplier = 0.1M;
                    break;
                case VIF_CODES.VIF_FD_CURRENT_1A:
                    Unit = Units.CurrentA;
                    ValueType = ValueTypes.Current;
                    Multiplier = 1;
                    break;
                case VIF_CODES.VIF_FD_CURRENT_10A:
                    Unit = Units.CurrentA;
                    ValueType = ValueTypes.Current;
                    Multiplier = 10;
                    break;
                case VIF_CODES.VIF_FD_CURRENT_100A:
                    Unit = Units.CurrentA;
                    ValueType = ValueTypes.Current;
                    Multiplier = 100;
                    break;
                case VIF_CODES.VIF_FD_CURRENT_1000A:
                    Unit = Units.CurrentA;
                    ValueType = ValueTypes.Current;
                    Multiplier = 1000;
                    break;
                // Any code not listed keeps Multiplier 1 and the default Unit and ValueType.
                default:
                    break;
            }
        }
    }
}

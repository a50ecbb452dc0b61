/*
 * Builds and parses a data information block made of a DIF byte plus extension bytes (DIFE) that
 * together carry a data field, function field, storage number, tariff and subunit. The encoding
 * constructors work out how many DIFE bytes the values need and spread the value bits across DIF
 * and DIFE. They then set extension bits on every byte except the last. The byte-array constructor
 * reverses this through the Calculate methods. Special-function DIFs skip storage, tariff and
 * subunit, and GetDataSize sizes them apart from DataField.
 */
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Protocols.Wmbus.Parameters
{
    public class Dib
    {
        public FunctionFields FunctionField { get; private set; }

        public DataField DataField { get; private set; }
        public byte Dif { get; private set; }
        public ulong Storage { get; private set; }
        public uint Tariff { get; private set; }
        public ushort Subunit { get; private set; }

        public DifSpecialFunctions? SpecialFunction { get; private set; }

        /// <summary>
        /// True exactly when the DIF was recognised as a special function.
        /// </summary>
        public bool NoVib
        {
            get { return SpecialFunction != null; }
        }

        public byte[] Dife { get; private set; }

        private static byte[] CloneDife(byte[] dife)
        {
            return dife != null ? ArrayExtension.Clone(dife) : null;
        }

        /// <summary>
        /// ORs the low two bits of the function field into bits 4 and 5 without clearing those bits
        /// first.
        /// </summary>
        private static byte SetFunctionField(byte dif, FunctionFields functionField)
        {
            var h = (byte)((byte)functionField & 0x03);
            dif = (byte)(dif | h << 4);
            return dif;
        }

        private static byte GetDif( DataFieldTypes dataField,FunctionFields functionField)
        {
            var dif = (byte)((byte)dataField & 0x0f);
            return SetFunctionField(dif, functionField);
        }

        private static byte GetDif( DifSpecialFunctions specialFunction,FunctionFields functionField)
        {
            var dif = specialFunction;
            return SetFunctionField((byte)dif, functionField);
        }

        public Dib(DifSpecialFunctions specialFunction,FunctionFields functionField,ulong storageNumber, uint tariff, ushort subunit):
            this( GetDif(specialFunction,functionField) ,storageNumber, tariff, subunit)
        {
        }
        public Dib(DataFieldTypes dataField, FunctionFields functionField, ulong storageNumber, uint tariff, ushort subunit) :
            this(GetDif(dataField, functionField), storageNumber, tariff, subunit)
        {
        }
       
        /// <summary>
        /// DIF bit 6 holds the lowest storage bit. In each DIFE, the low nibble holds four more
        /// storage bits, bits 4-5 hold two tariff bits and bit 6 holds one subunit bit, with the
        /// first DIFE least significant. Example: storage 5, tariff 3 and subunit 0 give one DIFE
        /// of 0x32 and set DIF bit 6.
        /// </summary>
        public Dib(byte dif, ulong storageNumber, uint tariff, ushort subunit)
        {
            var dife_length = GetDifeLength(storageNumber, tariff, subunit);

            var dife = new byte[dife_length];

           // dif is passed by ref because the lowest storage bit goes into the DIF itself.
           SetStorageNumber(ref dif, dife,storageNumber);
            SetTariff(dife, tariff);
            SetSubunit(dife, subunit);

            if (dife_length > 0)
            {
                dif = ExtensionBit.Set(dif, true);
            }

            // The loop stops before the last DIFE, so only that byte is left without the extension
            // bit.
            for (int i = 0; i < dife.Length - 1; i++)
            {
                dife[i] = ExtensionBit.Set(dife[i], true);
            }

            this.Dif = dif;
            this.Dife = dife;
            DataField = new DataField(Dif);

            // For a special-function DIF, Storage, Tariff and Subunit stay zero even when non-zero
            // values were passed in.
            if (DataField.SpecialFunction)
            {
                SpecialFunction = (DifSpecialFunctions)(dif);
            }
            else
            {
                FunctionField = (FunctionFields)((Dif >> 4) & 0x03);

                Tariff = tariff;
                Storage = storageNumber;
                Subunit = subunit;
            }
        }

        private void SetSubunit(byte[] dife, ushort subunit)
        {
            // Subunit takes one bit (0x40) per extension byte, least significant bit first; bit 6
            // is set only in bytes whose subunit bit is one.
            if (subunit == 0) return;

            var sub = subunit;
            for (int i = 0; i < dife.Length; i++)
            {
                if (sub == 0)
                {
                    break;
                }

                if ((sub & 0x01) != 0)
                {
                    dife[i] |= 0x40;
                }
                sub >>= 1;
            }
        }

        private void SetTariff(byte[] dife, uint tariff)
        {
            if (tariff == 0)
            {
                return;
            }

            var tar = tariff;

            for (int i = 0; i < dife.Length; i++)
            {
                if (tar == 0)
                {
                    break;
                }
                // Two tariff bits go into bits 4 and 5 of each DIFE, lowest pair first; tariff 6
                // gives 0x20 in the first byte and 0x10 in the second.
                dife[i] |= (byte)((tar & 0x3) << 4);
                tar >>= 2;
            }
        }

        private void SetStorageNumber(ref byte dif, byte[] dife, ulong storageNumber)
        {
            if (storageNumber == 0)
            {
                return;
            }

            var st = storageNumber;

            if ((st & 0x01) > 0)
            {
                dif |= 0x40;
            }

            // After the lowest bit goes to the DIF, the rest of the storage number is written four
            // bits per DIFE.
            st >>= 1;
            for (int i = 0; i < dife.Length; i++)
            {
                if ((st) == 0)
                {
                    break;
                }

                dife[i] |= (byte)(st & 0x0F);
                st >>= 4;
            }
        }

        /// <summary>
        /// Returns the largest count needed by any field: four-bit groups of storage after its DIF
        /// bit, two-bit groups of tariff, or single subunit bits. Storage 5 needs one byte, tariff
        /// 6 needs two and subunit 0 needs none, so the result is 2.
        /// </summary>
        private int GetDifeLength(ulong storageNumber, uint tariff, ushort subunit)
        {
            var st = storageNumber >> 1;
            int i;
            for (i = 0; i <= 10; i++)
            {
                if (st == 0)
                {
                    break;
                }

                st >>= 4;
            }

            var tar = tariff;
            for (int j = 0; j <= 10; j++)
            {
                if (tar == 0)
                {
                    if (j > i)
                    {
                        i = j;
                    }
                    break;
                }

                tar >>= 2;
            }

            var sub = subunit;
            for (int j = 0; j <= 10; j++)
            {
                if (sub == 0)
                {
                    if (j > i)
                    {
                        i = j;
                    }
                    break;
                }

                sub >>= 1;
            }
            return i;
        }

        /// <summary>
        /// Builds from the other block's DIF and the DIFE returned by CloneDife, which passes null
        /// through unchanged.
        /// </summary>
        public Dib(Dib dib) :
            this(dib.Dif, CloneDife(dib.Dife))
        {
        }

        /// <summary>
        /// Dife is stored as given. When the DIF is not a special function it must be non-null,
        /// because the Calculate methods read its length.
        /// </summary>
        public Dib(byte dif, byte[] dife)
        {
            this.Dif = dif;
            this.Dife = dife;
            DataField = new DataField(Dif);

            if (DataField.SpecialFunction)
            {
                // Bit 7 is masked off before the cast.
                SpecialFunction = (DifSpecialFunctions) (byte) (dif & 0x7f);
            }
            else
            {
                FunctionField = (FunctionFields) ((Dif >> 4) & 0x03);

                CalculateStorageNumber();

                CalculateTariff();

                CalculateSubunit();
            }
        }

        private void CalculateSubunit()
        {
            Subunit = 0;
            for (int d = Dife.Length - 1; d >= 0; d--)
            {
                var dd = (ushort)((Dife[d] & 0x40) >> 6);

                Subunit = (ushort)((Subunit << 1) | dd);
            }
        }

        private void CalculateStorageNumber()
        {
            Storage = 0;
            // Walks from the last DIFE to the first so the first one ends up in the lowest bits;
            // the result is then shifted once and DIF bit 6 fills bit 0. With DIFE 0x32 and DIF
            // bit 6 set, 2 becomes 4 and then 5.
            for (int d = Dife.Length - 1; d >= 0; d--)
            {
                var dd = (ulong)(Dife[d] & 0x0f);

                Storage = (Storage << 4) | dd;
            }
            Storage <<= 1;
            if ((Dif & 0x40) > 0)
            {
                Storage++;
            }
        }

        private void CalculateTariff()
        {
            Tariff = 0;
            for (int d = Dife.Length - 1; d >= 0; d--)
            {
                var dd = (uint)((Dife[d] & 0x30) >> 4);

                Tariff = (Tariff << 2) | dd;
            }
        }

        /// <summary>
        /// Manufacturer-specific special functions take the rest of data from index and idle filler
        /// takes nothing. Any other special function throws ArgumentOutOfRangeException, and
        /// ordinary blocks defer to DataField.
        /// </summary>
        public int GetDataSize(byte[] data, int index)
        {
            if (SpecialFunction != null)
            {
                switch (SpecialFunction)
                {
                    case DifSpecialFunctions.ManufactureSpecific:
                        return data.Length - index;
                     case DifSpecialFunctions.ManufactureSpecificMoreRecord:
                        return data.Length - index;
                     case DifSpecialFunctions.IdleFiller:
                        return 0;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            return DataField.GetDataSize(data, index);
        }

        public override string ToString()
        {
            return string.Format(
                "DataField: {0}, Function: {1}, Storage: {2}, Tariff: {3}, Subunit: {4}",
                DataField, FunctionField, Storage, Tariff, Subunit);
        }
    }
}

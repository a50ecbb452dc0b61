/*
 * Splits a DIF byte and its DIFE bytes into data field type, function field, storage number and
 * tariff, all fixed in the constructor.
 */
using System;

namespace WmbusStandard.Parameters
{
    public class DIB
    {
        public FunctionFields FunctionField { get; private set; }

        public DataField DataField { get; private set; }

        public byte DIF { get; private set; }

        public UInt64 Storage { get; private set; }

        public UInt64 Tariff { get; private set; }

        public Byte[] DIFE { get; private set; }

        public DIB(byte dif, byte[] dife, byte[] data)
        {
            this.DIF = dif;
            this.DIFE = dife;

            this.DataField = new DataField(this.DIF, data);

            // Bits 4 and 5 of the DIF select the function field.
            this.FunctionField = (FunctionFields)(this.DIF & 0x30);
            CalculateStorageNumber();
            CalculateTariff();
        }

        private void CalculateStorageNumber()
        {
            this.Storage = 0;
            // The last extension is most significant: each DIFE adds its low nibble, then bit 6 of
            // the DIF becomes bit 0; e.g. DIFE {0x02} with DIF bit 6 set gives (2 << 1) + 1 = 5.
            for (int i = DIFE.Length - 1; i >= 0; i--)
            {
                UInt64 difExtension = (UInt64)(DIFE[i] & 0x0F);//Tylko maskuj
                this.Storage <<= 4;
                this.Storage |= difExtension;
            }
            this.Storage <<= 1;
            if ((this.DIF & 0x40) > 0)
                this.Storage++;
        }

        //WMBusTariff obliczanie Tariffy
        private void CalculateTariff()
        {
            this.Tariff = 0;
            for (int i = DIFE.Length - 1; i >= 0; i--)
            {
                // Takes bits 4 and 5 of each DIFE, last one most significant; e.g. DIFE {0x10,
                // 0x20} gives (2 << 2) | 1 = 9.
                UInt64 difTariff = (UInt64)((DIFE[i] & 0x30) >> 4);
                this.Tariff <<= 2;
                this.Tariff |= difTariff;
            }
        }

        public override string ToString()
        {
            return string.Format("DataField: {0}, Funkction Field: {1}, Storage Nr: {2}, Tariff: {3}", DataField, FunctionField, Storage, Tariff);

        }
    }
}

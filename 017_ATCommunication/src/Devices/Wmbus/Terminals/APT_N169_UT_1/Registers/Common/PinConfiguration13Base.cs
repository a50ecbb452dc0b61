/*
 * Maps one manufacturer-specific 8-bit register to a PinConfiguration13 of four flags and back.
 * The register is writable and can be read and saved, but cannot be reset.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common
{
    public abstract class PinConfiguration13Base : WmbusRegister<PinConfiguration13>
    {
        #region Overrides of RegisterBase
        /// <summary>
        /// Является только для чтения или нет
        /// </summary>
        public override bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Можно ли сохранить в конфигурации
        /// </summary>
        public override bool CanBeSaved
        {
            get { return true; }
        }

        /// <summary>
        /// Можно ли читать с устройства
        /// </summary>
        public override bool CanBeRead
        {
            get { return true; }
        }

        /// <summary>
        /// Можно ли сбросить в устройстве в 0
        /// </summary>
        public override bool CanBeReset
        {
            get { return false; }
        }
        #endregion

        #region Overrides of WmbusRegister<PinConfiguration13>
        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_8_BIT_INTEGER; }
        }

        public override PinConfiguration13 OnDecode(Parameter parameter)
        {
            // Only the first data byte is read. Bit 0x01 is FlowDir, 0x02 is PlusMinus, 0x40 is
            // PinType and 0x80 is NoEventLevel; bits 0x04 to 0x20 are ignored. For example, 0xC1
            // decodes to FlowDir, PinType and NoEventLevel set, with PlusMinus clear.
            var data = parameter.Data[0];
            
            var flowDir = (data & 0x01) != 0;
            var plusMinus = (data & 0x02) != 0;
            var pinType = (data & 0x40) != 0;
            var noEventLevel = (data & 0x80)!=0;

            return new PinConfiguration13 { FlowDir = flowDir, PlusMinus = plusMinus, PinType = pinType, NoEventLevel = noEventLevel };
        }

        protected override byte[] OnEncode(PinConfiguration13 value)
        {
            // Encoding starts from zero and ORs in the same four bits that OnDecode reads, so bits
            // 0x04 to 0x20 are always written as 0. The example 0xC1 round-trips unchanged, while
            // a read byte of 0xC5 would be written back as 0xC1.
            byte data = 0x00;
            data |= (byte)(value.FlowDir ? 0x01 : 0x00);
            data |= (byte)(value.PlusMinus ? 0x02 : 0x00);
            data |= (byte)(value.PinType ? 0x40 : 0x00);
            data |= (byte)(value.NoEventLevel ? 0x80 : 0x00);

            return new[] { data };
        }
        #endregion
    }
}

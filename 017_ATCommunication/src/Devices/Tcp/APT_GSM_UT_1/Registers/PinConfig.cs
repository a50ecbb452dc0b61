/*
 * Writable 8-byte pin configuration register (number 15) holding four pins, two bytes per pin. The
 * first byte packs the interface number in bits 0 and 1 plus six measurement and pulse flags. The
 * second byte packs five event and default flags. ValidateOnEncode requires exactly one entry per
 * pin 0 to 3, so OnEncode fills every slot once.
 */
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data;
using AT.Communication.Registers;
using System;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    public class PinConfig : Register<PinConfiguration[]>
    {
        public override byte Length
        {
            get { return 8; }
            set { }
        }

        public override byte Number
        {
            get { return 15; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        protected override PinConfiguration[] OnDecode(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            // Pin i occupies bytes i*2 (b0) and i*2+1 (b1). Bits 0x02, 0x04 and 0x10 of b1 are not
            // decoded.
            PinConfiguration[] result = new PinConfiguration[4];
            for (int i = 0; i < 4; i++)
            {
                byte b0 = data[i * 2];
                byte b1 = data[(i * 2) + 1];

                // The low two bits give interface 0 to 3. For example, b0 = 0x0D gives interface
                // 1, measurement input and forward pulse.
                byte intfNo = (byte)(b0 & 0x03);

                result[i] = new PinConfiguration()
                {
                    PinNumber = (byte)i,
                    InterfaceNumber = intfNo,
                    IsMeasurementInput = (b0 & 0x04) > 0,
                    IsForwardPulse = (b0 & 0x08) > 0,
                    IsReversePulse = (b0 & 0x10) > 0,
                    IsBalancePulse = (b0 & 0x20) > 0,
                    Direction = (b0 & 0x40) > 0,
                    DirectionState = (b0 & 0x80) > 0,

                    DefaultConfiguration = (b1 & 0x01) > 0,
                    IsEventInput = (b1 & 0x08) > 0,
                    EventState = (b1 & 0x20) > 0,
                    FallingEdgeEnabled = (b1 & 0x40) > 0,
                    RaisingEdgeEnabled = (b1 & 0x80) > 0,
                };
            }

            return result;
        }

        /// <summary>
        /// Entries are placed by PinNumber, not by array order. Example: pin 2 on interface 1 as a
        /// measurement input writes 0x05 to result[4]. Unmapped b1 bits are always written as zero.
        /// </summary>
        protected override byte[] OnEncode(PinConfiguration[] value)
        {
            byte[] result = new byte[8];

            foreach (var config in value)
            {
                byte b0 = (byte)(config.InterfaceNumber & 0x03);
                byte b1 = 0;
                if (config.IsMeasurementInput) { b0 |= 0x04; }
                if (config.IsForwardPulse) { b0 |= 0x08; }
                if (config.IsReversePulse) { b0 |= 0x10; }
                if (config.IsBalancePulse) { b0 |= 0x20; }
                if (config.Direction) { b0 |= 0x40; }
                if (config.DirectionState) { b0 |= 0x80; }

                if (config.DefaultConfiguration) { b1 |= 0x01; }
                if (config.IsEventInput) { b1 |= 0x08; }
                if (config.EventState) { b1 |= 0x20; }
                if (config.FallingEdgeEnabled) { b1 |= 0x40; }
                if (config.RaisingEdgeEnabled) { b1 |= 0x80; }

                result[config.PinNumber * 2] = b0;
                result[(config.PinNumber * 2) + 1] = b1;
            }
            return result;
        }

        /// <summary>
        /// Requires exactly four entries with InterfaceNumber and PinNumber in 0 to 3. The intfNos
        /// array counts by PinNumber, so it rejects a repeated pin. Interfaces may repeat across
        /// pins.
        /// </summary>
        protected override void ValidateOnEncode(PinConfiguration[] value)
        {
            if (value.Length != 4)
                throw new ArgumentException("Value has invalid length.");

            byte[] intfNos = new byte[4];
            foreach (var config in value)
            {
                if (config.InterfaceNumber > 3)
                    throw new ArgumentException("InterfaceNumber is out of range.");

                if (config.PinNumber > 3)
                    throw new ArgumentException("PinNumber is out of range.");

                if (intfNos[config.PinNumber] > 0)
                    throw new ArgumentException("PinNumber can't occur more than once.");

                intfNos[config.PinNumber]++;
            }
        }

        /// <summary>
        /// Empty override: calling Clear leaves this register's state unchanged.
        /// </summary>
        internal override void Clear()
        {
        }
    }
}

/*
 * Writable register 0x19 holding four input state bytes. Decode copies bytes 0–3 into the
 * flooding, housing, reed and switch fields in that order, and encode writes them back in the same
 * order.
 */
using System;
using AT.Communication.Registers;
using AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers.Data;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Предоставляет информацию о состоянии в котором находятся входы 
    /// в данный момент (значения 1 и 0 каждого входа).
    /// </summary>
    public class TestInputsCounterAtTransmission : Register<Data.TestInputsCounterAtTransmission>
    {        
        #region Public and private fields, properties, constructor

        /// <inheritdoc />
        public override Byte Number
        {
            get { return 0x19; }
        }

        /// <inheritdoc />
        public override Boolean IsReadOnly
        {
            get { return false; }
        }        
        
        /// <inheritdoc />
        public override Byte Length
        {
            // The setter is a no-op, so Length stays at 4, one byte per input.
            get { return 4;}
            set { return; }
        }

        #endregion        

        #region Private methods

        /// <inheritdoc />
        protected override Data.TestInputsCounterAtTransmission OnDecode(Byte[] data)
        {
            // Copies the bytes unchanged, so bytes 1 0 0 1 give flooding 1, housing 0, reed 0 and
            // switch 1.
            return new Data.TestInputsCounterAtTransmission
            {
                FloodingSensorInput = data[0],
                OpeingHousingSensorInput = data[1],
                ReedInput = data[2],
                SwitchInput = data[3],
            };
        }

        /// <inheritdoc />
        protected override Byte[] OnEncode(Data.TestInputsCounterAtTransmission value)
        {
            // Keeps the same field order as OnDecode, so decoding and then encoding returns
            // identical bytes.
            return new[]
                {
                    value.FloodingSensorInput,
                    value.OpeingHousingSensorInput,
                    value.ReedInput,
                    value.SwitchInput,
                };
        }
        #endregion
    }    
}

/*
 * Plain holder for four input bytes, one per sensor input, filled and written by the
 * TestInputsCounterAtTransmission register.
 */
using System;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers.Data
{
    /// <summary>
    /// Описывает данные для работы с TestInputsCounterAtTransmission
    /// устройства AT_ELVEFEN_GSM_01
    /// </summary>
    public class TestInputsCounterAtTransmission
    {
        #region Public and private members
        /// <summary>
        /// The register maps these four fields, in declaration order, to byte offsets 0 to 3.
        /// </summary>
        public Byte FloodingSensorInput;

        public Byte OpeingHousingSensorInput;

        public Byte ReedInput;

        public Byte SwitchInput;


        #endregion

        public override string ToString()
        {
            return string.Format("FloodingSensorInput: {0}; OpeingHousingSensorInput: {1};  ReedInput: {2}; SwitchInput: {3}",
                FloodingSensorInput,
                OpeingHousingSensorInput,
                ReedInput,
                SwitchInput);
        }
    }
}

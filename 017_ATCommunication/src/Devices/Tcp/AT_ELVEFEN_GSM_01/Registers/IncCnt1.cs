using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Предоставляет информацию о количество импульсов (с момента последней передачи) 
    /// для входа 1 (Reed-вход). Регистр автоматически обнуляется секунда в секунду, если 
    /// уровень на Reed-входе устанавливается в ‘1’, и соответственно увеличивается, 
    /// если уровень на Reed-входе устанавливается в ‘0’. Когда включается питание устройства 
    /// – в этом регистре устанавливается актуальное количество импульсов от Reed-входа с 
    /// момента последней передачи (сохраняется в FRAM). 
    /// Обнуляется при передаче на смену внешнего моддема.
    /// </summary>
    public class IncCnt1 : RegisterUInt32
    {
        #region Public and private fields, properties, constructor

        /// <inheritdoc />
        public override Boolean IsLittleEndian
        {
            get { return true; }
        }

        /// <inheritdoc />
        public override Byte Number
        {
            // The 4-byte Reed-input pulse count is sent low byte first.
            get { return 0x10; }
        }

        /// <inheritdoc />
        public override Boolean IsReadOnly
        {
            get { return true; }
        }

        #endregion
    }    
}

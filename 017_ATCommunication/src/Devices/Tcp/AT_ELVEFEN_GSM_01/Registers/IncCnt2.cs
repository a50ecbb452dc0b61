using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Предоставляет информацию о количество импульсов (с момента последней передачи) 
    /// для входа 2 (Switch-вход). Регистр автоматически обнуляется секунда в секунду, если 
    /// уровень на Switch-входе устанавливается в ‘1’, и соответственно увеличивается, если 
    /// уровень на Switch-входе устанавливается в ‘0’. 
    /// Когда включается питание устройства – в этом регистре устанавливается актуальное 
    /// количество импульсов от Switch-входа с момента последней передачи (сохраняется в FRAM). 
    /// Обнуляется при передаче на смену внешнего моддема.
    /// </summary>
    public class IncCnt2 : RegisterUInt32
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
            // The 4-byte Switch-input pulse count is sent low byte first.
            get { return 0x11; }
        }

        /// <inheritdoc />
        public override Boolean IsReadOnly
        {
            get { return true; }
        }

        #endregion
    }    
}

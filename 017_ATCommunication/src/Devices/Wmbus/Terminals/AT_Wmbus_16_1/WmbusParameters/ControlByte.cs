using System;
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.WmbusParameters
{
    /// <summary>
    /// One action per bit, and several can be requested in one byte. For example SaveVolume |
    /// SaveRtc gives 0x18.
    /// </summary>
    [Flags]
    public enum ControlByte : byte
    {
        /// <summary>
        /// Zero requests nothing, so HasFlag(None) is always true.
        /// </summary>
        None                    = 0x00,
        RegisterDataRecording   = 0x01,               /* Регистровое архивирование   */
        RegisterResetEvents     = 0x02,               /* Регистровый сброс событий   */
        RegisterRadioDataRead   = 0x04,               /* Регистровое чтение архива   */
        SaveVolume              = 0x08,               /* Сохранить объем             */
        SaveRtc                 = 0x10,               /* Сохранить РТС               */
        ResetStoredVolumes      = 0x20,               /* Удалить объемы из памяти    */
        ResetStoredEvents       = 0x40,               /* Удалить события из памяти   */
        TurnOnStorageMode       = 0x80                /* Включение режима хранения   */
    }
}

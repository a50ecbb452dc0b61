using System;

namespace AT.Communication.Devices.Wmbus.Terminals.HeatMeters
{
    [Flags]
    public enum HeatMeterErrors : ushort
    {
        /// <summary>
        /// Bits 0x02, 0x10 and 0x80 are unused, so a mask cannot be built by counting members.
        /// </summary>
        ThePrimarySupply = 0x01,            // Отказ питания (выключение внешнего источника питания, например сетевого или высыхание батареи 3,65 В)
        TemperatureSensorT2 = 0x04,         // Неисправность датчика температуры Т2 системы отопления
        TemperatureSensorT1 = 0x08,         // Неисправность датчика температуры Т1 системы отопления
        TemperatureSensorT3 = 0X20,         // Неисправность датчика температуры Т3 холодного водопровода
        LeakInTheColdWaterSystem = 0X40,    // Протечка в системе холодного водопровода Загрязнение датчика температуры Т3 холодного водопровода
        LeakInTheHeatSystem = 0x100,        // Окисление датчика температуры Т2 системы отопления Протечка в системе отопления Окисление датчика температуры Т1 системы отопления
        BurstingInTheHeatSystem = 0x200     // Разрывы в системе отопления
    }
}

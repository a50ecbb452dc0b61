/*
 * Decodes a device reply into monthly energy-consumption records and holds them for a register
 * whose code each subclass supplies. Decode walks the buffer in 7-byte steps.
 * GetEnergyConsumptionDate turns each step into an EnergyConsumptionDate, and a subclass passes
 * the resulting array to the constructor, which keeps it in Values. Only reading is supported:
 * Encode throws, and the 7-byte length is exposed only through IRegister.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apt.Utils.Conversion;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data.EnergyConsumptio
{
    /// <summary>
    /// Класс данных, получаемых датчиком расхода воды в виде потреблённой энергии.
    /// </summary>
    public abstract class EnergyConsumptionBase:IRegister
    {

        /// <summary>
        /// Size of one record: month, year offset, average temperature and a four-byte consumption
        /// value.
        /// </summary>
        private static readonly int _dataLength = 7;
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="values"></param>
        protected EnergyConsumptionBase(EnergyConsumptionDate[] values)
        {
            Values = values;
        }

        #region Implementation of IRegister

        public abstract Register Register {get;}
        int IRegister.DataLength { get { return _dataLength; } }
 

        #endregion


        /// <summary>
        /// Получить или задать значение.
        /// </summary>
        public EnergyConsumptionDate[] Values { get; private set; }

        /// <summary>
        /// Декодирование.
        /// </summary>
        /// <param name="encodedData"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static EnergyConsumptionDate[] Decode(byte[] encodedData, int index)
        {
            // 84 bytes is twelve 7-byte records; any shorter buffer is rejected before parsing
            // starts.
            if (encodedData.Length < 84) throw new ArgumentOutOfRangeException("encodedData");
            if (encodedData.Length + _dataLength < index) throw new IndexOutOfRangeException("index");
            var datas = new List<EnergyConsumptionDate>();
            // Reads while a whole record fits. With 84 bytes from index 0 it parses offsets 0, 7,
            // …, 77, which is twelve records, and then stops because 84 < 84 + 7.
            while (encodedData.Length >= index + _dataLength)
            {
                try
                {
                    datas.Add(GetEnergyConsumptionDate(encodedData, index));
                    index += _dataLength;
                }
                catch (Exception)
                {
                    break; // Если данные не получилось получить - выходим
                }
            }

            // Removes the nulls left by all-0xFF records, so the result can be shorter than the
            // number of slots read.
            return datas.Where(e => e != null).ToArray();
        }


        /// <summary>
        /// Получить данные с датой
        /// </summary>
        /// <param name="encodedData"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private static EnergyConsumptionDate GetEnergyConsumptionDate(byte[] encodedData, int index)
        {
            var result = new byte[_dataLength];
            Array.Copy(encodedData, index, result, 0, _dataLength);
            // Seven 0xFF bytes mark an empty slot, which yields null instead of a record.
            if (result.All(s => s == Byte.MaxValue)) return null; //FFFFF

            var absoluteEnergyConsumption = BitConverterExtension.ToUInt32(encodedData, index + 3, true);
            var averageTemperature = (sbyte) encodedData[index + 2];
           
            // The second byte is a signed offset from 2000: 0x14 gives 2020, and 0xFF (−1) gives
            // 1999.
            var year = (UInt16) (2000 + (sbyte) encodedData[index + 1]);
            var month = (sbyte) encodedData[index];
            return new EnergyConsumptionDate(month, year, averageTemperature, absoluteEnergyConsumption);
        }

     
        public void Encode(byte[] destination, int index)
        {
            throw new NotSupportedException();
        }
    }
}

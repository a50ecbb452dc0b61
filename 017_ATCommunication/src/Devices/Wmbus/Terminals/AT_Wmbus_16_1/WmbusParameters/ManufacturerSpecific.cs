/*
 * Parses and builds the manufacturer-specific record of a wM-Bus frame. Decode checks the size and
 * the CRC, then picks a layout by C-field. For 0x44 it reads a 4-byte clock, 3 bytes of events and
 * then register data. For 0x08 it reads the clock, a code, RSSI and an error byte, and reads
 * register data only for Read. The three public or internal constructors each build a request
 * payload: a register read, a 128-byte bootloader page, or a save/reset with registers. Each ends
 * by passing that payload through AdjustDataSizeAndAppendCrc and then SetLength.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.WmbusParameters
{
    using System;
    using System.Linq;
    using Checksum;
    using AT.Communication.Protocols.Wmbus.Parameters;
    using AT.Communication.Registers;
    using AT.Communication.Registers.Coders;
    using System.Collections.Generic;
    using AT.Communication.Exceptions;
    using Apt.Utils;
    using Apt.Utils.Conversion;
    using Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers;
    using AT.Communication.Devices.Wmbus.Terminals.Models;
    using Clock = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Clock;

    /// <summary>
    /// Defines <see cref="ManufacturerSpecific"/> parameter object sent by Wmbus device instead of <see cref="Parameter"/>
    /// </summary>
    public partial class ManufacturerSpecific : Parameter
    {
        private readonly UnsupportedRegisters _unsupportedRegisters;

        /// <summary>
        /// Set only by Decode for C-field 0x44. It is true when no register numbered 0x10 came out
        /// of the register data, and stays false for any other frame.
        /// </summary>
        internal bool T1FrameNotContainVolumeRegister;

        internal ManufacturerSpecific(Parameter parameter, UnsupportedRegisters unsupportedRegisters)
            : base(parameter)
        {
            // Rejects any parameter whose DIB lacks the manufacturer-specific special function, so
            // Decode only ever sees such a record.
            if (parameter == null
                || parameter.DIB == null
                || !parameter.DIB.SpecialFunction.HasValue
                || parameter.DIB.SpecialFunction.Value != DifSpecialFunctions.ManufactureSpecific)
            {
                throw new Exception("Invalid parameter special function");
            }

            this._unsupportedRegisters = unsupportedRegisters;
        }

        /// <summary>
        /// Register values are written into the instances returned by registerInstanceProvider, so
        /// callers read the results from the collection, not from the return value.
        /// </summary>
        internal void Decode(byte cFieldType, IRegisterInstanceProvider registerInstanceProvider, Byte[] blocksDataToCheck)
        {
            byte[] parameterData = this.Data;

            // Both layouts need at least 7 header bytes: the 4-byte clock plus either 3 event
            // bytes or the code, RSSI and error bytes.
            if (parameterData == null || parameterData.Length < 7)
            {
                throw new Exception("Invalid data size");
            }

            var crcCalculator = new Crc16Wmbus();

            // The CRC is checked over the whole encoded application data passed in, not over this
            // parameter's own bytes.
            if (!crcCalculator.CheckCrc(blocksDataToCheck, 5))
            {
                throw new Exception("Manufacturer specyfic crc don`t match ");
            }

            if (cFieldType == (byte) 0x44)
            {
                var clock = (Clock)registerInstanceProvider.GetOrCreateRegister(0xFE);
                clock.Decode(ArrayExtension.GetSubArray(parameterData, 0, 4));

                byte[] eventsData = ArrayExtension.GetSubArray(parameterData, 4, 3);
                var eventRegister = (DeviceEvents) registerInstanceProvider.GetOrCreateRegister(0xFD);
                eventRegister.Decode(eventsData);

                var parser = new RegisterCoder(false, 0xFF, true);

                // Register data starts after the 7 header bytes and excludes the 2 trailing bytes.
                // For a 20-byte payload that is 11 bytes, from index 7 to 17.
                parser.Decode(registerInstanceProvider, parameterData, 7, parameterData.Length - 7 - 2);

                this.T1FrameNotContainVolumeRegister = !parser.DecodedRegisters.Any(r => r.Number == 0x10);
            }
            else if (cFieldType == 0x08)
            {
                var clock = (Clock)registerInstanceProvider.GetOrCreateRegister(0xFE);
                clock.Decode(ArrayExtension.GetSubArray(parameterData, 0, 4));

                this.Code = (Codes) parameterData[4];
                this.Rssi = parameterData[5];
                this.ErrorCode = parameterData[6];

                if (this.Code == Codes.Read)
                {
                    var parser = new RegisterCoder(false, 0xFF, true);

                    parser.Decode(registerInstanceProvider, parameterData, 7, parameterData.Length - 7 - 2);
                }
                else if (this.Code == Codes.SaveReset && parameterData.Length > 7 + 1 && parameterData[7] != 0xFF)
                {
                    throw new Exception("Coś tam jest");
                }
            }
        }


        /// <summary>
        /// Request parameter.
        /// </summary>
        /// <param name="registerInstanceProvider">Register instance provider</param>
        public ManufacturerSpecific(IRegisterInstanceProvider registerInstanceProvider, RtcClock4B clock, IEnumerable<byte> regNumbersToRead)
            : base(new Dib(0x0F, ArrayExtension.Empty), null)
        {
            if (regNumbersToRead == null)
            {
                throw new ArgumentNullException("regNumbersToRead");
            }

            // Register 0xFD is refused here because it is filled from the event bytes of 0x44
            // frames and cannot be requested.
            if (regNumbersToRead.Contains((byte) 0xFD))
            {
                throw new Exception(String.Format("Register 0x{0:X2} can't be read in T2 mode", (byte)0xFD));
            }

            this.Code = Codes.Read;

            // Payload layout: 4-byte clock, the Read code, then one byte per requested register
            // number.
            var data = clock.Encode();
            var sendingData = new List<byte>();
            sendingData.AddRange(data);
            sendingData.Add((Byte) this.Code);

            Int32 count = 0;
            // Register 0xFE is skipped because the clock already travels in the first 4 bytes.
            foreach (var registerNumber in regNumbersToRead.Where(n => n != 0xFE))
            {
                var register = registerInstanceProvider.GetOrCreateRegister(registerNumber);

                //+1 for register number
                count += register.Length + 1;

                if (count > 0xEC)
                {
                    throw new Exception("Too many registers to read");
                }

                sendingData.Add(registerNumber);
            }

            this.Data = AdjustDataSizeAndAppendCrc(sendingData.ToArray());

            this.SetLength();
        }

        public ManufacturerSpecific(RtcClock4B clock, byte numberOfPage, byte[] pageData)
            : base(new Dib(0x0F, ArrayExtension.Empty), null)
        {
            if (pageData == null || pageData.Length != 128)
            {
                throw new Exception("Invalid pageData");
            }

            this.Code = Codes.Bootloader;

            //4B rtc 
            //+ 1B code
            //+ 1B number of page
            //+ 128B pageData
            var parametersData = new byte[4 + 1 + 1 + 128];

            Array.Copy(clock.Encode(), 0, parametersData, 0, 4);
            parametersData[4] = (Byte)this.Code;
            parametersData[5] = numberOfPage;
            Array.Copy(pageData, 0, parametersData, 6, 128);

            this.Data = this.AdjustDataSizeAndAppendCrc(parametersData);

            this.SetLength();
        }

        /// <summary>
        /// Save or Set parameter.
        /// </summary>
        /// <param name="registers">Registers to save or set</param>
        /// <param name="controlByte"></param>
        /// <param name="eventsToReset"></param>
        /// <param name="profileId"></param>
        /// <param name="clock"></param>
        internal ManufacturerSpecific(RtcClock4B clock, ControlByte controlByte, IEnumerable<AT.Models.Events.Types> eventsToReset, Byte profileId, ICollection<IRegister> registers)
            : base(new Dib(0x0F, ArrayExtension.Empty), null)
        {
            this.Code = Codes.SaveReset;
            this.ProfileId = profileId;

            // Layout: bytes 0-3 clock, 4 code, 5 control byte, 6-7 event reset bitmap, 8 profile
            // id, 9 onward the encoded registers.
            Int32 parametersDataLength = 4 //rtc
                                 + 1 //Code
                                 + 1 //Control byte
                                 + 2 //Events to reset bitmap
                                 + 1 //ProfileId
                                 ;

            RegisterCoderWithLength registerCoder = null;

            if (registers != null)
            {
                registerCoder = new RegisterCoderWithLength(true, 0xFF, true);
                var registersDataLength = registerCoder.GetEncodedDataLength(registers);

                parametersDataLength += registersDataLength;
            }

            var parametersData = new byte[parametersDataLength];

            Array.Copy(clock.Encode(), 0, parametersData, 0, 4);
            parametersData[4] = (byte)this.Code;

            if (eventsToReset != null)
            {
                var bitmap = EnumExtensionT<EventCodes>.ToUInt16(eventsToReset.Select(e => DeviceEvents.EventCodesToTypesMap.Reverse[e]));

                // The bitmap is written to bytes 6-7. If any event is selected, the control byte
                // also gets ResetStoredEvents.
                BitConverterExtension.GetBytes(bitmap, true, parametersData, 6);

                if (bitmap > 0)
                {
                    controlByte |= ControlByte.ResetStoredEvents;
                }
            }

            if (registers != null)
            {
                registerCoder.Encode(registers, parametersData, 9);

                // Encoding errors are collected by the coder and raised once, after all registers
                // have been written.
                if (registerCoder.HasRegistersWithErrors)
                {
                    throw new AtException(AtErrorCodes.RegisterHasError);
                }
            }

            // The control byte is written last, because the event handling above may have added a
            // flag to it.
            parametersData[5] = (byte) controlByte;
            parametersData[8] = this.ProfileId.Value;

            this.Data = this.AdjustDataSizeAndAppendCrc(parametersData);

            this.SetLength();
        }

        public Codes? Code { get; private set; }

        public Byte? Rssi { get; private set; }

        public Byte? ErrorCode { get; private set; }

        public Byte? ProfileId { get; private set; }

        /// <summary>
        /// Pads the payload so that the record ends 2 bytes before a 16-byte boundary, then places
        /// the CRC in its last two bytes. The CRC is computed with a leading 0x0F byte, which is
        /// then dropped by the left shift.
        /// </summary>
        private Byte[] AdjustDataSizeAndAppendCrc(byte[] parametersData)
        {
            var oneRecord = parametersData.Length + 2 + 1; //data parameter+CRC+manufacturer specific code

            int requiredLength;

            // Either branch gives a requiredLength whose remainder mod 16 is always 14. For
            // example, 134 bytes of payload give oneRecord 137 and rest 9, so requiredLength is
            // 137 + 5 = 142.
            var rest = oneRecord % 16;
            if (rest > 16 - 2) //Preserve 2B crc header for next block
            {
                requiredLength = oneRecord + ((16 - rest) + 14);
            }
            else //end in current block
            {
                requiredLength = oneRecord + (14 - rest);
            }

            var paramDataLenght = parametersData.Length + 1;

            // One byte shorter than requiredLength because the leading 0x0F is removed below. For
            // 142 this is 141 bytes: 134 of data, 5 of 0xFF padding and 2 of CRC.
            var restData = new byte[requiredLength - 1];

            restData[0] = 0x0F;
            parametersData.CopyTo(restData, 1);

            restData.Fill(paramDataLenght, restData.Length - paramDataLenght - 1, 0xFF);

            var crcCalculator = new Crc16Wmbus();
            // The CRC covers every byte except the last: the 0x0F code, the data and the padding.
            var crc = crcCalculator.CalculateCrc(restData, 0, restData.Length - 1);

            // Shifts everything one place left to drop the 0x0F, which frees the last two slots
            // for the CRC.
            for (Int32 i = 1; i < restData.Length - 1; i++)
            {
                restData[i - 1] = restData[i];
            }

            restData[restData.Length - 2] = crc[0];
            restData[restData.Length - 1] = crc[1];

            return restData;
        }
    }
}

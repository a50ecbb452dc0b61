using System;
using System.Collections.Generic;
using System.Linq;
using CALRIVAN.Checksum;
using CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers;
using CALRIVAN.Communication.Devices.Wmbus.Terminals.Models;
using CALRIVAN.Communication.Exceptions;
using CALRIVAN.Communication.Protocols.Wmbus.Parameters;
using CALRIVAN.Communication.Registers;
using CALRIVAN.Communication.Registers.Coders;
using CALRIVAN.Conversion;
using CALRIVAN.Models.Events;
using CALRIVAN.Utils;

namespace CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.WmbusParameters
{
    /// <summary>
    /// Manufacturer specific parameter
    /// </summary>
    public class ManufacturerSpecific : Parameter
    {
        private readonly UnsupportedRegisters _unsupportedRegisters;
        internal bool T1FrameNotContainVolumeRegister;
        

        /// <summary>
        /// Based on parameter
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="unsupportedRegisters"></param>
        internal ManufacturerSpecific(Parameter parameter, UnsupportedRegisters unsupportedRegisters)
            : base(parameter)
        {
            // Accepts only parameters whose DIB carries the manufacturer-specific special
            // function; anything else throws.
            if (parameter == null
                || parameter.DIB == null
                || !parameter.DIB.SpecialFunction.HasValue
                || parameter.DIB.SpecialFunction.Value != DifSpecialFunctions.ManufactureSpecific)
            {
                throw new Exception("Invalid parameter special function");
            }

            _unsupportedRegisters = unsupportedRegisters;
        }


        /// <summary>
        /// Decode data
        /// </summary>
        internal void Decode(byte cFieldType, IRegisterInstanceProvider registerInstanceProvider, byte[] blocksDataToCheck)
        {
            var data = Data;

            // Seven bytes is the minimum fixed header both frame types read: a 4-byte clock plus 3
            // bytes of events or status.
            if (data == null || data.Length < 7)
            {
                throw new Exception("Invalid data size");
            }
            
            var crc16 = new Crc16Wmbus();
            // Checked over the whole encoded block data before any field is read, so a corrupt
            // frame changes no register.
            if (!crc16.CheckCrc(blocksDataToCheck, 5)) 
            {
                throw new Exception("Manufacturer specyfic crc don`t match ");
            }

            switch (cFieldType) //frame type
            {                
                // For C-field 0x44 the layout is clock (4), events (3), then register numbers and
                // values up to the last 2 bytes, which are skipped.
                case 0x44:
                    //clock
                    var clock = (Clock)registerInstanceProvider.GetOrCreateRegister(254);
                    var clockValue = data.GetSubArray(0, 4);
                    clock.Decode(clockValue);
                    
                    //device events 
                    var deviceEvents = (DeviceEvents)registerInstanceProvider.GetOrCreateRegister(253);
                    var deviceEventsValue = data.GetSubArray(4, 3);
                    deviceEvents.Decode(deviceEventsValue);

                    //Other data
                    var value = new RegisterCoder(false, 0xFF, true);
                    // Example: with 20 data bytes, registers are decoded from offset 7 over 20 - 7
                    // - 2 = 11 bytes.
                    value.Decode(registerInstanceProvider, data, 7, data.Length - 7 - 2);

                    // Set when the frame holds no register 0x10, letting callers tell a frame
                    // without a volume reading.
                    T1FrameNotContainVolumeRegister = !value.DecodedRegisters.Any(r => r.Number == 0x10);
                    break;
                    
                // For C-field 0x08 the layout is clock (4), command code, RSSI and error code,
                // followed by register data only for Read replies.
                case 0x08:                    

                    //clock
                    clock = (Clock)registerInstanceProvider.GetOrCreateRegister(254);
                    clockValue = data.GetSubArray(0, 4);
                    clock.Decode(clockValue);        

                    Code = (Codes)data[4];
                    Rssi = data[5];
                    ErrorCode = data[6];
                    
                    // Only Read replies carry register values; other codes just update the clock
                    // and status fields.
                    if (Code == Codes.Read)
                    {
                        //normal value
                        value = new RegisterCoder(false, 0xFF, true);
                        value.Decode(registerInstanceProvider, data, 7, data.Length - 7 - 2);                        
                    }
                    else if (Code == Codes.SaveReset && data.Length > 8 && data[7] != 0xFF)
                    {                        
                        throw new Exception("Coś tam jest");
                    }
                    break;
            }            
        }


        /// <summary>
        /// Read registers R request
        /// </summary>        
        /// <param name="registerInstanceProvider"></param>
        /// <param name="clock"></param>
        /// <param name="regNumbersToRead"></param>
        public ManufacturerSpecific(IRegisterInstanceProvider registerInstanceProvider, RtcClock4B clock, IEnumerable<byte> regNumbersToRead)
            : base(new Dib(0x0F, ArrayExtension.Empty), null)
        {
            if (regNumbersToRead == null) throw new ArgumentNullException("regNumbersToRead");
            
            //register 0xFD not in PAGE_READ          
            if (regNumbersToRead.Contains((byte)0xFD)) throw new Exception(string.Format("Register 0x{0:X2} can't be read in T2 mode", (byte)0xFD));

            // Register 0xFE is dropped from the request list rather than requested.
            regNumbersToRead = regNumbersToRead.Where(n => n != 0xFE).ToList();

            Code = Codes.Read;

            var clockBytes = clock.Encode(); //clock
            var bytes = new List<byte>();
            bytes.AddRange(clockBytes);
            bytes.Add((byte)Code.Value); //command

            //check max values for regisers
            int tmp = 0;
            // Request size is limited by the expected reply: each register costs its number byte
            // plus its value length, and the total must stay within 236 bytes.
            foreach (var bl in regNumbersToRead)
            {
                var reg = registerInstanceProvider.GetOrCreateRegister(bl);
                tmp += 1 + reg.Length; //register number + register value
                // Example: 40 registers of 5 value bytes each give 40 * 6 = 240 > 236, so the
                // request is rejected.
                if (tmp > 236) throw new Exception("Too many registers to read");
                bytes.Add(bl); //register numbers
            }
            
            Data = AdjustDataSizeAndAppendCrc(bytes.ToArray());
            SetLength();
        }


        /// <summary>
        /// Save register page
        /// </summary>
        /// <param name="clock"></param>
        /// <param name="numberOfPage"></param>
        /// <param name="pageData"></param>
        public ManufacturerSpecific(RtcClock4B clock, byte numberOfPage, byte[] pageData)
            : base(new Dib(0x0F, ArrayExtension.Empty), null)
        {
            // A page is exactly 128 bytes; any other length is rejected before encoding.
            if (pageData == null || pageData.Length != 128)
            {
                throw new Exception("Invalid pageData");
            }
            Code = Codes.PageSave;
           
            var parameterData = new byte[4 + 1 + 1 + 128]; //clock + command + page number + data
            Array.Copy(clock.Encode(), 0, parameterData, 0, 4); //clock
            parameterData[4] = (byte) Code.Value;               //command
            parameterData[5] = numberOfPage;
            Array.Copy(pageData, 0, parameterData, 6, 128);            

            Data = AdjustDataSizeAndAppendCrc(parameterData);
            SetLength();            
        }


        /// <summary>
        /// Write register request
        /// </summary>
        /// <param name="clock"></param>
        /// <param name="controlByte"></param>
        /// <param name="eventsToReset"></param>
        /// <param name="profileId"></param>
        /// <param name="registers"></param>
        internal ManufacturerSpecific(RtcClock4B clock, ControlByte controlByte, IEnumerable<Types> eventsToReset, byte profileId, ICollection<IRegister> registers) 
            : base(new Dib(0x0F, ArrayExtension.Empty), null)
        {                       
            Code = Codes.ProgramDelayed;
            ProfileId = profileId;

            //calc data length
            RegisterCoderWithLength regCoder = null;

            // Layout: clock 0-3, command 4, control byte 5, event mask 6-7, profile id 8,
            // registers from offset 9.
            var size = 9; //clock (4) + command (1) + event array (2) + control byte (1) + profileId (1)

            //frame without registers
            if (registers != null)
            {
                regCoder = new RegisterCoderWithLength(true, 0xFF, true);
                int regsSize = regCoder.GetEncodedDataLength(registers);
                size += regsSize;
            }

            
            var parameterData = new byte[size]; //clock + command + register numer + register value

            //clock
            Array.Copy(clock.Encode(), 0, parameterData, 0, 4);

            //code
            parameterData[4] = (byte)Code.Value;

            //event core 
            if (eventsToReset != null)
            {
                ushort events = eventsToReset.Select(e => DeviceEvents.EventCodesToTypesMap.Reverse[e]).ToUInt16();
                BitConverterExtension.GetBytes(events, true, parameterData, 6);

                // A non-zero event mask automatically sets the reset flag, so callers need not set
                // it themselves.
                if (events > 0) controlByte |= ControlByte.ResetStoredEvents;
            }

            //registers
            if (registers != null)
            {
                regCoder.Encode(registers, parameterData, 9);
                // Registers are encoded first and the control byte written afterwards, so flags
                // added above are included.
                if(regCoder.HasRegistersWithErrors) throw new AtException(AtErrorCodes.RegisterHasError);
            }

            //control byte
            parameterData[5] = (byte)controlByte;

            //profiled Id
            parameterData[8] = ProfileId.Value;

            //register data
            Data = AdjustDataSizeAndAppendCrc(parameterData);
            SetLength();              
        }


        /// <summary>
        /// Code
        /// </summary>
        public Codes? Code { get; private set; }


        /// <summary>
        /// Rssi
        /// </summary>
        public byte? Rssi { get; private set; }


        /// <summary>
        /// Error code
        /// </summary>
        public byte? ErrorCode { get; private set; }


        /// <summary>
        /// Profile Id
        /// </summary>
        public byte? ProfileId { get; private set; }


        /// <summary>
        /// Add padding bytes and crc to buffer
        /// </summary>
        /// <param name="parametersData"></param>
        /// <returns></returns>
        private byte[] AdjustDataSizeAndAppendCrc(byte[] parametersData)
        {
            // Example: 9 data bytes give 9 + 3 = 12; 12 % 16 = 12, not above 14, so the size is
            // padded to 14.
            var dataSize = parametersData.Length + 2 + 1; //manufacturer id + Crc16 + end of crc block NULL byte            

            int realDataSize;
            int tmp = dataSize % 16;            

            //if reminder is greater then 14 e.g. 15 then we have 2*14 byte of data + 15 byte of data  => 16
            if (tmp > 14)
            {
                //Add rest of size to 16 then add 14 byte => next block length
                realDataSize = dataSize + (16 - tmp) + 14;
            }
            else
            {
                //Add rest of size to 14
                realDataSize = dataSize + (14 - tmp);
            }

            int dataLength = parametersData.Length + 1;
            // The final byte is left for the data link layer, so the returned array is one byte
            // shorter than the computed size.
            var parameterData = new byte[realDataSize - 1]; //last byte add by CRC parameter DataLink layer
            
                        
            // A 0x0F marker is placed first so the CRC covers it; the loop below shifts it out
            // again.
            parameterData[0] = 0x0F;
            parametersData.CopyTo(parameterData, 1);            
            // Space between the payload and the final two bytes is padded with 0xFF.
            parameterData.Fill(dataLength, parameterData.Length - dataLength - 1, 0xFF);
 
            //clac crc
            var crc16 = new Crc16Wmbus();
            var crc = crc16.CalculateCrc(parameterData, 0, parameterData.Length - 1); //bez ostatniego pustego bajtu

             //move data and insert Crc at end of first frame
            for (int j = 1; j < parameterData.Length - 1 ; j++)
            {
                parameterData[j - 1] = parameterData[j];
            }

            parameterData[parameterData.Length - 2] = crc[0]; 
            parameterData[parameterData.Length - 1] = crc[1];

            return parameterData;
        }
    }
}

/*
 * Models a frame as the DataLinkLayer.Frame plus an application layer and converts it in both
 * directions. Received bytes enter through the byte-array constructor and Decode, after which
 * DecodeApplicationData reads the CI field of the first data block and uses GetApplicationData to
 * pick an ApplicationDataBase subclass. For sending, OnEncode encodes ApplicationData, spreads its
 * bytes over the data blocks and lets the base class build the frame. GetEncodedData returns that
 * result, or rebuilds header and blocks with or without CRCs when the caller asks for the other
 * CRC setting. Errors while decoding application data go to OnExeceptionChanging instead of being
 * thrown.
 */
using System;
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Protocols.Wmbus.Parameters;
using CiFieldTypes = AT.Communication.Protocols.Wmbus.Data.CiFieldTypes;

namespace AT.Communication.Protocols.Wmbus
{
    public class Frame : DataLinkLayer.Frame
    {
        public ApplicationDataBase ApplicationData { get; set; }

        /// <summary>
        /// Decoding constructor: HasCrc is assigned before Decode runs so the decode pass has the
        /// caller's CRC setting; ApplicationData is filled by a separate DecodeApplicationData
        /// call.
        /// </summary>
        public Frame(byte[] dataRecived, bool hasCrc)
        {
            HasCrc = hasCrc;
            Decode(dataRecived);
        }

        /// <summary>
        /// Encoding constructor: the header and CRC setting go to the base, and ApplicationData is
        /// kept for OnEncode to encode later.
        /// </summary>
        public Frame(Header header, ApplicationDataBase applicationData, bool hasCrc):base(header, hasCrc)
        {
            ApplicationData = applicationData;
        }

        /// <summary>
        /// Used by subclasses that assign Header, HasCrc and ApplicationData in their own
        /// constructors.
        /// </summary>
        protected Frame() { }

        public void DecodeApplicationData()
        {
            try
            {
                // Clears any earlier error so a stale Exception does not survive from a previous
                // call.
                Exception = null;
                if (DataBlocks != null && DataBlocks.Length == 0)
                    return;//this is 00010101 cleaner; after decoding data blocks nothing is present anymore but CI field
                // GetApplicationData throws for null blocks, so a frame whose DataBlocks is null
                // ends up in the catch below.
                ApplicationData = GetApplicationData(DataBlocks);
                // An application-data object that decoded with an error has its stored exception
                // rethrown here, so it takes the same reporting path.
                if (ApplicationData.HasError)
                    throw ApplicationData.Exception;
            }
            catch (Exception applDataExcp)
            {
                // Errors are reported through OnExeceptionChanging rather than escaping, so
                // callers check the frame's Exception after this call.
                OnExeceptionChanging(applDataExcp);
            }
        }

        public byte[] GetEncodedData(bool withCrc)
        {
            // When the requested CRC setting equals HasCrc, Encode runs once and later calls reuse
            // EncodedData.
            if (withCrc == HasCrc)
            {
                if (EncodedData == null)
                    Encode();
                return EncodedData;
            }

            int sourceDataLenght;
            byte[] crcAdd;
            // From here withCrc differs from HasCrc; if nothing has been encoded yet, application
            // data, blocks and header are encoded here to learn the source length.
            if (EncodedData == null)
            {
                EncodeApplicationData();
                SetAllDataToBlocksData(ApplicationData.EncodedData);
                EncodeHeader();
                var encodedBlockSize = EncodeBlocks();
                sourceDataLenght = Header.EncodedData.Length + encodedBlockSize;
            }
            else
            {
                sourceDataLenght = EncodedData.Length;
            }
            if (HasCrc != withCrc)
            {
                // One 2-byte CRC per data block plus one for the header, which is also written
                // through GetEncodedData(withCrc). For example, 3 blocks give (3+1)*2 = 8, so a
                // 60-byte frame with CRCs becomes 52 bytes without them, and the reverse adds 8.
                var crcLenght = (DataBlocks.Length + 1) * 2;  //add 2 bytes for crc for each block
                crcAdd = new byte[sourceDataLenght + (withCrc ? crcLenght : -crcLenght)];
            }
            else                
                crcAdd = new byte[sourceDataLenght];
            var index = 0;
            // The output is rebuilt from the header and each block in the requested CRC form, not
            // by editing EncodedData.
            var fragment = Header.GetEncodedData(withCrc);
            Array.Copy(fragment, 0, crcAdd, index, fragment.Length);
            index += fragment.Length;

            for (var i = 0; i < DataBlocks.Length; i++)
            {
                fragment = DataBlocks[i].GetEncodedData(withCrc);
                Array.Copy(fragment, 0, crcAdd, index, fragment.Length);
                index += fragment.Length;
            }
            return crcAdd;
        }

        protected override byte[] OnEncode()
        {
            // Application data is encoded and split into blocks first, so the base class assembles
            // the frame from the current application bytes.
            EncodeApplicationData();
            SetAllDataToBlocksData(ApplicationData.EncodedData);
            return base.OnEncode();
        }

        private void EncodeApplicationData()
        {
            // Encoding without application data is refused with a NullReferenceException carrying
            // a message.
            if (ApplicationData == null)
                throw new NullReferenceException("ApplicationData data can`t be null");

            ApplicationData.Encode();
            // Errors recorded by ApplicationData during Encode are rethrown to the caller.
            if (ApplicationData.HasError)
                throw ApplicationData.Exception;
        }

        /// <summary>
        /// Virtual, so a derived frame can map CI fields to its own application-data types.
        /// </summary>
        protected virtual ApplicationDataBase GetApplicationData(DataBlock[] dataBlocks)
        {
            if (dataBlocks == null)
                throw new ArgumentNullException("dataBlocks");
            if (dataBlocks.Length == 0)
                throw new ArgumentException("dataBlocks can't be empty");

            // from table 1, EN13575-3

            var block = dataBlocks[0];
            // A first block that carries an error has that error rethrown before its bytes are
            // read.
            if (block.HasError)
                throw block.Exception;

            // The CI field is byte 0 of the first block's application data; for example 0x7A
            // selects ShortHeaderApplicationData, 0x72 LongHeaderApplicationData and 0xA3
            // ManufacturerHeaderApplicationData.
            var ciField = (CiFieldTypes)block.ApplicationData[0];

            switch (ciField)
            {
                case CiFieldTypes.ApplicationSelectToDevice_0x50:
                    return new NoHeaderApplicationData(ciField, dataBlocks);
                case CiFieldTypes.CMDToDevice_0x51:
                    return new NoHeaderApplicationData(ciField, dataBlocks);
                case CiFieldTypes.SelectionOfDevice_0x52:
                    return new NoHeaderApplicationData(ciField, dataBlocks);
                case CiFieldTypes.CMDToDeviceMode2_0x55:
                    return new NoHeaderApplicationData(ciField, dataBlocks);
                case CiFieldTypes.SelectionOfDeviceMode2_0x56:
                    return new NoHeaderApplicationData(ciField, dataBlocks);
                case CiFieldTypes.CMDToDevice4Bytes_0x5A:
                    return new ShortHeaderApplicationData(ciField, dataBlocks);
                case CiFieldTypes.CMDToDevice12Bytes_0x5B:
                    return new LongHeaderApplicationData(ciField, dataBlocks);
                case CiFieldTypes.ErrorFromDevice_0x6E:
                    return new ShortHeaderApplicationErrorData(ciField, dataBlocks);
                case CiFieldTypes.ErrorFromDevice_0x6F:
                    return new LongHeaderApplicationErrorData(ciField, dataBlocks);
                case CiFieldTypes.ErrorFromDevice_0x70:
                    return new NoHeaderApplicationErrorData(ciField, dataBlocks);
                case CiFieldTypes.AlarmFromDevice_0x71:
                    return new NoHeaderApplicationAlarmCodeData(ciField, dataBlocks);
                case CiFieldTypes.ResponseFromDevice_0x72:
                    return new LongHeaderApplicationData(ciField, dataBlocks);
                case CiFieldTypes.AlarmFromDevice_0x74:
                    return new ShortHeaderApplicationAlarmCodeData(ciField, dataBlocks);
                case CiFieldTypes.AlarmFromDevice_0x75:
                    return new LongHeaderApplicationAlarmCodeData(ciField, dataBlocks);
                case CiFieldTypes.ResponseFromDevice_0x76:
                    return new LongHeaderApplicationData(ciField, dataBlocks);
                case CiFieldTypes.ResponseFromDevice_0x78:
                    return new NoHeaderApplicationData(ciField, dataBlocks);
                case CiFieldTypes.ResponseFromDevice_0x7A:
                    return new ShortHeaderApplicationData(ciField, dataBlocks);
                case CiFieldTypes.TransportLayerToDevice_0x80:
                    return new LongHeaderApplicationData(ciField, dataBlocks);
                case CiFieldTypes.TransportLayerFromDevice_0x8A:
                    return new ShortHeaderApplicationData(ciField, dataBlocks);
                case CiFieldTypes.ManufacturerSpecyfic_0xA0:
                case CiFieldTypes.ManufacturerSpecyfic_0xA1:
                case CiFieldTypes.ManufacturerSpecyfic_0xA2:
                case CiFieldTypes.ManufacturerSpecyfic_0xA3:
                case CiFieldTypes.ManufacturerSpecyfic_0xA4:
                case CiFieldTypes.ManufacturerSpecyfic_0xA5:
                case CiFieldTypes.ManufacturerSpecyfic_0xA6:
                case CiFieldTypes.ManufacturerSpecyfic_0xA7:
                case CiFieldTypes.ManufacturerSpecyfic_0xA8:
                case CiFieldTypes.ManufacturerSpecyfic_0xA9:
                case CiFieldTypes.ManufacturerSpecyfic_0xAA:
                case CiFieldTypes.ManufacturerSpecyfic_0xAB:
                case CiFieldTypes.ManufacturerSpecyfic_0xAC:
                case CiFieldTypes.ManufacturerSpecyfic_0xAD:
                case (CiFieldTypes)0xAE:
                case CiFieldTypes.ManufacturerSpecyfic_0xAF:
                case CiFieldTypes.ManufacturerSpecyfic_0xB0:
                case CiFieldTypes.ManufacturerSpecyfic_0xB1:
                case CiFieldTypes.ManufacturerSpecyfic_0xB2:
                case CiFieldTypes.ManufacturerSpecyfic_0xB3:
                case CiFieldTypes.ManufacturerSpecyfic_0xB4:
                case CiFieldTypes.ManufacturerSpecyfic_0xB5:
                case CiFieldTypes.ManufacturerSpecyfic_0xB6:
                case CiFieldTypes.ManufacturerSpecyfic_0xB7:
                    // Every value from 0xA0 to 0xB7 shares the manufacturer-specific handling.
                    return new ManufacturerHeaderApplicationData(ciField, dataBlocks);
                case CiFieldTypes.ApplicationSelectToDevice_0x53:
                case CiFieldTypes.CMDToDevice14BytesDLMS_0x60:
                case CiFieldTypes.CMDToDevice6BytesDLMS_0x61:
                case CiFieldTypes.CMDToDevice14BytesSML_0x64:
                case CiFieldTypes.CMDToDevice6BytesSML_0x65:
                case CiFieldTypes.ResponseFromDeviceNone_0x69:
                case CiFieldTypes.ResponseFromDeviceShort_0x6A:
                case CiFieldTypes.ResponseFromDeviceLong_0x6B:
                case CiFieldTypes.TimeSyncToDeviceLong_0x6C:
                case CiFieldTypes.TimeSyncToDeviceLong_0x6D:
                case CiFieldTypes.ResponseFromDevice_0x73:
                case CiFieldTypes.ResponseFromDevice_0x79:
                case CiFieldTypes.ResponseFromDevice_0x7B:
                case CiFieldTypes.ResponseFromDevice_0x7D:
                case CiFieldTypes.ResponseFromDevice_0x7E:
                case CiFieldTypes.ResponseFromDevice_0x7F:
                case CiFieldTypes.NetworkLayer_0x81:
                case CiFieldTypes.NetworkManagementApp_0x83:
                case CiFieldTypes.TransportLayerToDevice_0x84:
                case CiFieldTypes.TransportLayerToDevice_0x85:
                case CiFieldTypes.TransportLayerFromDevice_0x8B:
                    // These CI values are recognised but have no application-data class, so like
                    // any unlisted value they produce null.
                    return null;
                default:
                    return null;
            }
        }

        public override void Dispose(bool disposing)
        {
            // Base resources are released first, then ApplicationData is disposed and cleared, so
            // a repeated Dispose does not dispose it again.
            base.Dispose(disposing);
            if (ApplicationData != null)
                ApplicationData.Dispose();
            ApplicationData = null;
        }
    }    
}

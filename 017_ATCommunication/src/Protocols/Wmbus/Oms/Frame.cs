/*
 * Builds and decodes OMS frames on top of the base Wmbus frame, keeping an AES key and a crypto
 * engine that are passed to the application data it creates. Decoding constructors store the key
 * and engine, then call Decode on the received bytes. GetApplicationData picks the application
 * data type from the CI byte that opens the first data block. Sending constructors build a
 * link-layer Header from address, version and manufacturer values and attach ready application
 * data.
 */
using System;
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Protocols.Wmbus.Oms.ApplicationData;
using AT.Prototypes;
using ShortHeaderApplicationData = AT.Communication.Protocols.Wmbus.Oms.ApplicationData.ShortHeaderApplicationData;
using LongHeaderApplicationData = AT.Communication.Protocols.Wmbus.Oms.ApplicationData.LongHeaderApplicationData;
using ShortHeaderApplicationErrorData = AT.Communication.Protocols.Wmbus.Oms.ApplicationData.ShortHeaderApplicationErrorData;
using LongHeaderApplicationErrorData = AT.Communication.Protocols.Wmbus.Oms.ApplicationData.LongHeaderApplicationErrorData;
using ShortHeaderApplicationAlarmCodeData = AT.Communication.Protocols.Wmbus.Oms.ApplicationData.ShortHeaderApplicationAlarmCodeData;
using LongHeaderApplicationAlarmCodeData = AT.Communication.Protocols.Wmbus.Oms.ApplicationData.LongHeaderApplicationAlarmCodeData;

namespace AT.Communication.Protocols.Wmbus.Oms
{
    public class Frame : Wmbus.Frame
    {
        /// <summary>
        /// Assumes the received bytes carry CRCs.
        /// </summary>
        public Frame(byte[] dataRecived, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : this(dataRecived, cryptoEngine, cryptographicKey, true)
        {
        }

        /// <summary>
        /// HasCrc, AesKey and CryptoEngine are set before Decode runs, so they are in place during
        /// decoding. GetApplicationData passes the engine and key on to the short-header and
        /// long-header types.
        /// </summary>
        public Frame(byte[] dataRecived, CryptoEngineBase cryptoEngine, byte[] cryptographicKey, bool hasCrc)
        {
            HasCrc = hasCrc;
            AesKey = cryptographicKey;
            CryptoEngine = cryptoEngine;

            Decode(dataRecived);
        }
        
        /// <summary>
        /// Wraps a header and application data that are already built. The key and engine stay on
        /// the frame and are not pushed into the application data here.
        /// </summary>
        public Frame(Header header, ApplicationDataBase applicationData, CryptoEngineBase cryptoEngine, byte[] cryptographicKey, bool hasCrc)
            : base(header, applicationData, hasCrc)
        {
            HasCrc = hasCrc;
            AesKey = cryptographicKey;
            CryptoEngine = cryptoEngine;
        }

        protected Frame() : base()
        {

        }

        /// <summary>
        /// Drops any application data and error produced with the previous key, so nothing decoded
        /// under the old key remains on the frame.
        /// </summary>
        public void SetAesKey(byte[] aesKey)
        {
            Exception = null;
            ApplicationData = null;
            AesKey = aesKey;
        }
        /// <summary>
        /// Links the application data back to the new header, as GetApplicationData also passes
        /// Header to every short-header type it creates. The long-header constructors below do not
        /// do this.
        /// </summary>
        protected Frame(Wmbus.Data.CFieldTypes cField, byte[] aField, byte hw, byte sw, string mField, ShortHeaderApplicationData applicationData, bool hasCrc)
        {
            Header = new Header((byte)cField, aField, hw, sw, mField, hasCrc);
            HasCrc = hasCrc;
            applicationData.DataLinkLayerHeader = Header;
            ApplicationData = applicationData;
        }

        protected Frame(Wmbus.Data.CFieldTypes cField, byte[] aField, byte hw, byte sw, string mField, LongHeaderApplicationData applicationData, bool hasCrc)
        {
            Header = new Header((byte)cField, aField, hw, sw, mField, hasCrc);
            HasCrc = hasCrc;
            ApplicationData = applicationData;
        }

        /// <summary>
        /// Passes the same address, version, type byte and manufacturer code twice, so the
        /// link-layer header and the long application header carry identical values.
        /// </summary>
        protected Frame(Wmbus.Data.CFieldTypes cField, byte[] aField, byte hw, byte sw, string mField, byte status, ConfigurationField configuration, byte accessNumber, LongHeaderApplicationData applicationData, bool hasCrc, byte[] aesKey)
           : this(cField, aField, hw, sw, mField, aField, hw, sw, mField, status, configuration, accessNumber, applicationData, hasCrc,aesKey)
        {
           
        }

        /// <summary>
        /// The com values fill the link-layer header and the meter values fill the long application
        /// header, so the two headers can name different devices. The hardware byte becomes
        /// MeterType through a plain cast, and the key goes into the application data, not into
        /// this frame's AesKey.
        /// </summary>
        protected Frame(Wmbus.Data.CFieldTypes cField, byte[] comAField, byte comHw, byte comSw, string comMField, byte[] meterAField, byte meterHw, byte meterSw, string meterMField, byte status, ConfigurationField configuration, byte accessNumber, LongHeaderApplicationData applicationData, bool hasCrc, byte[] aesKey)
        {
            Header = new Header((byte)cField, comAField, comHw, comSw, comMField, hasCrc);
            HasCrc = hasCrc;
            applicationData.Header.IdentyficationNumber = meterAField;
            applicationData.Header.Manufacturer = meterMField;
            applicationData.Header.AccessNumber = accessNumber;
            applicationData.Header.Sw = meterSw;
            applicationData.Header.MeterType = (MeterTypes)meterHw;
            applicationData.Header.Status = status;
            applicationData.Header.Configuration = configuration;
            applicationData.AesKey = aesKey;
            ApplicationData = applicationData;
        }

        #region Overrides of Wmbus.Frame

        public byte[] AesKey { get; private set; }

		public CryptoEngineBase CryptoEngine { get; private set; }

		/// <summary>
		/// Reads the first byte of the first block as the CI value and passes all blocks to the
		/// matching type: no-header, short-header, long-header, clock sync, error, alarm or
		/// manufacturer data.
		/// </summary>
		protected override ApplicationDataBase GetApplicationData(DataBlock[] dataBlocks)
		{
			// dataBlocks can't be empty
			if (dataBlocks == null) throw new ArgumentNullException(nameof(dataBlocks));
			// Null and empty arrays are rejected before any block is read.
			if (dataBlocks.Length == 0) throw new ArgumentException("dataBlocks can't be empty");

			DataBlock dataBlock1 = dataBlocks[0];
			// A first block that failed its own decoding rethrows its stored exception, so no
			// application data is built from it.
			if (dataBlock1.HasError) throw dataBlock1.Exception;

			// Only this one byte steers the choice. For example, a ResponseFromDevice_0x7A value
			// yields ShortHeaderApplicationData with Header, engine and key, while
			// ResponseFromDevice_0x72 yields LongHeaderApplicationData with the engine and key
			// only.
			var ci = (CiFieldTypes)dataBlock1.ApplicationData[0];
			switch (ci)
			{
				case CiFieldTypes.ApplicationSelectToDevice_0x50:
				case CiFieldTypes.CMDToDevice_0x51:
				case CiFieldTypes.SelectionOfDevice_0x52:
				case CiFieldTypes.CMDToDeviceMode2_0x55:
				case CiFieldTypes.SelectionOfDeviceMode2_0x56:
					{
						return new NoHeaderApplicationData(ci, dataBlocks);
					}
				case CiFieldTypes.CMDToDevice4Bytes_0x5A:
					{
						return new ShortHeaderApplicationData(Header, ci, dataBlocks, CryptoEngine, AesKey);
					}
				case CiFieldTypes.CMDToDevice12Bytes_0x5B:
					{
						return new LongHeaderApplicationData(ci, dataBlocks, CryptoEngine, AesKey);
					}
				case CiFieldTypes.TimeSyncToDeviceLong_0x6C:
				case CiFieldTypes.TimeSyncToDeviceLong_0x6D:
					{
						// Clock sync data gets the key but no crypto engine.
						return new LongHeaderClockSyncApplicationData(ci, dataBlocks, AesKey);
					}
				case CiFieldTypes.ErrorFromDevice_0x6E:
					{
						return new ShortHeaderApplicationErrorData(Header, ci, dataBlocks, CryptoEngine, AesKey);
					}
				case CiFieldTypes.ErrorFromDevice_0x6F:
					{
						return new LongHeaderApplicationErrorData(ci, dataBlocks, CryptoEngine, AesKey);
					}
				case CiFieldTypes.ErrorFromDevice_0x70:
					{
						return new NoHeaderApplicationErrorData(ci, dataBlocks);
					}
				case CiFieldTypes.AlarmFromDevice_0x71:
					{
						return new NoHeaderApplicationAlarmCodeData(ci, dataBlocks);
					}
				case CiFieldTypes.ResponseFromDevice_0x72:
					{
						return new LongHeaderApplicationData(ci, dataBlocks, CryptoEngine, AesKey);
					}
				case CiFieldTypes.AlarmFromDevice_0x74:
					{
						return new ShortHeaderApplicationAlarmCodeData(Header, ci, dataBlocks, CryptoEngine, AesKey);
					}
				case CiFieldTypes.AlarmFromDevice_0x75:
					{
						return new LongHeaderApplicationAlarmCodeData(ci, dataBlocks, CryptoEngine, AesKey);
					}
				case CiFieldTypes.ResponseFromDevice_0x76:
					{
						return new LongHeaderApplicationData(ci, dataBlocks, CryptoEngine, AesKey);
					}
				case CiFieldTypes.ResponseFromDevice_0x78:
					{
						return new NoHeaderApplicationData(ci, dataBlocks);
					}
				case CiFieldTypes.ResponseFromDevice_0x7A:
					{
						return new ShortHeaderApplicationData(Header, ci, dataBlocks, CryptoEngine, AesKey);
					}
				case CiFieldTypes.TransportLayerToDevice_0x80:
					{
						return new LongHeaderApplicationData(ci, dataBlocks, CryptoEngine, AesKey);
					}
				case CiFieldTypes.TransportLayerFromDevice_0x8A:
					{
						return new ShortHeaderApplicationData(Header, ci, dataBlocks, CryptoEngine, AesKey);
					}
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
				// Matched by its raw value and handled like the named cases around it.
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
					{
						// Manufacturer data gets neither the key nor the engine.
						return new ManufacturerHeaderApplicationData(ci, dataBlocks);
					}
			}

			// Any CI value not listed returns null instead of throwing, so callers must expect a
			// frame without application data.
			return null;
		}

		#endregion
    }
}

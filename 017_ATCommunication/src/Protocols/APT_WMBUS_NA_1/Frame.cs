/*
 * Extends the OMS frame for APT_WMBUS_NA_1 traffic in both directions. For received data, the
 * GetApplicationData override reads the CI byte of the first data block. It then creates the
 * matching answer or command type and lets it decode the blocks, handing unknown codes back to the
 * OMS implementation. For outgoing data, the header first passes through SetCField, so its C field
 * matches the CI code of the application data before the OMS constructor receives it.
 */
using System;

using AT.Communication.Protocols.APT_WMBUS_NA_1.Commands;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using Apt.Utils.Conversion;
using AT.Models;
using AT.Prototypes;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1
{
    public class Frame : AT.Communication.Protocols.Wmbus.Oms.Frame
    {
        /// <summary>
        /// Builds a frame from received bytes. The crypto engine, key and CRC flag are passed
        /// unchanged to the OMS base.
        /// </summary>
        public Frame(byte[] dataRecived, AT.Prototypes.CryptoEngineBase cryptoEngine, byte[] cryptographicKey, bool hasCrc)
            : base(dataRecived, cryptoEngine, cryptographicKey, hasCrc)
        {
        }
        /// <summary>
        /// Builds an outgoing frame. SetCField is called inside the base initializer because no
        /// statement can run before a base constructor call. The two null arguments are passed to
        /// the base as they are.
        /// </summary>
        public Frame(AT.Communication.Protocols.Wmbus.DataLinkLayer.Header header, ManufacturerSpecificAppDataBase applicationData, bool hasCrc)
            : base(Frame.SetCField(header, applicationData), applicationData, null, null, hasCrc)
        {
        }
        protected override AT.Communication.Protocols.Wmbus.ApplicationData.ApplicationDataBase GetApplicationData(AT.Communication.Protocols.Wmbus.DataLinkLayer.DataBlock[] dataBlocks)
        {
            if (dataBlocks == null)
            {
                throw new ArgumentNullException("dataBlocks");
            }
            // An empty array fails on this index with IndexOutOfRangeException. A null first
            // element raises the ArgumentException.
            if (dataBlocks[0] == null)
            {
                throw new ArgumentException("dataBlocks can't be empty");
            }
            var dataBlock0 = dataBlocks[0];
            // A block that recorded an error rethrows its stored exception instead of being
            // interpreted.
            if (dataBlock0.HasError)
            {
                throw dataBlock0.Exception;
            }
            // The first application-data byte of block 0 is the CI code that selects the decoding
            // type.
            var ci = (CiFieldCodes) dataBlock0.ApplicationData[0];
            // The lambda defers building the Address, so only the answer types that take one read
            // the header. The A field is read as four BCD bytes.
            Func<Address> getAddress = () => new Address(Bcd.ToUInt32(this.Header.AField, 0, 4, true), this.Header.MField, this.Header.Sw, this.Header.Hw);
            AT.Communication.Protocols.Wmbus.ApplicationData.ApplicationDataBase ret;
            switch (ci)
            {
                // The answer types for A0 to A5 and Af receive the crypto engine, the key and the
                // sender address. Ack takes no arguments.
                case CiFieldCodes.A0:
                    ret = new AT.Communication.Protocols.APT_WMBUS_NA_1.Answers.FrameT1A0(this.CryptoEngine, this.AesKey, getAddress());
                    break;
				case CiFieldCodes.A1:
					ret = new AT.Communication.Protocols.APT_WMBUS_NA_1.Answers.FrameT1A1(this.CryptoEngine, this.AesKey, getAddress());
					break;
				case CiFieldCodes.A5:
                    ret = new AT.Communication.Protocols.APT_WMBUS_NA_1.Answers.ReadStoredReadings(this.CryptoEngine, this.AesKey, getAddress());
                    break;
				case CiFieldCodes.A2:
                    ret = new AT.Communication.Protocols.APT_WMBUS_NA_1.Answers.ReadStoredEvents(this.CryptoEngine, this.AesKey, getAddress());
					break;
				case CiFieldCodes.A3:
                    ret = new AT.Communication.Protocols.APT_WMBUS_NA_1.Answers.ReadConfiguration(this.CryptoEngine, this.AesKey, getAddress());
                    break;
				case CiFieldCodes.A4:
					ret = new AT.Communication.Protocols.APT_WMBUS_NA_1.Answers.ReadDiagnosticParameters(this.CryptoEngine, this.AesKey, getAddress());
					break;
				case CiFieldCodes.Aa:
					ret = new AT.Communication.Protocols.APT_WMBUS_NA_1.Answers.Ack();
					break;
				case CiFieldCodes.Af:
                    ret = new AT.Communication.Protocols.APT_WMBUS_NA_1.Answers.FrameT1Af(this.CryptoEngine, this.AesKey, getAddress());
					break;
				// The B codes map to command types, which get the crypto engine and key but no
				// address. EndFacMode for B6 gets neither.
				case CiFieldCodes.B0:
					ret = new AT.Communication.Protocols.APT_WMBUS_NA_1.Commands.Bases.ReadCommandBase(this.CryptoEngine, this.AesKey);
					break;
				case CiFieldCodes.B2:
					ret = new AT.Communication.Protocols.APT_WMBUS_NA_1.Commands.ResetEvents(this.CryptoEngine, this.AesKey);
					break;
				case CiFieldCodes.B3:
					ret = new AT.Communication.Protocols.APT_WMBUS_NA_1.Commands.WriteConfiguration(this.CryptoEngine, this.AesKey);
					break;
				case CiFieldCodes.B4:
					ret = new AT.Communication.Protocols.APT_WMBUS_NA_1.Commands.TurnOnOffStorageSleepMode(this.CryptoEngine, this.AesKey);
					break;
				case CiFieldCodes.B5:
					ret = new AT.Communication.Protocols.APT_WMBUS_NA_1.Commands.SetAesKey(this.CryptoEngine, this.AesKey);
					break;
				case CiFieldCodes.B6:
					ret = new AT.Communication.Protocols.APT_WMBUS_NA_1.Commands.EndFacMode();
					break;
				// An unrecognised CI code returns the OMS result directly and bypasses the Decode
				// call below.
				default:
					return base.GetApplicationData(dataBlocks);
            }
            // The full block array is passed to the chosen type's Decode, not only block 0.
            ret.Decode(dataBlocks);
            return ret;
        }

        /// <summary>
        /// Chooses the C field value required for the CI code of outgoing data and returns a header
        /// carrying it. A null header or null application data throws.
        /// </summary>
        private static AT.Communication.Protocols.Wmbus.DataLinkLayer.Header SetCField(AT.Communication.Protocols.Wmbus.DataLinkLayer.Header header, ManufacturerSpecificAppDataBase applicationData)
        {
            if (header == null)
            {
                throw new ArgumentNullException("header");
            }

            if (applicationData == null)
            {
                throw new ArgumentNullException("applicationData");
            }

            byte cField;
            // B2, B3, B4 and B5 share one C field value, while B0 and B6 each have their own. Any
            // other code gets 0x00.
            switch ((CiFieldCodes) applicationData.CiField)
            {
                case CiFieldCodes.B0:
                    cField = 0x43;
                    break;
                case CiFieldCodes.B2:
                    cField = 0x73;
                    break;
                case CiFieldCodes.B3:
                    cField = 0x73;
                    break;
                case CiFieldCodes.B4:
                    cField = 0x73;
                    break;
				case CiFieldCodes.B5:
					cField = 0x73;
					break;
                case CiFieldCodes.B6:
                    cField = 0x40;
                    break;
                default:
                    cField = 0x00;
                    break;
            }

            // A new Header is built only when the value differs; otherwise the caller's instance
            // is returned as is. The Header constructor takes Hw before Sw.
            if (header.CField != cField)
            {
                return new Header(cField, header.AField, header.Hw, header.Sw, header.MField, header.HasCrc);
            }

            return header;
        }
    }
}

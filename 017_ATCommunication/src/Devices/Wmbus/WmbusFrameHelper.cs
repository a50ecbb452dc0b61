/*
 * Builds outgoing Wmbus frames for one terminal device. Each builder copies the device's AField,
 * Hw, Sw and ManufacturerCode into both the application data and the frame wrapper. Each also sets
 * a ConfigurationField from the device's EncryptionMode and passes acc, the crypto engine and the
 * key through. Every builder passes the same literal 0 and true arguments. Builders come in
 * SND_UD1/SND_UD2 pairs that differ only in the frame class, plus an alarm request, a
 * caller-chosen long-header request and a SND_NKE reset. The methods keep no state, and a null
 * terminalDevice throws NullReferenceException on the first member access.
 */
using System.Collections.Generic;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Oms;
using AT.Communication.Protocols.Wmbus.Oms.ApplicationData;
using AT.Communication.Protocols.Wmbus.Oms.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Prototypes;

namespace AT.Communication.Devices.Wmbus
{
	/// <summary>
	/// Helper for createing typicl frames - for device communication 
	/// </summary>
	public static class WmbusFrameHelper
	{

		/// <summary>
		/// Create appreset command - SND_UD1 Application reset frame
		/// </summary>
		/// <param name="terminalDevice"></param>
		/// <param name="acc"></param>
		/// <param name="applicationSelect"></param>
		/// <returns></returns>
		public static Frame CreateFrameSnd1UdAppReset(TerminalDeviceBase terminalDevice, byte acc, byte applicationSelect, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
		{

			// The app-reset payload uses the ApplicationSelectToDevice_0x53 CI type and carries
			// applicationSelect. The crypto engine and key go into the application data, not the
			// frame.
			var applicationData = new LongHeaderAppResetApplicationData(CiFieldTypes.ApplicationSelectToDevice_0x53, terminalDevice.AField, terminalDevice.Hw, terminalDevice.Sw,
																				terminalDevice.ManufacturerCode, acc, 0,
																				new ConfigurationField {EncryptionMode = terminalDevice.EncryptionMode},
																				applicationSelect, cryptoEngine, cryptographicKey);

			// The frame repeats the device fields already given to the application data; reading
			// both from one terminalDevice keeps them describing the same device.
			return new FrameSndUd1(terminalDevice.AField, terminalDevice.Hw, terminalDevice.Sw, terminalDevice.ManufacturerCode, applicationData, true);
		}

		/// <summary>
		/// Same payload as CreateFrameSnd1UdAppReset, with only the frame class FrameSndUd2
		/// differing, so a change to the reset payload must be made in both methods.
		/// </summary>
		public static Frame CreateFrameSndUd2AppReset(TerminalDeviceBase terminalDevice, byte acc, byte applicationSelect, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
		{

			var applicationData = new LongHeaderAppResetApplicationData(CiFieldTypes.ApplicationSelectToDevice_0x53, terminalDevice.AField, terminalDevice.Hw, terminalDevice.Sw,
																				terminalDevice.ManufacturerCode, acc, 0,
																				new ConfigurationField {EncryptionMode = terminalDevice.EncryptionMode},
																				applicationSelect, cryptoEngine, cryptographicKey);

			// FrameSndUd2 takes the same constructor arguments as FrameSndUd1, so switching the
			// stage needs no other change here.
			return new FrameSndUd2(terminalDevice.AField, terminalDevice.Hw, terminalDevice.Sw, terminalDevice.ManufacturerCode, applicationData, true);
		}


		/// <summary>
		/// Send SND_UD1 clock send commadn - sychronize device systen clock
		/// </summary>
		/// <param name="terminalDevice"></param>
		/// <param name="acc"></param>
		/// <param name="tcField"></param>
		/// <param name="systemClock"></param>
		/// <param name="cryptoEngine"></param>
		/// <param name="cryptographicKey"></param>
		/// <returns></returns>
		public static Frame CreateFrameSndUd1ClockSync(TerminalDeviceBase terminalDevice, byte acc, TcFields tcField, SystemClock systemClock, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
		{
			// The clock-sync payload takes no CI argument here and carries tcField and systemClock
			// into LongHeaderClockSyncApplicationData.
			var applicationData = new LongHeaderClockSyncApplicationData(terminalDevice.AField, terminalDevice.Hw, terminalDevice.Sw,
																				terminalDevice.ManufacturerCode, acc, 0,
																				new ConfigurationField {EncryptionMode = terminalDevice.EncryptionMode},
																				tcField, systemClock, cryptoEngine, cryptographicKey);

			return new FrameSndUd1(terminalDevice.AField, terminalDevice.Hw, terminalDevice.Sw, terminalDevice.ManufacturerCode, applicationData, true);
		}

		public static Frame CreateFrameSndUd2ClockSync(TerminalDeviceBase terminalDevice, byte acc, TcFields tcField, SystemClock systemClock, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
		{
			// Mirror of CreateFrameSndUd1ClockSync, wrapped in FrameSndUd2 instead of FrameSndUd1.
			var applicationData = new LongHeaderClockSyncApplicationData(terminalDevice.AField, terminalDevice.Hw, terminalDevice.Sw,
																				terminalDevice.ManufacturerCode, acc, 0,
																				new ConfigurationField {EncryptionMode = terminalDevice.EncryptionMode},
																				tcField, systemClock, cryptoEngine, cryptographicKey);

			return new FrameSndUd2(terminalDevice.AField, terminalDevice.Hw, terminalDevice.Sw, terminalDevice.ManufacturerCode, applicationData, true);
		}



		/// <summary>
		/// Reqest-ALARM-UD1
		/// </summary>
		/// <param name="terminalDevice"></param>
		/// <param name="acc"></param>
		/// <param name="cryptoEngine"></param>
		/// <param name="cryptographicKey"></param>
		/// <returns></returns>
		public static Frame CreateFrameReqUd1AlarmRequest(TerminalDeviceBase terminalDevice, byte acc, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
		{
			// Carries no parameters: the cast gives the null the ParametersCollection type, so the
			// call binds to the constructor accepting that type. The CI type is
			// CMDToDevice12Bytes_0x5B, and the result is wrapped in FrameReqUd1.
			var applicationData = new LongHeaderApplicationData(CiFieldTypes.CMDToDevice12Bytes_0x5B, terminalDevice.AField, terminalDevice.Hw, terminalDevice.Sw,
																				terminalDevice.ManufacturerCode, acc, 0,
																				new ConfigurationField {EncryptionMode = terminalDevice.EncryptionMode},
																				(ParametersCollection)null, cryptoEngine, cryptographicKey);

			return new FrameReqUd1(terminalDevice.AField, terminalDevice.Hw, terminalDevice.Sw, terminalDevice.ManufacturerCode, applicationData, true);
		}

		/// <summary>
		/// Reqest-UD2 on Long Header
		/// </summary>
		/// <param name="terminalDevice"></param>
		/// <param name="ciField"></param>
		/// <param name="acc"></param>
		/// <param name="cryptoEngine"></param>
		/// <param name="cryptographicKey"></param>
		/// <param name="parameters"></param>
		/// <returns></returns>
		public static Frame CreateFrameReqUd2LongHeader(TerminalDeviceBase terminalDevice, CiFieldTypes ciField, byte acc, ICollection<Parameter> parameters,
														CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
		{
			// A null parameters argument stays null instead of becoming an empty collection;
			// otherwise the given items are wrapped in a new ParametersCollection.
			var parametersCollection = parameters != null ? new ParametersCollection(parameters) : null;
			// Unlike the other builders, the CI type here is the caller's ciField rather than a
			// fixed value.
			var applicationData = new LongHeaderApplicationData(ciField, terminalDevice.AField, terminalDevice.Hw, terminalDevice.Sw,
																				terminalDevice.ManufacturerCode, acc, 0,
																				new ConfigurationField {EncryptionMode = terminalDevice.EncryptionMode},
																				parametersCollection, cryptoEngine, cryptographicKey);

			return new FrameReqUd2(terminalDevice.AField, terminalDevice.Hw, terminalDevice.Sw, terminalDevice.ManufacturerCode, applicationData, true);
		}

		/// <summary>
		///  SND_NKE - Reset logger command
		/// </summary>
		/// <param name="terminalDevice"></param>
		/// <param name="acc"></param>
		/// <param name="cryptoEngine"></param>
		/// <param name="cryptographicKey"></param>
		/// <returns></returns>
		public static Frame CreateFrameSndNke(TerminalDeviceBase terminalDevice, byte acc, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
		{
			// SND_NKE builds no application data. The configuration field, acc, crypto engine and
			// key go straight to FrameSndNke, in a different argument order from the other
			// builders.
			return new FrameSndNke(terminalDevice.AField, terminalDevice.Hw, terminalDevice.Sw, terminalDevice.ManufacturerCode, 0, new ConfigurationField {EncryptionMode = terminalDevice.EncryptionMode}, acc, true, cryptoEngine, cryptographicKey);
		}

		/// <param name="terminalDevice"></param>
		/// <param name="acc"></param>
		/// <param name="parametersToWrite"></param>
		/// <param name="parametersToSelectForReadout">Parameters to read - read op[tions of the device</param>
		/// <param name="cryptoEngine"></param>
		/// <param name="cryptographicKey"></param>
		/// <returns></returns>
		public static Frame CreateFrameSndUd1ToWrite(TerminalDeviceBase terminalDevice, byte acc, IEnumerable<Parameter> parametersToWrite, IEnumerable<Parameter> parametersToSelectForReadout, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
		{
			// Values to write and readout selections share one ParametersCollection; both
			// sequences are passed to its constructor with no null check here.
			var parameters = new ParametersCollection(parametersToWrite, parametersToSelectForReadout);

			var applicationData = new LongHeaderApplicationData(CiFieldTypes.CMDToDevice12Bytes_0x5B, terminalDevice.AField, terminalDevice.Hw, terminalDevice.Sw,
																				terminalDevice.ManufacturerCode, acc, 0,
																				new ConfigurationField { EncryptionMode = terminalDevice.EncryptionMode},
																				parameters, cryptoEngine, cryptographicKey);


			// Uses the same CMDToDevice12Bytes_0x5B CI type as the alarm request, but carries
			// parameters and is wrapped in FrameSndUd1.
			return new FrameSndUd1(terminalDevice.AField, terminalDevice.Hw, terminalDevice.Sw, terminalDevice.ManufacturerCode, applicationData, true);
		}

		/// <summary>
		/// SND_UD2 stage - write and select parameters for readout
		/// </summary>
		/// <param name="terminalDevice"></param>
		/// <param name="acc"></param>
		/// <param name="parametersToWrite"></param>
		/// <param name="parametersToSelectForReadout"></param>
		/// <param name="cryptoEngine"></param>
		/// <param name="cryptographicKey"></param>
		/// <returns></returns>
		public static Frame CreateFrameSndUd2ToWrite(TerminalDeviceBase terminalDevice, byte acc, IEnumerable<Parameter> parametersToWrite, IEnumerable<Parameter> parametersToSelectForReadout, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
		{
			// Identical payload to CreateFrameSndUd1ToWrite; only the frame class FrameSndUd2 at
			// the end differs.
			var parameters = new ParametersCollection(parametersToWrite, parametersToSelectForReadout);

			var applicationData = new LongHeaderApplicationData(CiFieldTypes.CMDToDevice12Bytes_0x5B, terminalDevice.AField, terminalDevice.Hw, terminalDevice.Sw,
																				terminalDevice.ManufacturerCode, acc, 0,
																				new ConfigurationField { EncryptionMode = terminalDevice.EncryptionMode },
																				parameters, cryptoEngine, cryptographicKey);


			return new FrameSndUd2(terminalDevice.AField, terminalDevice.Hw, terminalDevice.Sw, terminalDevice.ManufacturerCode, applicationData, true);
		}



		/// <summary>
		/// Create SND_UD1 with no data
		/// </summary>
		/// <param name="terminalDevice"></param>
		/// <param name="acc"></param>
		/// <returns></returns>
		public static Frame CreateFrameSndUd1WithoutData(TerminalDeviceBase terminalDevice, byte acc, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
		{
			// Builds the same null-parameter CMDToDevice12Bytes_0x5B payload as
			// CreateFrameReqUd1AlarmRequest, but wraps it in FrameSndUd1 instead of FrameReqUd1.
			var applicationData = new LongHeaderApplicationData(CiFieldTypes.CMDToDevice12Bytes_0x5B, terminalDevice.AField, terminalDevice.Hw, terminalDevice.Sw,
																				terminalDevice.ManufacturerCode, acc, 0,
																				new ConfigurationField {EncryptionMode = terminalDevice.EncryptionMode},
																				(ParametersCollection)null, cryptoEngine, cryptographicKey);
			return new FrameSndUd1(terminalDevice.AField, terminalDevice.Hw, terminalDevice.Sw, terminalDevice.ManufacturerCode, applicationData, true);
		}


	}
}

/*
 * Converter contract. It reports supported device types, AES support, and listening and busy
 * state, and raises FrameReceived for incoming frames. Most operations come as overload pairs: one
 * takes raw identification bytes, the other a TerminalDeviceBase. Every operation returns void.
 * The converter is disposable, so owners should dispose it when done.
 */
using  System;
using System.Collections.Generic;
using AT.Communication.Protocols.BT1.Commands;
using AT.Communication.Protocols.BT1.Commands.Answers;
using AT.Communication.Protocols.Wmbus;
using AT.Models.Devices;

namespace AT.Communication.Devices.Wmbus.Converters
{
	public interface IConverterBt1 : IDisposable
	{
		event WmbusFrameReceivedEventHandler FrameReceived;

		List<Types> GetSupportedDevices();
		
		bool IsAesSupported { get; }
		Types Type { get; }
		
		bool IsListening { get; }
		bool IsBusy { get; }

		void BreakAll();
		void GetAfcOffset();
		void ReadRegistersCfg(byte swFrom, byte swTo, byte hw, byte[] aField, uint pin, byte[] deviceData);
		void ReadRegistersCfg(TerminalDeviceBase device, uint pin, byte[] deviceData);
		void WriteRegistersCfg(TerminalDeviceBase device, uint pin, byte[] deviceData);
		void ReadStatus();
		void ResetErrorsCfg(byte swFrom, byte swTo, byte hw, byte[] aField, uint pin);
		void ResetErrorsCfg(TerminalDeviceBase device, uint pin);
		void RunRequest(CommandDataRequest request, int seconds);
		/// <summary>
		/// The overloads without sendNke leave that flag to the implementation.
		/// </summary>
		void SaveReadT2(byte swFrom, byte swTo, Communication.Protocols.Wmbus.Data.EncryptionModes encryptionMode, bool sendNke, Protocols.Wmbus.Frame wmbusFrame);
		void SaveReadT2(byte swFrom, byte swTo, Communication.Protocols.Wmbus.Data.EncryptionModes encryptionMode, Protocols.Wmbus.Frame wmbusFrame);
		void SaveReadT2(TerminalDeviceBase device, bool sendNke, Protocols.Wmbus.Frame wmbusFrame);
		void SaveReadT2(TerminalDeviceBase device, Protocols.Wmbus.Frame wmbusFrame);
		void SetAesKey(byte[] aes);
		void SetAfcOffset(decimal afc);
		void StartListeningWmbus();
		void WriteRegistersCfg(byte swFrom, byte swTo, byte hw, byte[] aField, uint pin, byte[] deviceData);
	}
}

/*
 * Exposes the programmer and overlay commands of this device over one serial data source. Each
 * public command method wraps a single protocol command in a Frame and passes it to the base
 * RunRequest, which starts a Transaction and returns without waiting for the reply. Replies and
 * failures arrive only through the base TransactionCompleted event, which this class logs before
 * raising. CanRunNextRequest refuses while any transaction is active, so callers must wait for one
 * completion before sending the next command, or the base throws. Requests use a 2-second timeout
 * unless a method passes its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Protocols.AT_WMBUS_16_PROG;
using AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Overlay;
using AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Programmer;
using AT.Communication.Protocols.AT_WMBUS_16_PROG.Data;
using AT.Models.Devices;
using AT.Prototypes;

namespace AT.Communication.Devices.AT_WMBUS_16_PROG
{
	/// <summary>
	/// Frame serves as both the frame type and the request type, so a request is sent exactly as it
	/// is built.
	/// </summary>
	public class Device : CommunicationDeviceBase<Frame, Frame, Transaction, TransactionCompletedArgs>
	{
		public IDataSource SerialPort { get; private set; }

		/// <summary>
		/// Taken from the data source and possibly null, so every write below checks it first.
		/// </summary>
		public IDataLogger Loger { get; private set; }

		public Device(IDataSource serialPort)
		{
			this.SerialPort = serialPort;
			// serialPort must not be null: it is dereferenced here, before Initialize gets to
			// check its argument.
			this.Loger = serialPort.DataLogger;

			// Sets DataSource and a 2-second default timeout; the device does not own the port, so
			// disposing the device leaves the port undisposed.
			Initialize(serialPort, new TimeSpan(0, 0, 2));
		}

		protected override bool CanRunNextRequest(Frame request, List<Transaction> transactions)
		{
			// Allows one transaction at a time; with one still active, the base RunRequest throws
			// instead of queuing.
			return !transactions.Any();
		}

		protected override Transaction GetTransaction(Frame request, TimeSpan timeout)
		{
			// Each transaction gets the caller's timeout, a fixed 500 ms span and the shared data
			// source.
			return new Transaction(request, timeout, new TimeSpan(0, 0, 0, 0, 500), this.DataSource);
		}

		#region Commands

		/// <summary>
		/// Like every command method here, returns as soon as the request is sent; the reply is
		/// read from TransactionCompleted.
		/// </summary>
		public void ProgrammerGetVersion()
		{
			RunRequest(new Frame(new ProgrammerGetVersionCommand()));
		}

		public void ProgrammerGetSerialNumber()
		{
			RunRequest(new Frame(new ProgrammerGetSerialNumberCommand()));
		}

		public void ProgrammerSetSerialNumber(ProgramerSerialNumber serialNumber)
		{
			RunRequest(new Frame(new ProgrammerSaveSerialNumberCommand(serialNumber)));
		}

		public void OverlayMagContactGetState()
		{
			RunRequest(new Frame(new OverlayMagContactGetStateCommand()));
		}

		public void OverlayMagContactEnabled(bool isEnabled)
		{
			// The flag only chooses between two separate on and off commands; neither one carries
			// a parameter.
			RunRequest(isEnabled
				           ? new Frame(new OverlayMagContactOnCommand())
				           : new Frame(new OverlayMagContactOffCommand()));
		}

		public void OverlayTurnOn(bool isOn)
		{
			RunRequest(isOn ? new Frame(new OverlayVccOnCommand()) : new Frame(new OverlayVccOffCommand()));
		}

		public void OverlayOpticGetState()
		{
			RunRequest(new Frame(new OverlayOpticGetStateCommand()));
		}

		public void OverlayOpticGetAdc()
		{
			RunRequest(new Frame(new OverlayOpticGetAdcCfgCommand()));
		}

		/// <summary>
		/// vcc in volts 3.3 or whatever...
		/// </summary>
		/// <param name="vcc"></param>
		public void OverlayGetVoltage(double vcc)
		{
			// Uses a 10-second timeout instead of the 2-second default, for example when vcc is
			// 3.3.
			RunRequest(new Frame(new OverlayGetVoltageCommand(vcc)), new TimeSpan(0, 0, 10));
		}

		public void OverlayOpticSetAdc(byte det1Min, byte det1Max, byte det2Min, byte det2Max, byte det3Min, byte det3Max)
		{
			RunRequest(new Frame(new OverlayOpticSetAdcCfgCommand(det1Min, det1Max, det2Min, det2Max, det3Min, det3Max)));
		}

		/// <summary>
		/// Ends testing mode - Radio OFF, MagContact OFF, Optical Detector OFF, Vcc OFF!!!
		/// </summary>
		public void OverlayDisableTestsMode()
		{
			RunRequest(new Frame(new OverlayDisableTestsAndStopCommand()));
		}

		public void OverlayRadioTurnOn(bool isOn)
		{
			RunRequest(isOn ? new Frame(new OverlayRadioOnCommand()) : new Frame(new OverlayRadioOffCommand()));
		}

		public void OverlayRadioGetFcOffset()
		{
			RunRequest(new Frame(new OverlayRadioGetFcOffsetCommand()));
		}

		public void OverlayRadioSaveFcOffset(short val)
		{
			RunRequest(new Frame(new OverlayRadioSaveFcOffsetCommand(val)));
		}

		public void OverlayRadioTestRx()
		{
			RunRequest(new Frame(new OverlayRadioTestRxCommand()));
		}

		public void OverlayRadioTestTx()
		{
			RunRequest(new Frame(new OverlayRadioTestTxCommand()));
		}

		public void ProgrammerRadioTurnOn(bool isOn)
		{
			RunRequest(isOn ? new Frame(new ProgrammerRadioOnCommand()) : new Frame(new ProgrammerRadioOffCommand()));
		}

		public void ProgrammerRadioGetFcOffset()
		{
			RunRequest(new Frame(new ProgrammerRadioGetFcOffsetCommand()));
		}

		public void ProgrammerRadioSaveFcOffset(short val)
		{
			RunRequest(new Frame(new ProgrammerRadioSaveFcOffsetCommand(val)));
		}

		public void ProgrammerRadioGetPamaxIndex()
		{
			RunRequest(new Frame(new ProgrammerRadioGetPamaxIndexCommand()));
		}

		public void ProgrammerRadioSetPamaxIndex(byte index)
		{
			RunRequest(new Frame(new ProgrammerRadioSetPamaxIndexCommand(index)));
		}

		public void ProgrammerRadioSavePamaxIndex(byte index)
		{
			RunRequest(new Frame(new ProgrammerRadioSavePamaxIndexCommand(index)));
		}

		public void ProgrammerRadioGetPaLevels()
		{
			RunRequest(new Frame(new ProgrammerRadioGetPaLevelsCommand()));
		}

		public void ProgrammerRadioSetPaLevel(byte index, byte powerLevel)
		{
			RunRequest(new Frame(new ProgrammerRadioSetPaLevelCommand(index, powerLevel)));
		}

		public void ProgrammerRadioSavePaLevel(byte index, byte powerLevel)
		{
			RunRequest(new Frame(new ProgrammerRadioSavePaLevel(index, powerLevel)));
		}

		public void ProgrammerPwmSetChannel(PwnChannel channel, bool isChannelOn)
		{
			// The same channel is sent either way; the flag picks the on or off command.
			RunRequest(isChannelOn
				           ? new Frame(new ProgrammerPwmSetChannelOnCommand(channel))
				           : new Frame(new ProgrammerPwmSetChannelOffCommand(channel)));
		}

		/// <summary>
		/// 60 - 60%
		/// 30 = 30%
		/// </summary>
		/// <param name="duty"></param>
		public void ProgrammerPwmSetDuty(byte duty)
		{
			RunRequest(new Frame(new ProgrammerPwmSetDutyCommand(duty)));
		}

		public void ProgrammerAdcGetTemperature(double vcc)
		{
			RunRequest(new Frame(new ProgrammerAdcGetTemperatureCommand(vcc)));
		}

		public void ProgrammerAdcGetVref()
		{
			RunRequest(new Frame(new ProgrammerAdcGetVrefCommand()));
		}

		public void ProgrammerAdcGetCapVoltage(double vcc)
		{
			RunRequest(new Frame(new ProgrammerAdcGetCapVoltageCommand(vcc)));
		}

		#region SWIM

		/// <summary>
		/// STM8L specific
		/// PC6 as SWIM out, PC7 as DATA in 
		/// </summary>
		public void ProgrammerSwimHsStartup()
		{
			RunRequest(new Frame(new ProgrammerSwimHsStartupCommand()));
		}

		/// <summary>
		/// STM8L specific
		/// </summary>
		public void ProgrammerSwimExit()
		{
			RunRequest(new Frame(new ProgrammerSwimExitCommand()));
		}

		/// <summary>
		/// It is called "Single Read"
		/// If this command is called after EXIT command, MCU continue in execution!!! (no reset is done)
		/// </summary>
		/// <param name="memoryAddress"></param>
		/// <param name="bytesToRead"></param>
		public void ProgrammerSwimReadData(ushort memoryAddress, byte bytesToRead)
		{
			RunRequest(new Frame(new ProgrammerSwimReadDataCommand(memoryAddress, bytesToRead)));
		}

		/// <summary>
		/// It is called "Single Write"
		/// Do not forget to set read protection first - ProgrammerSwimWriteRop
		/// </summary>
		/// <param name="memoryAddress"></param>
		/// <param name="bytesToWrite"></param>
		public void ProgrammerSwimWriteData(ushort memoryAddress, byte[] bytesToWrite)
		{
			RunRequest(new Frame(new ProgrammerSwimWriteDataCommand(memoryAddress, bytesToWrite)));
		}

		/// <summary>
		/// Do not forget to set read protection first - ProgrammerSwimWriteRop
		/// </summary>
		/// <param name="option"></param>
		/// <param name="flagToWrite"></param>
		public void ProgrammerSwimWriteData(McuRegisters option, byte flagToWrite)
		{
			// The enum value is cast to ushort and used directly as the memory address, and
			// exactly one byte is written there.
			RunRequest(new Frame(new ProgrammerSwimWriteDataCommand((ushort) option, new byte[] { flagToWrite })));
		}

		public void ProgrammerSwimWriteRop(ReadOnlyProtection value)
		{
			// Uses the same single-write command, putting one byte, the numeric value of the enum,
			// at fixed address 0x04800.
			RunRequest(new Frame(new ProgrammerSwimWriteDataCommand(0x04800, new[] { (byte) value })));
		}

		#endregion SWIM

		#endregion Commands

		#region LogWriteEvent

		/// <summary>
		/// Called by the base while it holds TransactionSync, so logging and every event subscriber
		/// run inside that lock.
		/// </summary>
		protected override void OnTransactionCompleted(TransactionCompletedArgs args)
		{
			if (this.Loger != null)
			{
				this.Loger.WriteLine("Transaction completed: " + args);
			}
			base.OnTransactionCompleted(args);
		}

		/// <summary>
		/// Every command path ends here, because the base single-argument RunRequest calls this
		/// virtual overload with Timeout. Logging comes before the base checks, so rejected
		/// requests are logged too.
		/// </summary>
		public override void RunRequest(Frame request, TimeSpan timeout)
		{
			if (this.Loger != null)
				this.Loger.WriteLine("OnRun task " + request);

			base.RunRequest(request, timeout);
		}

		#endregion LogWriteEvent

		public override Types Type
		{
			// Reading Type or Hw always throws, so generic code must not query them on this
			// device.
			get { throw new NotSupportedException(); }
		}

		public override byte Hw
		{
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Sw is just a stored value and is never read or set within this class.
		/// </summary>
		public override byte Sw { get; set; }
	}
}

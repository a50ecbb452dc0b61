/*
 * Builds the command queue that writes registers to the terminal and can also clear stored
 * volumes, clear stored events and turn on storage mode. Requested numbers are expanded with their
 * dependencies and checked. Validators may then queue one read of the registers they need,
 * followed by a check of those values. The registers are split into write frames by a request
 * length checker, and the delete and storage-mode flags go into the control bytes of those frames.
 * With storage mode, a confirmation command ends the queue; its completion waits a set period,
 * which cancel or dispose can cut short through a shared event and flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Commands;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Helpers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.WmbusParameters;
using AT.Communication.Exceptions;
using AT.Communication.Procedures.Bases;
using AT.Communication.Procedures.Bases.Commands;
using AT.Communication.Procedures.Bases.Procedures;
using AT.Communication.Registers;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures
{
	public class SaveRegisters : ProcedureFacTimeoutBase
	{
		#region Public properties

		public new Device TerminalDevice { get { return (Device)base.TerminalDevice; } }

		#endregion

		/// <summary>
		/// Length of the wait after the storage-mode confirmation succeeds. The shorter constructor
		/// sets 16 seconds, which is waited as 16000 ms.
		/// </summary>
		private readonly TimeSpan _periodForTurningOnStorageMode;
		/// <summary>
		/// Signalled by cancel and dispose to end that wait early; _cancelled then makes the
		/// waiting handler report Aborted.
		/// </summary>
		private readonly AutoResetEvent _resetEvent;
		private bool _cancelled;

		private readonly RequestWriteLengthChecker _requestLengthChecker;
		
		public SaveRegisters(CommunicationHandlerBase communicationHandler, TerminalDeviceBase terminalDevice, TimeSpan timeout, TimeSpan timeoutFac, bool isInFacMode, byte profileId, IEnumerable<byte> numbersOfRegistersToWrite, bool deleteVolumes, bool deleteEventFlagsAndDetails, bool turnOnStorageMode, TimeSpan periodForTurningOnStorageMode)
			: base(communicationHandler, terminalDevice, 1, timeout, timeoutFac, isInFacMode)
		{
			_periodForTurningOnStorageMode = periodForTurningOnStorageMode;
			_resetEvent = new AutoResetEvent(false);
			_requestLengthChecker = new RequestWriteLengthChecker();
			
			var registersToWrite = GetAllRegistersToWrite(numbersOfRegistersToWrite);

			CreateCommandsToWriteRegisters(registersToWrite, profileId, deleteVolumes, deleteEventFlagsAndDetails, turnOnStorageMode);
		}

		public SaveRegisters(CommunicationHandlerBase communicationHandler, TerminalDeviceBase terminalDevice, TimeSpan timeout, TimeSpan timeoutFac, bool isInFacMode, byte profileId, IEnumerable<byte> numbersOfRegistersToWrite, bool deleteVolumes, bool deleteEventFlagsAndDetails, bool turnOnStorageMode)
			: this(communicationHandler, terminalDevice, timeout, timeoutFac, isInFacMode, profileId, numbersOfRegistersToWrite, deleteVolumes, deleteEventFlagsAndDetails, turnOnStorageMode, TimeSpan.FromSeconds(16))
		{
		}

		#region Overrides of Procedure

		/// <summary>
		/// Uses the same flag and signal as OnCancel, so disposal also ends a pending storage-mode
		/// wait as Aborted.
		/// </summary>
		public override void Dispose()
		{
			_cancelled = true;
			_resetEvent.Set();
			base.Dispose();
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Each requested number must be writable, or AtRegisterIsReadOnlyException is thrown. A
		/// dependency pulled in through the non-read-only filter must also be in the request, or
		/// ArgumentException is thrown. It must already hold a value, or
		/// AtValueFromRegisterIsNeededException is thrown. A null request gives an empty
		/// dictionary.
		/// </summary>
		private Dictionary<byte, IRegister> GetAllRegistersToWrite(IEnumerable<byte> numbersOfRegistersToWrite)
		{
			var result = new Dictionary<byte, IRegister>();

			// register validator required or dependent registers
			var rest = new RegistersWithDependencies(r => !r.IsReadOnly);

			if (numbersOfRegistersToWrite != null)
			{
				foreach (var registerNumber in numbersOfRegistersToWrite)
				{
					var reg = TerminalDevice.Registers.GetOrCreateRegister(registerNumber);
					if (reg.IsReadOnly)
					{
						throw new AtRegisterIsReadOnlyException(reg.Number);
					}
					rest.Add(TerminalDevice.Registers, registerNumber, result);
				}

				// check dependent registers, is they have value
				foreach (var item in result)
				{
					var register = item.Value;
					if (!numbersOfRegistersToWrite.Contains(register.Number))
						throw new ArgumentException(string.Format("numbersOfRegistersToWrite doesn't contain dependent register 0x{0:X2}", register.Number));

					if (register.ValueObject == null) throw new AtValueFromRegisterIsNeededException(register.Number);
				}
			}

			
			return result;
		}

		#endregion

		#region Converts registers to commands and checks register validators

		private void CreateCommandsToWriteRegisters(
			Dictionary<byte, IRegister> registersToWrite,
			byte profileId,
			bool deleteVolumes,
			bool deleteEventFlagsAndDetails,
			bool turnOnStorageMode)
		{
			HashSet<byte> handledRegistersBeforeWrite = new HashSet<byte>();

			bool deleteVolumesHandled = false;
			bool deleteEventFlagsAndDetailsHandled = false;
			bool storageModeRequireHandled = false;

			var registersToRead = new List<byte>();
			var validatorsToRun = new List<RegistersBeforeWriteValidator>();

			// Rejestry nie wchodzące w skład grupy, lecz wymagane popprawnego zapisu wszystkich rejestrów z grupy
			foreach (var item in TerminalDevice.Validators ?? new RegistersBeforeWriteValidator[] { })
			{
				// A null set means this validator does not apply to these registers, so it is
				// skipped.
				var numbersOfRegistersToValidate = item.GetNumbersOfRegistersToValidate(registersToWrite);
				if (numbersOfRegistersToValidate == null)
					continue;

				validatorsToRun.Add(item);
				item.BeforeRead(TerminalDevice);

				// A number is queued only if it is not being written, not already queued and not
				// already read, so each register is read at most once.
				foreach (var number in numbersOfRegistersToValidate)
				{
					if (registersToWrite.ContainsKey(number) ||
						registersToRead.Contains(number))
						continue;
					var isRead = TerminalDevice.Registers.GetOrCreateRegister(number).IsRead;
					if (isRead)
						continue;

					registersToRead.Add(number);
				}

			}
			
			if (registersToRead.Count > 0)
			{
				// All missing registers go into a single read placed before the validation step,
				// so the validators see values read from the device.
				CommandBase customCommand = new ReadRegistersCommand(TerminalDevice, registersToRead);
				AppendCommand(customCommand);
			}
			if (validatorsToRun.Count > 0)
			{
				// The first validator that returns an exception throws it, and the remaining
				// validators are not asked.
				CommandBase customCommand = new CustomCommand((c, t) =>
				{
					foreach (var item in validatorsToRun)
					{
						var exception = item.ValidateRead(TerminalDevice);
						if (exception != null) throw exception;
					}
					c.OnCompleted(CommandStatus.CompletedSuccessfully, null);
				});
				AppendCommand(customCommand);
			}
				
			if (registersToWrite != null)
			{
				while (registersToWrite.Count > 0)
				{
					var register = registersToWrite.First().Value;

					// Virtual registers are dropped without being written.
					if (((RegisterBase)register).IsVirtualRegister)
					{
						registersToWrite.Remove(register.Number);
						continue;
					}

					bool success;
					// A register leaves the dictionary only once the checker holds it. A register
					// the checker refused stays pending and opens the next frame after the reset
					// below.
					_requestLengthChecker.TryAddRegister(register, out success);
					if (_requestLengthChecker.Registers.ContainsKey(register.Number))
						registersToWrite.Remove(register.Number);

					if (success)
					{
						var registers = _requestLengthChecker.Registers.Values.ToList();
						foreach (var item in registers)
						{
							if (!handledRegistersBeforeWrite.Contains(item.Number))
								handledRegistersBeforeWrite.Add(item.Number);
						}
						_requestLengthChecker.Reset();
						// Storage mode is set only on a frame that is the last one. Every
						// requested delete must also have gone out in an earlier frame, because
						// CreateCommand marks deletes handled only after this test.
						var requireStorageModeHandled =
							registersToWrite.Count == 0 &&
							(!deleteVolumes || deleteVolumesHandled) &&
							(!deleteEventFlagsAndDetails || deleteEventFlagsAndDetailsHandled) &&
							turnOnStorageMode;
						storageModeRequireHandled = requireStorageModeHandled;
						CreateCommand(ref deleteVolumesHandled, ref deleteEventFlagsAndDetailsHandled, registers, profileId, deleteVolumes, deleteEventFlagsAndDetails, requireStorageModeHandled);
					}
				}
			}
			// A final frame is needed for leftover registers, for a delete not yet sent, or for
			// storage mode not yet sent. Example: deleteVolumes and turnOnStorageMode with no
			// registers skip the loop. This branch then sends one write with an empty register
			// list that carries both flags.
			if (_requestLengthChecker.Registers.Count > 0 ||
				(deleteVolumes && !deleteVolumesHandled) ||
				(deleteEventFlagsAndDetails && !deleteEventFlagsAndDetailsHandled) ||
				turnOnStorageMode && !storageModeRequireHandled)
			{
				var registers = _requestLengthChecker.Registers.Values.ToList();
				_requestLengthChecker.Reset();
				CreateCommand(ref deleteVolumesHandled, ref deleteEventFlagsAndDetailsHandled, registers, profileId, deleteVolumes, deleteEventFlagsAndDetails, turnOnStorageMode);
			}

			if (turnOnStorageMode)
			{
				AppendCommand(new ConfirmTurnOnStorageMode(TerminalDevice));
			}
		}

		/// <summary>
		/// Builds the control byte for one frame. Each delete flag is set only in the first frame
		/// built while it is unhandled, and the ref arguments report that back to the caller.
		/// Clearing events also sends every available event code mapped to its event type;
		/// otherwise events stays null.
		/// </summary>
		private void CreateCommand(ref bool deleteVolumesHandled, ref bool deleteEventFlagsAndDetailsHandled, List<IRegister> registersToWriteInCurrentFrame, byte profileId, bool deleteVolumes, bool deleteEventFlagsAndDetails, bool turnOnStorageMode)
		{
			ControlByte controlByte = ControlByte.None;
			if (turnOnStorageMode)
				controlByte |= ControlByte.TurnOnStorageMode;
			// Register 0xA1 in the frame adds SaveVolume and 0xA3 adds SaveRtc; other numbers
			// leave the byte unchanged.
			var timeRegisters = registersToWriteInCurrentFrame.Where(r => r.Number == 0xA1 || r.Number == 0xA3);
			if (timeRegisters.Any(r => r.Number == 0xA1))
			{
				controlByte |= ControlByte.SaveVolume;
			}
			if (timeRegisters.Any(r => r.Number == 0xA3))
			{
				controlByte |= ControlByte.SaveRtc;
			}

			IEnumerable<AT.Models.Events.Types> events = null;
			if (deleteVolumes && !deleteVolumesHandled)
			{
				deleteVolumesHandled = true;
				controlByte |= ControlByte.ResetStoredVolumes;
			}

			if (deleteEventFlagsAndDetails && !deleteEventFlagsAndDetailsHandled)
			{
				deleteEventFlagsAndDetailsHandled = true;
				controlByte |= ControlByte.ResetStoredEvents;
				events = EnumExtensionT<EventCodes>.GetAvailableValues().Select(e => DeviceEvents.EventCodesToTypesMap.Forward[e]).ToList();
			}
			
			var numbersOfRegistersToWrite = registersToWriteInCurrentFrame.Select(r => r.Number).ToList();

			var customCommand = new WriteRegistersCommand(TerminalDevice, profileId, controlByte, events, numbersOfRegistersToWrite);
			AppendCommand(customCommand);
			// When the frame carries 0xB2, its key bytes are queued for the communication handler
			// right after the write that sends them.
			var registerKey = registersToWriteInCurrentFrame.FirstOrDefault(r => r.Number == 0xB2);

			if (registerKey != null)
			{
				byte[] data = ((AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg.CfgAesKey)registerKey).Value;
				AppendCommand(new SetCommunicationHandlerEncryptionKey(data));
			}
		}

		#endregion

		/// <summary>
		/// For the confirmation command, a success waits up to the storage-mode period. If cancel
		/// or dispose ends that wait, the procedure reports Aborted. Otherwise the mapped status
		/// and error complete it. Every other command goes to the base handling.
		/// </summary>
		protected override void OnTransactionCompleted(TransactionCompletedEventArgs args)
		{
			if (CurrentCommand is ConfirmTurnOnStorageMode)
			{
				if (args.Status == TransactionStatus.CompletedSuccessfully)
				{
					_resetEvent.WaitOne((int)_periodForTurningOnStorageMode.TotalMilliseconds);
					if (_cancelled)
					{
						RaiseCompleted(ProcedureStatus.Aborted, null);
						return;
					}
				}
				RaiseCompleted(ToProcedureStatus(args.Status), args.Error);
			}
			else
			{
				base.OnTransactionCompleted(args);
			}
		}

		protected override void OnCancel()
		{
			// The flag is set before signalling, so a woken wait sees it.
			_cancelled = true;
			_resetEvent.Set();
			base.OnCancel();
		}
	}
}

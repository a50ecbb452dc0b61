/*
 * Splits a request to read registers into as many read commands as needed, so that each response
 * fits the length the checker allows. The constructor expands the requested numbers into a
 * dictionary of the device's registers. It then packs them into batches using one shared length
 * checker and appends a ReadRegistersCommand for each batch in order. A null list gives an empty
 * dictionary and so no commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Commands;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Helpers;
using AT.Communication.Procedures.Bases;
using AT.Communication.Procedures.Bases.Commands;
using AT.Communication.Procedures.Bases.Procedures;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures
{
	public class ReadRegisters : ProcedureFacTimeoutBase
	{
		private readonly ResponseReadLengthChecker _responseLengthChecker;

		public new Device TerminalDevice { get { return (Device)base.TerminalDevice; } }

		public ReadRegisters(CommunicationHandlerBase communicationHandler, TerminalDeviceBase terminalDevice, System.TimeSpan timeout, System.TimeSpan timeoutFac, bool isInFacMode, IEnumerable<byte> numbersOfRegistersToRead)
			: base(communicationHandler, terminalDevice, 1, timeout, timeoutFac, isInFacMode)
		{
			_responseLengthChecker = new ResponseReadLengthChecker();

			var allRegistersToRead = GetAllRegistersToRead(numbersOfRegistersToRead);

			CreateCommandsToReadRegisters(allRegistersToRead);
		}

		private void CreateCommandsToReadRegisters(Dictionary<byte, IRegister> registersToRead)
		{
			CommandBase command;
			// Each pass offers the first pending register to the checker. A register leaves the
			// pending set only once the checker holds it. A register the checker turned away stays
			// pending and is offered again to the emptied checker on the next pass.
			while (registersToRead.Count > 0)
			{
				var register = registersToRead.First().Value;

				bool isResponseTooLong;
				//Checking can the response contains register value to read
				_responseLengthChecker.TryAddSelectedRegisterToRead(register, out isResponseTooLong);

				//Removing register from list of registers to read
				if (_responseLengthChecker.Registers.ContainsKey(register.Number))
				{
					registersToRead.Remove(register.Number);
				}

				//Response cannot contain value of register to read so response too long
				if (isResponseTooLong)
				{
					// The batch gathered so far becomes one command, and the reset makes the next
					// registers start a fresh batch.
					var numbersOfRegistersToRead = _responseLengthChecker.Registers.Keys.ToList();
					_responseLengthChecker.Reset();
					command = new ReadRegistersCommand(TerminalDevice, numbersOfRegistersToRead);
					AppendCommand(command);
				}
			}
			// Registers still in the checker after the loop form the last batch.
			if (_responseLengthChecker.Registers.Count > 0)
			{
				var numbersOfRegistersToRead = _responseLengthChecker.Registers.Keys.ToList();
				_responseLengthChecker.Reset();
				command = new ReadRegistersCommand(TerminalDevice, numbersOfRegistersToRead);
				AppendCommand(command);
			}
		}

		private Dictionary<byte, IRegister> GetAllRegistersToRead(IEnumerable<byte> numbersOfRegistersToRead)
		{
			var allRegisters = new Dictionary<byte, IRegister>();
			if (numbersOfRegistersToRead == null)
				return allRegisters;

			// The predicate accepts every register; the dictionary that Add fills is the one
			// returned.
			Func<IRegister, bool> predicate = r => true;

			var newFunction = predicate;

			var registersToRead = new RegistersWithDependencies(newFunction);
			registersToRead.Add(TerminalDevice.Registers, numbersOfRegistersToRead, allRegisters);

			return allRegisters;
		}
	}
}

/*
 * Turns a list of register numbers into a queue of read commands for the terminal. The constructor
 * first resolves the requested numbers, plus the registers they depend on, into a dictionary. It
 * then splits that dictionary into frames sized by a response length checker and appends one
 * ReadRegistersCommand per frame. A null list gives an empty dictionary, so no command is queued.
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
		#region Public properties

		public new Device TerminalDevice { get { return (Device)base.TerminalDevice; } }

		#endregion

		private readonly ResponseReadLengthChecker _responseLengthChecker;
		
		public ReadRegisters(CommunicationHandlerBase communicationHandler, TerminalDeviceBase terminalDevice, TimeSpan timeout, TimeSpan timeoutFac, bool isInFacMode, IEnumerable<byte> numbersOfRegistersToRead)
			: base(communicationHandler, terminalDevice, 1, timeout, timeoutFac, isInFacMode)
		{
			_responseLengthChecker = new ResponseReadLengthChecker();
			
			var registersToRead = GetAllRegistersToRead(numbersOfRegistersToRead);
			
			CreateCommandsToReadRegisters(registersToRead);
		}

		#region Converts registers to commands and checks register validators

		/// <summary>
		/// Consumes the dictionary until it is empty. A register is removed only once the checker
		/// holds it. When the checker reports success, its collected numbers become one command and
		/// the checker is reset. A register the checker did not take stays pending and starts the
		/// next, empty batch.
		/// </summary>
		private void CreateCommandsToReadRegisters(Dictionary<byte, IRegister> registersToRead)
		{
			CommandBase customCommand;
			while (registersToRead.Count > 0)
			{
				var register = registersToRead.First().Value;
				bool success;
				_responseLengthChecker.TryAddSelectedRegisterToRead(register, out success);
				if (_responseLengthChecker.Registers.ContainsKey(register.Number))
					registersToRead.Remove(register.Number);
				if (success)
				{
					var numbers = _responseLengthChecker.Registers.Keys.ToList();
					_responseLengthChecker.Reset();
					customCommand = new ReadRegistersCommand(TerminalDevice, numbers);
					AppendCommand(customCommand);
				}
			}
			// Registers still held by the checker after the loop form a last, partial frame.
			if (_responseLengthChecker.Registers.Count > 0)
			{
				var numbers = _responseLengthChecker.Registers.Keys.ToList();
				_responseLengthChecker.Reset();
				customCommand = new ReadRegistersCommand(TerminalDevice, numbers);
				AppendCommand(customCommand);
			}
		}

		#endregion

		#region Helpers

		private Dictionary<byte, IRegister> GetAllRegistersToRead(IEnumerable<byte> numbersOfRegistersToRead)
		{
			var result = new Dictionary<byte, IRegister>();
			if (numbersOfRegistersToRead == null) return result;

			// register validator required or dependent registers
			var rest = new RegistersWithDependencies(r => true);
			rest.Add(TerminalDevice.Registers, numbersOfRegistersToRead, result);

			return result;
		}

		#endregion
	}
}

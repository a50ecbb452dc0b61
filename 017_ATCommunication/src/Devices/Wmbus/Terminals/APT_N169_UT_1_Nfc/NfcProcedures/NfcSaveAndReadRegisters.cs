/*
 * Builds the command sequence of an NFC procedure that writes registers of a terminal device and
 * then reads registers from it. The constructor resolves the registers to write (with
 * dependencies, volume deletion and event deletion) and the registers to read, then calls
 * CreateCommands. CreateCommands queues a read of the registers that the device validators need, a
 * validation step, and a CustomCommand that, when it runs, reads the registers needed for read
 * keys and then creates the write and read commands. Writes and reads are packed into frames
 * through the shared length checkers, and each checker is reset when its frame becomes a command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Exceptions;
using AT.Communication.Procedures.Bases;
using AT.Communication.Procedures.Bases.Commands;
using AT.Communication.Registers;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1_Nfc.NfcProcedures.Commands;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1_Nfc.NfcProcedures.Helpers;
using RegistersWithDependencies = AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1_Nfc.NfcProcedures.Helpers.RegistersWithDependencies;
using AT.Communication.Registers.Helpers;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1_Nfc.NfcProcedures
{
    /// <summary>
    /// Saves and reads registers
    /// </summary>
    public class NfcSaveAndReadRegisters : NfcProcedureBase
    {
        /// <summary>
        /// Register numbers with special handling: the clock gets its own write command, a written
        /// key changes the handler's encryption key, and event flags are added when the caller asks
        /// to delete them.
        /// </summary>
        private const byte ClockRegisterNumber = 5;
        private const byte KeyRegisterNumber = 39;
        private const byte EventFlagsRegisterNumber = 72;

        /// <summary>
        /// Hold the registers of the frame being built; they are reset whenever a frame is turned
        /// into a command, so the next frame starts empty.
        /// </summary>
        internal RequestLengthChecker RequestLengthChecker;
        internal ResponseLengthChecker ResponseLengthChecker;

        public NfcSaveAndReadRegisters(CommunicationHandlerBase communicationHandler,
            TerminalDeviceBase terminalDevice, IEnumerable<byte> numbersOfRegistersToWrite, IEnumerable<byte> numbersOfRegistersToRead, bool deleteVolumes,
            EventsSetting eventsSetting)
            : base(communicationHandler, terminalDevice)
        {
            ResponseLengthChecker = new ResponseLengthChecker();
            RequestLengthChecker = new RequestLengthChecker();
            // Both lookups throw on registers that cannot be written or read, so a bad request
            // fails while the procedure is being constructed.
            var regitersToWrite = GetAllRegistersToWrite(numbersOfRegistersToWrite, deleteVolumes, eventsSetting);
            var regitersToRead = GetAllRegistersToRead(numbersOfRegistersToRead);

            CreateCommands(regitersToRead, regitersToWrite, deleteVolumes);
        }

        #region private methods

        /// <summary>
        /// Empties registersToRead by offering its first entry to the response checker again and
        /// again. An accepted register is removed from the input; a register that is not accepted
        /// stays in the input for the next pass. Each full frame becomes one
        /// SndReadReagistersCommand, and the final block sends whatever partial frame is left.
        /// </summary>
        private void CreateCommandsToReadRegisters(IDictionary<byte, IRegister> registersToRead)
        {
            while (registersToRead.Count > 0)
            {
                var register = registersToRead.First().Value;
                bool frameIsFull;
                ResponseLengthChecker.TryAddSelectedRegisterToRead(register, out frameIsFull);

                if (ResponseLengthChecker.Registers.ContainsKey(register.Number))
                {
                    registersToRead.Remove(register.Number);
                }

                if (frameIsFull)
                {
                    // The numbers are copied before Reset so the command keeps this frame's
                    // registers.
                    var numbersOfRegistersToRead = ResponseLengthChecker.Registers.Keys.ToList();
                    ResponseLengthChecker.Reset();
                    CommandBase command = new SndReadReagistersCommand(TerminalDevice, numbersOfRegistersToRead);
                    AppendCommand(command);
                }
            }

            if (ResponseLengthChecker.Registers.Count > 0)
            {
                var numbersOfRegistersToRead = ResponseLengthChecker.Registers.Keys.ToList();
                ResponseLengthChecker.Reset();
                CommandBase command = new SndReadReagistersCommand(TerminalDevice, numbersOfRegistersToRead);
                AppendCommand(command);
            }
        }

        /// <summary>
        /// Packs registersToWrite into write frames and removes entries from the dictionary as it
        /// goes; a null input does nothing.
        /// </summary>
        private void CreateCommandsToWriteRegisters(IDictionary<byte, IRegister> registersToWrite)
        {
            if (registersToWrite == null)
            {
                return;
            }

            var registersSent = new HashSet<byte>();
            byte[] newEncodingKey = null;

            // The clock register is never packed into a frame; its own SndWriteClockCommand is
            // queued ahead of every other write.
            if (registersToWrite.Keys.Contains(ClockRegisterNumber))
            {
                AppendCommand(new SndWriteClockCommand(TerminalDevice));
                registersToWrite.Remove(ClockRegisterNumber);
            }

            while (registersToWrite.Count > 0)
            {
                var register = registersToWrite.First().Value;
                var resetableRegister = register as IResetableRegister;

                // Encoding runs each time the register is first in the loop, so a register that is
                // not accepted into a full frame is encoded again on the next pass.
                if (resetableRegister != null)
                {
                    resetableRegister.Encode();
                }

                bool frameIsFull;

                // Virtual registers are removed from the input without being sent.
                if (((RegisterBase)register).IsVirtualRegister)
                {
                    registersToWrite.Remove(register.Number);
                }
                else
                {
                    RequestLengthChecker.TryAddRegisterToWrite(register, out frameIsFull);

                    if (RequestLengthChecker.RegistersToWrite.ContainsKey(register.Number))
                    {
                        registersToWrite.Remove(register.Number);
                    }

                    if (frameIsFull)
                    {
                        var numbersOfRegistersToWrite = RequestLengthChecker.RegistersToWrite.Keys.ToList();

                        // When this frame carries the key register, the key change is queued right
                        // after the write command that carries it, not before.
                        if (RequestLengthChecker.RegistersToWrite.ContainsKey(KeyRegisterNumber))
                        {
                            newEncodingKey = ((AesKey)RequestLengthChecker.RegistersToWrite[KeyRegisterNumber]).Value;
                        }

                        foreach (var number in numbersOfRegistersToWrite.Where(number => !registersSent.Contains(number)))
                        {
                            registersSent.Add(number);
                        }

                        RequestLengthChecker.Reset();

                        AppendCommand(new SndWriteRegistersCommand(TerminalDevice, numbersOfRegistersToWrite));

                        if (newEncodingKey != null)
                        {
                            AppendCommand(new SetCommunicationHandlerEncryptionKey(newEncodingKey));
                            newEncodingKey = null;
                        }
                    }
                }
            }

            // Sends the last partial frame, with the same key handling as a full frame.
            if (RequestLengthChecker.RegistersToWrite.Count > 0)
            {
                var numbersOfRegistersToWrite = RequestLengthChecker.RegistersToWrite.Keys.ToList();

                if (RequestLengthChecker.RegistersToWrite.ContainsKey(KeyRegisterNumber))
                {
                    newEncodingKey = ((AesKey)RequestLengthChecker.RegistersToWrite[KeyRegisterNumber]).Value;
                }

                RequestLengthChecker.Reset();

                AppendCommand(new SndWriteRegistersCommand(TerminalDevice, numbersOfRegistersToWrite));

                if (newEncodingKey != null)
                {
                    AppendCommand(new SetCommunicationHandlerEncryptionKey(newEncodingKey));
                }
            }
        }

        /// <summary>
        /// Adds to registersBeforeRead each register listed in ReadKeyIsDependentOn by any register
        /// in regitersToCheck. It skips registers that are being written, registers already read
        /// with a non-null value, and duplicates. A null regitersToWrite means no registers are
        /// being written.
        /// </summary>
        private void FillRegistersBeforeRead(IDictionary<byte, IRegister> registersBeforeRead,            
            IDictionary<byte, IRegister> regitersToWrite, Dictionary<byte, IRegister> regitersToCheck)
        {
            foreach (var pair in regitersToCheck)
            {
                var registers = ((IWmbusRegister)pair.Value).ReadKeyIsDependentOn;

                if (registers != null)
                {
                    foreach (var r in registers)
                    {
                        if (regitersToWrite == null || !regitersToWrite.ContainsKey(r.Number))
                        {
                            if (!r.IsRead || r.ValueObject == null)
                            {
                                if (!registersBeforeRead.ContainsKey(r.Number))
                                {
                                    registersBeforeRead.Add(r.Number, r);
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// The validator part runs now, at construction. The rest is built inside a CustomCommand,
        /// so the IsRead and ValueObject checks in FillRegistersBeforeRead see the register state
        /// at the moment that command executes.
        /// </summary>
        private void CreateCommands(Dictionary<byte, IRegister> registersToRead, 
            Dictionary<byte, IRegister> registersToWrite, bool deleteVolumes)
        {
            var numbersOfRegistersToRead = new HashSet<byte>();
            var validatorsToRun = new List<RegistersBeforeWriteValidator>();

            if (registersToWrite != null && TerminalDevice.Validators != null)
            {
                foreach (var validator in TerminalDevice.Validators)
                {
                    // With deleteVolumes, logged-read registers are kept out of what validators
                    // inspect; the filtered dictionary is rebuilt for each validator.
                    var registersToValidate = deleteVolumes ? registersToWrite.Where(r => !((IWmbusRegister) r.Value).IsLoggedReadRegister).ToDictionary(kv => kv.Key, kv => kv.Value) : registersToWrite;
                    var numbers = validator.GetNumbersOfRegistersToValidate(registersToValidate);
                    
                    // A null result leaves the validator out; only validators that return numbers
                    // get BeforeRead and, later, ValidateRead.
                    if (numbers != null)
                    {
                        validatorsToRun.Add(validator);

                        validator.BeforeRead(TerminalDevice);

                        // Keeps numbers that are not being written, not yet collected, and whose
                        // register has not been read. GetOrCreateRegister runs for every number
                        // that passes the first two filters.
                        foreach (var number in numbers.Where(number => !registersToWrite.ContainsKey(number) && !numbersOfRegistersToRead.Contains(number)).Select(number => new {number, register = TerminalDevice.Registers.GetOrCreateRegister(number)}).Where(b => !b.register.IsRead).Select(b => b.number))
                        {
                            numbersOfRegistersToRead.Add(number);
                        }
                    }
                }
            }

            if (numbersOfRegistersToRead.Count > 0)
            {
                AppendCommand(new SndReadReagistersCommand(TerminalDevice, numbersOfRegistersToRead));
            }

            if (validatorsToRun.Count > 0)
            {
                // Validators run in the order they were collected. The first non-null exception is
                // thrown, so later validators are not checked and OnCompleted is not reached.
                AppendCommand(new CustomCommand(delegate(CustomCommand c, TimeSpan t)
                {
                    foreach (var v in validatorsToRun)
                    {
                        var exception= v.ValidateRead(TerminalDevice);
                        if (exception != null)
                        {
                            throw exception;
                        }
                    }
                    c.OnCompleted(CommandStatus.CompletedSuccessfully, null);
                }));
            }

            AppendCommand(new CustomCommand(delegate(CustomCommand c1, TimeSpan t1)
            {
                var registersBeforeRead = new Dictionary<byte, IRegister>();

                if (registersToRead != null)
                {
                    FillRegistersBeforeRead(registersBeforeRead, registersToWrite, registersToRead);
                }

                if (registersToWrite != null)
                {
                    FillRegistersBeforeRead(registersBeforeRead, registersToWrite, registersToWrite);
                }

                if (registersBeforeRead.Count > 0)
                {
                    // Registers read early for read keys are taken out of the main read set so
                    // they are not read twice.
                    if (registersToRead != null)
                    {
                        foreach (var pair in registersBeforeRead)
                        {
                            registersToRead.Remove(pair.Key);
                        }
                    }

                    CreateCommandsToReadRegisters(registersBeforeRead);
                }

                // Write commands are created before read commands, so the reads are queued after
                // the writes.
                Action createCommands2 = () =>
                {
                    if (registersToWrite != null && registersToWrite.Count > 0)
                    {
                        CreateCommandsToWriteRegisters(registersToWrite);
                    }

                    if (registersToRead != null && registersToRead.Count > 0)
                    {
                        CreateCommandsToReadRegisters(registersToRead);
                    }
                };

                // When HasAnyCommand reports queued commands, the write and read commands are
                // created in a further CustomCommand appended after those commands instead of
                // immediately.
                if (HasAnyCommand())
                {
                    AppendCommand(new CustomCommand(delegate(CustomCommand c2, TimeSpan t2)
                    {
                        createCommands2();

                        c2.OnCompleted(CommandStatus.CompletedSuccessfully, null);
                    }));
                }
                else
                {
                    createCommands2();
                }

                c1.OnCompleted(CommandStatus.CompletedSuccessfully, null);
            }));
        }

        /// <summary>
        /// Returns an empty dictionary for null input. A register whose CanBeRead is false, whether
        /// requested or pulled in as a dependency, aborts with AtException instead of being
        /// skipped.
        /// </summary>
        private Dictionary<byte, IRegister> GetAllRegistersToRead(IEnumerable<byte> numbersOfRegistersToRead)
        {
            var toReturn = new Dictionary<byte, IRegister>();

            if (numbersOfRegistersToRead == null)
            {
                return toReturn;
            }

            var registersWithDependencies = new RegistersWithDependencies(delegate(IRegister r)
            {
                if (!((IWmbusRegister)r).CanBeRead)
                {
                    throw new AtException(AtErrorCodes.RegisterCantBeReadInT2);
                }
                return true;
            });

            registersWithDependencies.Add(TerminalDevice.Registers, numbersOfRegistersToRead, toReturn);

            return toReturn;
        }

        private Dictionary<byte, IRegister> GetAllRegistersToWrite(IEnumerable<byte> numbersOfRegistersToWrite, bool deleteVolumes, EventsSetting eventsSetting)
        {
            var registersToWrite = new Dictionary<byte, IRegister>();
            var registersWithDependencies = new RegistersWithDependencies(r => !r.IsReadOnly);

            if (numbersOfRegistersToWrite != null)
            {
                // Turned into a list once because it is enumerated again in the dependency check
                // below.
                var numbersOfRegistersToWriteList = numbersOfRegistersToWrite as IList<byte> ?? numbersOfRegistersToWrite.ToList();

                foreach (var number in numbersOfRegistersToWriteList)
                {
                    var r = (IWmbusRegister) TerminalDevice.Registers.GetOrCreateRegister(number);
                    if (r.IsReadOnly)
                    {
                        throw new AtRegisterIsReadOnlyException(r.Number);
                    }

                    registersWithDependencies.Add(TerminalDevice.Registers, number, registersToWrite);
                }

                // Every non-logged-read register in the result, including dependencies pulled in
                // by OnAdded, must also be in the request and must already hold a value. For
                // example, requesting only A, where A depends on B, adds B and then fails with
                // ArgumentException for B. This check runs before volume and event registers are
                // added, so those registers are exempt from it.
                foreach (var register in registersToWrite.Select(item => new {key = item, value = item.Value}).Where(b => !((IWmbusRegister) b.key.Value).IsLoggedReadRegister).Select(b => b.value))
                {
                    if (!numbersOfRegistersToWriteList.Contains(register.Number))
                    {
                        throw new ArgumentException(string.Format("numbersOfRegistersToWrite doesn't contain dependent register 0x{0:X2}", register.Number));
                    }

                    if (register.ValueObject == null)
                    {
                        throw new AtValueFromRegisterIsNeededException(register.Number);
                    }
                }
            }

            if (deleteVolumes)
            {
                foreach (var register in TerminalDevice.Registers.Registers.Cast<IWmbusRegister>().Where(register => register.IsLoggedReadRegister && !register.IsReadOnly))
                {
                    if (!registersToWrite.ContainsKey(register.Number))
                    {
                        registersToWrite.Add(register.Number, register);
                    }
                }
            }

            // DeleteEventFlags adds only the event flags register, DeleteEventFlagsAndDetails adds
            // every writable event register, None adds nothing, and any other value throws.
            switch (eventsSetting)
            {
                case EventsSetting.DeleteEventFlags:
                    var eventFlags = TerminalDevice.Registers.GetOrCreateRegister(EventFlagsRegisterNumber);
                    if (!registersToWrite.ContainsKey(eventFlags.Number))
                    {
                        registersToWrite.Add(eventFlags.Number, eventFlags);
                    }

                    break;
                case EventsSetting.DeleteEventFlagsAndDetails:
                    foreach (var register in from IWmbusRegister register in TerminalDevice.Registers.Registers where register.IsEvent && !register.IsReadOnly where !registersToWrite.ContainsKey(register.Number) select register)
                    {
                        registersToWrite.Add(register.Number, register);
                    }

                    break;
                case EventsSetting.None:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("eventsSetting", eventsSetting, null);
            }

            return registersToWrite;
        }

        #endregion


    }
}

/*
 * Builds the command queue that writes one set of terminal registers and reads another, splitting
 * each set into frames that the request and response size checkers accept. The constructor
 * resolves the write set (explicit numbers plus optional volume and event registers) and the read
 * set. CreateCommands then queues an optional encryption key, a validator pre-read and check, and
 * a custom command. When that custom command executes, it reads registers that read keys depend on
 * and then queues the writes, the reads and a clock set. Both checkers are reused across frames
 * and are Reset after each frame's numbers are taken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Commands;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Helpers;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Exceptions;
using AT.Communication.Procedures.Bases;
using AT.Communication.Procedures.Bases.Commands;
using AT.Communication.Protocols.Wmbus.Oms.Data;
using AT.Communication.Registers;
using RegistersWithDependencies = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Helpers.RegistersWithDependencies;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures
{
    public class SaveAndReadRegisters : ProcedureOmsBase
    {
        #region Fields

        /// <summary>
        /// Shared by all write frames and emptied with Reset after each SndUd1WriteCommand is
        /// queued.
        /// </summary>
        internal RequestLengthChecker RequestLengthChecker;
        /// <summary>
        /// Shared by all read frames, including the dependency reads, and reset after each read
        /// command is queued.
        /// </summary>
        internal ResponseLengthChecker ResponseLengthChecker;

        #endregion

        #region SaveAndReadRegisters

        public SaveAndReadRegisters(CommunicationHandlerBase communicationHandler, Device terminalDevice, TimeSpan timeout,
            TimeSpan timeoutFac, bool isInFacMode, IEnumerable<byte> numbersOfRegistersToWrite,
            IEnumerable<byte> numbersOfRegistersToRead, bool deleteVolumes, EventsSetting eventsSetting)
            : base(communicationHandler, terminalDevice, timeout, timeoutFac, isInFacMode)
        {
            // The checkers must exist before CreateCommands, because the frame-packing helpers use
            // them.
            ResponseLengthChecker = new ResponseLengthChecker();
            RequestLengthChecker = new RequestLengthChecker();

            // Writes are resolved first, so a read-only register, a duplicate number or a missing
            // value throws here, before any command is queued.
            var registersToWrite = GetAllRegistersToWrite(numbersOfRegistersToWrite, deleteVolumes, eventsSetting);
            // A null read list gives null rather than an empty dictionary, and every later step
            // checks for null. ToList makes a new list, so the 127 expansion in
            // GetAllRegistersToRead does not change the caller's sequence.
            var registersToRead = numbersOfRegistersToRead != null
                ? GetAllRegistersToRead(numbersOfRegistersToRead.ToList())
                : null;
            CreateCommands(registersToRead, registersToWrite, deleteVolumes);
        }

        #endregion

        #region CreateCommandsToReadRegisters

        /// <summary>
        /// Packs the given registers into as many read frames as the response checker allows and
        /// removes each register from the dictionary once it is taken, so the dictionary is empty
        /// on return. A register the checker did not take stays first in the dictionary and is
        /// retried against the emptied checker on the next pass. For example, with three registers
        /// where the third reports frameIsFull without being added, the first two go out as one
        /// SndUd2WriteCommand, the checker is reset, and the third starts the next frame.
        /// </summary>
        private void CreateCommandsToReadRegisters(Dictionary<byte, IRegister> registersToRead)
        {
            while (registersToRead.Count > 0)
            {
                var register = registersToRead.First().Value;
                bool frameIsFull;
                ResponseLengthChecker.TryAddSelectedRegisterToRead(register, out frameIsFull);

                // Whether the register is removed depends only on whether the checker now holds
                // it, not on frameIsFull.
                if (ResponseLengthChecker.Registers.ContainsKey(register.Number))
                {
                    registersToRead.Remove(register.Number);
                }

                if (frameIsFull)
                {
                    // The numbers are copied to a list before Reset starts the next frame.
                    var numbers = ResponseLengthChecker.Registers.Keys.ToList();
                    ResponseLengthChecker.Reset();
                    // Reads go through SndUd2WriteCommand with the write list null and the numbers
                    // in the third, read position.
                    CommandBase command = new SndUd2WriteCommand(TerminalDevice, null, numbers);
                    AppendCommand(command);
                }
            }

            // Flushes the last, partly filled frame; without this, registers accepted after the
            // last full frame would never be queued.
            if (ResponseLengthChecker.Registers.Count > 0)
            {
                var numbers = ResponseLengthChecker.Registers.Keys.ToList();
                ResponseLengthChecker.Reset();
                CommandBase command = new SndUd2WriteCommand(TerminalDevice, null, numbers);
                AppendCommand(command);
            }
        }

        /// <summary>
        /// Adds to registersBeforeRead every register listed in a checked register's
        /// ReadKeyIsDependentOn, unless it is in the write set or has already been read with a
        /// value. Each checked register must be an IWmbusRegister or the cast throws. A register
        /// listed by several others is added only once. For example, if a register to read depends
        /// on 21 and 21 is neither being written nor read with a value, 21 is added.
        /// </summary>
        private void FillRegistersBeforeRead(Dictionary<byte, IRegister> registersBeforeRead,
            Dictionary<byte, IRegister> regitersToWrite, Dictionary<byte, IRegister> regitersToCheck)
        {
            foreach (var registerTuple in regitersToCheck)
            {
                var inCurrenLveRegister = (IWmbusRegister) registerTuple.Value;
                var readKeyIsDependentOn = inCurrenLveRegister.ReadKeyIsDependentOn;
                if (readKeyIsDependentOn != null)
                {
                    foreach (var registerDependent in readKeyIsDependentOn)
                    {
                        // A dependency that is in the write set is not read in advance.
                        if (regitersToWrite != null && regitersToWrite.ContainsKey(registerDependent.Number))
                        {
                            continue;
                        }

                        // It was already read and holds a value, so reading it again is
                        // unnecessary.
                        if (registerDependent.IsRead && registerDependent.ValueObject != null)
                        {
                            continue;
                        }

                        if (!registersBeforeRead.ContainsKey(registerDependent.Number))
                        {
                            registersBeforeRead.Add(registerDependent.Number, registerDependent);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Queues, in order: the device AES key if there is one, a pre-read of the registers
        /// validators need, the validation step, and a custom command that works out dependency
        /// reads and then queues the writes, the reads and the clock set. Code inside the custom
        /// commands runs when each command executes, not during construction. It therefore checks
        /// register state as it is at that point.
        /// </summary>
        private void CreateCommands(Dictionary<byte, IRegister> registersToRead, 
            Dictionary<byte, IRegister> registersToWrite, bool deleteVolumes)
        {
            // Queued ahead of every frame command.
            if (TerminalDevice.AesKey != null)
            {
                AppendCommand(new SetCommunicationHandlerEncryptionKey(TerminalDevice.AesKey));
            }

            var registerNumbersForValidation = new HashSet<byte>();
            var validatorsToRun = new List<RegistersBeforeWriteValidator>();
            if (registersToWrite != null && TerminalDevice.Validators != null)
            {
                // With deleteVolumes, validators are not shown logged-read registers. All other
                // writes are passed to them unchanged.
                var w = deleteVolumes
                    ? registersToWrite.Where(r => !((IWmbusRegister) r.Value).IsLoggedReadRegister).ToDictionary(
                        kv => kv.Key,
                        kv => kv.Value)
                    : registersToWrite;
                foreach (var validator in TerminalDevice.Validators)
                {
                    // A validator takes part only when it returns a non-null set. Its BeforeRead
                    // is called right away at construction, while ValidateRead runs later in the
                    // queued check.
                    var numbersForValidation = validator.GetNumbersOfRegistersToValidate(w);
                    if (numbersForValidation != null)
                    {
                        validatorsToRun.Add(validator);
                        validator.BeforeRead(TerminalDevice);

                        foreach (var numberForValidation in numbersForValidation)
                        {
                            // A number is pre-read only if it is not being written, has not
                            // already been collected, and its register has not been read yet.
                            if (registersToWrite.ContainsKey(numberForValidation)
                                || registerNumbersForValidation.Contains(numberForValidation)
                                || TerminalDevice.Registers.GetOrCreateRegister(numberForValidation).IsRead)
                            {
                                continue;
                            }

                            registerNumbersForValidation.Add(numberForValidation);
                        }
                    }
                }
            }

            SystemClock clockMbus6B = null;
            IRegister clockMbus6bWriteRegister;
            // Register 5 is never sent with the ordinary writes. It is removed from the write set,
            // cast to ClockMbus6B (throwing if it is another type), and its DateAndTime and
            // SaveSystemTime are copied into a SystemClock that SndUd1SetClockCommand writes at
            // the end.
            if (registersToWrite != null && registersToWrite.TryGetValue(5, out clockMbus6bWriteRegister))
            {
                registersToWrite.Remove(5);
                var reg = (ClockMbus6B) clockMbus6bWriteRegister;
                clockMbus6B = new SystemClock
                {
                    DateAndTime = reg.Value.DateAndTime,
                    SaveSystemTime = reg.Value.SaveSystemTime
                };
            }

            if (registerNumbersForValidation.Count > 0)
            {
                // All validation numbers go into a single read command; this step does no frame
                // splitting.
                AppendCommand(new SndUd2WriteCommand(TerminalDevice, null, registerNumbersForValidation));
            }

            if (validatorsToRun.Count > 0)
            {
                // Runs each validator's ValidateRead in order and throws the first non-null
                // exception, so later validators are not checked.
                AppendCommand(new CustomCommand((c, t) =>
                {
                    foreach (var validator in validatorsToRun)
                    {
                        var exception = validator.ValidateRead(TerminalDevice);
                        if (exception != null)
                        {
                            throw exception;
                        }
                    }

                    c.OnCompleted(CommandStatus.CompletedSuccessfully, null);
                }));
            }

            // Dependency analysis happens inside this command, so IsRead and ValueObject are
            // checked at execution time, after the commands queued ahead of it.
            AppendCommand(new CustomCommand((c1, t1) =>
            {
                // Registers that some read key depends on, which are neither written here nor
                // already read.
                var dependentRegistersForReadAndNotForWrite = new Dictionary<byte, IRegister>();

                if (registersToRead != null)
                {
                    FillRegistersBeforeRead(dependentRegistersForReadAndNotForWrite, registersToWrite, registersToRead);
                }

                if (registersToWrite != null)
                {
                    FillRegistersBeforeRead(dependentRegistersForReadAndNotForWrite, registersToWrite, registersToWrite);
                }

                if (dependentRegistersForReadAndNotForWrite.Count > 0)
                {
                    // Removed from the normal read set so each is read only once, in the
                    // dependency frames that come ahead of the main commands.
                    if (registersToRead != null)
                    {
                        foreach (var a in dependentRegistersForReadAndNotForWrite)
                        {
                            registersToRead.Remove(a.Key);
                        }
                    }

                    CreateCommandsToReadRegisters(
                        dependentRegistersForReadAndNotForWrite);
                }

                // Builds the main write, read and clock commands. It is held as a delegate so it
                // can run either immediately or from a later custom command.
                Action createCommands2 = () =>
                {
                    // When register 21 is being written and some register to write lists 21 in
                    // ReadKeyIsDependentOn, 21 gets its own SndUd1WriteCommand ahead of the other
                    // writes and is removed from the batched writes.
                    if (registersToWrite != null && registersToWrite.ContainsKey(21)
                        && registersToWrite.Any(
                            kv =>
                            {
                                var dependentRegisters = ((IWmbusRegister) kv.Value).ReadKeyIsDependentOn;
                                return dependentRegisters != null &&
                                       dependentRegisters.Any(r => r.Number == 21);
                            }
                            ))
                    {
                        registersToWrite.Remove(21);
                        AppendCommand(
                            new SndUd1WriteCommand(TerminalDevice, new byte[] {21}, null));
                    }

                    // Writes are queued before the remaining reads.
                    if (registersToWrite != null && registersToWrite.Count > 0)
                    {
                        CreateCommandsToWriteRegisters(registersToWrite);
                    }

                    if (registersToRead != null && registersToRead.Count > 0)
                    {
                        CreateCommandsToReadRegisters(registersToRead);
                    }

                    // The clock is queued last. Outside fac mode, an application reset with
                    // argument 0 is queued first, but only when the queue holds no
                    // SendFrameCommandBase command at this point.
                    if (clockMbus6B != null)
                    {
                        if (!IsInFacMode)
                        {
                            if (!HasAnyCommand(c => c is SendFrameCommandBase))
                            {
                                AppendCommand(new SndUd1AppResetCommand(TerminalDevice, 0));
                            }
                        }

                        AppendCommand(new SndUd1SetClockCommand(TerminalDevice, clockMbus6B));
                    }
                };
                // If commands are already queued, such as the dependency reads just added, the
                // main commands are built in a further custom command so they come after those.
                // With an empty queue they are built directly.
                if (HasAnyCommand())
                {
                    AppendCommand(new CustomCommand((c2, t2) =>
                    {
                        createCommands2();
                        c2.OnCompleted(CommandStatus.CompletedSuccessfully, null);
                    }));
                }
                else
                {
                    createCommands2();
                }

                // This command completes only after all follow-on commands have been appended.
                c1.OnCompleted(CommandStatus.CompletedSuccessfully, null);
            }));
        }

        #endregion

        #region GetAllRegistersToRead

        /// <summary>
        /// Resolves the read numbers into registers, changing the given list in place. Number 127
        /// is replaced by 112 through 126, each added only if missing. For example, [5, 127, 113]
        /// becomes [5, 113, 112, 114, 115, ..., 126].
        /// </summary>
        private Dictionary<byte, IRegister> GetAllRegistersToRead(List<byte> numbersOfRegistersToRead)
        {
            var registersToRead = new Dictionary<byte, IRegister>();

            // A null list gives an empty dictionary.
            if (numbersOfRegistersToRead == null)
            {
                return registersToRead;
            }

            if (numbersOfRegistersToRead.Contains(127))
            {
                numbersOfRegistersToRead.Remove(127);
                if (!numbersOfRegistersToRead.Contains(112))
                {
                    numbersOfRegistersToRead.Add(112);
                }

                if (!numbersOfRegistersToRead.Contains(113))
                {
                    numbersOfRegistersToRead.Add(113);
                }

                if (!numbersOfRegistersToRead.Contains(114))
                {
                    numbersOfRegistersToRead.Add(114);
                }

                if (!numbersOfRegistersToRead.Contains(115))
                {
                    numbersOfRegistersToRead.Add(115);
                }

                if (!numbersOfRegistersToRead.Contains(116))
                {
                    numbersOfRegistersToRead.Add(116);
                }

                if (!numbersOfRegistersToRead.Contains(117))
                {
                    numbersOfRegistersToRead.Add(117);
                }

                if (!numbersOfRegistersToRead.Contains(118))
                {
                    numbersOfRegistersToRead.Add(118);
                }

                if (!numbersOfRegistersToRead.Contains(119))
                {
                    numbersOfRegistersToRead.Add(119);
                }

                if (!numbersOfRegistersToRead.Contains(120))
                {
                    numbersOfRegistersToRead.Add(120);
                }

                if (!numbersOfRegistersToRead.Contains(121))
                {
                    numbersOfRegistersToRead.Add(121);
                }

                if (!numbersOfRegistersToRead.Contains(122))
                {
                    numbersOfRegistersToRead.Add(122);
                }

                if (!numbersOfRegistersToRead.Contains(123))
                {
                    numbersOfRegistersToRead.Add(123);
                }

                if (!numbersOfRegistersToRead.Contains(124))
                {
                    numbersOfRegistersToRead.Add(124);
                }

                if (!numbersOfRegistersToRead.Contains(125))
                {
                    numbersOfRegistersToRead.Add(125);
                }

                if (!numbersOfRegistersToRead.Contains(126))
                {
                    numbersOfRegistersToRead.Add(126);
                }
            }

            // The predicate throws AtException with RegisterCantBeReadInT2 for any register whose
            // CanBeRead is false.
            var registersWithDependencies = new RegistersWithDependencies(r =>
            {
                var wr = (IWmbusRegister) r;
                if (!wr.CanBeRead)
                {
                    throw new AtException(AtErrorCodes.RegisterCantBeReadInT2);
                }

                return true;
            });
            // Fills registersToRead from the device's registers for the given numbers, and that
            // dictionary is returned.
            registersWithDependencies.Add(TerminalDevice.Registers, numbersOfRegistersToRead, registersToRead);
            return registersToRead;
        }

        #endregion

        #region GetAllRegistersToWrite

        /// <summary>
        /// Builds the write set from the explicit numbers, then adds writable logged-read registers
        /// when deleteVolumes is set and event registers according to eventsSetting.
        /// </summary>
        private Dictionary<byte, IRegister> GetAllRegistersToWrite(IEnumerable<byte> numbersOfRegistersToWrite,
            bool deleteVolumes, EventsSetting eventsSetting)
        {
            var registersToWrite = new Dictionary<byte, IRegister>();

            if (numbersOfRegistersToWrite != null)
            {
                foreach (var number in numbersOfRegistersToWrite)
                {
                    // A read-only register throws. A number repeated in the list throws from
                    // Dictionary.Add.
                    var register = (IWmbusRegister) TerminalDevice.Registers.GetOrCreateRegister(number);
                    if (register.IsReadOnly)
                    {
                        throw new AtRegisterIsReadOnlyException(register.Number);
                    }

                    registersToWrite.Add(number, register);
                }

                // Every listed register that is not logged-read must already hold a value to
                // write. Logged-read registers may be written without one.
                foreach (var pair in registersToWrite)
                {
                    var register = pair.Value;
                    if (!((IWmbusRegister) pair.Value).IsLoggedReadRegister)
                    {
                        if (!numbersOfRegistersToWrite.Contains(register.Number))
                        {
                            throw new ArgumentException(
                                string.Format("numbersOfRegistersToWrite doesn't contain dependent register 0x{0:X2}",
                                    register.Number));
                        }

                        if (register.ValueObject == null)
                        {
                            throw new AtValueFromRegisterIsNeededException(register.Number);
                        }
                    }
                }
            }

            // Adds every logged-read register that is not read-only. Dictionary.Add throws if such
            // a register was also listed explicitly.
            if (deleteVolumes)
            {
                for (var i = 0; i < TerminalDevice.Registers.Registers.Count; i++)
                {
                    var register = (IWmbusRegister) TerminalDevice.Registers.Registers[i];
                    if (!register.IsLoggedReadRegister)
                    {
                        continue;
                    }

                    if (register.IsReadOnly)
                    {
                        continue;
                    }

                    registersToWrite.Add(register.Number, register);
                }
            }

            switch (eventsSetting)
            {
                // Adds only register 96, without a read-only check, and only if it is not already
                // in the set.
                case EventsSetting.DeleteEventFlags:
                    var eventFlagsMbus = TerminalDevice.Registers.GetOrCreateRegister(96);
                    if (!registersToWrite.ContainsKey(eventFlagsMbus.Number))
                    {
                        registersToWrite.Add(eventFlagsMbus.Number, eventFlagsMbus);
                    }
                    break;
                // Adds each writable event register not yet in the set. Duplicates are skipped
                // here, unlike in the deleteVolumes loop.
                case EventsSetting.DeleteEventFlagsAndDetails:
                    for (var i = 0; i < TerminalDevice.Registers.Registers.Count; i++)
                    {
                        var register = (IWmbusRegister) TerminalDevice.Registers.Registers[i];
                        if (!register.IsEvent)
                        {
                            continue;
                        }

                        if (register.IsReadOnly)
                        {
                            continue;
                        }

                        if (registersToWrite.ContainsKey(register.Number))
                        {
                            continue;
                        }

                        registersToWrite.Add(register.Number, register);
                    }
                    break;
                case EventsSetting.None:
                    break;
            }

            return registersToWrite;
        }

        #endregion

        #region CreateCommandsToWriteRegisters

        /// <summary>
        /// Packs the writes into SndUd1WriteCommand frames sized by the request checker and empties
        /// the dictionary. A register is removed only when the checker took it and the frame is not
        /// yet full; on a full frame it stays and is retried after Reset. When a frame carries the
        /// AesKey register, a SetCommunicationHandlerEncryptionKey with that key is queued right
        /// after that frame and before the next.
        /// </summary>
        private void CreateCommandsToWriteRegisters(Dictionary<byte, IRegister> registersToWrite)
        {
            if (registersToWrite == null)
            {
                return;
            }

            var numbers = new HashSet<byte>();
            var key = default(byte[]);
            while (registersToWrite.Count > 0)
            {
                var register = registersToWrite.First().Value;
                // Resettable registers are encoded on each pass in which they come first, before
                // TryAddRegisterToWrite is called.
                if (register is IResetableRegister)
                {
                    ((IResetableRegister) register).Encode();
                }

                bool frameIsFull;
                // Virtual registers are dropped without being sent.
                if (((RegisterBase) register).IsVirtualRegister)
                {
                    registersToWrite.Remove(register.Number);
                    continue;
                }

                RequestLengthChecker.TryAddRegisterToWrite(register, out frameIsFull);
                if (!frameIsFull && RequestLengthChecker.RegistersToWrite.ContainsKey(register.Number))
                {
                    registersToWrite.Remove(register.Number);
                }

                if (frameIsFull)
                {
                    var frameNumbers = RequestLengthChecker.RegistersToWrite.Keys.ToList();
                    if (RequestLengthChecker.RegistersToWrite.ContainsKey(RegisterCodes.AesKey))
                    {
                        // The key is taken from the frame that carries the AesKey register.
                        key = ((AesKey) RequestLengthChecker.RegistersToWrite[RegisterCodes.AesKey]).Value;
                    }

                    foreach (var frameNumber in frameNumbers)
                    {
                        if (numbers.Contains(frameNumber))
                        {
                            continue;
                        }

                        numbers.Add(frameNumber);
                    }

                    RequestLengthChecker.Reset();
                    CommandBase command = new SndUd1WriteCommand(TerminalDevice, frameNumbers, null);
                    AppendCommand(command);
                    if (key != null)
                    {
                        AppendCommand(new SetCommunicationHandlerEncryptionKey(key));
                        // Cleared so the next frame does not queue the key again.
                        key = null;
                    }
                }
            }

            // Flushes the last partial frame, with the same key handling as a full frame.
            if (RequestLengthChecker.RegistersToWrite.Count > 0)
            {
                var frameNumbers = RequestLengthChecker.RegistersToWrite.Keys.ToList();
                if (RequestLengthChecker.RegistersToWrite.ContainsKey(RegisterCodes.AesKey))
                {
                    key = ((AesKey) RequestLengthChecker.RegistersToWrite[RegisterCodes.AesKey]).Value;
                }

                RequestLengthChecker.Reset();
                CommandBase command = new SndUd1WriteCommand(TerminalDevice, frameNumbers, null);
                AppendCommand(command);
                if (key != null)
                {
                    AppendCommand(new SetCommunicationHandlerEncryptionKey(key));
                }
            }
        }

        #endregion
    }
}

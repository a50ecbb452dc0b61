/*
 * Builds a command queue that writes chosen registers to the terminal and reads chosen registers
 * back. The constructor first resolves the write set, adding logged-read and event registers as
 * the options demand, and then the read set. CreateCommands then queues an optional key setup, a
 * read of the registers that validators need, a validation step and a deferred CustomCommand. When
 * the procedure runs, that deferred step works out which dependency registers must be read first,
 * then queues batched writes, batched reads and a separate clock command. RequestLengthChecker and
 * ResponseLengthChecker are shared batching state, and each is reset after every batch it flushes
 * into a command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Bases;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Extensions;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Commands;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Helpers;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Exceptions;
using AT.Communication.Procedures.Bases;
using AT.Communication.Procedures.Bases.Commands;
using AT.Communication.Protocols.Wmbus.Oms.Data;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures
{
    public class SaveAndReadRegisters : ProcedureOmsBase
    {
        /// <summary>
        /// Collects registers to write until one request frame is full;
        /// CreateCommandsToWriteRegisters empties it with Reset after each batch.
        /// </summary>
        internal RequestLengthChecker RequestLengthChecker;

        /// <summary>
        /// Plays the same role for reads: it gathers registers until the expected response would be
        /// full and is emptied after each read command.
        /// </summary>
        internal ResponseLengthChecker ResponseLengthChecker;

        /// <summary>
        /// A null numbersOfRegistersToRead means nothing is read. numbersOfRegistersToWrite may
        /// also be null, yet deleteVolumes or eventsSetting can still add registers to write.
        /// </summary>
        public SaveAndReadRegisters(CommunicationHandlerBase communicationHandler, Device terminalDevice, TimeSpan timeout, TimeSpan timeoutFac, bool isInFacMode, IEnumerable<byte> numbersOfRegistersToWrite, IEnumerable<byte> numbersOfRegistersToRead, bool deleteVolumes, EventsSetting eventsSetting) : base(communicationHandler, terminalDevice, timeout, timeoutFac, isInFacMode)
        {
            ResponseLengthChecker = new ResponseLengthChecker();
            RequestLengthChecker = new RequestLengthChecker();

            var registersToWrite = GetAllRegistersToWrite(numbersOfRegistersToWrite, deleteVolumes, eventsSetting);
            // ToList gives GetAllRegistersToRead its own list, so its expansion of number 127 does
            // not touch the caller's sequence.
            var registersToRead = numbersOfRegistersToRead != null
                ? GetAllRegistersToRead(numbersOfRegistersToRead.ToList())
                : null;

            CreateCommands(registersToRead, registersToWrite, deleteVolumes);
        }

        /// <summary>
        /// Splits the given registers into read commands that each fit one response, and empties
        /// the dictionary passed in as it goes.
        /// </summary>
        private void CreateCommandsToReadRegisters(Dictionary<byte, IRegister> registersToRead)
        {
            CommandBase command;
            while (registersToRead.Count > 0)
            {
                // Registers are taken from the front one at a time. A register leaves the
                // dictionary only once the checker holds it, so one that did not fit is offered
                // again after the flush below.
                var register = registersToRead.First().Value;
                bool isfull;
                ResponseLengthChecker.TryAddSelectedRegisterToRead(register, out isfull);
                if (ResponseLengthChecker.Registers.ContainsKey(register.Number))
                {
                    registersToRead.Remove(register.Number);
                }

                // When the checker reports full, its current numbers become one read command,
                // passed as the third argument, and the checker starts empty for the next batch.
                if (isfull)
                {
                    var list = ResponseLengthChecker.Registers.Keys.ToList();
                    ResponseLengthChecker.Reset();

                    command = new SndUd2WriteCommand(TerminalDevice, null, list);
                    AppendCommand(command);
                }
            }

            // Flushes the last, partly filled batch so that no collected register is left without
            // a command.
            if (ResponseLengthChecker.Registers.Count > 0)
            {
                var list = ResponseLengthChecker.Registers.Keys.ToList();
                ResponseLengthChecker.Reset();

                command = new SndUd2WriteCommand(TerminalDevice, null, list);
                AppendCommand(command);
            }
        }

        /// <summary>
        /// Adds to registersBeforeRead each register that some entry of regitersToCheck names in
        /// ReadKeyIsDependentOn and that still has to be fetched from the terminal.
        /// </summary>
        private void FillRegistersBeforeRead(Dictionary<byte, IRegister> registersBeforeRead,
            Dictionary<byte, IRegister> regitersToWrite,
            Dictionary<byte, IRegister> regitersToCheck)
        {
            foreach (var kv in regitersToCheck)
            {
                var dependentRegisters = ((IWmbusRegister) kv.Value).ReadKeyIsDependentOn;
                if (dependentRegisters != null)
                {
                    for (var k = 0; k < dependentRegisters.Length; k++)
                    {
                        var reg = dependentRegisters[k];
                        // A dependency that this procedure writes is skipped, because its value
                        // comes from the write and not from the terminal.
                        if (regitersToWrite != null && regitersToWrite.ContainsKey(reg.Number))
                        {
                            continue;
                        }

                        // A dependency already read with a value needs no fetch. For example, if
                        // register A depends on B and C, and B is read with a value while C is
                        // not, only C is added.
                        if (reg.IsRead && reg.ValueObject != null)
                        {
                            continue;
                        }

                        // Numbers already collected are skipped, so a register shared by several
                        // dependents is read once.
                        if (!registersBeforeRead.ContainsKey(reg.Number))
                        {
                            registersBeforeRead.Add(reg.Number, reg);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs at construction. The commands queued here run in order, while the last
        /// CustomCommand queues further commands only when it runs, after the earlier reads have
        /// filled in register values.
        /// </summary>
        private void CreateCommands(Dictionary<byte, IRegister> registersToRead, Dictionary<byte, IRegister> registersToWrite, bool deleteVolumes)
        {
            // When the device holds a key, the handler is set to it before any frame is sent.
            if (TerminalDevice.AesKey != null)
            {
                AppendCommand(new SetCommunicationHandlerEncryptionKey(TerminalDevice.AesKey));
            }

            var registerstoCheck = new HashSet<byte>();
            var validatorsToRun = new List<RegistersBeforeWriteValidator>();

            if (registersToWrite != null)
            {
                var validators = TerminalDevice.Validators;
                if (validators != null)
                {
                    foreach (var validator in validators)
                    {
                        // With deleteVolumes set, logged-read registers are hidden from the
                        // validators, so only the registers chosen by the caller drive validation.
                        var filteredRegisters = deleteVolumes ? registersToWrite.Where(r => !((IWmbusRegister) r.Value).IsLoggedReadRegister).ToDictionary(kv => kv.Key, kv => kv.Value) : registersToWrite;
                        var registers = validator.GetNumbersOfRegistersToValidate(filteredRegisters);
                        // A validator that returns null numbers is not run at all. One that
                        // returns numbers gets BeforeRead now and ValidateRead in the check step
                        // queued below.
                        if (registers != null)
                        {
                            validatorsToRun.Add(validator);
                            validator.BeforeRead(TerminalDevice);

                            foreach (var register in registers)
                            {
                                // Numbers that are being written, are already queued or are
                                // already read are left out; the rest form one read, so the
                                // validators see current values.
                                if (registersToWrite.ContainsKey(register))
                                {
                                    continue;
                                }

                                if (registerstoCheck.Contains(register))
                                {
                                    continue;
                                }

                                if (TerminalDevice.Registers.GetOrCreateRegister(register).IsRead)
                                {
                                    continue;
                                }

                                registerstoCheck.Add(register);
                            }
                        }
                    }
                }
            }

            // Register number 5 is taken out of the write set and turned into a SystemClock, so it
            // is sent by SndUd1SetClockCommand at the end and not in a batched write.
            SystemClock clockMbus6B = null;
            if (registersToWrite != null)
            {
                IRegister register;
                if (registersToWrite.TryGetValue(5, out register))
                {
                    registersToWrite.Remove(5);
                    var clock = (ClockMbus6B) register;
                    clockMbus6B = new SystemClock
                    {
                        DateAndTime = clock.Value.DateAndTime,
                        SaveSystemTime = clock.Value.SaveSystemTime
                    };
                }
            }

            if (registerstoCheck.Count > 0)
            {
                AppendCommand(new SndUd2WriteCommand(TerminalDevice, null, registerstoCheck));
            }

            // Each validator's ValidateRead runs after the reads above. The first non-null
            // exception it returns is thrown from the command, and the command does not complete.
            if (validatorsToRun.Count > 0)
            {
                AppendCommand(new CustomCommand((c, t) =>
                {
                    foreach (var validator in validatorsToRun)
                    {
                        var ex = validator.ValidateRead(TerminalDevice);
                        if (ex != null)
                        {
                            throw ex;
                        }
                    }

                    c.OnCompleted(CommandStatus.CompletedSuccessfully);
                }));
            }

            // Deferred so that IsRead and ValueObject, which FillRegistersBeforeRead tests,
            // reflect the reads queued above.
            AppendCommand(new CustomCommand((c1, t1) =>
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

                // Dependencies collected for both sets are removed from the read set, so each is
                // read once and ahead of the rest.
                if (registersBeforeRead.Count > 0)
                {
                    if (registersToRead != null)
                    {
                        foreach (var kv in registersBeforeRead)
                        {
                            registersToRead.Remove(kv.Key);
                        }
                    }

                    CreateCommandsToReadRegisters(registersBeforeRead);
                }

                // Queues the writes, then the remaining reads, then the clock command, in that
                // order.
                Action createCommands2= () =>
                 {
                     // If number 21 is to be written and another register to be written lists 21
                     // among its dependencies, 21 is sent alone first, ahead of the batched
                     // writes.
                     if (registersToWrite != null && registersToWrite.ContainsKey(21))
                     {
                         if (registersToWrite.Any(kv =>
                         {
                             var dependentRegisters = ((IWmbusRegister)kv.Value).ReadKeyIsDependentOn;
                             return dependentRegisters != null && dependentRegisters.Any(r => r.Number == 21);
                         }))
                         {
                             registersToWrite.Remove(21);
                             AppendCommand(new SndUd1WriteCommand(TerminalDevice, new byte[] { 21 }, null));
                         }
                     }

                     if (registersToWrite != null && registersToWrite.Count > 0)
                     {
                         CreateCommandsToWriteRegisters(registersToWrite);
                     }

                     if (registersToRead != null && registersToRead.Count > 0)
                     {
                         CreateCommandsToReadRegisters(registersToRead);
                     }

                     // Outside fac mode, an app reset with 0 is queued before the clock only when
                     // no SendFrameCommandBase command is queued yet; otherwise the clock command
                     // follows the existing frames directly.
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

                // When HasAnyCommand reports queued commands, such as the dependency reads just
                // added, the rest of the creation is wrapped in another CustomCommand so that it
                // runs after them; otherwise the commands are added at once.
                if (HasAnyCommand())
                {
                    AppendCommand(new CustomCommand((c2, t2) =>
                    {
                        createCommands2();
                        c2.OnCompleted(CommandStatus.CompletedSuccessfully);
                    }));
                }
                else
                {
                    createCommands2();
                }

                c1.OnCompleted(CommandStatus.CompletedSuccessfully);
            }));

        }

        /// <summary>
        /// Turns register numbers into registers to read and fills in the registers they need
        /// through RegistersWithDependencies.
        /// </summary>
        private Dictionary<byte, IRegister> GetAllRegistersToRead(List<byte> numbersOfRegistersToRead)
        {
            var registersToRead = new Dictionary<byte, IRegister>();

            if (numbersOfRegistersToRead == null)
            {
                return registersToRead;
            }

            // Number 127 is replaced by 112 through 126, and each of these is added only if
            // absent. For example, [127, 113] becomes [113, 112, 114, ..., 126], which is fifteen
            // numbers with no duplicate.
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

            // The filter throws AtException with RegisterCantBeReadInT2 for any offered register
            // that CanBeRead rejects, and does not skip it.
            var references = new RegistersWithDependencies(r =>
            {
                if (!((IWmbusRegister) r).CanBeRead)
                {
                    throw new AtException(AtErrorCodes.RegisterCantBeReadInT2);
                }

                return true;
            });
            references.Add(TerminalDevice.Registers, numbersOfRegistersToRead, registersToRead);

            return registersToRead;
        }

        /// <summary>
        /// Builds the write set from the chosen registers, then the logged-read registers when
        /// deleteVolumes is set, then the event registers that eventsSetting selects; a register
        /// already present is not added twice.
        /// </summary>
        private Dictionary<byte, IRegister> GetAllRegistersToWrite(IEnumerable<byte> numbersOfRegistersToWrite, bool deleteVolumes, EventsSetting eventsSetting)
        {
            var registersToWrite = new Dictionary<byte, IRegister>();

            if (numbersOfRegistersToWrite != null)
            {
                foreach (var number in numbersOfRegistersToWrite)
                {
                    // A read-only register throws AtRegisterIsReadOnlyException and ends
                    // construction, and a number given twice makes Dictionary.Add throw
                    // ArgumentException.
                    var register = (IWmbusRegister)TerminalDevice.Registers.GetOrCreateRegister(number);
                    if (register.IsReadOnly)
                    {
                        throw new AtRegisterIsReadOnlyException(register.Number);
                    }

                    registersToWrite.Add(number, (IRegister)register);
                }

                foreach (var kv in registersToWrite)
                {
                    var register = kv.Value;

                    // Logged-read registers are exempt from the value check below.
                    if (((IWmbusRegister)kv.Value).IsLoggedReadRegister)
                    {
                        continue;
                    }

                    if (!numbersOfRegistersToWrite.Contains(register.Number))
                    {
                        throw new ArgumentException(string.Format("numbersOfRegistersToWrite doesn't contain dependent register 0x{0:X2}", register.Number));
                    }

                    // Every other chosen register must already hold a value to send, or
                    // AtValueFromRegisterIsNeededException names it.
                    if (register.ValueObject == null)
                    {
                        throw new AtValueFromRegisterIsNeededException(register.Number);
                    }
                }
            }

            // Adds every writable logged-read register of the device that is not already chosen.
            if (deleteVolumes)
            {
                for (var k = 0; k < TerminalDevice.Registers.Registers.Count; k++)
                {
                    var register = (IWmbusRegister) TerminalDevice.Registers.Registers[k];
                    if (!register.IsLoggedReadRegister)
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

                    registersToWrite.Add(register.Number, (IRegister)register);
                }
            }

            switch (eventsSetting)
            {
                // Only register number 96 is added.
                case EventsSetting.DeleteEventFlags:
                    var eventRegister = TerminalDevice.Registers.GetOrCreateRegister(96);
                    if (!registersToWrite.ContainsKey(eventRegister.Number))
                    {
                        registersToWrite.Add(eventRegister.Number, eventRegister);
                    }

                    break;
                // Adds every writable event register that is not already chosen.
                case EventsSetting.DeleteEventFlagsAndDetails:
                    for (var k = 0; k < TerminalDevice.Registers.Registers.Count; k++)
                    {
                        var register = (IWmbusRegister) TerminalDevice.Registers.Registers[k];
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

                        registersToWrite.Add(register.Number, (IRegister)register);
                    }

                    break;
                case EventsSetting.None:
                    break;
            }

            return registersToWrite;
        }

        /// <summary>
        /// Splits the write set into write commands that each fit one request frame, and empties
        /// the dictionary as it goes.
        /// </summary>
        private void CreateCommandsToWriteRegisters(Dictionary<byte, IRegister> registersToWrite)
        {
            if (registersToWrite == null)
            {
                return;
            }

            var registersToRead = new HashSet<byte>();
            byte[] encryptionKey = null;

            while (registersToWrite.Count > 0)
            {
                var register = registersToWrite.First().Value;

                // Resetable registers are encoded before sizing, so the checker measures their
                // current data.
                var resetableRegister = register as IResetableRegister;
                if (resetableRegister != null)
                {
                    resetableRegister.Encode();
                }

                bool isfull;

                // Virtual registers are dropped without sending any frame.
                if (((RegisterBase) register).IsVirtualRegister)
                {
                    registersToWrite.Remove(register.Number);
                    continue;
                }

                // A register is removed only if it fit. When the frame is full, the register stays
                // in the dictionary and is offered again after the flush below.
                RequestLengthChecker.TryAddRegisterToWrite(register, out isfull);
                if (!isfull && RequestLengthChecker.RegistersToWrite.ContainsKey(register.Number))
                {
                    registersToWrite.Remove(register.Number);
                }

                if (!isfull)
                {
                    continue;
                }

                var list = RequestLengthChecker.RegistersToWrite.Keys.ToList();
                // If the flushed batch includes register number 39, cast to AesKey, its value is
                // kept so that the handler switches to that key right after the write command.
                if (RequestLengthChecker.RegistersToWrite.ContainsKey(39))
                {
                    encryptionKey = ((AesKey)RequestLengthChecker.RegistersToWrite[39]).Value;
                }

                foreach (var number in list)
                {
                    if (registersToRead.Contains(number))
                    {
                        continue;
                    }

                    registersToRead.Add(number);
                }

                RequestLengthChecker.Reset();

                AppendCommand(new SndUd1WriteCommand(TerminalDevice, list, null));
                if (encryptionKey != null)
                {
                    var key = encryptionKey;
                    AppendCommand(new SetCommunicationHandlerEncryptionKey(key));
                    encryptionKey = null;
                }
            }

            // The last partial batch is flushed the same way, with the same key switch when
            // register 39 is in it.
            if (RequestLengthChecker.RegistersToWrite.Count > 0)
            {
                var list = RequestLengthChecker.RegistersToWrite.Keys.ToList();
                if (RequestLengthChecker.RegistersToWrite.ContainsKey(39))
                {
                    encryptionKey = ((AesKey)RequestLengthChecker.RegistersToWrite[39]).Value;
                }

                RequestLengthChecker.Reset();
                AppendCommand(new SndUd1WriteCommand(TerminalDevice, list, null));

                if (encryptionKey != null)
                {
                    var key = encryptionKey;
                    AppendCommand(new SetCommunicationHandlerEncryptionKey(key));
                }
            }
        }
    }
}

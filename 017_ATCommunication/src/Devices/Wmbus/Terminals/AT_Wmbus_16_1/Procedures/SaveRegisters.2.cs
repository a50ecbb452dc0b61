/*
 * Writes a set of registers to a terminal through a queue of commands that is built entirely in
 * the constructor. In order, the queue holds an optional read of the registers that validators
 * need, an optional command that runs those validators, and one or more T2 save frames packed by
 * the write length checker. An encryption-key change follows any frame carrying the AES key, and a
 * confirm frame comes last if storage mode is requested. After the confirm succeeds, the procedure
 * blocks for a set period; OnCancel and Dispose share a flag and an event with that wait to end it
 * early as an abort.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Commands;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Helpers;
using AT.Communication.Procedures.Bases;
using AT.Communication.Procedures.Bases.Commands;
using AT.Communication.Exceptions;
using AT.Communication.Procedures.Bases.Procedures;
using AT.Communication.Registers;
using AT.Models.Events;
using AT.Communication.Registers.Helpers;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures
{
    public class SaveRegisters : ProcedureFacTimeoutBase
    {
        /// <summary>
        /// Time waited after a successful confirm before completion is raised. The shorter
        /// constructor sets it to 16 seconds.
        /// </summary>
        private readonly TimeSpan _periodForTurningOnStorageMode;
        /// <summary>
        /// Created unsignalled. Only OnCancel and Dispose set it, waking a wait in
        /// OnTransactionCompleted before the period runs out.
        /// </summary>
        private readonly AutoResetEvent _resetEvent;
        /// <summary>
        /// Set before the event is signalled, so the woken wait can tell an abort apart from a
        /// period that simply elapsed.
        /// </summary>
        private bool _cancelled;
        /// <summary>
        /// Holds the registers of the save frame being filled. It is reset each time a frame is
        /// turned into a command.
        /// </summary>
        private readonly RequestWriteLengthChecker _requestLengthChecker;

        public new Device TerminalDevice
        {
            get { return (Device)base.TerminalDevice; }
        }

        /// <summary>
        /// Read-only registers, unlisted dependencies and registers without a value throw from
        /// here, before any command is created. Validator errors surface only when the queued
        /// commands run.
        /// </summary>
        public SaveRegisters(CommunicationHandlerBase communicationHandler, TerminalDeviceBase terminalDevice, TimeSpan timeout, TimeSpan timeoutFac, bool isInFacMode,
            byte profileId, IEnumerable<byte> numbersOfRegistersToWrite, bool deleteVolumes, bool deleteEventFlagsAndDetails, bool turnOnStorageMode, TimeSpan periodForTurningOnStorageMode)
            : base(communicationHandler, terminalDevice, 1, timeout, timeoutFac, isInFacMode)
        {
            _periodForTurningOnStorageMode = periodForTurningOnStorageMode;
            _resetEvent = new AutoResetEvent(false);
            _requestLengthChecker = new RequestWriteLengthChecker();

            Dictionary<byte, IRegister> registersToWrite = GetAllRegistersToWrite(numbersOfRegistersToWrite);

            CreateCommandsToWriteRegisters(registersToWrite, profileId, deleteVolumes, deleteEventFlagsAndDetails, turnOnStorageMode);
        }

        public SaveRegisters(CommunicationHandlerBase communicationHandler, TerminalDeviceBase terminalDevice, TimeSpan timeout, TimeSpan timeoutFac, bool isInFacMode, 
            byte profileId, IEnumerable<byte> numbersOfRegistersToWrite, bool deleteVolumes, bool deleteEventFlagsAndDetails, bool turnOnStorageMode)
            : this(communicationHandler, terminalDevice, timeout, timeoutFac, isInFacMode, profileId, numbersOfRegistersToWrite, deleteVolumes, deleteEventFlagsAndDetails, turnOnStorageMode, TimeSpan.FromSeconds(16))
        {
        }

        /// <summary>
        /// Signals the event before base disposal, so a thread blocked after the confirm frame
        /// wakes and reports an abort.
        /// </summary>
        public override void Dispose()
        {
            _cancelled = true;
            _resetEvent.Set();
            base.Dispose();
        }

        /// <summary>
        /// Collects each requested register and its writable dependencies into one dictionary keyed
        /// by number; a null list yields an empty dictionary. Every collected register must itself
        /// be requested and must hold a value. Example: requesting 0x10 whose dependency 0x11 is
        /// not listed throws ArgumentException naming 0x11.
        /// </summary>
        private Dictionary<byte, IRegister> GetAllRegistersToWrite(IEnumerable<byte> numbersOfRegistersToWrite)
        {
            var registersToWrite = new Dictionary<byte, IRegister>();

            var registersWithDependencies = new RegistersWithDependencies(r => !r.IsReadOnly);

            if (numbersOfRegistersToWrite != null)
            {
                foreach (byte registerNumber in numbersOfRegistersToWrite)
                {
                    IRegister register = TerminalDevice.Registers.GetOrCreateRegister(registerNumber);
                    // A read-only register named directly throws, while the collector's test
                    // silently leaves out read-only dependencies.
                    if (register.IsReadOnly)
                    {
                        throw new AtRegisterIsReadOnlyException(register.Number);
                    }

                    registersWithDependencies.Add(TerminalDevice.Registers, registerNumber, registersToWrite);
                }

                foreach (KeyValuePair<byte, IRegister> registerToWrite in registersToWrite)
                {
                    IRegister register = registerToWrite.Value;

                    if (!numbersOfRegistersToWrite.Contains(register.Number))
                    {
                        throw new ArgumentException(string.Format("numbersOfRegistersToWrite doesn't contain dependent register 0x{0:X2}", register.Number));
                    }

                    if (register.ValueObject == null)
                    {
                        throw new AtValueFromRegisterIsNeededException(register.Number);
                    }
                }
            }

            return registersToWrite;
        }

        /// <summary>
        /// Builds the whole command queue and empties registersToWrite as it goes. The handled
        /// flags put the volume and event resets on the first save frame only, and storage mode on
        /// the last.
        /// </summary>
        private void CreateCommandsToWriteRegisters(Dictionary<byte, IRegister> registersToWrite, byte profileId, bool deleteVolumes, bool deleteEventFlagsAndDetails, bool turnOnStorageMode)
        {
            var numberOfRegistersToWriteSet = new HashSet<byte>();
            bool deleteVolumesHandled = false;
            bool deleteEventFlagsAndDetailsHandled = false;
            bool turnOnStorageModeHandled = false;

            var numbersOfRegistersToRead = new List<byte>();
            var validatorsToRun = new List<RegistersBeforeWriteValidator>();

            RegistersBeforeWriteValidator[] validators = TerminalDevice.Validators;

            if (validators != null)
            {
                // A validator takes part only when it returns a non-null list for the registers
                // being written. Its BeforeRead runs now, at build time, not when the commands
                // execute.
                foreach (RegistersBeforeWriteValidator validator in validators)
                {
                    List<byte> numbersOfRegistersToValidate = validator.GetNumbersOfRegistersToValidate(registersToWrite);
                    if (numbersOfRegistersToValidate != null)
                    {
                        validatorsToRun.Add(validator);
                        validator.BeforeRead(TerminalDevice);

                        foreach (byte numberOfRegister in numbersOfRegistersToValidate)
                        {
                            // A register is read only if it isn't being written, isn't already
                            // queued and hasn't been read before. This lets one read command serve
                            // all validators without duplicates.
                            if ((!registersToWrite.ContainsKey(numberOfRegister)) && (!numbersOfRegistersToRead.Contains(numberOfRegister)) && (!TerminalDevice.Registers.GetOrCreateRegister(numberOfRegister).IsRead))
                            {
                                numbersOfRegistersToRead.Add(numberOfRegister);
                            }
                        }
                    }
                }
            }

            if (numbersOfRegistersToRead.Count > 0)
            {
                AppendCommand(new ReadRegistersCommand(TerminalDevice, numbersOfRegistersToRead));
            }

            if (validatorsToRun.Count > 0)
            {
                // Runs after the read command. The first error returned is thrown, and the
                // remaining validators are skipped.
                AppendCommand(new CustomCommand((c, t) =>
                {
                    foreach (RegistersBeforeWriteValidator validator in validatorsToRun)
                    {
                        Exception error = validator.ValidateRead(TerminalDevice);
                        if (error != null)
                        {
                            throw error;
                        }
                    }

                    c.OnCompleted(CommandStatus.CompletedSuccessfully);
                }));
            }
            
            if (registersToWrite != null)
            {
                while (registersToWrite.Count > 0)
                {
                    // Takes whichever entry the dictionary yields first. An entry leaves the
                    // dictionary only when it is dropped as virtual or accepted by the checker.
                    IRegister register = registersToWrite.First().Value;

                    // Virtual registers are dropped without being sent. The cast assumes every
                    // register derives from RegisterBase.
                    if (((RegisterBase)register).IsVirtualRegister)
                    {
                        registersToWrite.Remove(register.Number);
                        continue;
                    }
                    
                    bool frameIsFull;
                    _requestLengthChecker.TryAddRegister(register, out frameIsFull);
                    // The checker may decline a register that doesn't fit. Such a register stays
                    // in the dictionary and is offered to the next frame after the reset.
                    if (_requestLengthChecker.Registers.ContainsKey(register.Number))
                    {
                        registersToWrite.Remove(register.Number);
                    }
                
                    if (frameIsFull)
                    {
                        // Copied to a list before Reset, so the frame's registers are kept
                        // whatever Reset does to the checker's dictionary.
                        var registersToWriteInCurrentFrame = _requestLengthChecker.Registers.Values.ToList();

                        foreach (IRegister registerInCurrentFrame in registersToWriteInCurrentFrame)
                        {
                            if (!numberOfRegistersToWriteSet.Contains(registerInCurrentFrame.Number))
                            {
                                numberOfRegistersToWriteSet.Add(registerInCurrentFrame.Number);
                            }
                        }

                        _requestLengthChecker.Reset();

                        // Storage mode goes on this frame only when nothing is left and both
                        // resets already went out. Example: with one full frame and deleteVolumes
                        // set, deleteVolumesHandled is still false here, so this frame carries the
                        // reset, and the block below adds a register-less frame for storage mode.
                        bool turnOnStorageModeInThisFrame = registersToWrite.Count == 0 && (!deleteVolumes || deleteVolumesHandled) && (!deleteEventFlagsAndDetails || deleteEventFlagsAndDetailsHandled) && turnOnStorageMode;
                        turnOnStorageModeHandled = turnOnStorageModeInThisFrame;
                        CreateCommand(ref deleteVolumesHandled, ref deleteEventFlagsAndDetailsHandled, registersToWriteInCurrentFrame, profileId, deleteVolumes, deleteEventFlagsAndDetails, turnOnStorageModeInThisFrame);
                    }
                }
            }

            // Flushes a partly filled frame. It also sends a frame with no registers when a reset
            // or storage mode is still pending.
            if (_requestLengthChecker.Registers.Count > 0 || (deleteVolumes && !deleteVolumesHandled) || (deleteEventFlagsAndDetails && !deleteEventFlagsAndDetailsHandled) || (turnOnStorageMode && !turnOnStorageModeHandled))
            {
                var registersToWriteInCurrentFrame = _requestLengthChecker.Registers.Values.ToList();
                
                _requestLengthChecker.Reset();
                CreateCommand(ref deleteVolumesHandled, ref deleteEventFlagsAndDetailsHandled, registersToWriteInCurrentFrame, profileId, deleteVolumes, deleteEventFlagsAndDetails, turnOnStorageMode);
            }

            if (turnOnStorageMode)
            {
                AppendCommand(new ConfirmTurnOnStorageMode(TerminalDevice));
            }
        }

        /// <summary>
        /// Turns one frame's registers into a save command. The control byte gets storage mode when
        /// asked, SaveVolume or SaveRtc when the frame holds those registers, and each reset once,
        /// marked through the ref flags.
        /// </summary>
        private void CreateCommand(ref bool deleteVolumesHandled, ref bool deleteEventFlagsAndDetailsHandled, List<IRegister> registersToWriteInCurrentFrame, byte profileId, bool deleteVolumes, bool deleteEventFlagsAndDetails, bool turnOnStorageMode)
        {
            var controlByte = WmbusParameters.ControlByte.None;
            if (turnOnStorageMode)
            {
                controlByte = controlByte | WmbusParameters.ControlByte.TurnOnStorageMode;
            }

            var volumeAndRtcRegisters = registersToWriteInCurrentFrame.Where(r => r.Number == (byte) DeviceRegisters.Volume || r.Number == (byte) DeviceRegisters.Rtc);
            
            if (volumeAndRtcRegisters.Any(r => r.Number == (byte)DeviceRegisters.Volume))
            {
                controlByte = controlByte | WmbusParameters.ControlByte.SaveVolume;
            }
            
            if (volumeAndRtcRegisters.Any(r => r.Number == (byte)DeviceRegisters.Rtc))
            {
                controlByte = controlByte | WmbusParameters.ControlByte.SaveRtc;
            }

            IEnumerable<Types> eventsTypesToReset = null;

            if (deleteVolumes && !deleteVolumesHandled)
            {
                deleteVolumesHandled = true;
                controlByte = controlByte | WmbusParameters.ControlByte.ResetStoredVolumes;
            }
            
            if (deleteEventFlagsAndDetails && !deleteEventFlagsAndDetailsHandled)
            {
                deleteEventFlagsAndDetailsHandled = true;
                controlByte = controlByte | WmbusParameters.ControlByte.ResetStoredEvents;

                // An event reset lists every available event code mapped to its type. Without the
                // reset, the list stays null.
                eventsTypesToReset = EnumExtensionT<EventCodes>.GetAvailableValues().Select(e => DeviceEvents.EventCodesToTypesMap.Forward[e]).ToList();
            }

            var numbersOfRegistersToWrite = registersToWriteInCurrentFrame.Select(r => r.Number).ToList();

            AppendCommand(new WriteRegistersCommand(TerminalDevice, profileId, controlByte, eventsTypesToReset, numbersOfRegistersToWrite));

            // A frame that writes the AES key is followed at once by a command handing that key to
            // the communication handler, ahead of every later command in the queue.
            IRegister aesKeyRegister = registersToWriteInCurrentFrame.FirstOrDefault(r => r.Number == (byte)DeviceRegisters.CfgAesKey);

            if (aesKeyRegister != null)
            {
                byte[] aesKey = ((CfgAesKey)aesKeyRegister).Value;
                AppendCommand(new SetCommunicationHandlerEncryptionKey(aesKey));
            }
        }

        /// <summary>
        /// For the confirm command, a success blocks this thread for up to the storage-mode period.
        /// Completion is then raised here, not through the base, with the transaction's status and
        /// error. Any other command goes to the base handler.
        /// </summary>
        protected override void OnTransactionCompleted(TransactionCompletedEventArgs args)
        {
            if (CurrentCommand is ConfirmTurnOnStorageMode)
            {
                if (args.Status == CommandStatus.CompletedSuccessfully)
                {
                    _resetEvent.WaitOne((int)_periodForTurningOnStorageMode.TotalMilliseconds);

                    // On abort, completion is raised only here, with the aborted status.
                    if (_cancelled)
                    {
                        RaiseCompleted(ProcedureStatus.Aborted);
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

        /// <summary>
        /// The flag is set first, then the event, so a wait woken by the event already sees the
        /// abort.
        /// </summary>
        protected override void OnCancel()
        {
            _cancelled = true;
            _resetEvent.Set();
            base.OnCancel();
        }
    }
}

/*
 * Holds the outcome of a task-list add procedure and builds the registers for this converter on
 * demand. TaskListAddProcedureResults keeps three arrays side by side: the frames sent, the
 * transaction results and the task list statuses. RegistersCollection starts with no registers.
 * Each register is created the first time its number is asked for, and is then kept in the
 * collection.
 */
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers;
using AT.Communication.Protocols;
using AT.Communication.Protocols.APT_VERTI_1;
using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Enums;
using AT.Communication.Protocols.APT_VERTI_1.Commands.Responses;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1
{
    /// <summary>
    /// Read-only result set whose arrays are exposed exactly as the procedure passed them in. Its
    /// constructor is internal, so only this assembly can create one.
    /// </summary>
    public class TaskListAddProcedureResults
    {
        /// <summary>
        /// The arrays are stored as references without copying or checking lengths. Null arrays are
        /// accepted as they are.
        /// </summary>
        internal TaskListAddProcedureResults(Frame[] frames, TransactionCompletedArgs<Frame>[] transactionResults, TaskListStatus[] taskListStatus)
        {
            Frames = frames;
            TaskListAddResults = transactionResults;
            TaskListStatus = taskListStatus;
        }

        public Frame[] Frames { get; private set; }
        public TransactionCompletedArgs<Frame>[] TaskListAddResults { get; private set; }
        public TaskListStatus[] TaskListStatus { get; private set; }
    }

    #region Registers

    internal class RegistersCollection : Communication.Registers.RegistersCollection
    {
        /// <summary>
        /// Null means this collection provides no coder for unsupported registers.
        /// </summary>
        public override Communication.Registers.Coders.UnsupportedRegisters UnsupportedRegisters
        {
            get { return null; }
        }

        /// <summary>
        /// Returns an empty list, so nothing is built up front and every register comes from
        /// GetOrCreateRegister.
        /// </summary>
        protected override IList<Communication.Registers.IRegister> GetRegisters()
        {
            return  new List<Communication.Registers.IRegister>();
        }

        /// <summary>
        /// Asks the base collection first and returns its register when it has one. Only when the
        /// base returns null is the number cast to RegisterCodes and matched against the known
        /// codes.
        /// </summary>
        public override Communication.Registers.IRegister GetOrCreateRegister(byte number)
        {
            Communication.Registers.IRegister register = base.GetOrCreateRegister(number);
            if (register != null)
            {
                return register;
            }

            switch ((RegisterCodes)number)
            {
                case RegisterCodes.SoftwareVersion:
                    register = new Registers.SoftwareVersion();
                    break;
                case RegisterCodes.HardwareVersion:
                    register = new Registers.HardwareVersion();
                    break;
                case RegisterCodes.SerialNumber:
                    register = new Registers.SerialNumber();
                    break;
                case RegisterCodes.ManufacturerCode:
                    register = new Registers.ManufacturerCode();
                    break;
                case RegisterCodes.DeviceType:
                    register = new DeviceType();
                    break;
                case RegisterCodes.PinCode:
                    register = new PinCode();
                    break;
                case RegisterCodes.BluetoothName:
                    register = new BluetoothName();
                    break;
                case RegisterCodes.OngoingEvents:
                    register = new OngoingEvents();
                    break;
                case RegisterCodes.StoredEvents:
                    register = new StoredEvents();
                    break;
                case RegisterCodes.EventRegistryEnable:
                    register = new EventRegistryEnable();
                    break;
                case RegisterCodes.EventRegistry:
                    register = new EventRegistry();
                    break;
                case RegisterCodes.RadioConfig:
                    register = new RadioConfig();
                    break;
                case RegisterCodes.RadioState:
                    register = new RadioState();
                    break;
                case RegisterCodes.BatteryState:
                    register = new BatteryState();
                    break;
                case RegisterCodes.SnifferConfig:
                    register = new SnifferConfig();
                    break;
                // A number that matches no case gives null, and nothing is added to the
                // collection.
                default:
                    return null;
            }

            // The newly made register is stored in Registers before it is returned, so the
            // collection keeps that instance.
            Registers.Add(register);
            return register;
        }
    }

    #endregion
}

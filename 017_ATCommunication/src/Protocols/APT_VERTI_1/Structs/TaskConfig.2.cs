/*
 * Holds a task's wait and execution timeouts, its previous and next task IDs, its flags and the C
 * field to use, with AckMuc as the default C field.
 */
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using AT.Communication.Protocols.Wmbus.Data;

namespace AT.Communication.Protocols.APT_VERTI_1.Structs
{
    public struct TaskConfig
    {
        #region Constructors

        public TaskConfig(ushort waitTimeout, ushort execTimeout, ushort previousTaskId, TaskConfigFlags taskConfigFlags, CFieldTypes cField = CFieldTypes.AckMuc)
        {
            WaitTimeout = waitTimeout;
            ExecTimeout = execTimeout;
            PreviousTaskId = previousTaskId;
            // The public constructor cannot set the next ID, so it fills it with 65535, the
            // largest ushort; only the internal constructor, usable within the assembly, supplies
            // another value.
            NextTaskId = 65535;
            TaskConfigFlags = taskConfigFlags;
            CField = cField;
        }

        /// <summary>
        /// Same as the public constructor except that the caller chooses NextTaskId.
        /// </summary>
        internal TaskConfig(ushort waitTimeout, ushort execTimeout, ushort previousTaskId, ushort nextTaskId, TaskConfigFlags taskConfigFlags, CFieldTypes cField = CFieldTypes.AckMuc)
        {
            WaitTimeout = waitTimeout;
            ExecTimeout = execTimeout;
            PreviousTaskId = previousTaskId;
            NextTaskId = nextTaskId;
            TaskConfigFlags = taskConfigFlags;
            CField = cField;
        }

        #endregion

        #region Properties

        public ushort WaitTimeout { get; private set; }
        public ushort ExecTimeout { get; private set; }
        public ushort PreviousTaskId { get; private set; }
        public ushort NextTaskId { get; private set; }
        /// <summary>
        /// These two have no setter at all, so only a constructor can give them values.
        /// </summary>
        public TaskConfigFlags TaskConfigFlags { get; }
        public CFieldTypes CField { get; }

        #endregion
    }
}

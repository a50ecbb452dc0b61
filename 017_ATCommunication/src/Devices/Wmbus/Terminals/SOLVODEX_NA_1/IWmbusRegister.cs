using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1
{
    /// <summary>
    /// A register as the SOLVODEX_NA_1 terminal handles it: what it permits and which other
    /// registers it needs.
    /// </summary>
    public interface IWmbusRegister: IRegister
    {
        bool IsInvalid { get; }
        Parameter Parameter { get; }
        bool CanBeSaved { get; }
        bool CanBeRead { get; }
        bool CanBeReset { get; }
        /// <summary>
        /// Returns a bool rather than throwing, so a caller has to check the result to learn
        /// whether the parameter was accepted.
        /// </summary>
        bool Decode(Parameter parameter);
        bool IsAvailableInT1Mode { get; }
        bool IsEnergyProfile { get; }
        bool IsLoggedReadRegister { get; }
        /// <summary>
        /// Registers that this register's read key depends on.
        /// </summary>
        IRegister[] ReadKeyIsDependentOn { get; }
        /// <summary>
        /// Registers this one depends on. The name suggests that any one of them is enough.
        /// </summary>
        IRegister[] IsDependentOnAny { get; }
        /// <summary>
        /// Length of the parameter in the M-Bus encoding, kept apart from the register's own value.
        /// </summary>
        int GetMbusParameterLength();
    }
}

using System;
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus;
using AT.Communication.Exceptions;
using AT.Communication.Registers;

namespace AT.Communication.Procedures.Bases
{
    /// <summary>
    /// Hook around a register write. It lists the registers to read first, prepares the terminal,
    /// then checks what was read. A failure is returned as an Exception, not thrown.
    /// </summary>
    internal abstract class RegistersBeforeWriteValidator
    {
        /// <summary>
        /// Rejestry niezbedne do walidacji pobierane przed zapisem na urzadzenie
        /// </summary>
        public abstract List<byte> GetNumbersOfRegistersToValidate( Dictionary<byte, IRegister> registersToWrite );

        /// <summary>
        /// Wywolywane przed odczytem
        /// </summary>
        public abstract void BeforeRead( TerminalDeviceBase terminalDevice );


        /// <summary>
        /// Wywolane po odczycie, przed samow walidacja. Tutaj mozna dokonac wymaganych zapisów w obiekcie terminalDevice, aby validacja rejestrow przebiegla pomyslnie
        /// </summary>
        public abstract Exception ValidateRead( TerminalDeviceBase terminalDevice );
    }
}

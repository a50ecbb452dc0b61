/*
 * Request with code 33 that writes registers. On the first encode the payload is built from the
 * register collection with RegisterCoderWithLength(true) and cached in RegistersData; later
 * encodes, and an instance created from raw bytes, return that array unchanged.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests
{
	public class WriteRegisters : CommandDataRequest<byte>
    {
        readonly ICollection<IRegister> _registers;

		#region Constructors

		public WriteRegisters(ICollection<IRegister> registers)
        {
			if (registers == null) throw new ArgumentNullException(nameof(registers));

			_registers = registers;
        }

		public WriteRegisters(byte[] registersData)
		{
			// Leaves the register collection unset, so Registers returns null for an instance
			// built this way.
			RegistersData = registersData;
		}

		#endregion

		public override byte Code
		{
			get { return 33; }
		}

		/// <summary>
		/// Registry k zapisu.
		/// </summary>
		public IEnumerable<IRegister> Registers
		{
			get { return this._registers; }
		}

        #region Protected methods

        protected override byte[] OnEncode ()
        {
            // Non-empty cached or supplied bytes are returned as they are, without encoding the
            // registers again.
            if (RegistersData != null && RegistersData.Length > 0) return RegistersData;

			var coder = new RegisterCoderWithLength(true);

			var registersData = coder.Encode(this._registers);

			// If any register fails to encode, the request throws and RegistersData stays unset,
			// so the next encode tries again.
			if (coder.HasRegistersWithErrors)
			{
				throw new Exception("Register encode exception");
			}

			this.RegistersData = registersData;

			return registersData;
        }

        #endregion

		public byte[] RegistersData { get; private set; }
	}
}

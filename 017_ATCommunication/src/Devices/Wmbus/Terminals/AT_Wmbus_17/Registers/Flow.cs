using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Data;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Enums;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers
{
	/// <summary>
    /// The accosiated register of the "Flow".
    /// </summary>
	public class Flow : FlowBase, IDependentRegister
	{
		#region Fields	
	    /// <summary>
	    /// All four fields are set once in the constructor.
	    /// </summary>
	    private readonly Units _unit;
	    private readonly sbyte _decimalPlaces;
	    /// <summary>
	    /// Created for this register, with the watermeter added as its only dependency.
	    /// </summary>
	    private readonly RegisterDependncyResolver _dependncyResolver;
	    private readonly Watermeter _watermeter;
	    #endregion

        #region Properties
        /// <summary>
	    /// Gets the unit.
	    /// </summary>
	    public override Units Unit => _unit;

	    /// <summary>
	    /// Gets the Flow decimal places.
	    /// </summary>
	    protected override sbyte DecimalPlaces => _decimalPlaces;

	    /// <summary>
	    /// Gets the value of the watermeter register.
	    /// </summary>
	    private Data.Watermeter WatermeterValue
	    {
	        // Any read of PulseType or AverageDurationPeriod goes through here, so neither can be
	        // computed before the watermeter register has a value.
	        get
	        {
	            // ValueObject is null until the watermeter register holds a value. The exception
	            // carries that register's number so the caller knows which register to read first.
	            if (_watermeter.ValueObject == null)
	            {
	                var ex = new AtValueFromRegisterIsNeededException(_watermeter.Number);
	                throw ex;
	            }

	            return _watermeter.Value;
	        }
	    }

	    #region IDependentRegister
	    /// <summary>
        /// Gets the list of dependencies.
        /// </summary>
        public override IRegister[] IsDependentOn => new IRegister[] {_watermeter};

	    /// <summary>
	    /// Gets the pulse weight.
	    /// </summary>
	    protected override WaterMeterPulseTypes PulseType => (WaterMeterPulseTypes) WatermeterValue.PulseType;

	    /// <summary>
	    /// Gets the average duration period.
	    /// </summary>
	    protected override int AverageDurationPeriod => WatermeterValue.AveragingDurationValue;
	    #endregion

	    #endregion
	    
		#region Events
	    /// <summary>
	    /// Occurs when [encoded].
	    /// </summary>
	    public event EventHandler Encoded;

	    /// <summary>
	    /// Occurs when [decoded].
	    /// </summary>
	    public event EventHandler Decoded;
		#endregion
        
		#region Methods
        /// <summary>
        /// Decodes the specified code bytes of register.
        /// </summary>
        /// <param name="data">The bytes of register code.</param>
        /// <param name="isRead">Whereas we read the value of register or set.</param>
        /// <returns></returns>
        public override bool Decode(byte[] data, bool isRead)
	    {
	        // Base decoding runs before the event. If the base throws, Decoded is never raised.
	        var isDecoded = base.Decode(data, isRead);

	        // Raised whether or not decoding succeeded; handlers get no result and must not assume
	        // a valid value.
	        Decoded?.Invoke(this, EventArgs.Empty);
	        
	        return isDecoded;
	    }

        /// <summary>
        /// Encodes the specified decimal value.
        /// </summary>
        /// <param name="value">The decimal value.</param>
        /// <returns></returns>
        public override bool Encode(decimal value)
        {
            // Base encoding runs before the event. If the base throws, Encoded is never raised.
            var isEncoded = base.Encode(value);

            // Raised even when encoding returned false.
            Encoded?.Invoke(this, EventArgs.Empty);

            return isEncoded;
        }
	    #endregion

        #region Initialization
        /// <summary>
        /// Initializes a new instance of the <see cref="Flow"/> class.
        /// </summary>
        /// <param name="watermeter">The watermater.</param>
        /// <param name="unit">The unit of measurement.</param>
        /// <param name="decimalPlaces">The number of decimal places.</param>
        internal Flow(
            Watermeter watermeter,
            Units unit,
            sbyte decimalPlaces)
        {
            // Checked first, because every derived value and the dependency list read through
            // _watermeter.
            if (watermeter == null)
            {
                throw new ArgumentNullException(nameof(watermeter));
            }

            _watermeter = watermeter;
            _unit = unit;
            _decimalPlaces = decimalPlaces;

            // Created only after the fields are assigned, so the resolver receives a fully set
            // register.
            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(_watermeter);
        }
        #endregion
		#region Number

        /// <summary>
		/// Gets the register number.
		/// </summary>
		public override byte Number => 0x11;
		#endregion
  }
}

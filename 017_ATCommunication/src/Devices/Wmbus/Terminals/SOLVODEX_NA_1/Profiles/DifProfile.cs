/*
 * Turns a compact-profile parameter, its base time and an optional base value into timestamped
 * volume reads in cubic metres. Decoding starts only when Decode is called; the constructor does
 * not decode. OnDecode validates the three parameters first. It then emits the base value at the
 * base time when present, followed by one entry per profile value. Each later entry is timestamped
 * index+1 spacing intervals after the base time. Running values follow the profile's increment
 * mode, are multiplied by the pulse weight and are rounded to the meter's decimal places.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Reads;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Parameters.Data.Profile;
using AT.Models.Parameters;
using AT.Models.Reads;
using Apt.Utils;
using Apt.Utils.Conversion;
using DateTime = System.DateTime;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Profiles
{
    public class DifProfile : ProfileBase
    {
        #region Properties

        public Parameter BaseTimeParameter { get; private set; }
        public Parameter BaseValueParameter { get; private set; }
        public Parameter ProfileParameter { get; private set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// The base value parameter may be null; Validate then accepts it only when the profile
        /// uses absolute values.
        /// </summary>
        public DifProfile(Parameter profileParameter, Parameter baseTimeParameter, Parameter baseValueParameter)
        {
            if (profileParameter == null) throw new ArgumentNullException("profileParameter");
            if (baseTimeParameter == null) throw new ArgumentNullException("baseTimeParameter");

            ProfileParameter = profileParameter;
            BaseTimeParameter = baseTimeParameter;
            BaseValueParameter = baseValueParameter;
        }

        #endregion Constructors

        #region Other methods

        protected override void OnDecode()
        {
            Decode(ProfileParameter, BaseTimeParameter, BaseValueParameter);
        }

        #endregion Other methods

        #region Privates

        private void Decode(Parameter profileParameter, Parameter baseTimeParameter, Parameter baseValueParameter)
        {
            Validate(profileParameter, baseTimeParameter, baseValueParameter);

            // Validate has already confirmed the profile parameter's VIFE type, so this cast
            // reflects the expected compact-profile layout.
            var parameterProfile = (TypeCompactProfile)profileParameter.DataValue; 
            var profile = parameterProfile.Value;

            // A base time without a value gives an empty result rather than an error.
            if (!baseTimeParameter.DataValue.HasValue)
            {
                Value = new ReadData[0];
                return;
            }

            //Pulse weight
            var pulseWeight = WmbusWaterMeterPulse.GetPulseWeight(baseValueParameter);

            //Base value
            var baseValue = baseValueParameter == null ? null : (decimal?)baseValueParameter.DataValue;

            //Base date
            var baseTime = (DateTime)baseTimeParameter.DataValue;

            //Value
            var len = profile.Values.Length + (baseValue == null ? 0 : 1);
            // Length is the profile value count plus one slot when a base value exists; for
            // example, 5 values with a base value give 6 entries.
            Value = new ReadData[len];

            // i is the next write position; it starts at 1 after the base entry fills slot 0.
            int i = 0;

            var prefix = WmbusWaterMeterPulse.GetDecimalPlacesM3(baseValueParameter);
            decimal roundedValue;

            //Base value
            if (baseValue != null)
            {
                // Raw counts become volume here; for example, 1234 × 0.001 = 1.234, rounded to
                // prefix decimals.
                roundedValue = (baseValue.Value * pulseWeight).Round(prefix);
                Value[0] = new ReadData(baseTime,
                                        ReadTypes.Profile,
                                        new List<ParameterBase>
                                            {
                                                new Numeric(Types.Count, roundedValue, unit: Units.M3)
                                            }
                    );
                i++;
            }

            //For each profile value
            for (int index = 0; index < profile.Values.Length; index++)
            {
                var profileValue = profile.Values[index];
                // The first profile value lands one interval after the base time, because the base
                // time itself belongs to the base value.
                var valueDateTime = parameterProfile.Value.Spacing.AddSpaceIntervals(baseTime, index + 1);

                // baseValue carries the running total between iterations. With a base of 100 and
                // values 5 and 3, positive increments give 105 then 108, and negative increments
                // give 95 then 92. Absolute mode uses each value as is.
                switch (profile.IncrementMode)
                {
                    case ProfileIncrementModes.AbsoluteValue:
                        baseValue = profileValue.Value;
                        break;
                    case ProfileIncrementModes.PositiveIncerments:
                        baseValue = baseValue == null ? profileValue.Value : baseValue + profileValue.Value;
                        break;
                    case ProfileIncrementModes.NegativeIncements:
                        baseValue = baseValue == null ? profileValue.Value : baseValue - profileValue.Value;
                        break;
                    case ProfileIncrementModes.SignedDifference:
                        // The exception escapes Decode and is captured as Error, and Value keeps
                        // the partly filled array.
                        throw new NotSupportedException("IncrementMode");
                    default:
                        throw new IndexOutOfRangeException("IncrementMode");
                }
                
                roundedValue = (baseValue.Value * pulseWeight).Round(prefix);
                Value[i] = new ReadData(valueDateTime,
                                        ReadTypes.Profile,
                                        new List<ParameterBase>
                                        {
                                            new Numeric(Types.Count, roundedValue, unit: Units.M3)
                                        }
                    );

                i++;
            }
        }

        /// <summary>
        /// Throws when the parameter's DIB storage number differs from the profile's, naming the
        /// offending parameter in the message.
        /// </summary>
        private void EnsureStorageNumbersAreEqual(Parameter profile, Parameter parameter, string parameterName)
        {
            if (profile.DIB.Storage != parameter.DIB.Storage)
                throw new Exception(string.Format("{0} storage number = {1} must be equal to profile storage number = {2}",
                    parameterName,
                    parameter.DIB.Storage,
                    profile.DIB.Storage
                    ));
        }

        /// <summary>
        /// Throws when the parameter's VIB unit differs from the profile's, so base and profile
        /// values are in the same unit before being combined.
        /// </summary>
        private void EnsureUnitsAreEqual(Parameter profile, Parameter parameter, string parameterName)
        {
            if (profile.VIB.Unit != parameter.VIB.Unit)
                throw new Exception(string.Format("{0} unit = {1} must be equal to profile unit = {2}",
                    parameterName,
                    parameter.VIB.Unit,
                    profile.VIB.Unit
                    ));
        }

        private void Validate(Parameter profileParameter, Parameter baseTimeParameter, Parameter baseValueParameter)
        {
            if (profileParameter == null) throw new ArgumentNullException("profileParameter");
            if (baseTimeParameter == null) throw new ArgumentNullException("baseTimeParameter");

            var profile = (TypeCompactProfile)profileParameter.DataValue;
            // Incremental modes need a starting value, so only absolute-value profiles may omit
            // the base value.
            if (baseValueParameter == null && profile.Value.IncrementMode != ProfileIncrementModes.AbsoluteValue) throw new ArgumentNullException("baseValueParameter");

            // Only compact profiles without registers are decoded; other VIFE combinable types are
            // rejected.
            if (profileParameter.VIB.VifeCombinableType != VifeCombinableTypes.VIFE_COMPACT_PROFILE_WITHOUT_REGISTERS) throw new ArgumentException("Wrong profileParameter");
            if (profileParameter.DataValue.Invalid) throw new Exception("Profile is invalid");

            if (baseTimeParameter.DataValue.Invalid) throw new Exception("Base time is invalid");
            // Storage 0 is rejected for the base time, and the equality check below then extends
            // that requirement to the profile.
            if (baseTimeParameter.DIB.Storage == 0) throw new Exception(string.Format("Profile storage number can't be equal to 0"));
            EnsureStorageNumbersAreEqual(profileParameter, baseTimeParameter, "Base time");

            // The storage and unit checks apply only when a base value is supplied.
            if (baseValueParameter != null)
            {
                if (baseValueParameter.DataValue.Invalid) throw new Exception("Base value is invalid");
                EnsureStorageNumbersAreEqual(profileParameter, baseValueParameter, "Base value");
                EnsureUnitsAreEqual(profileParameter, baseValueParameter, "Base value");
            }
        }

        #endregion  Privates

        #region Dispose

        /// <summary>
        /// Nothing to release, because this profile subscribes to no events.
        /// </summary>
        public override void Dispose()
        {
        }

        #endregion Dispose
    }
}

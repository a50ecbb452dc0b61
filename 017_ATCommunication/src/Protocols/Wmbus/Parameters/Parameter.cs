/*
 * Models one data record as a DIB, an optional VIB, raw Data bytes and a decoded DataValue. Decode
 * takes the record's data bytes, recomputes ParamLength and picks a value type, first by VIF code
 * and then by data field type. Encode goes the other way: it wraps the value and produces Data.
 * Both end with ParamLength equal to the header plus Data, and ParametersCollection.Encode sums
 * these to size its buffer. The constructor taking a VifeAction rebuilds the VIB, and ToArray
 * serialises the header with or without the data.
 */
using AT.Communication.Protocols.Wmbus.Parameters.Data;
using AT.Communication.Protocols.Wmbus.Parameters.Data.Profile;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Protocols.Wmbus.Parameters
{
	public class Parameter
	{
		public VifeAction VifeAction { get; private set; }
		public Dib DIB { get; protected set; }
		public Vib VIB { get; protected set; }
		public byte[] Data { get; protected set; }
		public TypeBase DataValue { get; protected internal set; }

		// parameter length in bytes
		public int ParamLength { get; private set; }

		protected Parameter()
		{
		}

		/// <summary>
		/// Reuses the source's DIB, Data and DataValue with a rebuilt VIB, then recomputes
		/// ParamLength because the VIFE count may have changed.
		/// </summary>
		public Parameter(Parameter parameter, VifeAction vifeAction)
			: this(parameter.DIB, CreateVib(parameter, vifeAction))
		{
			DataValue = parameter.DataValue;
			Data = parameter.Data;
			VifeAction = vifeAction;
			SetLength();
		}

		/// <summary>
		/// Builds the VIB for a new VifeAction in one of three ways: drop the trailing action VIFE,
		/// append one, or overwrite it. Afterwards the VIF's extension bit is set only if any VIFE
		/// remains.
		/// </summary>
		private static Vib CreateVib(Parameter parameter, VifeAction vifeAction)
		{
			if (parameter.DIB.NoVib)
				throw new ArgumentException("parameter must have VIB");

			// If the action is unchanged, the existing VIB is returned as is.
			if (parameter.VifeAction == vifeAction)
				return parameter.VIB;

			var vib = parameter.VIB;

			byte[] vife;
			if (vifeAction == VifeAction.None)
			{
				// Removing: the last VIFE is dropped and the new last one has its extension bit
				// cleared, since nothing follows it; for example, VIFEs [0x80|x, y] become [x].
				vife = vib.Vife.GetSubArray(0, vib.Vife.Length - 1);
				if (vife.Length != 0)
					vife[vife.Length - 1] = ExtensionBit.Set(vife[vife.Length - 1], false);
			}
			// if new VIFE is added
			else if (parameter.VifeAction == VifeAction.None)
			{
				// Adding: with no VIFEs, the action byte becomes the only one. Otherwise it is
				// appended, and the previous last VIFE gets bit 7 set so it chains to the new
				// byte.
				if (vib.Vife == null || vib.Vife.Length == 0)
					vife = new[] { (byte)vifeAction };
				else
				{
					vife = vib.Vife.Resize(vib.Vife.Length + 1, (byte)vifeAction);
					// change extension bit for last VIFE
					vife[vife.Length - 2] = ExtensionBit.Set(vife[vife.Length - 2], true);
				}
			}
			else
			{
				// Replacing one action with another: the array is cloned before the write, so the
				// source VIB's bytes stay untouched.
				vife = ArrayExtension.Clone(vib.Vife);
				vife[vife.Length - 1] = (byte)vifeAction;
			}

			byte vif = ExtensionBit.Set(vib.Vif, vife.Length != 0);
			return new Vib(vif, vife);
		}

		/// <summary>
		/// Copies references only, so the new Parameter shares its DIB, VIB and Data array with the
		/// source.
		/// </summary>
		public Parameter(Parameter parameter)
		{
			if (parameter == null)
				throw new ArgumentNullException("parameter");

			DIB = parameter.DIB;
			VIB = parameter.VIB;
			DataValue = parameter.DataValue;
			Data = parameter.Data;
			ParamLength = parameter.ParamLength;
		}

		public Parameter(Dib dib, Vib vib)
		{
			DIB = dib;
			VIB = vib;
			// A DIB that says no VIB follows must come with a null VIB, and the reverse; any
			// mismatch throws.
			if (DIB.NoVib != (vib == null))
				throw new Exception("");
		}

		public Parameter(Dib dib, Vib vib, VariableLengthTypes? variableLengthType, int? size)
		{
			DIB = dib;
			VIB = vib;
			if (DIB.NoVib != (vib == null))
				throw new Exception("");

			// Stored on the DIB's data field because sizing and variable-length handling read them
			// from there.
			DIB.DataField.VariableLengthType = variableLengthType;
			DIB.DataField.Size = size;
		}

		public void Decode(byte[] data)
		{
			// Data must hold exactly this record's data bytes, without the DIB and VIB;
			// ParametersCollection.DecodeParameter cuts that slice.
			Data = data;
			SetLength();
			DecodeValue();
		}

		public void Encode(object value)
		{
			// Plain values are wrapped in TypeCommon so that EncodeValue can cast DataValue to the
			// type each branch needs.
			DataValue = value is TypeBase
						? (TypeBase)value
						: new TypeCommon(value);
			EncodeValue();
			// Runs after EncodeValue because ParamLength has to count the freshly produced Data.
			SetLength();
		}

		/// <summary>
		/// Counts one DIF, its DIFEs, one VIF, its VIFEs and the Data bytes; for example, a DIF,
		/// one DIFE, a VIF and 4 data bytes give 7.
		/// </summary>
		protected void SetLength()
		{
			ParamLength = 0;

			if (DIB != null)
			{
				ParamLength += 1;
				if (DIB.Dife != null)
					ParamLength += DIB.Dife.Length;
			}
			if (VIB != null)
			{
				ParamLength += 1;
				if (VIB.Vife != null)
					ParamLength += VIB.Vife.Length;
			}
			if (Data != null)
				ParamLength += Data.Length;
		}

		protected void EncodeValue()
		{
			// VIF-specific encodings take priority; only the VIF codes handled here bypass the
			// data-field switch.
			if (DIB.NoVib == false)
			{
				// Returns here, so the TypeC result is not overwritten by the generic switch below.
				if (VIB.VifeCombinableType == VifeCombinableTypes.VIFE_OBIS_DECLARATION || VIB.VifCode == VIF_CODES.VIF_BUS_ADDRESS)
				{
					var typeC = new TypeC((decimal?)DataValue);
					DataValue = typeC;
					Data = typeC.Encode(DIB.DataField.Type);
					return;
				}

				if (VIB.VifCode == VIF_CODES.VIF_FD_LISTENING_WINDOW_MANAGEMENT)
				{
					var typeL = new TypeL((byte[])DataValue);
					DataValue = typeL;
					Data = typeL.Encode();
					return;
				}

				else if (VIB.VifCode == VIF_CODES.VIF_FD_DAYLIGHT_SAVINGS)
				{
					var typeK = new TypeK((byte[])DataValue);
					DataValue = typeK;
					Data = typeK.Encode();
					return;
				}

				else if (VIB.VifCode == VIF_CODES.VIF_FD_START_DATE_TIME_OF_TARIFF || VIB.VifCode == VIF_CODES.VIF_FD_DATE_AND_TIME_OF_BATTERY_CHANGE)
				{
					// The date/time type follows the data width: 2 bytes gives G, 3 gives J, 4
					// gives F and 6 gives I. For any other width nothing returns here, and the
					// generic switch below encodes the value.
					switch (DIB.DataField.Type)
					{
						case DataFieldTypes.DIF_16_BIT_INTEGER:
							var typeG = new TypeG(DataValue);
							DataValue = typeG;
							Data = typeG.Encode();
							return;
						case DataFieldTypes.DIF_24_BIT_INTEGER:
							var typeJ = new TypeJ(DataValue);
							DataValue = typeJ;
							Data = typeJ.Encode();
							return;
						case DataFieldTypes.DIF_32_BIT_INTEGER:
							var typeF = new TypeF(DataValue);
							DataValue = typeF;
							Data = typeF.Encode();
							return;
						case DataFieldTypes.DIF_48_BIT_INTEGER:
							var typeI = new TypeI(DataValue);
							DataValue = typeI;
							Data = typeI.Encode();
							return;
					}
				}
				else if (VIB.VifCode == VIF_CODES.VIF_DATE_TYPE_G)
				{
					var typeG = new TypeG(DataValue);
					DataValue = typeG;
					Data = typeG.Encode();
					return;
				}
				else if (VIB.VifCode == VIF_CODES.VIF_TIME_AND_DATE_TYPE_F_J_I)
				{
					// Same width-based choice but without the 16-bit case; other widths also fall
					// through to the generic switch.
					switch (DIB.DataField.Type)
					{
						case DataFieldTypes.DIF_24_BIT_INTEGER:
							var typeJ = new TypeJ(DataValue);
							DataValue = typeJ;
							Data = typeJ.Encode();
							return;
						case DataFieldTypes.DIF_32_BIT_INTEGER:
							var typeF = new TypeF(DataValue);
							DataValue = typeF;
							Data = typeF.Encode();
							return;
						case DataFieldTypes.DIF_48_BIT_INTEGER:
							var typeI = new TypeI(DataValue);
							DataValue = typeI;
							Data = typeI.Encode();
							return;
					}
				}
			}

			switch (DIB.DataField.Type)
			{
				case DataFieldTypes.DIF_NO_DATA:
					Data = null;
					break;
				case DataFieldTypes.DIF_8_BIT_INTEGER:
				case DataFieldTypes.DIF_16_BIT_INTEGER:
				case DataFieldTypes.DIF_24_BIT_INTEGER:
				case DataFieldTypes.DIF_32_BIT_INTEGER:
				case DataFieldTypes.DIF_48_BIT_INTEGER:
				case DataFieldTypes.DIF_64_BIT_INTEGER:
					var typeB = new TypeB((decimal?)DataValue);
					DataValue = typeB;
					Data = typeB.Encode(DIB.DataField.Type);
					break;
				case DataFieldTypes.DIF_32_BIT_REAL:
					var typeH = new TypeH(DataValue);
					DataValue = typeH;
					Data = typeH.Encode();
					break;
				case DataFieldTypes.DIF_SELECTION_FOR_READOUT:
					// A readout selection carries no data bytes, but as an empty array rather than
					// null.
					Data = ArrayExtension.Empty;
					break;
				case DataFieldTypes.DIF_2_DIGIT_BCD:
				case DataFieldTypes.DIF_4_DIGIT_BCD:
				case DataFieldTypes.DIF_6_DIGIT_BCD:
				case DataFieldTypes.DIF_8_DIGIT_BCD:
				case DataFieldTypes.DIF_12_DIGIT_BCD:
					var typeA = new TypeA((decimal?)DataValue);
					DataValue = typeA;
					Data = typeA.Encode(DIB.DataField.Type);
					break;
				case DataFieldTypes.DIF_VARIABLE_LENGTH:
					// Variable-length encoding reads this Parameter itself, so DataValue and the
					// data field's length settings must already be set.
					Data = VariableLength.EncodeData(this);
					break;
				case DataFieldTypes.DIF_SPECIAL_FUNCTION:
					// Special-function data is passed through as raw bytes.
					Data = (byte[])DataValue;
					break;
			}
		}

		protected void DecodeValue()
		{
			if (DIB.NoVib == false)
			{
				// Compact profiles are decoded whole from Data and skip all the other handling.
				if (VIB.VifeCombinableType == VifeCombinableTypes.VIFE_COMPACT_PROFILE_WITHOUT_REGISTERS)
				{
					if (DIB.Storage < 8)
						throw new Exception("The compact profiles without registers shall start with the storage number 8");

					var typeCompactProfile = new TypeCompactProfile();
					typeCompactProfile.Decode(Data);
					DataValue = typeCompactProfile;
					return;
				}
				else if (VIB.VifeCombinableType == VifeCombinableTypes.VIFE_OBIS_DECLARATION || VIB.VifCode == VIF_CODES.VIF_BUS_ADDRESS)
				{
					DataValue = new TypeC(Data, DIB.DataField.Type);
					return;
				}
			}

			// This rechecks with VIB != null; given the constructor rule, it matches DIB.NoVib ==
			// false.
			if (VIB != null)
			{
				if (VIB.VifCode == VIF_CODES.VIF_FD_LISTENING_WINDOW_MANAGEMENT)
				{
					DataValue = new TypeL(Data);
					return;
				}
				else if (VIB.VifCode == VIF_CODES.VIF_FD_DAYLIGHT_SAVINGS)
				{
					DataValue = new TypeK(Data);
					return;
				}
				else if (VIB.VifCode == VIF_CODES.VIF_FD_START_DATE_TIME_OF_TARIFF || VIB.VifCode == VIF_CODES.VIF_FD_DATE_AND_TIME_OF_BATTERY_CHANGE)
				{
					// Same width-based choice as in EncodeValue; an unlisted width drops to the
					// generic switch.
					switch (DIB.DataField.Type)
					{
						case DataFieldTypes.DIF_16_BIT_INTEGER:
							DataValue = new TypeG(Data);
							return;
						case DataFieldTypes.DIF_24_BIT_INTEGER:
							DataValue = new TypeJ(Data);
							return;
						case DataFieldTypes.DIF_32_BIT_INTEGER:
							DataValue = new TypeF(Data);
							return;
						case DataFieldTypes.DIF_48_BIT_INTEGER:
							DataValue = new TypeI(Data);
							return;
					}
				}
				else if (VIB.VifCode == VIF_CODES.VIF_DATE_TYPE_G)
				{
					DataValue = new TypeG(Data);
					return;
				}
				else if (VIB.VifCode == VIF_CODES.VIF_TIME_AND_DATE_TYPE_F_J_I)
				{
					switch (DIB.DataField.Type)
					{
						case DataFieldTypes.DIF_24_BIT_INTEGER:
							DataValue = new TypeJ(Data);
							return;
						case DataFieldTypes.DIF_32_BIT_INTEGER:
							DataValue = new TypeF(Data);
							return;
						case DataFieldTypes.DIF_48_BIT_INTEGER:
							DataValue = new TypeI(Data);
							return;
					}
				}
			}

			switch (DIB.DataField.Type)
			{
				case DataFieldTypes.DIF_NO_DATA:
					DataValue = null;
					break;
				case DataFieldTypes.DIF_8_BIT_INTEGER:
				case DataFieldTypes.DIF_16_BIT_INTEGER:
				case DataFieldTypes.DIF_24_BIT_INTEGER:
				case DataFieldTypes.DIF_32_BIT_INTEGER:
				case DataFieldTypes.DIF_48_BIT_INTEGER:
				case DataFieldTypes.DIF_64_BIT_INTEGER:
					DataValue = new TypeB(Data, DIB.DataField.Type);
					break;
				case DataFieldTypes.DIF_32_BIT_REAL:
					DataValue = new TypeH(Data);
					break;
				case DataFieldTypes.DIF_2_DIGIT_BCD:
				case DataFieldTypes.DIF_4_DIGIT_BCD:
				case DataFieldTypes.DIF_6_DIGIT_BCD:
				case DataFieldTypes.DIF_8_DIGIT_BCD:
				case DataFieldTypes.DIF_12_DIGIT_BCD:
					DataValue = new TypeA(Data, DIB.DataField.Type);
					break;
				case DataFieldTypes.DIF_VARIABLE_LENGTH:
					// Data[0] is the length byte that DataField.GetDataSize kept in the slice.
					// Size is derived from it, while the value is decoded from the whole slice.
					DIB.DataField.Lvar = Data[0];
					DIB.DataField.VariableLengthType = VariableLength.GetVariableLengthType((byte)DIB.DataField.Lvar);
					DIB.DataField.Size = VariableLength.GetLength(Data[0]); // number of bytes expected
					DataValue = VariableLength.DecodeBytes(Data);
					break;
				case DataFieldTypes.DIF_SPECIAL_FUNCTION:
					// Special-function bytes stay in Data, and DataValue is left as it was.
					break;
			}

			// Runs after the generic switch and re-wraps the numeric day decoded there as a
			// WmbusDayOfWeek; for example, a decoded 3 becomes (WmbusDayOfWeek)3. A null value is
			// left unchanged.
			if (DIB.NoVib == false && VIB.VifCode == VIF_CODES.VIF_FD_DAY_OF_WEEK)
			{
				var value = (decimal?)DataValue;
				if (value != null)
					DataValue = new TypeCommon((WmbusDayOfWeek)(int)value.Value);
			}
		}

		public override string ToString()
		{
			return string.Format("DIB[{0}] VIB[{1}] Value[{2}]",
								 DIB,
								 VIB != null ? VIB.ToString() : string.Empty,
								 DataValue != null ? DataValue.ToString() : string.Empty);
		}

		/// <summary>
		/// Header only: DIF, DIFEs, VIF and VIFEs, without any data.
		/// </summary>
		public string DrhToArrayString()
		{
			return ArrayExtension.ToString(ToArray(false));
		}

		public string ToArrayString()
		{
			return ArrayExtension.ToString(ToArray(true));
		}

		/// <summary>
		/// Sizes the array first, then copies in the same order SetLength counts; for example, a
		/// DIF, a VIF and 2 data bytes give 2 bytes without data and 4 with.
		/// </summary>
		public byte[] ToArray(bool withData)
		{
			var size = 0;
			if (DIB != null)
			{
				size += 1;

				if (DIB.Dife != null)
					size += DIB.Dife.Length;
			}
			if (VIB != null)
			{
				size += 1;

				if (VIB.Vife != null)
					size += VIB.Vife.Length;
			}
			if (withData && Data != null)
				size += Data.Length;

			var data = new byte[size];

			var index = 0;
			if (DIB != null)
			{
				data[index] = DIB.Dif;
				index += 1;

				if (DIB.Dife != null && DIB.Dife.Length != 0)
				{
					Array.Copy(DIB.Dife, 0, data, index, DIB.Dife.Length);
					index += DIB.Dife.Length;
				}
			}
			if (VIB != null)
			{
				data[index] = VIB.Vif;
				index += 1;

				if (VIB.Vife != null && VIB.Vife.Length != 0)
				{
					Array.Copy(VIB.Vife, 0, data, index, VIB.Vife.Length);
					index += VIB.Vife.Length;
				}
			}
			if (withData && Data != null)
				Array.Copy(Data, 0, data, index, Data.Length);

			return data;
		}
	}
}

/*
 * Holds a set of Parameters and converts between them and a byte buffer. Decode walks the buffer
 * record by record through DecodeParameter. That method reads a DIB with its DIFE chain, then a
 * VIB with its VIFE chain when the DIB has one, then a data slice sized by the data field. Encode
 * appends each Parameter's DIB, VIB and Data to an existing array, sized from the summed
 * ParamLength values. Failures in either direction are stored in Error instead of being thrown.
 */
using System;
using System.Collections.Generic;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Wmbus.Parameters
{
	public class ParametersCollection
	{
		public ICollection<Parameter> Parameters { get; private set; }
		public Exception Error { get; private set; }

		public bool HasError
		{
			get { return Error != null; }
		}

		public ParametersCollection(byte[] data)
		{
			Parameters = new List<Parameter>();
			Decode(data);
		}

		public ParametersCollection()
			: this(new List<Parameter>())
		{
		}

		public ParametersCollection(ICollection<Parameter> parameters)
		{
			if (parameters == null)
				throw new ArgumentNullException("parameters");

			Parameters = parameters;
		}

		/// <summary>
		/// Parameters to write are rebuilt with VifeAction.None, and readout selections become
		/// ParameterReadout; writes come first in the list.
		/// </summary>
		public ParametersCollection(IEnumerable<Parameter> parametersToWrite, IEnumerable<Parameter> parametersToSelectForReadout)
		{
			var parameters = new List<Parameter>();

			if (parametersToWrite != null)
				foreach (var parameter in parametersToWrite)
					parameters.Add(new Parameter(parameter,VifeAction.None));

			if (parametersToSelectForReadout != null)
				foreach (var parameter in parametersToSelectForReadout)
					parameters.Add(new ParameterReadout(parameter));

			Parameters = parameters;
		}

		public void Decode(byte[] data)
		{
			try
			{
				if (data == null)
					throw new ArgumentNullException("data");

				var index = 0;
				while (data.Length > index)
				{
					// A 0x2F byte between records is skipped without producing a Parameter.
					if (data[index] == 0x2F)
					{
						index += 1;
						continue;
					}

					var parameter = DecodeParameter(data, ref index);
					if (parameter == null)
						continue;

					Parameters.Add(parameter);
				}
			}
			catch (Exception ex)
			{
				// Parameters decoded before the failure stay in the list.
				Error = ex;
			}
		}

		public static Parameter DecodeParameter(byte[] data, ref int pointer)
		{
			var dib = GetDib(ref pointer, data);
			if (dib == null)
			{
				pointer += 1;
				return null;
			}

			var vib = dib.NoVib ? null : GetVib(ref pointer, data);

			// The size is measured at the position just after the header, so for variable length
			// it reads the length byte found there.
			var dataSize = dib.GetDataSize(data, pointer);
			var singleData = data.GetSubArray(pointer, dataSize);
			var parameter = new Parameter(dib, vib);
			parameter.Decode(singleData);
			// The pointer advances only after decoding, so the loop in Decode resumes at the next
			// DIF.
			pointer += dataSize;
			return parameter;
		}

		public void Encode(ref byte[] array)
		{
			try
			{
				if (Parameters == null)
					return;

				// The buffer is sized solely from ParamLength, so each Parameter must have gone
				// through Decode, Encode or a constructor that calls SetLength.
				var dataLength = 0;
				foreach (var parameter in Parameters)
				{
					dataLength += parameter.ParamLength;
				}

				int index;
				byte[] data;
				if (array != null)
				{
					data = new byte[array.Length + dataLength];
					Array.Copy(array, data, array.Length);
					index = array.Length;
				}
				else
				{
					data = new byte[dataLength];
					index = 0;
				}

				foreach (var data1 in Parameters)
				{
					SetDib(data1.DIB, ref index, data);
					if (data1.DIB.NoVib == false)
						SetVib(data1.VIB, ref index, data);
					data1.Data.CopyTo(data, index);
					index += data1.Data.Length;
				}
				// The caller's array is replaced only after every record has been written, so on
				// failure it keeps its old contents.
				array = data;
			}
			catch (Exception ex)
			{
				Error = ex;
			}
		}

		private static Dib GetDib(ref int pointer, byte[] data)
		{
			var dif = data[pointer];
			var moreDifes = dif;
			pointer += 1;
			var difeStart = pointer;

			// Each byte with bit 7 set announces another one; for example, 0x84 0x10 reads DIF
			// 0x84 and DIFE [0x10] and leaves the pointer two bytes on.
			while ((moreDifes & 0x80) > 0)
			{
				// Throws if the chain runs past the end of the buffer.
				if (pointer >= data.Length)
					throw new ArgumentOutOfRangeException();

				moreDifes = data[pointer];
				pointer += 1;
			}

			var dife = pointer == difeStart
						? ArrayExtension.Empty
						: data.GetSubArray(difeStart, pointer - difeStart);

			return new Dib(dif, dife);
		}

		private static Vib GetVib(ref int pointer, byte[] data)
		{
			var vif = data[pointer];
			var moreVifes = vif;
			pointer += 1;
			var vifeStart = pointer;

			while ((moreVifes & 0x80) > 0)
			{
				if (pointer >= data.Length)
					throw new ArgumentOutOfRangeException();

				moreVifes = data[pointer];
				pointer += 1;
			}

			var vife = pointer == vifeStart
						? ArrayExtension.Empty
						: data.GetSubArray(vifeStart, pointer - vifeStart);

			return new Vib(vif, vife);
		}

		private void SetDib(Dib dib, ref int pointer, byte[] data)
		{
			if (dib == null)
				throw new ArgumentNullException("dib", "dib can`t be null");

			data[pointer] = dib.Dif;
			pointer += 1;
			// The DIFEs are copied as they are; no extension bits are adjusted here.
			dib.Dife.CopyTo(data, pointer);
			pointer += dib.Dife.Length;
		}

		private void SetVib(Vib vib, ref int pointer, byte[] data)
		{
			if (vib == null)
				throw new ArgumentNullException("vib", "vib can`t be null");

			data[pointer] = vib.Vif;
			pointer += 1;
			vib.Vife.CopyTo(data, pointer);
			pointer += vib.Vife.Length;
		}
	}
}

/*
 * Template for retransmitter headers. The public Decode and Encode clear Exception, store or
 * produce EncodedData and call the abstract OnDecode or OnEncode. Any exception from them is
 * caught, passed to OnExeceptionChanging and kept in Exception. A failed Decode returns null, so
 * callers must test the result or HasError instead of catching.
 */
using AT.Communication.Protocols.Wmbus.Data;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace AT.Communication.Devices.Wmbus.Retransmitters.Data.Header
{
	/// <summary>
	/// Nagłówek retransmitera
	/// </summary>
	public abstract class RetransmitterHeaderBase : IDisposable
	{
		#region Properties

		/// <summary>
		/// Ci field
		/// </summary>
		public abstract CiFieldTypes CiField { get; }

		/// <summary>
		/// RdLength
		/// </summary>
		public abstract byte RdLength { get; set; }

		/// <summary>
		/// Zakodowane dane
		/// </summary>
		public byte[] EncodedData { get; set; }

		/// <summary>
		/// Wyjątek
		/// </summary>
		public Exception Exception { get; set; }

		/// <summary>
		/// Czy wystąpił błąd
		/// </summary>
		public bool HasError
		{
			get
			{
				return Exception != null;
			}
		}

		#endregion

		#region Destructors

		/// <summary>
		/// The finalizer only calls Dispose(false); there are no unmanaged resources, and Dispose
		/// merely drops references.
		/// </summary>
		~RetransmitterHeaderBase()
		{
			Dispose(false);
		}

		#endregion

		#region Methods	

		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Ignores the disposing flag and clears both properties in every case.
		/// </summary>
		public virtual void Dispose(bool disposing)
		{
			EncodedData = null;
			Exception = null;
		}

		/// <summary>
		/// DebuggerStepThrough makes the debugger step over this wrapper instead of into it.
		/// </summary>
		[DebuggerStepThrough]
		public List<IRetransmitterData> Decode(byte[] encodedData)
		{
			try
			{
				// Cleared first so an error from an earlier call does not linger after a
				// successful decode.
				Exception = null;
				EncodedData = encodedData;

				return OnDecode(encodedData);
			}
			catch (Exception ex)
			{
				OnExeceptionChanging(ex);
				return null;
			}
		}

		protected abstract List<IRetransmitterData> OnDecode(byte[] encodedData);

		/// <summary>
		/// Overridable hook; any override that does not call this leaves Exception unset, and
		/// HasError then reads false.
		/// </summary>
		protected virtual void OnExeceptionChanging(Exception exception)
		{
			Exception = exception;
		}

		[DebuggerStepThrough]
		public void Encode()
		{
			try
			{
				Exception = null;
				EncodedData = OnEncode();
			}
			catch (Exception ex)
			{
				OnExeceptionChanging(ex);
			}
		}

		protected abstract byte[] OnEncode();
		#endregion
	}
}

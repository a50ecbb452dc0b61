/*
 * Base for fixed-length application-layer headers. Decode and Encode check that Lenght bytes fit
 * at the given index and then delegate to the subclass. Exceptions raised there are caught and
 * stored in Exception, so callers check HasError afterwards.
 */
using System;
using AT.Communication.Protocols.EncodedData;

namespace AT.Communication.Protocols.Wmbus.ApplicationData.Headers
{
	public abstract class HeaderBase
	{
		public abstract int Lenght {
			get;
		}

		protected abstract void OnDecode (int index, byte[] encodedDataSource);

		protected abstract void OnEncode (int index, byte[] encodedDataDestination);

		public Exception Exception {
			get ;
			protected set ;
		}
		
		public bool HasError {
			get {
				return Exception != null;
			}
		}

		public void Decode (int index, byte[] encodedDataSource)
		{
			try {
				// Example: with Lenght 4 and index 1, the array needs at least 5 bytes.
				if (index + Lenght > encodedDataSource.Length) {
					throw new ArgumentException ();
				}

				Exception = null;

				OnDecode (index, encodedDataSource);

			} catch (Exception ex) {
				OnExeceptionChanging (ex);
			}
		}

		/// <summary>
		/// Single place where caught errors are recorded; subclasses can override it to react.
		/// </summary>
		protected virtual void OnExeceptionChanging (Exception exception)
		{
			Exception = exception;
		}

		public void Encode (int index, byte[] encodedDataDestination)
		{
			try {
				if (index + Lenght > encodedDataDestination.Length) {
					throw new ArgumentException ();
				}

				Exception = null;

				OnEncode (index, encodedDataDestination);

			} catch (Exception ex) {
				OnExeceptionChanging (ex);
			}
		}
	}	
}

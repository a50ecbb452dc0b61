/*
 * Flattens a sequence of sequences into one stream of elements, skipping inner sequences that are
 * null or empty. MoveNext first drains the current inner enumerator. It then advances the outer
 * one until an inner sequence yields an element. For example, [[1], [], null, [2, 3]] yields 1, 2,
 * 3.
 */
using System.Collections;
using System.Collections.Generic;

namespace AT.Collections.Dictionaries
{
	public class NestedEnumerator<TEnumerable,T> : IEnumerator<T> where TEnumerable : IEnumerable<T>
	{
		#region Fields

		private IEnumerator<TEnumerable> _enumerator;
		private IEnumerator<T> _innerEnumerator;
		/// <summary>
		/// Becomes true once the first inner enumerator exists; Dispose uses it to decide whether
		/// an inner enumerator needs disposing.
		/// </summary>
		private bool _isEnumerator2Available;

		#endregion

		#region Constructors

		public NestedEnumerator(IEnumerable<TEnumerable> list)
		{
			if (list == null)
			{
				throw new System.ArgumentNullException("list");
			}
			_enumerator = list.GetEnumerator();
		}

		#endregion

		#region Methods

		public bool MoveNext()
		{
			if (_isEnumerator2Available)
			{
				if (_innerEnumerator.MoveNext())
				{
					return true;
				}
			}

			while (_enumerator.MoveNext())
			{
				if (_enumerator.Current != null)
				{
					_innerEnumerator = _enumerator.Current.GetEnumerator();
					_isEnumerator2Available = true;
					if (_innerEnumerator.MoveNext())
					{
						return true;
					}
				}
			}

			return false;
		}

		void IEnumerator.Reset()
		{
			_enumerator.Reset();
			_isEnumerator2Available = false;
			_innerEnumerator = null;
		}

		#endregion

		#region Properties

		object IEnumerator.Current
		{
			// Valid only after MoveNext has returned true.
			get { return _innerEnumerator.Current; }
		}

		T IEnumerator<T>.Current
		{
			get { return _innerEnumerator.Current; }
		}

		#endregion

		#region IDisposable Implementation

		public void Dispose()
		{
			if (_isEnumerator2Available)
			{
				_innerEnumerator.Dispose();
				_innerEnumerator = null;
			}

			_enumerator.Dispose();
			_enumerator = null;
		}
		#endregion
	}
}

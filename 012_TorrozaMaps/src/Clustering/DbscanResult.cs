using System.Collections.Generic;

namespace Torroza.Maps.Clustering
{
	/// <summary>
	/// The clusters found, by cluster number from 1, and the points that belong to none.
	/// </summary>
	public class DbscanResult<T>
	{
		public IDictionary<int, DbscanPoint<T>[]> Clusters { get; } = new Dictionary<int, DbscanPoint<T>[]>();

		public IList<DbscanPoint<T>> Noise { get; } = new List<DbscanPoint<T>>();
	}
}

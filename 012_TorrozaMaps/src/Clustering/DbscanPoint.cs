namespace Torroza.Maps.Clustering
{
	/// <summary>
	/// A feature with its DBSCAN state: visited or not, and the cluster it joined (0 for noise).
	/// </summary>
	public class DbscanPoint<T>
	{
		public DbscanPoint(T feature)
		{
			Feature = feature;
		}

		public T Feature { get; }

		internal bool IsVisited { get; set; }

		internal int ClusterId { get; set; }
	}
}

/*
 * Clusters an array of items under a caller-supplied distance. Each item is wrapped in a
 * DbscanPoint that holds its visit flag and cluster number, and the points are scanned once. Every
 * neighbourhood is found by comparing against all points, so a run costs on the order of n² metric
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torroza.Maps.Clustering
{
	/// <summary>
	/// Density-based clustering: a point with at least minimumPoints points (itself included) within
	/// epsilon starts or grows a cluster; every point reachable that way joins it; the rest is noise.
	/// </summary>
	public class DbscanAlgorithm<T>
	{
		private readonly Func<T, T, double> _metric;

		public DbscanAlgorithm(Func<T, T, double> metric)
		{
			_metric = metric ?? throw new ArgumentNullException(nameof(metric));
		}

		public DbscanResult<T> ComputeClusterDbscan(T[] allPoints, double epsilon, int minimumPoints)
		{
			var points = allPoints.Select(e => new DbscanPoint<T>(e)).ToArray();
			var clusterId = 0;
			// Where is lazy, so points marked visited while a cluster grows are skipped when the
			// loop reaches them.
			foreach (var point in points.Where(e => !e.IsVisited))
			{
				point.IsVisited = true;
				var neighbours = RegionQuery(points, point, epsilon);
				// A sparse point is marked visited but stays at cluster 0; a later cluster can
				// still take it in at the check below, as a border point.
				if (neighbours.Count < minimumPoints)
					continue;

				clusterId++;
				point.ClusterId = clusterId;
				for (var i = 0; i < neighbours.Count; i++)
				{
					var neighbour = neighbours[i];
					if (!neighbour.IsVisited)
					{
						neighbour.IsVisited = true;
						var reachable = RegionQuery(points, neighbour, epsilon);
						// Only dense neighbours extend the list; the index loop then walks the
						// added points too.
						if (reachable.Count >= minimumPoints)
							neighbours.AddRange(reachable.Where(e => !neighbours.Contains(e)));
					}
					if (neighbour.ClusterId == 0)
						neighbour.ClusterId = clusterId;
				}
			}

			var result = new DbscanResult<T>();
			foreach (var cluster in points.Where(e => e.ClusterId > 0).GroupBy(e => e.ClusterId))
				result.Clusters.Add(cluster.Key, cluster.ToArray());
			foreach (var noise in points.Where(e => e.ClusterId == 0))
				result.Noise.Add(noise);
			return result;
		}

		private List<DbscanPoint<T>> RegionQuery(IEnumerable<DbscanPoint<T>> points, DbscanPoint<T> point, double epsilon)
		{
			return points.Where(e => _metric(point.Feature, e.Feature) <= epsilon).ToList();
		}
	}
}

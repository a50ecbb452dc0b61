/*
 * Checks density clustering of coordinate pairs under a flat Euclidean distance. The same nine
 * points are clustered with epsilon 0.005, first with a minimum of 2 and then of 3. Each run
 * asserts the cluster count, the cluster sizes, which cluster the chain falls in and the noise.
 */
using System;
using System.Linq;
using Torroza.Maps.Clustering;
using Xunit;

namespace Torroza.Tests
{
    public class MapsTests
    {
        /// <summary>
        /// Treats both items as plain planar coordinates, so epsilon is in the same units as the
        /// pairs themselves.
        /// </summary>
        static double Distance(Tuple<double, double> a, Tuple<double, double> b) =>
            Math.Sqrt((a.Item1 - b.Item1) * (a.Item1 - b.Item1) + (a.Item2 - b.Item2) * (a.Item2 - b.Item2));

        [Fact]
        public void DbscanGroupsDensePointsAndLeavesTheRestAsNoise()
        {
            var points = new[]
            {
                Tuple.Create(54.400, 18.600), Tuple.Create(54.401, 18.601), Tuple.Create(54.402, 18.600),
                Tuple.Create(52.200, 21.000), Tuple.Create(52.201, 21.000),
                Tuple.Create(50.000, 19.900),
                // a chain: each step within epsilon of the next, the ends far apart
                Tuple.Create(51.000, 17.000), Tuple.Create(51.004, 17.000), Tuple.Create(51.008, 17.000),
            };
            var result = new DbscanAlgorithm<Tuple<double, double>>(Distance).ComputeClusterDbscan(points, 0.005, 2);

            Assert.Equal(3, result.Clusters.Count);
            var sizes = result.Clusters.Values.Select(c => c.Length).OrderBy(n => n).ToArray();
            Assert.Equal(new[] { 2, 3, 3 }, sizes);
            // The chain's ends are 0.008 apart, beyond epsilon, yet share a cluster because each
            // is 0.004 from the middle point.
            Assert.Contains(result.Clusters.Values, c => c.Any(p => p.Feature.Item1 == 51.000) && c.Any(p => p.Feature.Item1 == 51.008));
            Assert.Equal(Tuple.Create(50.000, 19.900), result.Noise.Single().Feature);

            // with a higher minimum the pair is no longer dense enough
            result = new DbscanAlgorithm<Tuple<double, double>>(Distance).ComputeClusterDbscan(points, 0.005, 3);
            // The pair falls apart and its two points join the lone point as noise, three in all.
            Assert.Equal(2, result.Clusters.Count);
            Assert.Equal(3, result.Noise.Count);
        }
    }
}

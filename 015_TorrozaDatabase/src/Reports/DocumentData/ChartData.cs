/*
 * Describes a chart for a report: titles, series labels, size as percentages and the table it
 * draws from. SourceDataAxis holds KeyValuePair values, which XmlSerializer cannot rebuild because
 * their properties are read-only. It is therefore ignored, and SourceDataAxisTmp carries the same
 * pairs under the element name SourceDataAxis. Dispose releases the source table and drops the
 * arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Torroza.Database.Reports.DocumentData
{
    public class ChartData : IDisposable
    {
        public ChartData() { }
        public ChartData(bool newPage, string title, string axisXTitle, string axisYTitle, string[] seriesLabel, int percentageWidth, int percentageHeight)
        {
            NewPage = newPage;
            Title = title;
            AxisXTitle = axisXTitle;
            AxisYTitle = axisYTitle;
            SeriesLabel = seriesLabel;
            PercentageWidth = percentageWidth;
            PercentageHeight = percentageHeight;

            // One pair per series label, all starting as (0, 0); with no labels the array is empty
            // rather than null.
            SourceDataAxis = new KeyValuePair<int, int>[SeriesLabel == null ? 0 : SeriesLabel.Count()];
        }
        public bool NewPage { get; set; }

        public string Title { get; set; }
        
        public int PercentageWidth { get; set; }

        public int PercentageHeight { get; set; }

        public string AxisXTitle { get; set; }

        public string AxisYTitle { get; set; }

        public string[] SeriesLabel { get; set; }

        public TableData SoureData { get; set; }

        [XmlIgnore]
        public KeyValuePair<int, int>[] SourceDataAxis { get; set; }
        [XmlElement("SourceDataAxis")]
        public SerializableKeyValuePair<int, int>[] SourceDataAxisTmp
        {
            get {
                if (SourceDataAxis != null)
                {
                    // Copies the pairs in order into serializable pairs; a null array round-trips
                    // as null.
                    var tmp = new SerializableKeyValuePair<int, int>[SourceDataAxis.Length];
                    var i = 0;
                    SourceDataAxis.ToList().ForEach(e => tmp[i++] = new SerializableKeyValuePair<int, int>(e.Key, e.Value));
                    return tmp;
                }
                return null;
            }
            set {
                if (value == null)
                {
                    SourceDataAxis = null;
                    return;
                }
                // Rebuilds a fresh array from the deserialized pairs, keeping their order.
                SourceDataAxis = new KeyValuePair<int, int>[value.Length];
                for (int i = 0; i < value.Length; i++)
                    SourceDataAxis[i] = new KeyValuePair<int, int>(value[i].Key, value[i].Value);
            }
        }

        public int FirstDataRowIndex = 1;

        public bool Reverse = false;

        public void Dispose()
        {
            // SoureData is set to null after disposing, so a second call does not dispose it
            // again.
            if (SoureData != null)
            {
                SoureData.Dispose();
                SoureData = null;
            }

            SeriesLabel = null;
            SourceDataAxis = null;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Torroza.Assets.Settings.Models;
using Torroza.Models;
using Torroza.Models.Reads;
using Torroza.Models.Routes;

namespace Torroza.Database.Helpers
{
    /// <summary>
    /// Flags a measurement point's newest qualifying read when the water volume barely changed
    /// over a long enough span.
    /// </summary>
    public class GenerateAlarmsStandingWaterMeters
    {
        /// <summary>
        /// The constructor runs the generation immediately. Being protected, it is reachable only
        /// from derived types.
        /// </summary>
        protected GenerateAlarmsStandingWaterMeters(IModelsSet iModelsSet, AlarmsStandingWaterMetersSettings alarmsStandingWaterMetersSettings)
        {
            if (iModelsSet == null)
                throw new ArgumentNullException(nameof(iModelsSet));
            if(alarmsStandingWaterMetersSettings == null)
                throw new ArgumentNullException(nameof(alarmsStandingWaterMetersSettings));
            Generate(iModelsSet, alarmsStandingWaterMetersSettings);
        }

        internal static void Generate(IModelsSet modelsSet, AlarmsStandingWaterMetersSettings alarmsStandingWaterMetersSettings)
        {
            if (!alarmsStandingWaterMetersSettings.IsGenerateAlarm)
                return;
            // With no read type enabled, no read can match, so the loop is skipped.
            List<ReadTypes> readTypes = GetReadTypes(alarmsStandingWaterMetersSettings);
            if (readTypes.Count == 0)
                return;
            foreach (IMeasurementPoint mp in modelsSet.MeasurementPointCollection)
            {
                // Takes the two newest reads of the enabled types. Points with fewer are
                // ignored, and reads with equal dates keep their source order.
                IRead[] reads = mp.Reads.Where(e => readTypes.Contains(e.ReadType)).OrderByDescending(ob => ob.MeasurementDate).Take(2).ToArray();
                if (reads.Count() == 2)
                {
                    IRead readN = reads.First();
                    IRead readS = reads.Last();
                    if (readN.Data.OfType<IWaterMeterRead>().Any() && readS.Data.OfType<IWaterMeterRead>().Any())
                    {
                        // readN is the newer read, so this difference is positive; Math.Abs
                        // keeps the check independent of the order. For example, 31 March and
                        // 1 March give 30, which passes DiffDays 30.
                        double diffDays = readN.MeasurementDate.Date.Subtract(readS.MeasurementDate.Date).TotalDays;
                        // Only the first water-meter entry of each read is compared. A null volume
                        // on either side makes the difference null.
                        decimal? diffVolume = readN.Data.OfType<IWaterMeterRead>().First().Volume - readS.Data.OfType<IWaterMeterRead>().First().Volume;

                        // A missing volume counts as no change, so it raises the alarm.
                        if(Math.Abs(diffDays) >= alarmsStandingWaterMetersSettings.DiffDays)
                            if (!diffVolume.HasValue || Math.Abs(diffVolume.Value) <= alarmsStandingWaterMetersSettings.DiffVolume)
                                reads.First().HasAlarmsStandingMeters = true;
                    }
                }
            }
        }

        static List<ReadTypes> GetReadTypes(AlarmsStandingWaterMetersSettings alarmsStandingWaterMetersSettings)
        {
            List<ReadTypes> readTypes = new List<ReadTypes>();

            if (alarmsStandingWaterMetersSettings.IsInstantRead)
                readTypes.Add(ReadTypes.Instant);
            if (alarmsStandingWaterMetersSettings.IsLoggedRead)
                readTypes.Add(ReadTypes.Logged);
            if (alarmsStandingWaterMetersSettings.IsManualInkasentRead)
                readTypes.Add(ReadTypes.ManualInkasent);
            if (alarmsStandingWaterMetersSettings.IsManualReciverRead)
                readTypes.Add(ReadTypes.ManualReciver);

            return readTypes;
        }
    }
}

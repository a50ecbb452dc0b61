/*
 * Flags standing water meters. On construction, if alarm generation is enabled and at least one
 * read type is selected, it scans every measurement point and marks the newest read when the water
 * volume barely changed over a long enough span. The settings choose which read types count and
 * supply the day and volume thresholds. All the work happens inside the constructor, so creating
 * the object is the action. It sets HasAlarmsStandingMeters on reads reached through the models
 * set and keeps no result of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torroza.Assets.Settings.Models;
using Torroza.Models;
using Torroza.Models.Reads;

namespace Torroza.Database.Helpers
{
    public class GenerateAlarmsStandingWaterMeters
    {
        private readonly AlarmsStandingWaterMetersSettings _alarmsStandingWaterMetersSettings;
        private readonly IModelsSet _iModelsSet;
        private ReadTypes[] _readTypes;

        public GenerateAlarmsStandingWaterMeters(IModelsSet iModelsSet, AlarmsStandingWaterMetersSettings alarmsStandingWaterMetersSettings)
        {
            if (iModelsSet==null)
                throw new ArgumentNullException("iModelsSet");
            if (alarmsStandingWaterMetersSettings==null)
                throw new ArgumentNullException("alarmsStandingWaterMetersSettings");
            // When alarms are disabled the constructor returns before storing anything, so the
            // fields stay null and Generate is never called.
            if (!alarmsStandingWaterMetersSettings.IsGenerateAlarm)
                return;

            _alarmsStandingWaterMetersSettings = alarmsStandingWaterMetersSettings;
            _iModelsSet = iModelsSet;

            var readTypes = new List<ReadTypes>();

            if (_alarmsStandingWaterMetersSettings.IsInstantRead)
                readTypes.Add(ReadTypes.Instant);
            if (_alarmsStandingWaterMetersSettings.IsLoggedRead)
                readTypes.Add(ReadTypes.Logged);
            if (_alarmsStandingWaterMetersSettings.IsManualInkasentRead)
                readTypes.Add(ReadTypes.ManualInkasent);
            if (_alarmsStandingWaterMetersSettings.IsManualReciverRead)
                readTypes.Add(ReadTypes.ManualReciver);
            
            // With no read type selected no read could qualify, so generation is skipped.
            if (readTypes.Count==0)
                return;

            _readTypes = readTypes.ToArray();

            Generate();
        }

        private void Generate()
        {
            foreach(var mp in _iModelsSet.MeasurementPointCollection)
            {
                // Only the two newest reads of the selected types are taken, in descending date
                // order. A point with fewer than two such reads is skipped.
                var reads = mp.Reads.Where(e => _readTypes.Contains(e.ReadType)).OrderByDescending(ob => ob.MeasurementDate).Take(2).ToArray();

                if (reads.Count() == 2)
                {
                    var last = reads.First();
                    var prev = reads.Last();

                    if (last.Data.OfType<IWaterMeterRead>().Any() && prev.Data.OfType<IWaterMeterRead>().Any())
                    {
                        // Volume is nullable, so the difference is null if either read has no
                        // volume; the check below treats a null difference as no change.
                        var volume = last.Data.OfType<IWaterMeterRead>().First().Volume - prev.Data.OfType<IWaterMeterRead>().First().Volume;
                        // Only calendar dates are compared, so the time of day is ignored; because
                        // reads are sorted newest first, the result is normally zero or positive.
                        var diffDays = (last.MeasurementDate.Date - prev.MeasurementDate.Date).TotalDays;

                        // Example: with DiffDays 30 and DiffVolume 0.01, reads 31 days apart whose
                        // volumes differ by 0.005 mark the newest read, while a 29-day gap or a
                        // 0.02 change does not.
                        if (Math.Abs(diffDays) >= _alarmsStandingWaterMetersSettings.DiffDays)
                            if (!volume.HasValue || Math.Abs(volume.Value) <= _alarmsStandingWaterMetersSettings.DiffVolume)
                                reads.First().HasAlarmsStandingMeters = true;
                    }
                }
            }
        }

    }
}

/*
 * Flags water-meter reads whose volume has barely changed over a configured number of days. For
 * each measurement point, it takes the newest read of the chosen read types and finds the newest
 * read of those types dated at least the configured number of days earlier. The newest read is
 * flagged when the two volumes differ by no more than the configured volume. The flags are saved,
 * and listeners of the Read collection are told to reload.
 */
using Torroza.Assets;
using Torroza.Assets.Settings.Models;
using Torroza.Models;
using Torroza.Models.Reads;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;

namespace Torroza.Database.Local
{
    public partial class Model : Entities
    {
        /// <summary>
        /// Only sets HasAlarmsStandingMeters to true. A read flagged by an earlier run keeps its
        /// flag even if it no longer qualifies.
        /// </summary>
        public void GenerateStandingWaterMetersAlarms(AlarmsStandingWaterMetersSettings alarmsStandingWaterMetersSettings)
        {
            // A missing settings object or a disabled alarm leaves every read untouched and skips
            // the save.
            if (alarmsStandingWaterMetersSettings == null || !alarmsStandingWaterMetersSettings.IsGenerateAlarm) return;
            List<int> readTypesList = new List<int>();

            if (alarmsStandingWaterMetersSettings.IsInstantRead) readTypesList.Add((int)ReadTypes.Instant);
            if (alarmsStandingWaterMetersSettings.IsLoggedRead) readTypesList.Add((int)ReadTypes.Logged);
            if (alarmsStandingWaterMetersSettings.IsManualInkasentRead) readTypesList.Add((int)ReadTypes.ManualInkasent);
            if (alarmsStandingWaterMetersSettings.IsManualReciverRead) readTypesList.Add((int)ReadTypes.ManualReciver);

            // With no read type selected, no read could match, so the method stops before loading
            // any reads.
            if (readTypesList.Count == 0) return;
             decimal diffVolume = alarmsStandingWaterMetersSettings.DiffVolume;
                int diffDays = alarmsStandingWaterMetersSettings.DiffDays;
            int[] readTypesArray = readTypesList.ToArray();

            // For each point, the reads are filtered to the chosen types after sorting, so the
            // newest matching read survives. Points with no matching read drop out. From is that
            // read's date minus diffDays; for example, a read on the 20th with diffDays 7 gives a
            // From of the 13th.
            var standingMetersList =
           Read.AsEnumerable() // grouped in memory: SQLite has no APPLY for the newest read of each group
           .GroupBy(gb => gb.MeasurementPoint_Id)
           .Select(s =>
               new
               {
                   MeasurementPoint_Id = s.Key,
                   ReadToCorect = s
                       .OrderByDescending(ob => ob.MeasurementDate)
                       .Where(e => readTypesArray.Contains(e.ReadType_Id))
                       .Take(1)
               })
           .Where(e => e.ReadToCorect.Count() == 1)
           .Select(s =>
               new
               {
                   MeasurementPoint_Id = s.MeasurementPoint_Id,
                   ReadToCorect = s.ReadToCorect
                                           .FirstOrDefault(),
                   From = s.ReadToCorect.Select(ss => ss.MeasurementDate).FirstOrDefault().AddDays(-1 * diffDays),

               });



            // Reads are queried again once per point, lazily, while the foreach runs.
            var measurementPointReadToCorrectList = (from measurementPointRead in standingMetersList
                                          select new
                                          {
                                              measurementPointId = measurementPointRead.MeasurementPoint_Id,
                                              ReadToCorect = measurementPointRead.ReadToCorect,
                                              Read = this.Read
                                                  .Where(e => readTypesArray.Contains(e.ReadType_Id)
                                                      && e.MeasurementPoint_Id == measurementPointRead.MeasurementPoint_Id
                                                      && e.MeasurementDate != null
                                                      && e.MeasurementDate <= measurementPointRead.From)
                                                  .OrderByDescending(ob => ob.MeasurementDate)
                                                  .FirstOrDefault()
                                          })
                                          .Where(e => e.ReadToCorect != null && e.Read != null)
                                          .Select(s => new
                                          {
                                              Read = s.ReadToCorect,
                                              DiffVolume = s.ReadToCorect.WaterMeterRead.Volume - s.Read.WaterMeterRead.Volume,
                                          });


            // Keeps pairs whose absolute difference is within diffVolume. With diffVolume 0.5, a
            // change from 120.0 to 120.3 (0.3) or to 119.8 (-0.2) is flagged, but a change to
            // 121.0 is not.
            foreach (var read in measurementPointReadToCorrectList
                .Where(e => (e.DiffVolume >= 0 && e.DiffVolume <= diffVolume) || (e.DiffVolume < 0 && e.DiffVolume * -1 <= diffVolume))
                .Select(s => s.Read))
            {
                read.HasAlarmsStandingMeters = true;
            }

            // Saves after enumeration, because the deferred queries above only run inside the
            // foreach.
            this.SaveChanges();
            this.OnCollectionChange(this.Read, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
        }
    }
}

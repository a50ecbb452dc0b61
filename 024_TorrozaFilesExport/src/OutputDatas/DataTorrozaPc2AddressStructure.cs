using Torroza.Database.Local.Views;
using System;

namespace Torroza.Files.Export.OutputDatas
{
    /// <summary>
    /// Data pro export souboru kompatibilního z programem Torroza PC struktura 2
    /// </summary>
    public class DataTorrozaPc2AddressStructure : IExportData
    {
        /// <summary>
        /// Skupina
        /// </summary>
        public string Group;
        /// <summary>
        /// Budova
        /// </summary>
        public string Building;
        /// <summary>
        /// Schodiště
        /// </summary>
        public string Staircase;
        /// <summary>
        /// Byt
        /// </summary>
        public string Local;
        /// <summary>
        /// Jméno majitele
        /// </summary>
        public string Owner;
        /// <inheritdoc cref="IViewMeasurementPoint.RadioNumber"/>
        public UInt32 RadioNumber;
        /// <inheritdoc cref="IViewMeasurementPoint.MeterType"/>
        public int MeterType;
        /// <inheritdoc cref="IViewMeasurementPoint.Location"/>
        public int Location;
        /// <inheritdoc cref="IViewMeasurementPoint.MediumKind"/>
        public int? Param1;
        /// <inheritdoc cref="IViewMeasurementPoint.Note"/>
        public string Note;
        /// <summary>
        /// Typ zařízení (odpovídá typu média)
        /// </summary>
        public string DeviceType;
        /// <summary>
        /// Typ stroje
        /// </summary>
        public string DeviceModel;
    }
}

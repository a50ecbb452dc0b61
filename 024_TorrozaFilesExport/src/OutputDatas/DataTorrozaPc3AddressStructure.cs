using Torroza.Database.Local.Views;
using System;

namespace Torroza.Files.Export.OutputDatas
{
    /// <inheritdoc cref="DataTpMedia"/>
    public class DataTorrozaPc3AddressStructure : IExportData
    {
        /// <summary>
        /// Skupina
        /// </summary>
        public string Group { get; set; }
        /// <summary>
        /// Budova
        /// </summary>
        public string Building { get; set; }
        /// <summary>
        /// Schodiště
        /// </summary>
        public string Staircase { get; set; }
        /// <summary>
        /// Byt
        /// </summary>
        public string Local { get; set; }
        /// <summary>
        /// Jméno majitele
        /// </summary>
        public string Owner { get; set; }
        /// <inheritdoc cref="IViewMeasurementPoint.RadioNumber"/>
        public UInt32 RadioNumber { get; set; }
        /// <inheritdoc cref="IViewMeasurementPoint.MeterType"/>
        public int MeterType { get; set; }
        /// <inheritdoc cref="IViewMeasurementPoint.Location"/>
        public int Location { get; set; }
        /// <inheritdoc cref="IViewMeasurementPoint.MediumKind"/>
        public int? MediumKind { get; set; }
        /// <inheritdoc cref="IViewMeasurementPoint.Note"/>
        public string Note { get; set; }
        /// <summary>
        /// Typ zařízení (odpovídá typu média)
        /// </summary>
        public string DeviceType { get; set; }
        /// <summary>
        /// Typ stroje
        /// </summary>
        public string DeviceModel { get; set; }
        /// <inheritdoc cref="IViewMeasurementPoint.MeterNumber"/>
        public string MeaterNumber { get; set; }
        /// <inheritdoc cref="IViewMeasurementPoint.MeasurementPointName"/>
        public string MeasurementPointName { get; set; }
        /// <inheritdoc cref="IViewAddress.BuildingComment"/>
        public string BuildingComment { get; set; }
        /// <inheritdoc cref="IViewAddress.StaircaseComment"/>
        public string StaircaseComment { get; set; }

        /// <inheritdoc cref="IViewAddress.LocalComment"/>
        public string LocalComment { get; set; }
        /// <inheritdoc cref="IViewMeasurementPoint.Route"/>
        public string Route { get; set; }
        /// <summary>
        /// Zeměpisná šířka
        /// </summary>
        public decimal? Latitude { get; set; }
        /// <summary>
        /// Zeměpisná délka
        /// </summary>
        public decimal? Longitude { get; set; }
    }
}

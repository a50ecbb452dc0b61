/*
 * Holds the in-memory result of an import: one ModelsCollection per model kind, plus lists of
 * errors and warnings. The explicit IModelsSet members hand some of these collections to consumers
 * as plain sequences. Dispose walks each collection in turn, disposes the elements whose concrete
 * type matches the expected model class, disposes the collection and sets the property to null. It
 * then clears and drops the error and warning lists. After Dispose the collection properties are
 * null, so the instance can't be used again.
 */
using Torroza.Import.Models;
using Torroza.Models;
using Torroza.Models.Reads;
using Torroza.Models.Routes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torroza.Import.Classes
{
    public class Objects : IModelsSet, IDisposable, IObjects
    {
        public ModelsCollection<IAddressNode> AddressNodes { get; private set; }

        public ModelsCollection<IAlarmRead> AlarmReads { get; private set; }

        public ModelsCollection<IDiagnosticRead> DiagnosticReads { get; private set; }

        public ModelsCollection<IGasMeterRead> GasMeterReads { get; private set; }

        public ModelsCollection<IHeatMeterRead> HeatMeterReads { get; private set; }

        public ModelsCollection<IHeatDivisorRead> HeatDivisorReads { get; private set; }

        public ModelsCollection<IMeasurementPoint> MeasurementPoints { get; private set; }

        public ModelsCollection<IRead> Reads { get; private set; }

        /// <summary>
        /// Holds IReadParameter elements; disposal casts them to ReadParameter.
        /// </summary>
        public ModelsCollection<IReadParameter> ReadAdditionalDatas { get; private set; }

        public ModelsCollection<IReadData> ReadDatas { get; private set; }

        public ModelsCollection<IRoute> Routes { get; private set; }

        public ModelsCollection<IWaterMeterRead> WaterMeterReads { get; private set; }

        public ModelsCollection<IRouteAddressNode> RouteAddressNodes { get; private set; }

        public ModelsCollection<IPinDeviceType> PinDeviceTypes { get; private set; }

        /// <summary>
        /// Every collection and both lists start empty, so HasErrors and HasWarnings return false
        /// and no property is null until Dispose runs.
        /// </summary>
        public Objects()
        {
            AddressNodes = new ModelsCollection<IAddressNode>();
            AlarmReads = new ModelsCollection<IAlarmRead>();
            DiagnosticReads = new ModelsCollection<IDiagnosticRead>();
            GasMeterReads = new ModelsCollection<IGasMeterRead>();
            HeatMeterReads = new ModelsCollection<IHeatMeterRead>();
            HeatDivisorReads = new ModelsCollection<IHeatDivisorRead>();
            MeasurementPoints = new ModelsCollection<IMeasurementPoint>();
            Reads = new ModelsCollection<IRead>();
            ReadAdditionalDatas = new ModelsCollection<IReadParameter>();
            ReadDatas = new ModelsCollection<IReadData>();
            Routes = new ModelsCollection<IRoute>();
            WaterMeterReads = new ModelsCollection<IWaterMeterRead>();
            RouteAddressNodes = new ModelsCollection<IRouteAddressNode>();
            PinDeviceTypes = new ModelsCollection<IPinDeviceType>();
            Errors = new List<Error>();
            Warnings = new List<Error>();
        }

        /// <summary>
        /// These explicit members return the live collections rather than copies, so items added
        /// later show up to anyone who enumerates them afterwards.
        /// </summary>
        IEnumerable<IRoute> IModelsSet.RouteCollection { get { return Routes; } }

        IEnumerable<IMeasurementPoint> IModelsSet.MeasurementPointCollection { get { return MeasurementPoints; } }

        IEnumerable<IRead> IModelsSet.ReadCollection { get { return Reads; } }

        /// <summary>
        /// PinDeviceType and PinDeviceTypeCollection both return the same PinDeviceTypes
        /// collection.
        /// </summary>
        IEnumerable<IPinDeviceType> IModelsSet.PinDeviceType { get { return PinDeviceTypes; } }

        IEnumerable<IRouteAddressNode> IModelsSet.RouteAddressNodeCollection { get { return RouteAddressNodes; } }

        IEnumerable<IAddressNode> IModelsSet.AddressNodeCollection { get { return AddressNodes; } }

        IEnumerable<IPinDeviceType> IModelsSet.PinDeviceTypeCollection { get { return PinDeviceTypes; } }
        /// <summary>
        /// Both lists have public setters, so a caller can replace them or set them to null;
        /// HasErrors and HasWarnings check for null before counting.
        /// </summary>
        public List<Error> Errors { get; set; }
        public List<Error> Warnings { get; set; }

        /// <summary>
        /// True only when the list exists and holds at least one Error.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                return Errors != null && Errors.Any();
            }
        }

        public bool HasWarnings
        {
            get
            {
                return Warnings != null && Warnings.Any();
            }
        }

        /// <summary>
        /// With disposing set to false, Dispose(bool) skips every step, because all its cleanup
        /// sits inside the disposing branch.
        /// </summary>
        ~Objects()
        {
            // Finalizer calls Dispose(false)
            Dispose(false);
        }

        /// <summary>
        /// Runs the managed cleanup and then suppresses finalization. Any exception is written to
        /// the console and rethrown, so SuppressFinalize is skipped when cleanup fails.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }

        /// <summary>
        /// Each block follows the same order: dispose the elements, dispose the collection, then
        /// null the property. The null check lets a second call pass over collections that are
        /// already gone.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (disposing)
            {
                // free managed resources

                #region Free Addresss

                if (AddressNodes != null)
                {
                    // ToList takes a snapshot before ForEach runs. The as-cast skips, and leaves
                    // undisposed, any element that is not an AddressNode.
                    if (AddressNodes.Any())
                        AddressNodes.ToList().ForEach(e => (e as AddressNode)?.Dispose());
                    // Clears the backing list and drops its reference before the property itself
                    // is set to null.
                    AddressNodes.Dispose();
                    AddressNodes = null;
                }

                #endregion Free Addresss

                #region Free Alarms

                if (AlarmReads != null)
                {
                    // Same pattern as above; only AlarmRead instances are disposed.
                    if (AlarmReads.Any())
                        AlarmReads.ToList().ForEach(e => (e as AlarmRead)?.Dispose());
                    AlarmReads.Dispose();
                    AlarmReads = null;
                }

                #endregion Free Alarms

                #region Free Diagnostics

                if (DiagnosticReads != null)
                {
                    // Only DiagnosticRead instances are disposed here.
                    if (DiagnosticReads.Any())
                        DiagnosticReads.ToList().ForEach(e => (e as DiagnosticRead)?.Dispose());
                    DiagnosticReads.Dispose();
                    DiagnosticReads = null;
                }

                #endregion Free Diagnostics

                #region Free GasMetersReads

                if (GasMeterReads != null)
                {
                    // Only GasMeterRead instances are disposed here.
                    if (GasMeterReads.Any())
                        GasMeterReads.ToList().ForEach(e => (e as GasMeterRead)?.Dispose());
                    GasMeterReads.Dispose();
                    GasMeterReads = null;
                }

                #endregion Free GasMetersReads

                #region Free HeatMeterReads

                if (HeatMeterReads != null)
                {
                    // Only HeatMeterRead instances are disposed here.
                    if (HeatMeterReads.Any())
                        HeatMeterReads.ToList().ForEach(e => (e as HeatMeterRead)?.Dispose());
                    HeatMeterReads.Dispose();
                    HeatMeterReads = null;
                }

                #endregion Free HeatMeterReads

                #region Free HeatDivisorsReads

                if (HeatDivisorReads != null)
                {
                    // Only HeatDivisorRead instances are disposed here.
                    if (HeatDivisorReads.Any())
                        HeatDivisorReads.ToList().ForEach(e => (e as HeatDivisorRead)?.Dispose());
                    HeatDivisorReads.Dispose();
                    HeatDivisorReads = null;
                }

                #endregion Free HeatDivisorsReads

                #region Free MeasurementPoints

                if (MeasurementPoints != null)
                {
                    // Only MeasurementPoint instances are disposed here.
                    if (MeasurementPoints.Any())
                        MeasurementPoints.ToList().ForEach(e => (e as MeasurementPoint)?.Dispose());
                    MeasurementPoints.Dispose();
                    MeasurementPoints = null;
                }

                #endregion Free MeasurementPoints

                #region Free Reads

                if (Reads != null)
                {
                    // Only Read instances are disposed here. Elements of more specific read types
                    // held in other collections are handled in their own blocks.
                    if (Reads.Any())
                        Reads.ToList().ForEach(e => (e as Read)?.Dispose());
                    Reads.Dispose();
                    Reads = null;
                }

                #endregion Free Reads

                #region Free ReadAdditionalDatas

                if (ReadAdditionalDatas != null)
                {
                    // Elements are typed IReadParameter but are disposed through the ReadParameter
                    // class.
                    if (ReadAdditionalDatas.Any())
                        ReadAdditionalDatas.ToList().ForEach(e => (e as ReadParameter)?.Dispose());
                    ReadAdditionalDatas.Dispose();
                    ReadAdditionalDatas = null;
                }

                #endregion Free ReadAdditionalDatas

                #region Free ReadDatas

                if (ReadDatas != null)
                {
                    // Only ReadData instances are disposed here.
                    if (ReadDatas.Any())
                        ReadDatas.ToList().ForEach(e => (e as ReadData)?.Dispose());
                    ReadDatas.Dispose();
                    ReadDatas = null;
                }

                #endregion Free ReadDatas

                #region Free Routes

                if (Routes != null)
                {
                    // Only Route instances are disposed here.
                    if (Routes.Any())
                        Routes.ToList().ForEach(e => (e as Route)?.Dispose());
                    Routes.Dispose();
                    Routes = null;
                }

                #endregion Free Routes

                #region Free WaterMeterReads

                if (WaterMeterReads != null)
                {
                    // Only WaterMeterRead instances are disposed here.
                    if (WaterMeterReads.Any())
                        WaterMeterReads.ToList().ForEach(e => (e as WaterMeterRead)?.Dispose());
                    WaterMeterReads.Dispose();
                    WaterMeterReads = null;
                }

                #endregion Free WaterMeterReads

                #region Free RouteAddressNodes

                if (RouteAddressNodes != null)
                {
                    // Only RouteAddressNode instances are disposed here.
                    if (RouteAddressNodes.Any())
                        RouteAddressNodes.ToList().ForEach(e => (e as RouteAddressNode)?.Dispose());
                    RouteAddressNodes.Dispose();
                    RouteAddressNodes = null;
                }

                #endregion Free RouteAddressNodes

                #region Free PinDeviceTypes

                if (PinDeviceTypes != null)
                {
                    // Only PinDeviceType instances are disposed here.
                    if (PinDeviceTypes.Any())
                        PinDeviceTypes.ToList().ForEach(e => (e as PinDeviceType)?.Dispose());
                    PinDeviceTypes.Dispose();
                    PinDeviceTypes = null;
                }

                #endregion Free PinDeviceTypes

                // The lists are cleared and set to null only when they hold items. An empty Errors
                // or Warnings list stays in place after disposal.
                if (HasErrors)
                {
                    Errors?.Clear();
                    Errors = null;
                }

                if (HasWarnings)
                {
                    Warnings?.Clear();
                    Warnings = null;
                }
            }
        }
    }
}

/*
 * Holds every model produced by an import, one ModelsCollection per entity kind, together with
 * error and warning lists. The constructor creates all of them empty. Through explicit IModelsSet
 * members it exposes routes, measurement points, reads, address nodes, route address nodes and pin
 * device types as plain sequences. Disposal follows the standard pattern: Dispose() runs
 * Dispose(true) and suppresses finalization, while the finalizer calls Dispose(false), which does
 * nothing. Dispose(true) tears down each collection element by element, then disposes the
 * collection itself and nulls the property, so the collection properties read null afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Torroza.Import.Models;

using Torroza.Models;
using Torroza.Models.Reads;
using Torroza.Models.Routes;

namespace Torroza.Import.Classes
{
	public class Objects : IModelsSet, IDisposable, IObjects
    {
        /// <summary>
        /// Only the constructor assigns these collections, and Dispose(true) sets them to null. A
        /// reference read after disposal is therefore null, and a reference taken earlier points to
        /// a collection that has already been disposed.
        /// </summary>
        public ModelsCollection<IAddressNode> AddressNodes { get; private set; }
        public ModelsCollection<IAlarmRead> AlarmReads { get; private set; }
        public ModelsCollection<IDiagnosticRead> DiagnosticReads { get; private set; }
        public ModelsCollection<IGasMeterRead> GasMeterReads { get; private set; }
        public ModelsCollection<IHeatMeterRead> HeatMeterReads { get; private set; }
        public ModelsCollection<IHeatDivisorRead> HeatDivisorReads { get; private set; }
        public ModelsCollection<IMeasurementPoint> MeasurementPoints { get; private set; }
        public ModelsCollection<IRead> Reads { get; private set; }
        public ModelsCollection<IReadParameter> ReadAdditionalDatas { get; private set; }
        public ModelsCollection<IReadData> ReadDatas { get; private set; }
        public ModelsCollection<IRoute> Routes { get; private set; }
        public ModelsCollection<IWaterMeterRead> WaterMeterReads { get; private set; }
        public ModelsCollection<IRouteAddressNode> RouteAddressNodes { get; private set; }
        public ModelsCollection<IPinDeviceType> PinDeviceTypes { get; private set; }
        /// <summary>
        /// Unlike the collections, these lists can be replaced from outside; HasErrors and
        /// HasWarnings still work if one is set to null.
        /// </summary>
        public List<Error> Errors { get; set; }
        public List<Error> Warnings { get; set; }

        IEnumerable<IRoute> IModelsSet.RouteCollection
		{
			get { return Routes; }
		}

		IEnumerable<IMeasurementPoint> IModelsSet.MeasurementPointCollection
		{
			get { return MeasurementPoints; }
		}

		IEnumerable<IRead> IModelsSet.ReadCollection
		{
			get { return Reads; }
		}

		/// <summary>
		/// This member and PinDeviceTypeCollection both return the same PinDeviceTypes collection,
		/// so both IModelsSet members see the same items.
		/// </summary>
		IEnumerable<IPinDeviceType> IModelsSet.PinDeviceType
		{
			get { return PinDeviceTypes; }
		}

		IEnumerable<IRouteAddressNode> IModelsSet.RouteAddressNodeCollection
		{
			get { return RouteAddressNodes; }
		}

		IEnumerable<IAddressNode> IModelsSet.AddressNodeCollection
		{
			get { return AddressNodes; }
		}

		IEnumerable<IPinDeviceType> IModelsSet.PinDeviceTypeCollection
		{
			get { return PinDeviceTypes; }
		}

		/// <summary>
		/// False when Errors is null or empty. Dispose(true) uses this flag to decide whether to
		/// clear and drop the list.
		/// </summary>
		public Boolean HasErrors
		{
			get { return Errors != null && Errors.Any(); }
		}

		public Boolean HasWarnings
		{
			get { return Warnings != null && Warnings.Any(); }
		}

		/// <summary>
		/// Every collection and both lists start out empty and non-null, so callers can add items
		/// without null checks until Dispose runs.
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
		/// This runs only if Dispose() did not reach SuppressFinalize. With false, Dispose(bool)
		/// skips its single branch, so finalization releases nothing.
		/// </summary>
		~Objects()
		{
			Dispose(false);
		}

        public void Dispose()
        {
            try
            {
                // SuppressFinalize is called only after Dispose(true) returns. If Dispose(true)
                // throws, the exception is written to the console and rethrown, and the finalizer
                // stays registered.
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
        }

		/// <summary>
		/// Callers can also invoke this directly. Each collection goes through the same steps: its
		/// elements are disposed first, then the collection itself, and then the property is set to
		/// null. A second call finds null and skips every block, so repeated disposal does not
		/// touch the collections again.
		/// </summary>
		public void Dispose(Boolean disposing)
		{
			if(disposing)
			{
                if (AddressNodes != null)
                {
                    // Any() avoids making a copy when the collection is empty. ToList takes a
                    // snapshot so List.ForEach can be used. Only elements whose runtime type is
                    // AddressNode, or a type derived from it, are disposed; other IAddressNode
                    // implementations are left as they are.
                    if (AddressNodes.Any())
                        AddressNodes.ToList().ForEach(e =>
                            { if (e is AddressNode) (e as AddressNode).Dispose(); });
                    AddressNodes.Dispose();
                    AddressNodes = null;
                }

                if (AlarmReads != null)
                {
                    if (AlarmReads.Any())
                        AlarmReads.ToList().ForEach(e =>
                            { if (e is AlarmRead) (e as AlarmRead).Dispose(); });
                    AlarmReads.Dispose();
                    AlarmReads = null;
                }

                if (DiagnosticReads != null)
                {
                    if (DiagnosticReads.Any())
                        DiagnosticReads.ToList().ForEach(e =>
                            { if (e is DiagnosticRead) (e as DiagnosticRead).Dispose(); });
                    DiagnosticReads.Dispose();
                    DiagnosticReads = null;
                }

                if (GasMeterReads != null)
                {
                    if (GasMeterReads.Any())
                        GasMeterReads.ToList().ForEach(e =>
                            { if (e is GasMeterRead) (e as GasMeterRead).Dispose(); });
                    GasMeterReads.Dispose();
                    GasMeterReads = null;
                }

                if (HeatMeterReads != null)
                {
                    if (HeatMeterReads.Any())
                        HeatMeterReads.ToList().ForEach(e =>
                            { if (e is HeatMeterRead) (e as HeatMeterRead).Dispose(); });
                    HeatMeterReads.Dispose();
                    HeatMeterReads = null;
                }

                if (HeatDivisorReads != null)
                {
                    if (HeatDivisorReads.Any())
                        HeatDivisorReads.ToList().ForEach(e =>
                            { if (e is HeatDivisorRead) (e as HeatDivisorRead).Dispose(); });
                    HeatDivisorReads.Dispose();
                    HeatDivisorReads = null;
                }

                // This follows the same sequence. An element that implements IMeasurementPoint but
                // is not a MeasurementPoint instance is dropped with the collection without being
                // disposed.
                if (MeasurementPoints != null)
                {
                    if (MeasurementPoints.Any())
                        MeasurementPoints.ToList().ForEach(e =>
                            { if (e is MeasurementPoint) (e as MeasurementPoint).Dispose(); });
                    MeasurementPoints.Dispose();
                    MeasurementPoints = null;
                }

                if (Reads != null)
                {
                    if (Reads.Any())
                        Reads.ToList().ForEach(e =>
                            { if (e is Read) (e as Read).Dispose(); });
                    Reads.Dispose();
                    Reads = null;
                }

                if (ReadAdditionalDatas != null)
                {
                    if (ReadAdditionalDatas.Any())
                        ReadAdditionalDatas.ToList().ForEach(e =>
                            { if (e is ReadParameter) (e as ReadParameter).Dispose(); });
                    ReadAdditionalDatas.Dispose();
                    ReadAdditionalDatas = null;
                }

                if (ReadDatas != null)
                {
                    if (ReadDatas.Any())
                        ReadDatas.ToList().ForEach(e =>
                            { if (e is ReadData) (e as ReadData).Dispose(); });
                    ReadDatas.Dispose();
                    ReadDatas = null;
                }

                if (Routes != null)
                {
                    if (Routes.Any())
                        Routes.ToList().ForEach(e =>
                            { if (e is Route) (e as Route).Dispose(); });
                    Routes.Dispose();
                    Routes = null;
                }

                if (WaterMeterReads != null)
                {
                    if (WaterMeterReads.Any())
                        WaterMeterReads.ToList().ForEach(e =>
                            { if (e is WaterMeterRead) (e as WaterMeterRead).Dispose(); });
                    WaterMeterReads.Dispose();
                    WaterMeterReads = null;
                }

                if (RouteAddressNodes != null)
                {
                    if (RouteAddressNodes.Any())
                        RouteAddressNodes.ToList().ForEach(e =>
                            { if (e is RouteAddressNode) (e as RouteAddressNode).Dispose(); });
                    RouteAddressNodes.Dispose();
                    RouteAddressNodes = null;
                }

                // PinDeviceTypes is also reached through two IModelsSet members; after this block
                // both of them return null.
                if (PinDeviceTypes != null)
                {
                    if (PinDeviceTypes.Any())
                        PinDeviceTypes.ToList().ForEach(e =>
                            { if (e is PinDeviceType) (e as PinDeviceType).Dispose(); });
                    PinDeviceTypes.Dispose();
                    PinDeviceTypes = null;
                }

                // Because this is guarded by HasErrors, only a non-empty list is cleared and
                // nulled; an empty Errors list stays assigned after disposal. Clear empties the
                // list for any other code that still holds the same reference.
                if (HasErrors)
                {
                    if (Errors != null)
                        Errors.Clear();
                    Errors = null;
                }

                // Warnings follow the same rule: an empty list survives disposal, while a
                // non-empty one is emptied and dropped.
                if (HasWarnings)
                {
                    if (Warnings != null)
                        Warnings.Clear();
                    Warnings = null;
                }
			}
		}
	}
}

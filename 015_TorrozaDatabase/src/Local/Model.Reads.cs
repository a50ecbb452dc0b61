/*
 * Stores meter reads and their device-specific data in the entity context, and also handles PIN
 * records per device type and a few maintenance helpers. AddRead is the main entry point. It
 * rejects a read that FindRead already matches, resolves the measurement point, creates the Read
 * row and passes each data item to a private Add* converter. Those converters only add rows to
 * their sets, so a single SaveChanges commits the whole graph. The removal methods take a withSave
 * flag, which lets a batch remove many rows and save once. After a save, listeners are told
 * through OnCollectionChange.
 */
using AT.Models.Devices;
using AT.Models.Parameters;
using Torroza.Models.Reads;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.Entity.Core;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using DateTime = System.DateTime;

namespace Torroza.Database.Local
{
    public partial class Model : Entities
    {
        /// <summary>
        /// Dodawanie odczytu
        /// </summary>
        /// <param name="iRead">Odczyt</param>
        /// <returns>Dodany odczyt</returns>
        public Read AddRead(IRead iRead)
        {
            // Both null checks run before any lookup, so a bad argument never touches the context.
            if (iRead == null)
            {
                throw new ArgumentNullException("iRead");
            }
            if (iRead.MeasurementPoint == null)
            {
                throw new ArgumentNullException("iRead.MeasurementPoint");
            }

            // A match here means the read is already stored, which leads to the
            // InvalidDataException in the final else branch. Nothing is added in that case.
            var read = FindRead(iRead);

            if (read == null)
            {
                // The incoming point is mapped to its stored entity because the new row needs that
                // entity's Id as MeasurementPoint_Id. When no entity matches,
                // ObjectNotFoundException is thrown and no rows are added.
                var measurementPoint = this.FindMeasurementPoint(iRead.MeasurementPoint);

                if (measurementPoint != null)
                {
                    // SystemDate records the local time of insertion, while MeasurementDate keeps
                    // the device's own timestamp. The ReadType enum is stored by its integer
                    // value.
                    read = new Read
                    {
                        Id = Guid.NewGuid(),
                        MeasurementDate = iRead.MeasurementDate,
                        SystemDate = DateTime.Now,
                        ReadType_Id = (int)iRead.ReadType,
                        MeasurementPoint_Id = measurementPoint.Id,
                        SureReading = iRead.SureReading
                    };

                    // The parent is added before its children. The children attach through
                    // navigation properties, so they get their foreign keys when the graph is
                    // saved.
                    this.Read.Add(read);

                    if (iRead.Data != null && iRead.Data.Any())
                    {
                        // Each interface is tested on its own, with no else, so an item that
                        // implements several of them produces one row for each. The single-valued
                        // navigations (diagnostic, gas, heat meter, water) are overwritten by
                        // later items of the same kind, so the last one wins. Alarms, heat
                        // divisors and parameters accumulate in their collections.
                        foreach (var data in iRead.Data)
                        {
                            if (data is IDiagnosticRead)
                            {
                                read.DiagnosticRead = this.AddDiagnosticRead(data as IDiagnosticRead);
                            }

                            if (data is IGasMeterRead)
                            {
                                read.GasMeterRead = this.AddGasMeterRead(data as IGasMeterRead);
                            }

                            if (data is IHeatDivisorRead)
                            {
                                read.HeatDivisorRead.Add(this.AddHeatDivisorRead(data as IHeatDivisorRead));
                            }

                            if (data is IHeatMeterRead)
                            {
                                read.HeatMeterRead = this.AddHeatMeterRead(data as IHeatMeterRead);
                            }

                            if (data is IWaterMeterRead)
                            {
                                read.WaterMeterRead = this.AddWaterMeterRead(data as IWaterMeterRead);
                            }

                            if (data is IAlarmRead)
                            {
                                read.AlarmRead.Add(this.AddAlarmRead(data as IAlarmRead));
                            }

                            if (data is IReadParameter)
                            {
                                read.ReadAdditionalData.Add(this.AddReadAdditionalData(data as IReadParameter));
                            }
                        }
                    }

                    // One save persists the Read and every child row together. The change event is
                    // raised only after the save succeeds, and it carries the caller's IRead
                    // rather than the entity.
                    this.SaveChanges();
                    this.OnCollectionChange(this.Read, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new List<Models.Reads.IRead> { iRead }));
                }
                else
                {
                    throw new ObjectNotFoundException(string.Format("IMeasurement object (device type: {0} radio number: {1}) not found in context", iRead.MeasurementPoint.Type, iRead.MeasurementPoint.RadioNumber));
                }
            }
            else
            {
                throw new InvalidDataException(
                    $"Read of device {iRead.MeasurementPoint.Type} {iRead.MeasurementPoint.RadioNumber} with date {iRead.MeasurementDate} and type {iRead.ReadType} already exists in database");
            }
            return read;
        }

        /// <summary>
        /// Removes each read without saving, then saves once and raises a single Remove event with
        /// the whole list. If any read is not found, RemoveRead throws partway through. Reads
        /// removed before that point stay marked for deletion in the context but are not saved
        /// here.
        /// </summary>
        public void RemoveReads(List<IRead> iReads)
        {
            if (iReads == null)
            {
                throw new ArgumentNullException("iReads");
            }

            foreach (IRead iRead in iReads)
            {
                // Passing false defers both the save and the per-item event to the end of the
                // loop.
                this.RemoveRead(iRead, false);
            }

            this.SaveChanges();
            this.OnCollectionChange(this.Read, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, iReads));
        }

        /// <summary>
        /// Usunięcie odczytu
        /// </summary>
        /// <param name="iRead">Odczyt</param>
        /// <returns>Usunięty odczyt</returns>
        public Read RemoveRead(IRead iRead, bool withSave = true)
        {
            if (iRead == null)
            {
                throw new ArgumentNullException("iRead");
            }

            // The lookup must return a tracked entity, because Remove only works on entities the
            // context knows.
            Read read = this.FindRead(iRead);

            if (read != null)
            {
                this.Read.Remove(read);
                // With withSave false, the removal is only marked in the context and no event
                // fires. The caller must call SaveChanges later, as RemoveReads does.
                if (withSave)
                {
                    this.SaveChanges();
                    this.OnCollectionChange(this.Read, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new List<IRead> { iRead }));
                }
            }
            else
            {
                throw new ObjectNotFoundException(string.Format("IRead object not found in context"));
            }

            return read;
        }

        /// <summary>
        /// Usunięcie alarmu z odczytu
        /// </summary>
        /// <param name="iRead">Odczyt, z którego usuwany jest alarm</param>
        /// <param name="iAlarmRead">Usuwany alarm</param>
        /// <returns>Odczyt, z którego usunięto alarm</returns>
        public Read RemoveAlarmFromRead(IRead iRead, IAlarmRead iAlarmRead, bool withSave = true)
        {
            if (iRead == null)
            {
                throw new ArgumentNullException("iRead");
            }
            if (iAlarmRead == null)
            {
                throw new ArgumentNullException("IAlarmRead");
            }

            // The alarm is looked up within the found read, so an alarm belonging to a different
            // read is reported as not found.
            Read read = this.FindRead(iRead);

            if (read != null)
            {
                AlarmRead alarmRead = this.FindAlarmRead(iAlarmRead, read);
                if (alarmRead != null)
                {
                    // The alarm is removed from the AlarmRead set directly. The parent Read stays
                    // in place and is returned.
                    this.AlarmRead.Remove(alarmRead);
                    if (withSave)
                    {
                        this.SaveChanges();
                        // The event is raised on the Read collection, but its changed items are
                        // the removed IAlarmRead, not a read.
                        OnCollectionChange(this.Read, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new List<IAlarmRead> { iAlarmRead }));
                    }
                }
                else
                {
                    throw new ObjectNotFoundException(string.Format("IAlarmRead object not found in context"));
                }
            }
            else
            {
                throw new ObjectNotFoundException(string.Format("IRead object not found in context"));
            }

            return read;
        }

        #region private methods

        /// <summary>
        /// Konwersja i dodanie alarmu na podstawie przekazanego obiektu
        /// </summary>
        /// <param name="iAlarmRead">Alarm</param>
        /// <returns>Dodany alarm</returns>
        private AlarmRead AddAlarmRead(IAlarmRead iAlarmRead)
        {
            if (iAlarmRead == null)
            {
                throw new ArgumentNullException("iAlarmRead");
            }

            // The row is only added to the context here. Saving is left to the caller, which is
            // AddRead. Duration is stored as whole seconds, with the fraction truncated by the int
            // cast: 2 minutes 30.7 seconds becomes 150. A null duration stays null.
            var alarmRead = new AlarmRead
            {
                Id = Guid.NewGuid(),
                Count = iAlarmRead.Count,
                Duration = (iAlarmRead.Duration == null) ? (int?)null : (int)iAlarmRead.Duration.Value.TotalSeconds,
                Volume = iAlarmRead.Volume,
                AlarmType_Id = (int)iAlarmRead.AlarmType,
                FirstOccurrence = iAlarmRead.FirstOcurence,
                LastOccurrence = iAlarmRead.LastOcurence,
                IsStored = iAlarmRead.IsStored,
                IsActive = iAlarmRead.IsActive
            };

            this.AlarmRead.Add(alarmRead);

            return alarmRead;
        }

        /// <summary>
        /// Konwersja i dodanie odczytu diagnostycznego na podstawie przekazanego obiektu
        /// </summary>
        /// <param name="iDiagnosticRead">Odczyt diagnostyczny</param>
        /// <returns>Dodany odczyt diagnostyczny</returns>
        private DiagnosticRead AddDiagnosticRead(IDiagnosticRead iDiagnosticRead)
        {
            if (iDiagnosticRead == null)
            {
                throw new ArgumentNullException("iDiagnosticRead");
            }

            // Both battery time spans become whole seconds through an int? cast, or stay null. For
            // example, 1 day 0.5 seconds is stored as 86400.
            var diagnosticRead = new DiagnosticRead
            {
                BatteryTimeLeft = (iDiagnosticRead.BatteryTimeLeft == null) ? (long?)null : (int?)iDiagnosticRead.BatteryTimeLeft.Value.TotalSeconds,
                DeviceDate = iDiagnosticRead.DeviceDate,
                ManufacturerCode = iDiagnosticRead.ManufacturerCode,
                Afc = iDiagnosticRead.Afc,
                Rssi = iDiagnosticRead.Rssi,
                BatteryVoltage = iDiagnosticRead.BatteryVoltage,
                BatteryWorkTime = (iDiagnosticRead.BatteryWorkTime == null) ? (long?)null : (int?)iDiagnosticRead.BatteryWorkTime.Value.TotalSeconds,
                ErrorCode = iDiagnosticRead.ErrorCode
            };

            this.DiagnosticRead.Add(diagnosticRead);

            return diagnosticRead;
        }

        /// <summary>
        /// Konwersja i dodanie odczytu licznika gazu na podstawie przekazanego obiektu
        /// </summary>
        /// <param name="iGasMeterRead">Odczyt licznika gazu</param>
        /// <returns>Dodany odczyt licznika gazu</returns>
        private GasMeterRead AddGasMeterRead(IGasMeterRead iGasMeterRead)
        {
            if (iGasMeterRead == null)
            {
                throw new ArgumentNullException("iGasMeterRead");
            }

            // The values are copied one-to-one. No save happens here, because AddRead persists
            // this row together with the parent.
            var gasMeterRead = new GasMeterRead
            {
                Volume = iGasMeterRead.Volume,
                VolumeCorrected = iGasMeterRead.VolumeCorrected,
                Energy = iGasMeterRead.Energy,
                VolumeTariff1 = iGasMeterRead.VolumeTariff1,
                VolumeTariff2 = iGasMeterRead.VolumeTariff2
            };

            this.GasMeterRead.Add(gasMeterRead);

            return gasMeterRead;
        }

        /// <summary>
        /// Konwersja i dodanie odczytu podzielnika ciepła na podstawie przekazanego obiektu
        /// </summary>
        /// <param name="iHeatDivisorRead">Odczyt podzielnika ciepła</param>
        /// <returns>Dodany odczyt podzielnika ciepła</returns>
        private HeatDivisorRead AddHeatDivisorRead(IHeatDivisorRead iHeatDivisorRead)
        {
            if (iHeatDivisorRead == null)
            {
                throw new ArgumentNullException("iHeatDivisorRead");
            }

            // Both indications keep null as null; any other value is converted through an int?
            // cast before being stored as long?. The dates and the period type are copied
            // unchanged.
            var heatDivisorRead = new HeatDivisorRead
            {
                Indication = (iHeatDivisorRead.Indication == null) ? (long?)null : (int?)iHeatDivisorRead.Indication,
                AverageCurrentTemperature = iHeatDivisorRead.AverageCurrentTemperature,
                PreviousAccountingPeriodIndication = (iHeatDivisorRead.PreviousAccountingPeriodIndication == null) ? (long?)null : (int?)iHeatDivisorRead.PreviousAccountingPeriodIndication,
                PreviousAccountingAverageTemperature = iHeatDivisorRead.PreviousAccountingAverageTemperature,
                SealRemovalDate = iHeatDivisorRead.SealRemovalDateTime,
                AccountingPeriodStartDate = iHeatDivisorRead.AccountingPeriodStartDate,
                AccountingPeriodType = iHeatDivisorRead.AccountingPeriodType
            };

            this.HeatDivisorRead.Add(heatDivisorRead);

            return heatDivisorRead;
        }

        /// <summary>
        /// Konwersja i dodanie odczytu licznika ciepła na podstawie przekazanego obiektu
        /// </summary>
        /// <param name="iHeatMeterRead">Odczyt licznika ciepła</param>
        /// <returns>Dodany odczyt licznika ciepła</returns>
        private HeatMeterRead AddHeatMeterRead(IHeatMeterRead iHeatMeterRead)
        {
            if (iHeatMeterRead == null)
            {
                throw new ArgumentNullException("iHeatMeterRead");
            }

            // This copies the meter's volumes, energy, temperatures, flow and identifying numbers.
            // The row is persisted later by AddRead's save.
            var heatMeterRead = new HeatMeterRead
            {
                Volume = iHeatMeterRead.Volume,
                Energy = iHeatMeterRead.Energy,
                FlowTemperature = iHeatMeterRead.FlowTemperature,
                ReturnTemperature = iHeatMeterRead.ReturnTemperature,
                Volume1 = iHeatMeterRead.Volume1,
                Volume2 = iHeatMeterRead.Volume2,
                Flow = iHeatMeterRead.Flow,
                ClientNumber = iHeatMeterRead.ClientNumber,
                ManufacturerNumber = iHeatMeterRead.ManufacturerNumber
            };

            this.HeatMeterRead.Add(heatMeterRead);

            return heatMeterRead;
        }

        /// <summary>
        /// Konwersja i dodanie dodatkowego parametru odczytu na podstawie przekazanego obiektu
        /// </summary>
        /// <param name="iReadParameter">Parametr odczytu</param>
        /// <returns>Dodany parametr odczytu</returns>
        private ReadAdditionalData AddReadAdditionalData(IReadParameter iReadParameter)
        {
            if (iReadParameter == null)
            {
                throw new ArgumentNullException("iReadParameter");
            }

            // Parameter is dereferenced directly, so it must not be null. The value is stored as
            // text through ValueToString, and the enums are stored as numeric ids. Unit and Prefix
            // are optional: each stays null when unset, and otherwise its enum value becomes a
            // byte or int id.
            var readAdditionalData = new ReadAdditionalData
            {
                Id = Guid.NewGuid(),
                ParameterType_Id = (int)iReadParameter.Parameter.Type,
                Value = iReadParameter.Parameter.ValueToString(),
                Unit_Id = (iReadParameter.Parameter.Unit == null) ? (byte?)null : (byte)iReadParameter.Parameter.Unit,
                ValueType_Id = (byte)iReadParameter.Parameter.ValueType,
                DevicePath = iReadParameter.Parameter.DevicePath,
                Tariff = iReadParameter.Parameter.Tariff,
                SiPrefix_Id = (iReadParameter.Parameter.Prefix == null) ? (int?)null : (int)iReadParameter.Parameter.Prefix
            };

            this.ReadAdditionalData.Add(readAdditionalData);

            return readAdditionalData;
        }

        /// <summary>
        /// Konwersja i dodanie odczytu licznika wody na podstawie przekazanego obiektu
        /// </summary>
        /// <param name="iWaterMeterRead">Odczyt licznika wody</param>
        /// <returns>Dodany odczyt licznika wody</returns>
        private WaterMeterRead AddWaterMeterRead(IWaterMeterRead iWaterMeterRead)
        {
            if (iWaterMeterRead == null)
            {
                throw new ArgumentNullException("iWaterMeterRead");
            }

            // The source property ReversVolume feeds the entity's ReverseVolume column.
            var waterMeterRead = new WaterMeterRead
            {
                Volume = iWaterMeterRead.Volume,
                ReverseVolume = iWaterMeterRead.ReversVolume,
                ManufacturerNumber = iWaterMeterRead.ManufacturerNumber
            };

            this.WaterMeterRead.Add(waterMeterRead);

            return waterMeterRead;
        }

        /// <summary>
        /// Allows at most one PIN row per device type id. The existence check queries the set
        /// before inserting, and if a row already exists it throws ArgumentNullException with that
        /// text as the parameter name. Unlike the read converters, this method saves immediately.
        /// </summary>
        public PinDeviceType AddPinDeviceType(int deviceTypeId, byte[] pin)
        {
            if (this.PinDeviceType.FirstOrDefault(e => e.DeviceType_Id == deviceTypeId) != null)
            {
                throw new ArgumentNullException("DeviceTypeIdTypePinAlreadyAdded");
            }

            var pinDeviceType = new PinDeviceType
            {
                DeviceType_Id = deviceTypeId,
                Pin = pin,
                Id = Guid.NewGuid()
            };

            try
            {
                this.PinDeviceType.Add(pinDeviceType);
                this.SaveChanges();
            }
            catch (Exception e)
            {
                var mess = e.Message;
                // A bare throw rethrows the original exception with its stack trace intact.
                throw;
            }

            return pinDeviceType;
        }

        /// <summary>
        /// Finds the row by its current device type id, then changes both its device type and its
        /// PIN before saving. A missing row raises ArgumentNullException.
        /// </summary>
        public void UdatePinDeviceType(int oldDeviceTypeId, int newDeviceTypeId, byte[] newPin)
        {
            var pinDeviceType = this.PinDeviceType.FirstOrDefault(e => e.DeviceType_Id == oldDeviceTypeId);
            if (pinDeviceType == null)
            {
                throw new ArgumentNullException("PinDoesNotExists");
            }

            pinDeviceType.DeviceType_Id = newDeviceTypeId;
            pinDeviceType.Pin = newPin;

            this.SaveChanges();
        }

        public void RemovePinDeviceType(Guid guid)
        {
            // Removal matches on the row's Guid Id, not on the device type id that the add and
            // update methods use.
            var pinDeviceType = this.PinDeviceType.FirstOrDefault(e => e.Id == guid);
            if (pinDeviceType == null)
            {
                throw new ArgumentNullException("PinDoesNotExists");
            }

            this.PinDeviceType.Remove(pinDeviceType);

            this.SaveChanges();
        }

        #endregion private methods

        /// <summary>
        /// Saves every pending change in the context, whatever entity it belongs to. It then raises
        /// a Reset on MeasurementPoint so listeners reload instead of applying item-level changes.
        /// </summary>
        public void SaveUpdatedData()
        {
            SaveChanges();
            OnCollectionChange(this.MeasurementPoint, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Runs its body once per instance, guarded by _isPreloaded. Calling ToList forces both
        /// queries to run, which loads every AddressNode and MeasurementPoint row into the context
        /// before they are used.
        /// </summary>
        public void PreloadData()
        {
            if (!_isPreloaded)
            {
                DateTime d = DateTime.Now ;
                int cnt = 0;


                cnt += AddressNode.ToList().Count;
                cnt += MeasurementPoint.ToList().Count;

                string diff = (DateTime.Now - d).ToString();
                string ccnt = cnt.ToString(CultureInfo.InvariantCulture);
                // The flag is set only after both loads finish, so an exception during loading
                // lets a later call try again.
                _isPreloaded = true;
            }


            
        }

        /// <summary>
        /// Passes _tmpFileName to the overload that does the work, then raises a Reset on Read
        /// because the number of affected reads is not reported back.
        /// </summary>
        public void ClearStandingWaterMetersAlarms()
        {
            ClearStandingWaterMetersAlarms(_tmpFileName);
            OnCollectionChange(this.Read, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }


    }
}

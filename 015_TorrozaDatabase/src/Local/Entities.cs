/*
 * Maps the local SQL Server Compact database with Entity Framework 6. EntitiesConfiguration
 * registers the Compact provider and turns off database initializers for both contexts, so EF
 * never creates or changes the schema. Entities opens its connection from an entity connection
 * string, and OnModelCreating sets the keys and relationships that the default conventions would
 * not infer. The entity classes expose their columns and also implement the shared domain
 * interfaces, turning integer ids into enums on read; the interface setters shown throw
 * NotImplementedException, so these interface views are read-only.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Data.Entity.SqlServerCompact;
using System.Data.SqlServerCe;
using System.Linq;
using AT.Models.Devices;
using Torroza.Models.Reads;
using Torroza.Models.Routes;

namespace Torroza.Database.Local
{
    /// <summary>
    /// Registers the SQL Server Compact provider, which the program's configuration file named.
    /// </summary>
    public class EntitiesConfiguration : DbConfiguration
    {
        public EntitiesConfiguration()
        {
            SetProviderFactory(SqlCeProviderServices.ProviderInvariantName, SqlCeProviderFactory.Instance);
            SetProviderServices(SqlCeProviderServices.ProviderInvariantName, SqlCeProviderServices.Instance);
            // With null initializers neither context creates, seeds or checks the database on
            // first use, so the file must already hold the expected tables.
            SetDatabaseInitializer<Entities>(null);
            SetDatabaseInitializer<Model>(null);
        }
    }

    /// <summary>
    /// The local database: tables and columns as the empty-database script creates them.
    /// </summary>
    [DbConfigurationType(typeof(EntitiesConfiguration))]
    public class Entities : DbContext
    {
        /// <summary>
        /// Only the provider part of the connection string is used to build the SqlCeConnection;
        /// true hands the connection to the context, which disposes it along with itself.
        /// </summary>
        public Entities(string connectionString)
            : base(new SqlCeConnection(new EntityConnectionStringBuilder(connectionString).ProviderConnectionString), true)
        {
        }

        public virtual DbSet<AddressNode> AddressNode { get; set; }
        public virtual DbSet<AddressNodeChildren> AddressNodeChildren { get; set; }
        public virtual DbSet<AddressNodeRoute> AddressNodeRoute { get; set; }
        public virtual DbSet<Route> Route { get; set; }
        public virtual DbSet<MeasurementPoint> MeasurementPoint { get; set; }
        public virtual DbSet<Read> Read { get; set; }
        public virtual DbSet<WaterMeterRead> WaterMeterRead { get; set; }
        public virtual DbSet<HeatMeterRead> HeatMeterRead { get; set; }
        public virtual DbSet<GasMeterRead> GasMeterRead { get; set; }
        public virtual DbSet<DiagnosticRead> DiagnosticRead { get; set; }
        public virtual DbSet<HeatDivisorRead> HeatDivisorRead { get; set; }
        public virtual DbSet<AlarmRead> AlarmRead { get; set; }
        public virtual DbSet<ReadAdditionalData> ReadAdditionalData { get; set; }
        public virtual DbSet<PinDeviceType> PinDeviceType { get; set; }
        public virtual DbSet<Version> Version { get; set; }

        /// <summary>
        /// EF runs this once per context type when it builds the model; the mappings below only
        /// describe the existing schema.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Tables are named as the classes, e.g. Read rather than Reads.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();

            modelBuilder.Entity<Version>().HasKey(e => e.VersionNumber);
            // Ignore keeps AddressNode.Type out of the table.
            modelBuilder.Entity<AddressNode>().Ignore(e => e.Type);
            // Self-reference: AddressNode_Id points to the parent AddressNode2, and AddressNode1
            // lists the nodes that point back.
            modelBuilder.Entity<AddressNode>().HasOptional(e => e.AddressNode2).WithMany(e => e.AddressNode1).HasForeignKey(e => e.AddressNode_Id);
            // AddressNodeChildren shares its key with the AddressNode it describes:
            // AddressNode_Child_Id is both the primary key and the one-to-one link to
            // AddressNode1, while AddressNode_Id below links the row to a parent node.
            modelBuilder.Entity<AddressNodeChildren>().HasKey(e => e.AddressNode_Child_Id);
            modelBuilder.Entity<AddressNodeChildren>().HasRequired(e => e.AddressNode1).WithOptional(e => e.AddressNodeChildren1);
            modelBuilder.Entity<AddressNodeChildren>().HasOptional(e => e.AddressNode).WithMany(e => e.AddressNodeChildren).HasForeignKey(e => e.AddressNode_Id);
            // OrderNumer has no column, so it is neither saved nor loaded with the row.
            modelBuilder.Entity<AddressNodeRoute>().Ignore(e => e.OrderNumer);
            // AddressNodeRoute joins address nodes and routes many-to-many, with both sides
            // required.
            modelBuilder.Entity<AddressNodeRoute>().HasRequired(e => e.AddressNode).WithMany(e => e.AddressNodeRoute).HasForeignKey(e => e.Addressnode_Id);
            modelBuilder.Entity<AddressNodeRoute>().HasRequired(e => e.Route).WithMany(e => e.AddressNodeRoute).HasForeignKey(e => e.Route_Id);
            // Comments is ignored because it only forwards to Comment; the address node is
            // optional, so a point may have none.
            modelBuilder.Entity<MeasurementPoint>().Ignore(e => e.Comments).HasOptional(e => e.AddressNode).WithMany(e => e.MeasurementPoint).HasForeignKey(e => e.AddressNode_Id);
            modelBuilder.Entity<MeasurementPoint>().HasOptional(e => e.MeasurementPoint2).WithMany(e => e.MeasurementPoint1).HasForeignKey(e => e.MeasurementPoint_Id);
            modelBuilder.Entity<Read>().HasRequired(e => e.MeasurementPoint).WithMany(e => e.Read).HasForeignKey(e => e.MeasurementPoint_Id);
            // The four typed reads take Read_Id as their key and require a Read, so each Read has
            // at most one of each kind.
            modelBuilder.Entity<WaterMeterRead>().HasKey(e => e.Read_Id).HasRequired(e => e.Read).WithOptional(e => e.WaterMeterRead);
            modelBuilder.Entity<HeatMeterRead>().HasKey(e => e.Read_Id).HasRequired(e => e.Read).WithOptional(e => e.HeatMeterRead);
            modelBuilder.Entity<GasMeterRead>().HasKey(e => e.Read_Id).HasRequired(e => e.Read).WithOptional(e => e.GasMeterRead);
            modelBuilder.Entity<DiagnosticRead>().HasKey(e => e.Read_Id).HasRequired(e => e.Read).WithOptional(e => e.DiagnosticRead);
            modelBuilder.Entity<DiagnosticRead>().Ignore(e => e.AdditionalParameters);
            // Heat divisor rows are keyed by read and accounting period type, so one read can hold
            // one row per period type.
            modelBuilder.Entity<HeatDivisorRead>().HasKey(e => new { e.Read_Id, e.AccountingPeriodType_Id }).Ignore(e => e.AccountingPeriodType);
            modelBuilder.Entity<HeatDivisorRead>().HasRequired(e => e.Read).WithMany(e => e.HeatDivisorRead).HasForeignKey(e => e.Read_Id);
            // Alarm and additional-data rows can be many per read.
            modelBuilder.Entity<AlarmRead>().HasRequired(e => e.Read).WithMany(e => e.AlarmRead).HasForeignKey(e => e.Read_Id);
            modelBuilder.Entity<ReadAdditionalData>().HasRequired(e => e.Read).WithMany(e => e.ReadAdditionalData).HasForeignKey(e => e.Read_Id);
        }
    }

    public class MeasurementPoint : IMeasurementPoint
    {
        /// <summary>
        /// Child and read sets start empty, so a new point can take them before EF loads anything.
        /// </summary>
        public MeasurementPoint()
        {
            MeasurementPoint1 = new HashSet<MeasurementPoint>();
            Read = new HashSet<Read>();
        }

        public Guid Id { get; set; }
        public string MeterNumber { get; set; }
        public Nullable<Guid> AddressNode_Id { get; set; }
        public int DeviceType_Id { get; set; }
        public int DeviceModel_Id { get; set; }
        public int RadioNumber { get; set; }
        public int Location_Id { get; set; }
        public int MeasuredValue_Id { get; set; }
        public string Name { get; set; }
        public bool MainMeter { get; set; }
        public string Comment { get; set; }
        public byte[] AesKey { get; set; }
        public Nullable<Guid> MeasurementPoint_Id { get; set; }
        public Nullable<decimal> Latitude { get; set; }
        public Nullable<decimal> Longitude { get; set; }

        public virtual AddressNode AddressNode { get; set; }
        public virtual MeasurementPoint MeasurementPoint2 { get; set; }
        public virtual ICollection<MeasurementPoint> MeasurementPoint1 { get; set; }
        public virtual ICollection<Read> Read { get; set; }

        /// <summary>
        /// The main point is the parent reached through MeasurementPoint_Id.
        /// </summary>
        public IMeasurementPoint MainMeasurementPoint
        {
            get => MeasurementPoint2;
            set => throw new NotImplementedException();
        }

        public string Comments
        {
            get => Comment;
            set => throw new NotImplementedException();
        }

        /// <summary>
        /// Stored integers are cast to the enums without a range check, so an unknown id yields an
        /// unnamed enum value.
        /// </summary>
        Types IDevice.Type => (Types)DeviceType_Id;
        Enum IDevice.Model => Helper.GetTypeModel((Types)DeviceType_Id, (byte)DeviceModel_Id);
        uint IWmbusDevice.RadioNumber => (uint)RadioNumber;
        MeasuredValue IMeasurementPoint.MeasuredValue { get => (MeasuredValue)MeasuredValue_Id; set => throw new NotImplementedException(); }
        IAddressNode IMeasurementPoint.AddressNode { get => AddressNode; set => throw new NotImplementedException(); }
        LocationTypes IMeasurementPoint.Location { get => (LocationTypes)Location_Id; set => throw new NotImplementedException(); }
        /// <summary>
        /// Each get copies the loaded reads into a new array, so adding to that array does not
        /// reach the entity set.
        /// </summary>
        ICollection<IRead> IMeasurementPoint.Reads { get => Read.ToArray(); set => throw new NotImplementedException(); }
    }

    public class Read : IRead
    {
        /// <summary>
        /// Child collections start as empty sets, so a new read can take children without a null
        /// check.
        /// </summary>
        public Read()
        {
            HeatDivisorRead = new HashSet<HeatDivisorRead>();
            AlarmRead = new HashSet<AlarmRead>();
            ReadAdditionalData = new HashSet<ReadAdditionalData>();
        }

        public Guid Id { get; set; }
        public DateTime MeasurementDate { get; set; }
        public DateTime SystemDate { get; set; }
        public int ReadType_Id { get; set; }
        public Guid MeasurementPoint_Id { get; set; }
        public Nullable<bool> SureReading { get; set; }
        public Nullable<bool> HasAlarmsStandingMeters { get; set; }

        public virtual MeasurementPoint MeasurementPoint { get; set; }
        public virtual WaterMeterRead WaterMeterRead { get; set; }
        public virtual HeatMeterRead HeatMeterRead { get; set; }
        public virtual GasMeterRead GasMeterRead { get; set; }
        public virtual DiagnosticRead DiagnosticRead { get; set; }
        public virtual ICollection<HeatDivisorRead> HeatDivisorRead { get; set; }
        public virtual ICollection<AlarmRead> AlarmRead { get; set; }
        public virtual ICollection<ReadAdditionalData> ReadAdditionalData { get; set; }

        ReadTypes IRead.ReadType { get => (ReadTypes)ReadType_Id; set => throw new NotImplementedException(); }
        IMeasurementPoint IRead.MeasurementPoint { get => MeasurementPoint; set => throw new NotImplementedException(); }

        ICollection<IReadData> IRead.Data
        {
            // Collects whichever one-to-one details exist, then every heat divisor and alarm row;
            // ReadAdditionalData is left out. A read with a heat meter row and two alarms gives
            // three items.
            get => new IReadData[] { WaterMeterRead, HeatMeterRead, GasMeterRead, DiagnosticRead }.Where(e => e != null)
                .Concat(HeatDivisorRead).Concat(AlarmRead).ToArray();
            set => throw new NotImplementedException();
        }
    }

    public class HeatMeterRead : IHeatMeterRead
    {
        public Guid Read_Id { get; set; }
        public Nullable<decimal> Volume { get; set; }
        public Nullable<decimal> Energy { get; set; }
        public Nullable<decimal> FlowTemperature { get; set; }
        public Nullable<decimal> ReturnTemperature { get; set; }
        public Nullable<decimal> Volume1 { get; set; }
        public Nullable<decimal> Volume2 { get; set; }
        public Nullable<decimal> Flow { get; set; }
        public Nullable<long> ClientNumber { get; set; }
        public Nullable<long> ManufacturerNumber { get; set; }
        public Nullable<int> HeatMeterReadType_Id { get; set; }
        public string Unit { get; set; }

        public virtual Read Read { get; set; }

        /// <summary>
        /// A null HeatMeterReadType_Id stays null through the cast.
        /// </summary>
        HeatMeterReadTypes? IHeatMeterRead.HeatMeterReadType { get => (HeatMeterReadTypes?)HeatMeterReadType_Id; set => throw new NotImplementedException(); }
        IRead IReadData.Read { get => Read; set => throw new NotImplementedException(); }
    }

    public class ReadAdditionalData
    {
        public Guid Id { get; set; }
        /// <summary>
        /// Rows link to their read by Read_Id, as set in OnModelCreating.
        /// </summary>
        public Guid Read_Id { get; set; }
        public int ParameterType_Id { get; set; }
        public string Value { get; set; }
        public byte ValueType_Id { get; set; }
        public Nullable<byte> Unit_Id { get; set; }
        public string DevicePath { get; set; }
        public Nullable<byte> Tariff { get; set; }
        public Nullable<int> SiPrefix_Id { get; set; }

        public virtual Read Read { get; set; }
    }

    public class PinDeviceType : IPinDeviceType
    {
        public Guid Id { get; set; }
        public byte[] Pin { get; set; }
        public int DeviceType_Id { get; set; }

        /// <summary>
        /// Type is the stored DeviceType_Id cast to the device enum.
        /// </summary>
        Types IPinDeviceType.Type => (Types)DeviceType_Id;
    }
}

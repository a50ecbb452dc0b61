-- The empty local database, version 2.0.5 (SQLite).
CREATE TABLE [Version] ([VersionNumber] nvarchar(20) NOT NULL PRIMARY KEY);
INSERT INTO [Version] ([VersionNumber]) VALUES ('2.0.5');
CREATE TABLE [AddressNode] ([Id] uniqueidentifier NOT NULL PRIMARY KEY, [AddressNode_Id] uniqueidentifier NULL REFERENCES [AddressNode] ([Id]),
  [AddressNodeType_Id] int NOT NULL, [Name] nvarchar(255) NULL, [Owner] nvarchar(255) NULL, [Comment] ntext NULL,
  [Latitude] numeric(18,8) NULL, [Longitude] numeric(18,8) NULL);
CREATE TABLE [AddressNodeChildren] ([AddressNode_Id] uniqueidentifier NULL REFERENCES [AddressNode] ([Id]) ON DELETE CASCADE,
  [AddressNode_Child_Id] uniqueidentifier NOT NULL PRIMARY KEY REFERENCES [AddressNode] ([Id]) ON DELETE CASCADE);
CREATE TABLE [Route] ([Id] uniqueidentifier NOT NULL PRIMARY KEY, [Name] nvarchar(255) NULL);
CREATE TABLE [AddressNodeRoute] ([Id] uniqueidentifier NOT NULL PRIMARY KEY, [Route_Id] uniqueidentifier NOT NULL REFERENCES [Route] ([Id]) ON DELETE CASCADE,
  [Addressnode_Id] uniqueidentifier NOT NULL REFERENCES [AddressNode] ([Id]) ON DELETE CASCADE, [OrderNumber] int NULL);
CREATE TABLE [MeasurementPoint] ([Id] uniqueidentifier NOT NULL PRIMARY KEY, [MeterNumber] nvarchar(50) NULL,
  [AddressNode_Id] uniqueidentifier NULL REFERENCES [AddressNode] ([Id]), [DeviceType_Id] int NOT NULL, [DeviceModel_Id] int NOT NULL DEFAULT 0,
  [RadioNumber] int NOT NULL, [Location_Id] int NOT NULL, [MeasuredValue_Id] int NOT NULL, [Name] nvarchar(255) NULL,
  [MainMeter] bit NOT NULL DEFAULT 0, [Comment] ntext NULL, [AesKey] varbinary(16) NULL,
  [MeasurementPoint_Id] uniqueidentifier NULL REFERENCES [MeasurementPoint] ([Id]), [Latitude] numeric(18,8) NULL, [Longitude] numeric(18,8) NULL);
CREATE TABLE [Read] ([Id] uniqueidentifier NOT NULL PRIMARY KEY, [MeasurementDate] datetime NOT NULL, [SystemDate] datetime NOT NULL,
  [ReadType_Id] int NOT NULL, [MeasurementPoint_Id] uniqueidentifier NOT NULL REFERENCES [MeasurementPoint] ([Id]) ON DELETE CASCADE,
  [SureReading] bit NULL, [HasAlarmsStandingMeters] bit NULL);
CREATE TABLE [WaterMeterRead] ([Read_Id] uniqueidentifier NOT NULL PRIMARY KEY REFERENCES [Read] ([Id]) ON DELETE CASCADE,
  [Volume] numeric(18,3) NULL, [ReverseVolume] numeric(18,3) NULL, [ManufacturerNumber] nvarchar(50) NULL);
CREATE TABLE [HeatMeterRead] ([Read_Id] uniqueidentifier NOT NULL PRIMARY KEY REFERENCES [Read] ([Id]) ON DELETE CASCADE,
  [Volume] numeric(18,3) NULL, [Energy] numeric(18,3) NULL, [FlowTemperature] numeric(18,2) NULL, [ReturnTemperature] numeric(18,2) NULL,
  [Volume1] numeric(18,3) NULL, [Volume2] numeric(18,3) NULL, [Flow] numeric(18,3) NULL, [ClientNumber] bigint NULL,
  [ManufacturerNumber] bigint NULL, [HeatMeterReadType_Id] int NULL, [Unit] nvarchar(20) NULL);
CREATE TABLE [GasMeterRead] ([Read_Id] uniqueidentifier NOT NULL PRIMARY KEY REFERENCES [Read] ([Id]) ON DELETE CASCADE,
  [Volume] numeric(18,3) NULL, [VolumeCorrected] numeric(18,3) NULL, [Energy] numeric(18,3) NULL,
  [VolumeTariff1] numeric(18,3) NULL, [VolumeTariff2] numeric(18,3) NULL);
CREATE TABLE [DiagnosticRead] ([Read_Id] uniqueidentifier NOT NULL PRIMARY KEY REFERENCES [Read] ([Id]) ON DELETE CASCADE,
  [DeviceDate] datetime NULL, [ManufacturerCode] nvarchar(10) NULL, [Afc] numeric(18,3) NULL, [Rssi] int NULL,
  [BatteryVoltage] numeric(18,3) NULL, [ErrorCode] int NULL, [BatteryTimeLeft] bigint NULL, [BatteryWorkTime] bigint NULL);
CREATE TABLE [HeatDivisorRead] ([Read_Id] uniqueidentifier NOT NULL REFERENCES [Read] ([Id]) ON DELETE CASCADE,
  [AccountingPeriodType_Id] tinyint NOT NULL, [AccountingPeriodStartDate] datetime NULL, [Indication] bigint NULL,
  [AverageCurrentTemperature] numeric(18,2) NULL, [PreviousAccountingPeriodIndication] bigint NULL,
  [PreviousAccountingAverageTemperature] numeric(18,2) NULL, [SealRemovalDate] datetime NULL,
  PRIMARY KEY ([Read_Id], [AccountingPeriodType_Id]));
CREATE TABLE [AlarmRead] ([Id] uniqueidentifier NOT NULL PRIMARY KEY, [Read_Id] uniqueidentifier NOT NULL REFERENCES [Read] ([Id]) ON DELETE CASCADE,
  [AlarmType_Id] int NOT NULL, [Count] int NULL, [Duration] int NULL, [Volume] numeric(18,3) NULL,
  [FirstOccurrence] datetime NULL, [LastOccurrence] datetime NULL, [IsActive] bit NULL, [IsStored] bit NULL);
CREATE TABLE [ReadAdditionalData] ([Id] uniqueidentifier NOT NULL PRIMARY KEY, [Read_Id] uniqueidentifier NOT NULL REFERENCES [Read] ([Id]) ON DELETE CASCADE,
  [ParameterType_Id] int NOT NULL, [Value] nvarchar(255) NULL, [ValueType_Id] tinyint NOT NULL, [Unit_Id] tinyint NULL,
  [DevicePath] nvarchar(255) NULL, [Tariff] tinyint NULL, [SiPrefix_Id] int NULL);
CREATE TABLE [PinDeviceType] ([Id] uniqueidentifier NOT NULL PRIMARY KEY, [Pin] varbinary(16) NULL, [DeviceType_Id] int NOT NULL);
CREATE INDEX [IX_AddressNode_AddressNode_Id] ON [AddressNode] ([AddressNode_Id]);
CREATE INDEX [IX_MeasurementPoint_AddressNode_Id] ON [MeasurementPoint] ([AddressNode_Id]);
CREATE INDEX [IX_MeasurementPoint_RadioNumber] ON [MeasurementPoint] ([RadioNumber], [DeviceType_Id]);
CREATE INDEX [IX_Read_MeasurementPoint_Id] ON [Read] ([MeasurementPoint_Id], [MeasurementDate]);
CREATE INDEX [IX_AlarmRead_Read_Id] ON [AlarmRead] ([Read_Id]);
CREATE INDEX [IX_ReadAdditionalData_Read_Id] ON [ReadAdditionalData] ([Read_Id]);
CREATE INDEX [IX_AddressNodeRoute_Route_Id] ON [AddressNodeRoute] ([Route_Id]);

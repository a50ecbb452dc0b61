// Stand-in for EntityFramework.SqlServerCompact's SqlCeProviderServices: EF6 over the System.Data.SqlServerCe stand-in,
// with SQL generation and the store manifest of System.Data.SQLite.EF6.
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.Data.SqlServerCe;
using System.IO;

namespace System.Data.Entity.SqlServerCompact
{
    public sealed class SqlCeProviderServices : DbProviderServices
    {
        public const string ProviderInvariantName = "System.Data.SqlServerCe.4.0";
        public static readonly SqlCeProviderServices Instance = new SqlCeProviderServices();
        private static readonly DbProviderServices Sqlite = (DbProviderServices)((IServiceProvider)SQLiteProviderFactory.Instance).GetService(typeof(DbProviderServices));

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest manifest, DbCommandTree commandTree) =>
            CreateCommandDefinition(new SqlCeCommand((SQLiteCommand)Sqlite.CreateCommandDefinition(manifest, commandTree).CreateCommand()));

        /// <summary>
        /// The manifest token and the manifest both come from the SQLite provider, so store types
        /// are SQLite's; the real SqlCeProviderServices answers with the token 4.0 and its own SQL
        /// Server Compact manifest.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection) => Sqlite.GetProviderManifestToken(((SqlCeConnection)connection).Inner);
        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) => Sqlite.GetProviderManifest(manifestToken);
        protected override void SetDbParameterValue(DbParameter parameter, TypeUsage parameterType, object value) => Sqlite.SetParameterValue(parameter, parameterType, value);
        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection) => File.Exists(connection.DataSource);
    }
}

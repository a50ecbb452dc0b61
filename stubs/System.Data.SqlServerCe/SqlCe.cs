// Stand-in for SQL Server Compact 4.0's ADO.NET provider (System.Data.SqlServerCe): the called members only, handing on
// to SQLite through System.Data.SQLite. A .sdf file is an SQLite database here; SQL Server Compact's own dialect
// (TOP, INFORMATION_SCHEMA views) is rewritten for SQLite.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

[assembly: InternalsVisibleTo("EntityFramework.SqlServerCompact")]

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeException : DbException
    {
        internal SqlCeException(string message, int nativeError, Exception inner) : base(message, inner) { NativeError = nativeError; }
        public int NativeError { get; }

        internal static T Run<T>(Func<T> f)
        {
            // Any other SQLite failure keeps SQLite's own error code as NativeError. The numbers
            // SQL Server Compact gives for its errors, such as a duplicate key, never appear from
            // this stub.
            try { return f(); }
            // a statement SQL Server Compact cannot compile (as one naming a missing table) has NativeError 0 there
            catch (SQLiteException e) { throw new SqlCeException(e.Message, e.ResultCode == SQLiteErrorCode.Error ? 0 : e.ErrorCode, e); }
        }
    }

    public sealed class SqlCeConnection : DbConnection
    {
        internal readonly SQLiteConnection Inner = new SQLiteConnection();
        private string _connectionString, _dataSource;

        // A shadow-copied System.Data.SQLite (as test runners load it) finds its native engine beside it only once copied there.
        static SqlCeConnection()
        {
            var target = Path.Combine(Path.GetDirectoryName(typeof(SQLiteConnection).Assembly.Location), "SQLite.Interop.dll");
            var source = Path.Combine(Path.GetDirectoryName(new Uri(typeof(SqlCeConnection).Assembly.CodeBase).LocalPath), "SQLite.Interop.dll");
            if (!File.Exists(target) && File.Exists(source)) File.Copy(source, target);
        }

        public SqlCeConnection() { Inner.StateChange += (s, e) => OnStateChange(e); }
        public SqlCeConnection(string connectionString) : this() { ConnectionString = connectionString; }

        internal static string FileOf(string connectionString)
        {
            // Only the Data Source keyword is used. Other SQL Server Compact keywords, such as
            // Password, are ignored both here and by CreateDatabase, so a password-protected
            // database is an unprotected SQLite file in this stub.
            var b = new DbConnectionStringBuilder { ConnectionString = connectionString };
            var file = b.TryGetValue("Data Source", out var v) ? (string)v : null;
            return file != null && Path.DirectorySeparatorChar == '/' ? file.Trim().Replace('\\', '/') : file?.Trim();
        }

        public override string ConnectionString
        {
            get => _connectionString;
            set
            {
                _connectionString = value;
                _dataSource = FileOf(value);
                Inner.ConnectionString = new SQLiteConnectionStringBuilder { DataSource = _dataSource, FailIfMissing = true, ForeignKeys = true, BinaryGUID = true }.ConnectionString;
            }
        }

        public override string DataSource => _dataSource;
        public override string Database => _dataSource;
        public override string ServerVersion => "4.0.8876.1";
        public override ConnectionState State => Inner.State;
        protected override DbProviderFactory DbProviderFactory => SqlCeProviderFactory.Instance;
        public override void ChangeDatabase(string databaseName) => throw new NotSupportedException();
        public override void Open() => SqlCeException.Run(() => { Inner.Open(); return 0; });
        public override void Close() => Inner.Close();
        public override void EnlistTransaction(Transactions.Transaction transaction) => Inner.EnlistTransaction(transaction);
        public new SqlCeTransaction BeginTransaction() => BeginTransaction(IsolationLevel.Unspecified);
        public new SqlCeTransaction BeginTransaction(IsolationLevel level) => (SqlCeTransaction)BeginDbTransaction(level);
        /// <summary>
        /// An unspecified isolation level becomes Serializable in this stub, unlike SQL Server
        /// Compact, whose default level is ReadCommitted.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel level) =>
            new SqlCeTransaction(this, SqlCeException.Run(() => Inner.BeginTransaction(level == IsolationLevel.Unspecified ? IsolationLevel.Serializable : level)));
        public new SqlCeCommand CreateCommand() => new SqlCeCommand { Connection = this };
        protected override DbCommand CreateDbCommand() => CreateCommand();
        protected override void Dispose(bool disposing) { if (disposing) Inner.Dispose(); base.Dispose(disposing); }
    }

    public sealed class SqlCeTransaction : DbTransaction
    {
        internal readonly SQLiteTransaction Inner;
        private readonly SqlCeConnection _connection;
        internal SqlCeTransaction(SqlCeConnection connection, SQLiteTransaction inner) { _connection = connection; Inner = inner; }
        protected override DbConnection DbConnection => _connection;
        public override IsolationLevel IsolationLevel => Inner.IsolationLevel;
        public override void Commit() => Inner.Commit();
        public override void Rollback() => Inner.Rollback();
        protected override void Dispose(bool disposing) { if (disposing) Inner.Dispose(); base.Dispose(disposing); }
    }

    public sealed class SqlCeCommand : DbCommand, ICloneable
    {
        internal readonly SQLiteCommand Inner;
        private SqlCeConnection _connection;
        private SqlCeTransaction _transaction;
        private readonly SqlCeParameterCollection _parameters = new SqlCeParameterCollection();

        public SqlCeCommand() : this(new SQLiteCommand()) { }
        public SqlCeCommand(string commandText) : this() { CommandText = commandText; }
        public SqlCeCommand(string commandText, SqlCeConnection connection) : this(commandText) { Connection = connection; }
        internal SqlCeCommand(SQLiteCommand inner)
        {
            Inner = inner;
            CommandText = inner.CommandText;
            foreach (DbParameter p in inner.Parameters) _parameters.Add(p);
            inner.Parameters.Clear();
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get => Inner.CommandTimeout; set => Inner.CommandTimeout = value; }
        public override CommandType CommandType { get => Inner.CommandType; set => Inner.CommandType = value; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get => Inner.UpdatedRowSource; set => Inner.UpdatedRowSource = value; }
        public new SqlCeConnection Connection { get => _connection; set { _connection = value; Inner.Connection = value?.Inner; } }
        protected override DbConnection DbConnection { get => Connection; set => Connection = (SqlCeConnection)value; }
        public new SqlCeTransaction Transaction { get => _transaction; set { _transaction = value; Inner.Transaction = value?.Inner; } }
        protected override DbTransaction DbTransaction { get => Transaction; set => Transaction = (SqlCeTransaction)value; }
        public new SqlCeParameterCollection Parameters => _parameters;
        protected override DbParameterCollection DbParameterCollection => _parameters;
        protected override DbParameter CreateDbParameter() => new SqlCeParameter();
        public override void Cancel() => Inner.Cancel();
        /// <summary>
        /// Prepare does nothing in this stub, unlike SQL Server Compact, which prepares the command
        /// on its connection. The text is rewritten and bound again at every execution anyway.
        /// </summary>
        public override void Prepare() { }
        protected override void Dispose(bool disposing) { if (disposing) Inner.Dispose(); base.Dispose(disposing); }

        private void Bind()
        {
            Inner.CommandText = ToSqlite(CommandText);
            Inner.Parameters.Clear();
            foreach (DbParameter p in _parameters)
            {
                var name = p.ParameterName.Length > 0 && "@:$".IndexOf(p.ParameterName[0]) >= 0 ? p.ParameterName : "@" + p.ParameterName;
                var sp = p as SQLiteParameter ?? new SQLiteParameter(name) { Value = p.Value ?? DBNull.Value };
                if (p is SqlCeParameter cp && cp.DbTypeSet) sp.DbType = cp.DbType;
                sp.ParameterName = name;
                Inner.Parameters.Add(sp);
            }
        }

        public override int ExecuteNonQuery() => SqlCeException.Run(() => { Bind(); return Inner.ExecuteNonQuery(); });

        // SQL Server Compact gives int for COUNT/MAX of int columns, SQLite a 64-bit integer
        public override object ExecuteScalar() => SqlCeException.Run(() =>
        {
            Bind();
            var r = Inner.ExecuteScalar();
            // The check looks only at the value. A bigint column whose value fits in int also
            // comes back as int here, where SQL Server Compact gives long.
            return r is long l && l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : r;
        });

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => SqlCeException.Run(() => { Bind(); return (DbDataReader)Inner.ExecuteReader(behavior); });

        public object Clone()
        {
            var c = new SqlCeCommand((SQLiteCommand)Inner.Clone()) { CommandText = CommandText, _connection = _connection, _transaction = _transaction };
            foreach (DbParameter p in _parameters) c._parameters.Add(p is ICloneable cl ? cl.Clone() : p);
            return c;
        }

        /// <summary>
        /// Only a TOP right after the statement's first SELECT (and optional DISTINCT) is
        /// rewritten, and its LIMIT is appended at the very end. For example, "SELECT TOP (5) Id
        /// FROM T ORDER BY Id;" becomes "SELECT  Id FROM T ORDER BY Id LIMIT 5". A TOP inside a
        /// subquery reaches SQLite unchanged, unlike in SQL Server Compact, which accepts it there.
        /// </summary>
        private static readonly Regex Top = new Regex(@"^(\s*SELECT\s+(?:DISTINCT\s+)?)TOP\s*\(?\s*(\d+)\s*\)?", RegexOptions.IgnoreCase);
        /// <summary>
        /// These views have only the columns listed. DATA_TYPE is the declared type text that
        /// SQLite keeps. TABLE_CONSTRAINTS holds only primary keys, each named PK_ plus its table
        /// name, whereas SQL Server Compact also lists foreign key and unique constraints under
        /// their real names.
        /// </summary>
        private static readonly Dictionary<string, string> Schema = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["INFORMATION_SCHEMA.TABLES"] = "(SELECT name AS TABLE_NAME, 'TABLE' AS TABLE_TYPE FROM sqlite_master WHERE type = 'table')",
            ["INFORMATION_SCHEMA.COLUMNS"] = "(SELECT m.name AS TABLE_NAME, p.name AS COLUMN_NAME, p.type AS DATA_TYPE, p.cid + 1 AS ORDINAL_POSITION FROM sqlite_master AS m JOIN pragma_table_info(m.name) AS p WHERE m.type = 'table')",
            ["INFORMATION_SCHEMA.TABLE_CONSTRAINTS"] = "(SELECT 'PK_' || m.name AS CONSTRAINT_NAME, m.name AS TABLE_NAME, 'PRIMARY KEY' AS CONSTRAINT_TYPE FROM sqlite_master AS m WHERE m.type = 'table' AND EXISTS (SELECT 1 FROM pragma_table_info(m.name) WHERE pk > 0))",
        };

        internal static string ToSqlite(string sql)
        {
            if (string.IsNullOrEmpty(sql)) return sql;
            // The view names are replaced wherever they occur in the text, even inside string
            // literals, which SQL Server Compact would leave alone.
            foreach (var s in Schema) if (sql.IndexOf(s.Key, StringComparison.OrdinalIgnoreCase) >= 0) sql = Regex.Replace(sql, Regex.Escape(s.Key), s.Value, RegexOptions.IgnoreCase);
            var m = Top.Match(sql);
            return m.Success ? m.Groups[1].Value + sql.Substring(m.Length).TrimEnd().TrimEnd(';') + " LIMIT " + m.Groups[2].Value : sql;
        }
    }

    public sealed class SqlCeParameter : DbParameter, ICloneable
    {
        private DbType _dbType;
        internal bool DbTypeSet;

        public SqlCeParameter() { }
        public SqlCeParameter(string name, object value) { ParameterName = name; Value = value; }
        public SqlCeParameter(string parameterName, SqlDbType dbType, int size, ParameterDirection direction, bool isNullable, byte precision, byte scale,
            string sourceColumn, DataRowVersion sourceVersion, object value)
        {
            ParameterName = parameterName; DbType = new Data.SqlClient.SqlParameter { SqlDbType = dbType }.DbType; Size = size; Direction = direction;
            IsNullable = isNullable; Precision = precision; Scale = scale; SourceColumn = sourceColumn; SourceVersion = sourceVersion; Value = value;
        }

        public override DbType DbType { get => _dbType; set { _dbType = value; DbTypeSet = true; } }
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; } = "";
        public override int Size { get; set; }
        public override string SourceColumn { get; set; } = "";
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override object Value { get; set; }
        public override void ResetDbType() { _dbType = DbType.Object; DbTypeSet = false; }
        public object Clone() => MemberwiseClone();
    }

    public sealed class SqlCeParameterCollection : DbParameterCollection
    {
        private readonly List<DbParameter> _items = new List<DbParameter>();

        public SqlCeParameter Add(SqlCeParameter value) { _items.Add(value); return value; }
        public SqlCeParameter Add(string parameterName, object value) => Add(new SqlCeParameter(parameterName, value));
        public SqlCeParameter AddWithValue(string parameterName, object value) => Add(parameterName, value);
        public new SqlCeParameter this[int index] => (SqlCeParameter)_items[index];
        public new SqlCeParameter this[string name] => (SqlCeParameter)GetParameter(name);

        public override int Add(object value) { _items.Add((DbParameter)value); return _items.Count - 1; }
        public override void AddRange(Array values) { foreach (var v in values) Add(v); }
        public override void Clear() => _items.Clear();
        public override bool Contains(object value) => _items.Contains((DbParameter)value);
        public override bool Contains(string value) => IndexOf(value) >= 0;
        public override void CopyTo(Array array, int index) => ((ICollection)_items).CopyTo(array, index);
        public override int Count => _items.Count;
        public override IEnumerator GetEnumerator() => _items.GetEnumerator();
        public override int IndexOf(object value) => _items.IndexOf((DbParameter)value);
        public override int IndexOf(string parameterName) =>
            _items.FindIndex(p => string.Equals(p.ParameterName.TrimStart('@'), parameterName.TrimStart('@'), StringComparison.OrdinalIgnoreCase));
        public override void Insert(int index, object value) => _items.Insert(index, (DbParameter)value);
        public override bool IsFixedSize => false;
        public override bool IsReadOnly => false;
        public override bool IsSynchronized => false;
        public override void Remove(object value) => _items.Remove((DbParameter)value);
        public override void RemoveAt(int index) => _items.RemoveAt(index);
        public override void RemoveAt(string parameterName) => _items.RemoveAt(IndexOf(parameterName));
        public override object SyncRoot => _items;
        protected override DbParameter GetParameter(int index) => _items[index];
        protected override DbParameter GetParameter(string parameterName) => _items[IndexOf(parameterName)];
        protected override void SetParameter(int index, DbParameter value) => _items[index] = value;
        protected override void SetParameter(string parameterName, DbParameter value) => _items[IndexOf(parameterName)] = value;
    }

    public sealed class SqlCeDataAdapter : DbDataAdapter
    {
        public SqlCeDataAdapter() { }
        public SqlCeDataAdapter(SqlCeCommand selectCommand) { SelectCommand = selectCommand; }
        public new SqlCeCommand SelectCommand { get => (SqlCeCommand)base.SelectCommand; set => base.SelectCommand = value; }
        public new SqlCeCommand InsertCommand { get => (SqlCeCommand)base.InsertCommand; set => base.InsertCommand = value; }
        public new SqlCeCommand UpdateCommand { get => (SqlCeCommand)base.UpdateCommand; set => base.UpdateCommand = value; }
        public new SqlCeCommand DeleteCommand { get => (SqlCeCommand)base.DeleteCommand; set => base.DeleteCommand = value; }
    }

    public sealed class SqlCeEngine : IDisposable
    {
        public SqlCeEngine() { }
        public SqlCeEngine(string connectionString) { LocalConnectionString = connectionString; }
        public string LocalConnectionString { get; set; }

        public void CreateDatabase()
        {
            var file = SqlCeConnection.FileOf(LocalConnectionString);
            if (File.Exists(file)) throw new SqlCeException("The database file already exists. [ File name = " + file + " ]", 25114, null);
            using (var c = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = file }.ConnectionString))
                SqlCeException.Run(() => { c.Open(); return 0; });
        }

        public void Dispose() { }
    }

    public sealed class SqlCeProviderFactory : DbProviderFactory
    {
        public static readonly SqlCeProviderFactory Instance = new SqlCeProviderFactory();
        public override DbConnection CreateConnection() => new SqlCeConnection();
        public override DbCommand CreateCommand() => new SqlCeCommand();
        public override DbParameter CreateParameter() => new SqlCeParameter();
        public override DbDataAdapter CreateDataAdapter() => new SqlCeDataAdapter();
        public override DbConnectionStringBuilder CreateConnectionStringBuilder() => new DbConnectionStringBuilder();
    }
}

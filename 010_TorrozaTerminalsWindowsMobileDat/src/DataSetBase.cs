/*
 * Wraps a SQL Server CE database file and a typed DataSet, with derived classes supplying the
 * dataset, adapter wiring, fill and update logic, and table creation. The constructor builds the
 * dataset, derives a connection from the file name and hands that connection to the adapters. Each
 * Load variant opens the connection, lets the derived class fill tables, reseeds auto-increment
 * keys from the stored maxima, then closes it. Save writes pending changes, first creating the
 * file and its tables if the file is missing. One shared command serves direct SQL, reseeding and
 * id lookup.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.IO;

namespace Torroza.Terminals.WindowsMobile.Database
{
    public abstract class DataSetBase<TDataSetType> : IDisposable
    where TDataSetType : DataSet
    {
        /// <summary>
        /// Shared by ExecuteNonQuery, SetAutoincrementSeed and GetNextReadId; Save reassigns its
        /// Connection so it follows whichever connection is current.
        /// </summary>
        protected readonly SqlCeCommand Command = new SqlCeCommand();

        /// <summary> Подключение к источнику данных SQL CE </summary>
        public SqlCeConnection Connection { get; private set; }

        /// <summary> Имя файла данных </summary>
        public string FileName { get; private set; }

        /// <summary> Контекст данных <see cref="DataSet" /> </summary>
        public TDataSetType DataSet { get; private set; }

        /// <summary> Строка подключения к источнику данных SQL CE </summary>
        public string ConnectionString
        {
            // Rebuilt on each read from FileName, so it reflects the name set in the constructor.
            get { return "Data Source=" + FileName; }
        }

        protected DataSetBase(string fileName)
        {
            // This override call runs before the derived constructor body, so CreateNewDataSet
            // cannot rely on state that body sets.
            DataSet = CreateNewDataSet();
            FileName = fileName;
            Connection = new SqlCeConnection(ConnectionString);
            Command.Connection = Connection;
            // The adapters receive the same connection instance the command uses.
            SetAdaptersConnections(Connection);
        }

        /// <summary> Установка подключения у всех адаптеров </summary>
        /// <param name="connection"> Подключение к SqlCe </param>
        protected abstract void SetAdaptersConnections(SqlCeConnection connection);

        /// <summary> Загрузить </summary>
        public virtual void Load()
        {
            if (Connection.State != ConnectionState.Open)
                Connection.Open();

            FillDataSet();
            // Reseeding runs after the fill while the connection is still open, so rows added
            // later in memory get keys above those already in the file.
            SetAutoincrementSeed();
            Connection.Close();
        }

        /// <summary> Загрузить </summary>
        public virtual void Load(int routeId, bool loadRead)
        {
            if (Connection.State != ConnectionState.Open)
                Connection.Open();

            FillDataSet(routeId, loadRead);
            SetAutoincrementSeed();
            Connection.Close();
        }

        /// <summary> Загрузить только снятия </summary>
        public virtual void LoadRead(int deviceId)
        {
            if (Connection.State != ConnectionState.Open)
                Connection.Open();

            FillDataReadSet(deviceId);
            SetAutoincrementSeed();
            Connection.Close();
        }

        protected abstract void FillDataSet();

        protected abstract void FillDataSet(int routeId, bool loadRead);

        protected abstract void FillDataReadSet(int deviceId);

        protected abstract void UpdateDateSet();

        protected abstract void CreateTables();

        /// <summary> Сохранить изменения </summary>
        public virtual void Save()
        {
            lock (this)
            {
                // если нечего сохранять возвращаемся назад
                if (DataSet.HasChanges() == false)
                    return;

                // проверяем существование файла
                if (File.Exists(FileName) == false)
                {
                    // A missing file is created empty, and CreateTables then runs on a freshly
                    // opened connection before any update is attempted.
                    var engine = new SqlCeEngine(ConnectionString);
                    engine.CreateDatabase();

                    Connection = new SqlCeConnection(ConnectionString);
                    Command.Connection = Connection;

                    if (Connection.State != ConnectionState.Open)
                        Connection.Open();

                    CreateTables();
                }
                else
                {
                    Command.Connection = Connection;
                    if (Connection.State != ConnectionState.Open)
                        Connection.Open();
                }

                // UpdateDateSet is only reached with an open connection; otherwise the pending
                // changes stay in the DataSet.
                if (Connection.State == ConnectionState.Open)
                    UpdateDateSet();

                Connection.Close();
            }
        }

        /// <summary> Выполнить запрос на изменение данных (Direct) </summary>
        /// <param name="syntax"> Синтаксис </param>
        /// <remarks> Не использует внутреннего обертывания транзакций. </remarks>
        public void ExecuteNonQuery(string syntax)
        {
            // A transaction already attached to the command is reused, otherwise a new one is
            // started, which needs Connection to be open already. Commit happens only after the
            // statement succeeds; on failure it is rolled back and the exception is rethrown.
            var transaction = Command.Transaction ?? Connection.BeginTransaction();

            try
            {
                Command.CommandText = syntax;
                Command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                throw ex;
            }

            transaction.Commit();
        }

        public void SetAutoincrementSeed()
        {
            // The connection is opened if needed and left open; Load closes it afterwards.
            OpenConnection();

            foreach (DataTable table in DataSet.Tables)
            {
                // Only the first column of each table is examined; tables whose first column is
                // not auto-increment are left unchanged.
                var firstCol = table.Columns[0];
                if (firstCol.AutoIncrement)
                {
                    // For example, a stored maximum of 41 gives a seed of 42 with step 1, and an
                    // empty table returns DBNull, giving seed 1. The cast expects the column's
                    // value to come back as a 32-bit int.
                    string sql = string.Format("SELECT MAX([{0}]) FROM [{1}]", table.Columns[0].ColumnName,
                                                table.TableName);
                    Command.CommandText = sql;
                    object res = Command.ExecuteScalar();
                    if (res.GetType() != typeof(DBNull))
                    {
                        int counter = (int) res;

                        table.Columns[0].AutoIncrementSeed = ++counter;
                    }
                    else
                    {
                        table.Columns[0].AutoIncrementSeed = 1;
                    }

                    table.Columns[0].AutoIncrementStep = 1;
                }
            }
        }

        public int GetNextReadId()
        {
            if (_disposed)
                throw new ObjectDisposedException("DataSetBase");

            OpenConnection();

            // Same rule for the Read table's Id: no rows gives 1, a maximum of 7 gives 8. The
            // connection is left open.
            Command.CommandText = "SELECT MAX([Id]) FROM [Read]";
            var res = Command.ExecuteScalar();
            if (res.GetType() == typeof(DBNull))
            {
                return 1;
            }

            return (int) res + 1;
        }

        protected abstract TDataSetType CreateNewDataSet();

        protected void OpenConnection()
        {
            if (Connection.State != ConnectionState.Open)
            {
                Connection.Open();
            }
        }

        #region implementation of IDisposable

        private bool _disposed;

        /// <summary>
        /// A second call returns at once; a failure while closing is ignored so the DataSet is
        /// still disposed.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;

            try
            {
                Connection.Close();
            }
            catch (Exception)
            {
                // Что-то там не получилось закрыть, но все уже в порядке,
            }

            DataSet.Dispose();
        }

        #endregion
    }
}

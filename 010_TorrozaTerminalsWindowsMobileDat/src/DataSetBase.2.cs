using System;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;

namespace Torroza.Terminals.WindowsMobile.Database
{
    /// <summary>
    /// Базовый класс для датасета
    /// </summary>
    /// <typeparam name="TDataSetType">Тип датасета (пакет данных)</typeparam>
    public abstract class DataSetBase<TDataSetType> : IDisposable
        where TDataSetType : DataSet
    {
        /// <summary>
        /// Команда
        /// </summary>
        protected readonly SqlCeCommand Command = new SqlCeCommand();

        private bool _disposed;

        /// <summary>
        /// Подключение
        /// </summary>
        public SqlCeConnection Connection
        {
            get;
            private set;
        }

        /// <summary>
        /// Имя файла датасета
        /// </summary>
        public string FileName
        {
            get;
            private set;
        }

        /// <summary>
        /// Пакет данных для репликации
        /// </summary>
        public TDataSetType DataSet
        {
            get;
            private set;
        }

        /// <summary>
        /// Строка подключения
        /// </summary>
        public string ConnectionString
        {
            get
            {
                // The file name is used unquoted as the data source, so it is inserted into the
                // connection string as given.
                return @"Data Source=" + FileName;
            }
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="fileName">Имя файла датасета</param>
        protected DataSetBase(string fileName)
        {
            // The data set is created before FileName and the connection are set, so a
            // CreateNewDataSet override must not depend on either.
            DataSet = CreateNewDataSet();
            FileName = fileName;
            Connection = new SqlCeConnection(ConnectionString);
            Command.Connection = Connection;
            SetAdaptersConnections(Connection);
        }

        /// <summary>
        /// Загружает данные в пакет
        /// </summary>
        public virtual void Load()
        {
            if (Connection.State != ConnectionState.Open)
            {
                Connection.Open();
            }
            // Data is loaded first so the seeds below can be set on the filled tables.
            FillDataSet();
            // New rows added after loading must get numbers above those already in the file.
            SetAutoincrementSeed();
            Connection.Close();
        }

        /// <summary>
        /// Загружает данные в пакет
        /// </summary>
        /// <param name="routeId">ИД маршрута</param>
        /// <param name="loadRead">Разрешает загрузку данных документа</param>
        public virtual void Load(int routeId, bool loadRead)
        {
            if (Connection.State != ConnectionState.Open)
            {
                Connection.Open();
            }
            // Same sequence as Load, with the fill limited by route and by whether read data is
            // loaded.
            FillDataSet(routeId, loadRead);
            SetAutoincrementSeed();
            Connection.Close();
        }

        /// <summary>
        /// Загружает данные по документу
        /// </summary>
        /// <param name="deviceId">ИД устройства</param>
        public virtual void LoadRead(int deviceId)
        {
            if (Connection.State != ConnectionState.Open)
            {
                Connection.Open();
            }
            // Same sequence as Load, with the fill limited to the given device.
            FillDataReadSet(deviceId);
            SetAutoincrementSeed();
            Connection.Close();
        }

        /// <summary>
        /// Указывает адаптерам использовать текущее подключение
        /// </summary>
        /// <param name="connection">Подключение</param>
        protected abstract void SetAdaptersConnections(SqlCeConnection connection);

        /// <summary>
        /// Заполняет датасет данными
        /// </summary>
        protected abstract void FillDataSet();

        /// <summary>
        /// Заполняет датасет данными
        /// </summary>
        /// <param name="routeId">ИД маршрута</param>
        /// <param name="loadRead">Разрешает загрузку данных документа</param>
        protected abstract void FillDataSet(int routeId, bool loadRead);

        /// <summary>
        /// Заполняет датасет данными документа
        /// </summary>
        /// <param name="deviceId">ИД устройства</param>
        protected abstract void FillDataReadSet(int deviceId);

        /// <summary>
        /// Обновляет датасет
        /// </summary>
        protected abstract void UpdateDateSet();

        /// <summary>
        /// Создает таблицы в БД
        /// </summary>
        protected abstract void CreateTables();

        /// <summary>
        /// Создает новый пакет данных для репликации
        /// </summary>
        /// <returns>Пакет данных для репликации</returns>
        protected abstract TDataSetType CreateNewDataSet();

        /// <summary>
        /// Сохраняет датасет в файл
        /// </summary>
        public virtual void Save()
        {
            // Locking on this instance serializes concurrent saves of the same data set.
            lock (this)
            {
                var ds = DataSet;
                //если в датасет ничего не изменилось - нечего обновлять
                if (!ds.HasChanges())
                {
                    // With no pending changes nothing is written, and a file that does not exist
                    // yet is not created.
                    return;
                }
                //если файла не существует - создаем его и таблицы
                if (!File.Exists(FileName))
                {
                    // On first save the database file is created and a fresh connection is bound
                    // to the command before the tables are built.
                    var engine = new SqlCeEngine(ConnectionString);
                    engine.CreateDatabase();
                    // Data adapters are not rebound to this new connection; SetAdaptersConnections
                    // is only called in the constructor.
                    Connection = new SqlCeConnection(ConnectionString);
                    Command.Connection = Connection;
                    if (Connection.State != ConnectionState.Open)
                    {
                        Connection.Open();
                    }
                    // Tables must exist before UpdateDateSet writes the changed rows.
                    CreateTables();
                }
                else
                {
                    Command.Connection = Connection;
                    if (Connection.State != ConnectionState.Open)
                    {
                        Connection.Open();
                    }
                }
                // The update runs only if the connection actually reached the open state.
                if (Connection.State == ConnectionState.Open)
                {
                    UpdateDateSet();
                }
                // The connection is closed after every save, including the first one that created
                // the file.
                Connection.Close();
            }
        }

        /// <summary>
        /// Выполняет SQL выражение
        /// </summary>
        /// <param name="syntax">SQL</param>
        public void ExecuteNonQuery(string syntax)
        {
            // An existing transaction on the command is reused, but it is still committed or
            // rolled back here, which ends it for the caller.
            SqlCeTransaction transaction = Command.Transaction ?? Connection.BeginTransaction();
            try
            {
                // The connection must already be open, since BeginTransaction and ExecuteNonQuery
                // are not preceded by an open call here.
                Command.CommandText = syntax;
                Command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // On failure the transaction is rolled back before the exception is passed on, so
                // no partial change is committed.
                transaction.Rollback();
                throw ex;
            }
            transaction.Commit();
        }

        /// <summary>
        ///     Задает начальные значения для всех колонок автоинкрементов
        /// </summary>
        public void SetAutoincrementSeed()
        {
            // получаем таблицы с автоинкриментными колонками
            OpenConnection();
            // Each table is scanned against the open connection, so every table in the data set
            // must exist in the file or the query throws.
            foreach (DataTable table in DataSet.Tables)
            {
                // Only the first column of each table is checked, so an auto-increment column in
                // any other position keeps its default seed.
                if (!table.Columns[0].AutoIncrement)
                {
                    continue;
                }
                // получаем максимальный идентификатор из БД
                string sql = string.Format("SELECT MAX([{0}]) FROM [{1}]", table.Columns[0].ColumnName, table.TableName);
                Command.CommandText = sql;
                var result = Command.ExecuteScalar();
                // если там ничего нет - то сделаем автоинкремент с единицы.
                if (result.GetType() != typeof (DBNull))
                {
                    // The cast assumes the first column is a 32-bit integer; with a maximum of 41
                    // in the file, new rows start at 42.
                    table.Columns[0].AutoIncrementSeed = (int) result + 1;
                }
                else
                {
                    // An empty table gives DBNull, so numbering starts at 1.
                    table.Columns[0].AutoIncrementSeed = 1;
                }
                table.Columns[0].AutoIncrementStep = 1;
            }
        }

        /// <summary>
        /// Возвращает следующий ID чтения
        /// </summary>
        /// <returns>Следующий ID чтения</returns>
        public int GetNextReadId()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException("DataSetBase");
            }
            OpenConnection();
            // получаем максимальный идентификатор из БД
            Command.CommandText = @"SELECT MAX([Id]) FROM [Read]";
            var result = Command.ExecuteScalar();
            // Returns 1 when the Read table is empty, otherwise the highest Id plus 1; the
            // connection is left open.
            return result.GetType() == typeof (DBNull) ? 1 : (int) result + 1;
        }

        #region Private members

        /// <summary>
        /// Открывает подключение
        /// </summary>
        protected void OpenConnection()
        {
            if (Connection.State != ConnectionState.Open)
            {
                Connection.Open();
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Освобождает ресурсы
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            // освобождаем подключение 
            try
            {
                // Errors while closing are ignored so the data set is still disposed.
                Connection.Close();
            }
            catch (Exception)
            {
            }
            // освобождаем датасет
            DataSet.Dispose();
        }

        #endregion
    }
}

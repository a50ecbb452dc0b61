using System;
using System.Collections.Generic;
using Torroza.Assets.Logs;

namespace Torroza.Database.Local.Reflections
{
    /// <summary>
    /// Слой абстракции над словарями, хранящимися в памяти 
    /// необходимо для повышения производительности при вставке значений для избежания задвоения записей
    /// Формат ReflectionBase
    /// string - Guid  (string - это имя рефлексии к которой обращаемся, Guid - это идентификаторв рефлексии, берется из модели Model)
    /// Формат Dictionary
    /// object - T     (object - это пользовательский Value который нужно соотнести с id)
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class ReflectionBase<T> : IDisposable
    {
        /// <summary>
        /// Загрузочный словарь, в котором содержатся данные перспективные для записи в БД
        /// </summary>
        public Dictionary<Object, T> Dictionary;
        /// <summary>
        /// Словарь рефлексии для загрузки данных из Reflection в слое абстракции
        /// </summary>
        public Dictionary<Guid, List<T>> ReflectionBasic;

        /// <summary>
        /// Ссылка на модель
        /// </summary>
        protected Model Model;

        /// <summary>
        /// Проверка наличия в БД какой-либо записи
        /// </summary>
        /// <param name="obj"></param>
        protected abstract Guid OnFindInReflection(Object obj);
        /// <summary>
        /// Установка рефлексии по всему агрегату
        /// </summary>
        protected abstract void OnReflect();
        /// <summary>
        /// Проверка наличия измерительного пункта внутри загрузочного словаря
        /// </summary>
        /// <param name="obj"></param>
        protected abstract T OnFindInDictionary(Object obj);
        /// <summary>
        /// Добавление значения в загрузочный словарь
        /// </summary>
        /// <param name="obj">Значение, которое попадет в загрузочный словарь</param>
        protected abstract T OnAddToDictionary(Object obj);
        /// <summary>
        /// Добавление коллекции агрегатов в загрузочный словарь
        /// </summary>
        /// <param name="obj"></param>
        protected abstract void OnCollectionToDictionary(object obj);
        /// <summary>
        /// Writes the rows collected in Dictionary to the database. It runs only when Dictionary is
        /// not null, and SaveDictionary wraps it with logging.
        /// </summary>
        protected abstract void OnSaveDictionary();

        /// <summary>
        /// The model is required because every subclass reads from and writes to it. A null model
        /// fails here rather than later, at first use.
        /// </summary>
        protected ReflectionBase(Model model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            Model = model;
            Dictionary = new Dictionary<Object, T>();
            ReflectionBasic = new Dictionary<Guid, List<T>>();
        }

        // use C# destructor syntax for finalization code
        ~ReflectionBase()
        {
            // simply call Dispose(false)
            Dispose(false);
        }

        /// <summary>
        /// Очистка закрытых полей
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Очистка закрытых полей
        /// </summary>
        /// <param name="disposing">Hактивима</param>
        public void Dispose(bool disposing)
        {
            // The dictionaries are cleared only when disposing explicitly. During finalization the
            // fields are just set to null.
            if (disposing)
            {
                if (Dictionary != null)
                    Dictionary.Clear();
                if (ReflectionBasic != null)
                    ReflectionBasic.Clear();
            }

            Dictionary = null;
            ReflectionBasic = null;
        }

        #region Public methods

        /// <summary>
        /// Устанавливает рефлексию по всему агрегату
        /// </summary>
        public Guid FindInReflection(Object obj)
        {
            return OnFindInReflection(obj);
        }

        /// <summary>
        /// Устанавливает рефлексию по всему агрегату
        /// </summary>
        public void Reflect()
        {
            OnReflect();
        }

        /// <summary>
        /// Проверка наличия значения внутри загрузочного словаря
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public T FindInDictionary(Object obj)
        {
            return OnFindInDictionary(obj);
        }

        /// <summary>
        /// Добавление значения в загрузочный словарь
        /// </summary>
        /// <param name="obj">Значение, которое попадет в загрузочный словарь</param>
        public T AddToDictionary(Object obj)
        {
            return OnAddToDictionary(obj);
        }

        /// <summary>
        /// Добавление коллекции агрегатов в загрузочный словарь
        /// </summary>
        /// <param name="obj"></param>
        public void CollectionToDictionary(object obj)
        {
            OnCollectionToDictionary(obj);
        }
        /// <summary>
        /// Сохранение загрузочного словаря в БД
        /// </summary>
        public void SaveDictionary()
        {
            // Any failure is logged with the concrete type and method name, then rethrown. In that
            // case HasChanges is not set.
            try
            {
                if (Dictionary != null)
                    OnSaveDictionary();
            }
            catch (Exception ex)
            {
                Log.Current.Write(string.Format("{0}; {1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                throw;
            }

            // This is reached after an early return from the save as well, for example when the
            // import is cancelled. HasChanges can therefore be set even though only some rows were
            // written.
            Model.HasChanges = true;
        }

        #endregion
    }
}

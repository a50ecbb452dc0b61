/*
 * Base for classes that map source model objects to local database entities: each public method
 * forwards to an abstract hook a subclass supplies, while Dictionary (source object to entity) and
 * ReflectionBasic (Id to stored entities) are the shared state those hooks fill and read.
 * SaveDictionary writes through its hook and then flags the model as changed.
 */
using System;
using System.Collections.Generic;
using Torroza.Assets.Logs;
using Torroza.Models;

namespace Torroza.Database.Local.Reflections
{
    public abstract class ReflectionBase<T> : IDisposable
    {
        public Dictionary<object, T> Dictionary;
        public Dictionary<Guid, List<T>> ReflectionBasic;

        protected Model Model;

        protected ReflectionBase(Model model)
        {
            if (model == null)
                throw new ArgumentNullException(nameof(model));

            Model = model;
            Dictionary = new Dictionary<object, T>();
            ReflectionBasic = new Dictionary<Guid, List<T>>();
        }

        ~ReflectionBase()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public Guid FindInReflection(object obj)
        {
            return OnFindInReflection(obj);
        }

        protected abstract Guid OnFindInReflection(object obj);

        public void Reflect()
        {
            OnReflect();
        }

        protected abstract void OnReflect();

        public T FindInDictionary(object obj)
        {
            return OnFindInDictionary(obj);
        }

        protected abstract T OnFindInDictionary(object obj);

        public T AddToDictionary(object obj)
        {
            return OnAddToDictionary(obj);
        }

        protected abstract T OnAddToDictionary(object obj);

        public void CollectionToDictionary(object obj)
        {
            OnCollectionToDictionary(obj);
        }

        protected abstract void OnCollectionToDictionary(object obj);

        /// <summary>
        /// A failure is logged with the class and method name and rethrown, so HasChanges is set
        /// only when saving succeeds; after disposal Dictionary is null, the hook is skipped and
        /// HasChanges is still set.
        /// </summary>
        public void SaveDictionary()
        {
            try
            {
                if (Dictionary != null)
                    OnSaveDictionary();
            }
            catch (Exception ex)
            {
                Log.Current.Write(GetType().Name + "; " + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                throw;
            }
            Model.HasChanges = true;
        }

        protected abstract void OnSaveDictionary();

        /// <summary>
        /// Clearing runs only on an explicit Dispose; the finalizer path just drops the references.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Dictionary?.Clear();
                ReflectionBasic?.Clear();
            }
            Dictionary = null;
            ReflectionBasic = null;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Torroza.Models
{
    /// <summary>
    /// A collection of imported models, as Torroza.Import's ModelsCollection implements it.
    /// </summary>
    public interface IModelsCollection<T> : IEnumerable<T>, INotifyCollectionChanged, IDisposable
    {
        void Add(T element);
        void Remove(T element);
        void AddRange(IEnumerable<T> elements);
    }
}

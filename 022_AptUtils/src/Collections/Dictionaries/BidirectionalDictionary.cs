/*
 * Keeps a two-way map by adding each pair to Forward and, reversed, to Reverse, so lookups work
 * from either side; enumeration yields the Forward pairs.
 */
using System.Collections;
using System.Collections.Generic;

namespace Apt.Utils.Collections.Dictionaries
{
    public class BidirectionalDictionary<T1, T2> : IEnumerable<KeyValuePair<T1, T2>>
    {
        public readonly Dictionary<T1, T2> Forward = new Dictionary<T1, T2>();

        public readonly Dictionary<T2, T1> Reverse = new Dictionary<T2, T1>();

        /// <summary>
        /// Forward.Add runs first, so a duplicate t1 throws before Reverse is touched. Each t2 must
        /// also be unique, because it is a key in Reverse.
        /// </summary>
        public void Add(T1 t1, T2 t2)
        {
            Forward.Add(t1, t2);
            Reverse.Add(t2, t1);
        }

        public IEnumerator<KeyValuePair<T1, T2>> GetEnumerator()
        {
            // wystarczy zwracać wyliczacza Forward, gdyż zawartość Reverse jest analogiczna
            return Forward.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Gives get and set by key over the dictionary passed in, holding a reference to it.
        /// </summary>
        public class Indexer<T3, T4>
        {
            private readonly Dictionary<T3, T4> _dictionary;

            public T4 this[T3 index]
            {
                get { return _dictionary[index]; }
                set { _dictionary[index] = value; }
            }

            public Indexer(Dictionary<T3, T4> dictionary)
            {
                _dictionary = dictionary;
            }
        }
    }
}

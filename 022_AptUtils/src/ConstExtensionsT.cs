/*
 * Collects, once per TClass and TConstType pair, the public constants of TClass whose declared
 * type is exactly TConstType, and serves them as fresh arrays. The static constructor does the
 * reflection, so each closed generic type pays that cost once and later calls only copy or filter
 * the cached arrays. Every getter funnels into one of two predicate methods: a null predicate
 * returns a full copy, and the exclusion overloads build a HashSet and pass a not-contained
 * predicate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Apt.Utils {
    public static class ConstExtensionsT<TClass, TConstType> where TClass : class {
        /// <summary>
        /// Sorted by the default comparer for TConstType; equal constants are all kept.
        /// </summary>
        private static TConstType[] _allConstantValues;
        /// <summary>
        /// Value and field-name pairs in reflection order, not sorted like the plain values array.
        /// </summary>
        private static KeyValuePair<TConstType, String>[] _allConstantValuesWithName;

        static ConstExtensionsT() {
            // GetFields without binding flags returns only public fields, both static and
            // instance; the loop below narrows them to constants.
            FieldInfo[] fieldInfos = typeof(TClass).GetFields().ToArray();

            List<TConstType> list = new List<TConstType>(fieldInfos.Length);
            List<KeyValuePair<TConstType, String>> listKV = new List<KeyValuePair<TConstType, String>>(fieldInfos.Length);
            Type filedType = typeof(TConstType);
            for (Int32 i = 0; i < fieldInfos.Length; i++) {
                FieldInfo fieldInfo = fieldInfos[i];
                // IsLiteral keeps const fields and drops static readonly ones. The type test is
                // exact, so an int constant is skipped when TConstType is long.
                if (fieldInfo.FieldType == filedType && fieldInfo.IsPublic && fieldInfo.IsLiteral && !fieldInfo.IsInitOnly) {
                    String name = fieldInfo.Name;
                    // Constants are read with a null target because they belong to no instance.
                    TConstType value = (TConstType)fieldInfo.GetValue(null);
                    list.Add(value);
                    listKV.Add(new KeyValuePair<TConstType, String>(value, name));
                }
            }

            list.Sort(Comparer<TConstType>.Default);

            _allConstantValues = list.ToArray();
            _allConstantValuesWithName = listKV.ToArray();
        }

        public static TConstType[] GetConstants() {
            return GetConstantsByPredicate(null);
        }

        /// <summary>
        /// A call with no arguments gives an empty exclusion set and so every constant; an explicit
        /// null array throws.
        /// </summary>
        public static TConstType[] GetConstants(params TConstType[] valuesToExclude) {
            if (valuesToExclude == null) {
                throw new ArgumentNullException("valuesToExclude");
            }

            return GetConstants(new HashSet<TConstType>(valuesToExclude));
        }

        public static TConstType[] GetConstants(HashSet<TConstType> valuesToExclude) {
            if (valuesToExclude == null) {
                throw new ArgumentNullException("valuesToExclude");
            }

            // An excluded value removes every constant equal to it, not just the first.
            return GetConstantsByPredicate(v => !valuesToExclude.Contains(v));
        }

        public static TConstType[] GetConstantsByPredicate(Func<TConstType, Boolean> predicate) {
            if (predicate != null) {
                List<TConstType> list = new List<TConstType>(_allConstantValues.Length);
                for (int i = 0; i < _allConstantValues.Length; i++) {
                    TConstType v = _allConstantValues[i];
                    if (predicate(v)) {
                        list.Add(v);
                    }
                }
                return list.ToArray();
            }
            // A copy is returned, so changes to the result don't reach the cache.
            return _allConstantValues.ToArray();
        }

        public static KeyValuePair<TConstType, String>[] GetConstantsWithNames() {
            return GetConstantsWithNamesByPredicate(null);
        }

        public static KeyValuePair<TConstType, String>[] GetConstantsWithNames(params TConstType[] valuesToExclude) {
            if (valuesToExclude == null) {
                throw new ArgumentNullException("valuesToExclude");
            }

            return GetConstantsWithNames(new HashSet<TConstType>(valuesToExclude));
        }

        public static KeyValuePair<TConstType, String>[] GetConstantsWithNames(HashSet<TConstType> valuesToExclude) {
            if (valuesToExclude == null) {
                throw new ArgumentNullException("valuesToExclude");
            }

            return GetConstantsWithNamesByPredicate(v => !valuesToExclude.Contains(v));
        }

        public static KeyValuePair<TConstType, String>[] GetConstantsWithNamesByPredicate(Func<TConstType, Boolean> predicate) {
            if (predicate != null) {
                List<KeyValuePair<TConstType, String>> list = new List<KeyValuePair<TConstType, String>>(_allConstantValuesWithName.Length);
                for (int i = 0; i < _allConstantValuesWithName.Length; i++) {
                    KeyValuePair<TConstType, String> v = _allConstantValuesWithName[i];
                    if (predicate(v.Key)) {
                        list.Add(v);
                    }
                }
                return list.ToArray();
            }
            return _allConstantValuesWithName.ToArray();
        }

    }
}

/*
 * Reads and writes a value at the end of a dotted property path, such as "Address.City", resolved
 * once by reflection against a source type. The constructor turns the path into a chain of
 * PropertyInfo objects and splits off the last one. Reads walk the whole chain. Writes walk all
 * but the last link, then set the last property on the object reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Torroza.Controls.AddressStructure.AddressStructureBase.Models.NaturalSort
{
    public class PropertyPathSetter
    {
        /// <summary>
        /// The resolved chain in path order; for "Address.City" it holds [Address, City].
        /// </summary>
        private readonly List<PropertyInfo> _properties;
        private readonly Type _sourceType;
        private readonly PropertyInfo _lastProperty;

        /// <summary>
        /// The chain minus its final link, which SetValue uses to reach the object that owns the
        /// property being set.
        /// </summary>
        private readonly List<PropertyInfo> _propertiesWithoutLast;
        /// <summary>
        /// True when the path resolved to a single property, so reads and writes skip the chain
        /// walk.
        /// </summary>
        private readonly bool _hasOneProperty;
        public Type PropertyType => _lastProperty?.PropertyType;

        public PropertyPathSetter(Type sourceType, string propertyPath)
        {
            _properties = new List<PropertyInfo>();
            _sourceType = sourceType;
            SetProperties(propertyPath);
            // Copies the chain before removing the last link, so _properties stays complete for
            // GetValue.
            _propertiesWithoutLast = _properties.ToList();
            _lastProperty = _propertiesWithoutLast.Last();
            _propertiesWithoutLast.Remove(_lastProperty);
            _hasOneProperty = _properties != null && _properties.Count == 1 && _lastProperty != null;
        }

        private void SetProperties(string propertyPath)
        {
            var stringSplit = propertyPath.Split('.');
            var currentType = _sourceType;
            foreach (var prop in stringSplit)
            {
                if (currentType == null)
                    break;

                // A segment that is not found is skipped and the type does not advance, so in
                // "Missing.City" City is looked up on the source type.
                var propInfo = currentType.GetProperty(prop);
                if (propInfo != null)
                {
                    _properties.Add(propInfo);
                    currentType = propInfo.PropertyType;
                }
            }

            // Throws only when no segment resolved; a partly valid path is accepted.
            if (_properties != null && _properties.Count == 0)
                throw new ApplicationException("Invalid path");
        }

        public object GetValue(object obj)
        {
            if (_hasOneProperty)
                return _lastProperty.GetValue(obj, null);

            return GetValue(obj, _properties);
        }

        private object GetValue(object obj, IEnumerable<PropertyInfo> properties)
        {
            var currentObj = obj;
            foreach (var prop in properties)
            {
                currentObj = prop.GetValue(currentObj, null);
                // A null anywhere along the chain ends the walk with null instead of dereferencing
                // it.
                if (currentObj == null)
                    return null;
            }

            return currentObj;
        }

        public void SetValue(object obj, object newValue)
        {
            if (_hasOneProperty)
            {
                _lastProperty.SetValue(obj, newValue, null);
                return;
            }

            var currentObj = GetValue(obj, _propertiesWithoutLast);
            _lastProperty.SetValue(currentObj, newValue, null);
        }
    }
}

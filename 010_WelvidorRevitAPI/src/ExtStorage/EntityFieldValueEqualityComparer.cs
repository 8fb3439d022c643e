/*
 * Decides whether two values of one extensible-storage field are equal, choosing the comparison by
 * the field's container type. Simple values use Equals, arrays compare count and then elements in
 * order, and maps compare count and then each key's string value. Only string-to-string maps are
 * handled; other map types and unknown container types throw InvalidOperationException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Welvidor.RevitAPI.ExtStorage
{
    public class EntityFieldValueEqualityComparer : IEqualityComparer
    {
        private readonly Field field;

        public EntityFieldValueEqualityComparer(Field field)
        {
            this.field = field;
        }

        /// <summary>
        /// Implements IEqualityComparer.Equals; the field given at construction fixes which branch
        /// every call takes.
        /// </summary>
        public virtual new bool Equals(object value1, object value2)
        {
            switch (field.ContainerType)
            {
                case ContainerType.Simple:
                    return SimpleValuesEqual(value1, value2);
                case ContainerType.Array:
                    return ArrayValuesEqual(value1, value2);
                case ContainerType.Map:
                    return MapValuesEqual(value1, value2);

                default:
                    throw new InvalidOperationException(string.Format("Field container type \"{0}\" not supported", field.ContainerType));
            }
        }

        public virtual int GetHashCode(object entity)
        {
            return entity != null ? entity.GetHashCode() : 0;
        }

        private bool SimpleValuesEqual(object val1, object val2)
        {
            // The first argument's Equals decides, so argument order chooses which type's equality
            // applies.
            return val1.Equals(val2);
        }

        private bool ArrayValuesEqual(dynamic list1, dynamic list2)
        {
            if (list1.Count != list2.Count)
                return false;

            // Both lists are dynamic, so the SequenceEqual overload is bound at runtime. Elements
            // must match in order: [1,2] and [2,1] are unequal.
            return System.Linq.Enumerable.SequenceEqual(list1, list2);
        }

        private bool MapValuesEqual(dynamic dict1, dynamic dict2)
        {
            if (dict1.Count != dict2.Count)
                return false;

            if (dict1 is IDictionary<string, string>)
                return MapValuesEqual((IDictionary<string, string>)dict1, (IDictionary<string, string>)dict2);

            throw new InvalidOperationException("Suport for this dictionary type not implemented.");
        }

        private bool MapValuesEqual(IDictionary<string, string> dict1, IDictionary<string, string> dict2)
        {
            foreach (var kv in dict1)
            {
                // An entry with a null key is skipped rather than looked up.
                if (kv.Key == null)
                    continue;

                string value2;
                // Because the counts already matched, one key missing from dict2 is enough to
                // decide inequality.
                if (!dict2.TryGetValue(kv.Key, out value2))
                    return false;

                // Ordinal, case-sensitive comparison; two null values count as equal.
                if (!string.Equals(kv.Value, value2))
                    return false;
            }

            return true;
        }

    }
}

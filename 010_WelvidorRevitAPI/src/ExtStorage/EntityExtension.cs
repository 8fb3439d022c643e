/*
 * Reads a field of a Revit extensible storage entity into a boxed object without the caller naming
 * its .NET type. GetFieldValue checks both arguments and routes on the field's container type.
 * Simple and array fields both go through GetFieldValueSimple, which picks the typed Get call from
 * the field's value type and wraps it in IList<> for arrays. Map fields go to GetFieldValueMap.
 * Any container, value or map type not handled ends in an InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

using Welvidor.RevitAPI.Element;

namespace Welvidor.RevitAPI.ExtStorage
{
	/// <summary>
	/// Class that encapsulates common features of extensible storage functionalities of Entity class instances.
	/// </summary>
	public static class EntityExtension
	{
		#region Methods

		/// <summary>
		/// Get the value of a given Field object from a given Entity object.
		/// </summary>
		public static object GetFieldValue (this Entity entity, Field field)
		{
			if (entity == null) {
				throw new ArgumentNullException("entity");
			}

			if (field == null) {
				throw new ArgumentNullException("field");
			}

			// The container type decides the shape of the result: a single value, an IList<> of
			// values, or an IDictionary<,>.
			switch (field.ContainerType) {
				case ContainerType.Simple:
					return GetFieldValueSimple(entity, field);
				case ContainerType.Array:
					return GetFieldValueArray(entity, field);
				case ContainerType.Map:
					return GetFieldValueMap(entity, field);
				default:
					throw new InvalidOperationException(String.Format("Unknown field container type: {0}",
						field.ContainerType.ToString()));
			}
		}

		private static object GetFieldValueSimple (Entity entity, Field field)
		{
			// Simple and array fields share this method, so this flag is what makes an array field
			// come back as IList<T> rather than a single T. For example, an Array field of Double
			// yields IList<Double>.
			bool isContainerArray = field.ContainerType == ContainerType.Array;

			// Each supported value type needs its own Get<T> call because the generic argument
			// must match the field's stored type. The checks run in order and the first match
			// returns.
			if (field.ValueType == typeof(bool)) {
				if (isContainerArray) {
					return entity.Get<IList<bool>>(field);
				} else {
					return entity.Get<bool>(field);
				}
			}

			if (field.ValueType == typeof(Byte)) {
				if (isContainerArray) {
					return entity.Get<IList<Byte>>(field);
				} else {
					return entity.Get<Byte>(field);
				}
			}

			if (field.ValueType == typeof(Int16)) {
				if (isContainerArray) {
					return entity.Get<IList<Int16>>(field);
				} else {
					return entity.Get<Int16>(field);
				}
			}

			if (field.ValueType == typeof(Int32)) {
				if (isContainerArray) {
					return entity.Get<IList<Int32>>(field);
				} else {
					return entity.Get<Int32>(field);
				}
			}

			if (field.ValueType == typeof(Single)) {
				if (isContainerArray) {
					return entity.Get<IList<Single>>(field);
				} else {
					return entity.Get<Single>(field);
				}
			}

			if (field.ValueType == typeof(Double)) {
				if (isContainerArray) {
					return entity.Get<IList<Double>>(field);
				} else {
					return entity.Get<Double>(field);
				}
			}

			if (field.ValueType == typeof(ElementId)) {
				if (isContainerArray) {
					return entity.Get<IList<ElementId>>(field);
				} else {
					return entity.Get<ElementId>(field);
				}
			}

			if (field.ValueType == typeof(Guid)) {
				if (isContainerArray) {
					return entity.Get<IList<Guid>>(field);
				} else {
					return entity.Get<Guid>(field);
				}
			}

			if (field.ValueType == typeof(String)) {
				if (isContainerArray) {
					return entity.Get<IList<String>>(field);
				} else {
					return entity.Get<String>(field);
				}
			}

			if (field.ValueType == typeof(XYZ)) {
				if (isContainerArray) {
					return entity.Get<IList<XYZ>>(field);
				} else {
					return entity.Get<XYZ>(field);
				}
			}

			if (field.ValueType == typeof(UV)) {
				if (isContainerArray) {
					return entity.Get<IList<UV>>(field);
				} else {
					return entity.Get<UV>(field);
				}
			}

			if (field.ValueType == typeof(Entity)) {
				if (isContainerArray) {
					return entity.Get<IList<Entity>>(field);
				} else {
					return entity.Get<Entity>(field);
				}
			}

			// Reached when the value type is none of the twelve checked above, for example a field
			// of some other struct type.
			throw new InvalidOperationException(String.Format("Unknown field value type: {0}",
				field.ValueType.ToString()));
		}

		/// <summary>
		/// Array fields need no logic of their own, because the container check inside
		/// GetFieldValueSimple supplies the IList&lt;&gt; wrapper.
		/// </summary>
		private static object GetFieldValueArray (Entity entity, Field field)
		{
			return GetFieldValueSimple(entity, field);
		}

		private static object GetFieldValueMap (Entity entity, Field field)
		{
			// Only maps with String keys and String values are read. Any other key or value
			// pairing throws, and the message names only the value type.
			if (field.ValueType == typeof(String) && field.KeyType == typeof(String)) {
				return entity.Get<IDictionary<String, String>>(field);
			}

			throw new InvalidOperationException(String.Format("Unknown / unsupported map field value type: {0}",
				field.ValueType.ToString()));
		}

		#endregion
	}
}

using System.Collections.Generic;

using Autodesk.Revit.DB.ExtensibleStorage;

namespace Welvidor.RevitAPI.ExtStorage
{
	/// <summary>
	/// Class that compares intrinsic value equality of two entities.
	/// </summary>
	public class EntityEqualityComparer
		: IEqualityComparer<Entity>
	{
		#region Methods

		/// <summary>
		/// Comparer: check whether or not two given extensible storage entities are equal.
		/// </summary>
		public static bool EntitiesEqual (Entity entity1, Entity entity2)
		{
			// Two invalid entities count as equal; null entities are not checked, so passing null
			// throws here.
			if (!entity1.IsValid() && !entity2.IsValid()) {
				return true;
			}

			if (!entity1.IsValid() || !entity2.IsValid()) {
				return false;
			}

			// Entities with different schemas are never equal, so the field loop can take its
			// fields from entity1's schema alone.
			if (!entity1.SchemaGUID.Equals(entity2.SchemaGUID)) {
				return false;
			}

			foreach (Field field in entity1.Schema.ListFields()) {
				object objEntity1 = entity1.GetFieldValue(field);
				object objEntity2 = entity2.GetFieldValue(field);

				// A field that is null on both sides is skipped; null on just one side makes the
				// entities unequal.
				if (objEntity1 == null && objEntity2 == null) {
					continue;
				} else if (objEntity1 == null || objEntity2 == null) {
					return false;
				} else {
					// Comparing a field value depends on its field, so a new comparer is created
					// for each field.
					EntityFieldValueEqualityComparer efeq = new EntityFieldValueEqualityComparer(field);
					if (!efeq.Equals(objEntity1, objEntity2)) {
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Equals: check for the values of the types of fields if a given both Entities' fields are equal.
		/// </summary>
		public virtual bool Equals (Entity entity1, Entity entity2)
		{
			return EntityEqualityComparer.EntitiesEqual(entity1, entity2);
		}

		/// <summary>
		/// Get hash code for some entity.
		/// </summary>
		public virtual int GetHashCode (Entity entity)
		{
			// The hash comes only from the schema GUID, which agrees with Equals because equal
			// valid entities share a schema; null and invalid entities both hash to 0.
			if (entity == null || !entity.IsValid()) {
				return 0;
			}
			return entity.SchemaGUID.GetHashCode();
		}

		#endregion
	}
}

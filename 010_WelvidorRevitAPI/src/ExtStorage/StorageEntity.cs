/*
 * Wraps a Revit extensible-storage Entity and tracks whether its fields changed since the last
 * save. Instances come from FromEntity. SetFieldValue writes a field only when the new value
 * differs from the stored one, setting ChangesPending. SaveTo writes the entity to an element only
 * when changes are pending or the save is forced, then clears the flag.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Welvidor.RevitAPI.ExtStorage
{
    public class StorageEntity
    {
        private StorageEntity()
        {
        }

        public Entity ApiEntity { get; private set; }
        public bool ChangesPending { get; private set; }

        public static StorageEntity FromEntity(Entity entity)
        {
            if (entity == null)
                throw new ArgumentNullException("entity");

            // Starts with ChangesPending false, so saving before any edit does nothing unless
            // forced.
            var newEntity = new StorageEntity {ApiEntity = entity};

            return newEntity;
        }

        public void SaveTo(Autodesk.Revit.DB.Element targetElement)
        {
            SaveTo(targetElement, false);
        }

        public void SaveTo(Autodesk.Revit.DB.Element targetElement, bool forceSave)
        {
            if (forceSave || ChangesPending)
            {
                targetElement.SetEntity(ApiEntity);

                // Cleared only after SetEntity returns, so an exception there leaves the change
                // pending.
                ChangesPending = false;
            }
        }

        public void SetFieldValue<T>(string fieldName, T newValue)
        {
            var field = ApiEntity.Schema.GetField(fieldName);
            SetFieldValue(field, newValue);
        }

        public void SetFieldValue<T>(Field targetField, T newValue)
        {
            if (ValueUpdateNeeded(targetField, newValue))
            {
                ApiEntity.Set(targetField, newValue);

                ChangesPending = true;
            }
        }

        private bool ValueUpdateNeeded(Field targetField, object newValue)
        {
            var fieldComparer = new EntityFieldValueEqualityComparer(targetField);

            var currentValue = ApiEntity.GetFieldValue(targetField);

            // Setting the same value twice changes the entity only on the first call.
            return !fieldComparer.Equals(newValue, currentValue);
        }
    }
}

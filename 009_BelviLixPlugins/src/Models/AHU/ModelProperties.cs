namespace BelviLix.Plugins.Models.AHU
{
    using System;
    using System.Collections.Generic;

    public class ModelProperties : List<ModelProperty>
    {
        public ModelProperties()
            : base()
        {
        }

        /// <summary>
        /// Check if the property list has the specific property
        /// </summary>
        /// <param name="id">id of the property to be checked</param>
        /// <returns>if the property exists (true) or not (false)</returns>
        public bool HasProperty(string id)
        {
            return this.Exists(p => p.ID == id);
        }

        /// <summary>
        /// Get ModelProperty based on ID
        /// </summary>
        /// <param name="id">ID of requested property</param>
        /// <returns>ModelProperty instance of requested ID. If property could not be found null is returned</returns>
        public ModelProperty GetProperty(string id)
        {
            return this.Find(p => p.ID == id);
        }

        /// <summary>
        /// Returns false when the property is missing or its visibility is anything other than
        /// "true", case-insensitively.
        /// </summary>
        public bool GetVisibility(string id)
        {
            bool visible = this.Exists(p => p.ID == id);
            if (visible)
            {
                if (this.GetProperty(id).Visibility.ToLower() == "true")
                {
                    visible = true;
                }
                else
                {
                    visible = false;
                }
            }

            return visible;
        }

        /// <summary>
        /// Update the value of the ModelProperty when the ModelProperty is found by the ID (of the ModelProperty), new ModelProperty is created
        /// </summary>
        /// <typeparam name="T">Type of the new value</typeparam>
        /// <param name="id">ID of the ModelProperty which value should updated</param>
        /// <param name="val">New ModelPropertyValue</param>
        public void SetPropertyValue<T>(string id, T val)
        {
            // The first property with this ID is updated; a missing one is added hidden with empty
            // description and unit.
            ModelProperty property = this.GetProperty(id);
            if (property == null)
            {
                property = new ModelProperty(id, string.Empty, string.Empty, string.Empty, "false");
                this.Add(property);
            }

            property.SetValue(val);
        }

        /// <summary>
        /// Update the value of the ModelProperty when the ModelProperty is found by the ID (of the ModelProperty), new ModelProperty is created
        /// </summary>
        /// <typeparam name="T">Type of the new value</typeparam>
        /// <param name="id">ID of the ModelProperty which value should updated</param>
        /// <param name="val">New ModelPropertyValue</param>
        public void SetPropertyValue<T>(string id, T val, string description, string unit)
        {
            // Description and unit apply only when the property is created; an existing one keeps
            // its own.
            ModelProperty property = this.GetProperty(id);
            if (property == null)
            {
                property = new ModelProperty(id, description, string.Empty, unit, "false");
                this.Add(property);
            }

            property.SetValue(val);
        }

        /// <summary>
        /// Update the value of the ModelProperty when the ModelProperty is found by the ID (of the ModelProperty), new ModelProperty is created
        /// </summary>
        /// <typeparam name="T">Type of the new value</typeparam>
        /// <param name="id">ID of the ModelProperty which value should updated</param>
        /// <param name="val">New ModelPropertyValue</param>
        public void SetPropertyValue<T>(string id, T val, string description, string unit, string visibility)
        {
            ModelProperty property = this.GetProperty(id);
            if (property == null)
            {
                property = new ModelProperty(id, description, string.Empty, unit, visibility);
                this.Add(property);
            }

            property.SetValue(val);
        }

        /// <summary>
        /// Get the value of ModelProperty found by the ID
        /// </summary>
        /// <typeparam name="T">Type of the value getter</typeparam>
        /// <param name="id">ID of the Modelproperty</param>
        /// <returns>Typed value of the found ModelProperty. If ModelProperty is not found the default value of the type is returned</returns>
        public T GetPropertyValue<T>(string id)
        {
            ModelProperty retVal = this.GetProperty(id);
            if (retVal != null)
            {
                return retVal.GetValue<T>();
            }
            else
            {
                // The exception is constructed but never thrown, so a missing property falls
                // through to default(T).
                new ApplicationException(string.Format("GetPropertyValue: Property with id={0} do not exist", id));
            }

            return default(T);
        }

        /// <summary>
        /// Get the value of ModelProperty found by the ID
        /// </summary>
        /// <typeparam name="T">Type of the value getter</typeparam>
        /// <param name="id">ID of the Modelproperty</param>
        /// <param name="default_value">Default value if the wanted property is not found</param>
        /// <returns>Typed value of the found ModelProperty. If ModelProperty is not found default_value is returned</returns>
        public T GetPropertyValue<T>(string id, T default_value)
        {
            ModelProperty retVal = this.GetProperty(id);
            if (retVal != null)
            {
                // A found property with an empty or unconvertible value throws from GetValue
                // instead of returning default_value.
                return retVal.GetValue<T>();
            }

            return default_value;
        }
    }
}

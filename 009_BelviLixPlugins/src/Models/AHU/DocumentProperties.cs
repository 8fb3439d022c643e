namespace BelviLix.Plugins.Models.AHU
{
    using System.Collections.Generic;

    public class DocumentProperties : List<DocumentProperty>
    {
        public DocumentProperties()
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
        public DocumentProperty GetProperty(string id)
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
    }
}

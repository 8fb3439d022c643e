using System;

namespace BrivoLin.ViewModels.Utils
{
    /// <summary>
    /// Event arguments for the ItemSelected event of the tree
    /// </summary>
    public class TreeItemVMEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor that initializes the event args
        /// </summary>
        /// <param name="ti">Tree item VM</param>
        public TreeItemVMEventArgs(TreeItemVM ti)
        {
            // Item is null when the tree selection is cleared.
            Item = ti;
        }

        /// <summary>
        /// Event argument for the Item field
        /// </summary>
        public TreeItemVM Item { get; set; }
    }
}

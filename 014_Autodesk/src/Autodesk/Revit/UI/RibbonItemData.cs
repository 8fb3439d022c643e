namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Holds name, tooltip texts, tooltip image and contextual help for one item.
    /// </summary>
    public class RibbonItemData
    {
        private string m_name;

        private string m_tooltip;

        private string m_longDescription;

        private System.Windows.Media.ImageSource m_tooltipImage;

        private ContextualHelp m_contextualHelp;
    }
}

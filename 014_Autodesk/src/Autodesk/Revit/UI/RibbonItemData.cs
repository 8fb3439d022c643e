namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Holds name, tooltip texts, tooltip image and contextual help for one item.
    /// </summary>
    public partial class RibbonItemData
    {
        private string m_name;

        private string m_tooltip;

        private string m_longDescription;

        // Any image object the caller hands over: a WPF-typed field would keep the class (and the
        // button data built on it) from loading under Mono.
        private object m_tooltipImage;

        private ContextualHelp m_contextualHelp;
    }
}

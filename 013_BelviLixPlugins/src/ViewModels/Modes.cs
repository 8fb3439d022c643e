namespace BelviLix.Plugins.ViewModels
{
    /// <summary>
    /// How the dimensioning software is opened: for a new unit or device, or to update one. The
    /// add-ins name the modes after their own commands; those names share the values.
    /// </summary>
    public enum ConnectionMode
    {
        New = 0,
        Insert = 0,
        InsertAhu = 0,
        Update = 1,
        UpdateAhu = 1
    }

    /// <summary>
    /// What the install dialog is opened for. Importing a file lists the units as inserting does.
    /// </summary>
    public enum InstallViewMode
    {
        InsertCommand = 0,
        Insert = 0,
        Import = 0,
        UpdateCommand = 1,
        Update = 1,
        ViewDataCommand = 2,
        View = 2
    }

    /// <summary>
    /// The CAD program the plug-in runs in.
    /// </summary>
    public enum PluginPlatform
    {
        Revit,
        AutoCAD
    }

    /// <summary>
    /// The user's answer in the project selection dialog; closing the dialog cancels.
    /// </summary>
    public enum ProjectSelection
    {
        Cancel = 0,
        Cancelled = 0,
        Create = 1,
        New = 1,
        Open = 2,
        Existing = 2
    }
}

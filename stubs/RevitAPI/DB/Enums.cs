// Stand-in for the host's Revit API (not the host's code): enumerations. Values the add-ins
// write as numbers or cast to int keep the host's numbers.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Only a small subset of Revit's categories is declared, so code naming a category that is
    /// missing here does not compile against this stub.
    /// </summary>
    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_Lines = -2000051,
        OST_GenericAnnotation = -2000150,
        OST_GenericModel = -2000151,
        OST_Levels = -2000240,
        OST_Assemblies = -2000267,
        OST_AssemblyTags = -2000268,
        OST_Views = -2000279,
        OST_TextNotes = -2000300,
        OST_ElectricalEquipment = -2001040,
        OST_ElectricalFixtures = -2001060,
        OST_LightingFixtures = -2001120,
        OST_MechanicalEquipment = -2001140,
        OST_PlumbingFixtures = -2001160,
        OST_DetailComponents = -2002000,
        OST_Sheets = -2003100,
        OST_DuctCurves = -2008000,
        OST_DuctFitting = -2008010,
        OST_DuctTerminal = -2008013,
        OST_DuctSystem = -2008015,
        OST_DuctAccessory = -2008016,
        OST_FlexDuctCurves = -2008020,
        OST_ElectricalCircuit = -2008037,
        OST_Wire = -2008039,
        OST_PipingSystem = -2008043,
        OST_PipeCurves = -2008044,
        OST_PipeFitting = -2008049,
        OST_FlexPipeCurves = -2008050,
        OST_PipeAccessory = -2008055,
        OST_TelephoneDevices = -2008075,
        OST_NurseCallDevices = -2008077,
        OST_SecurityDevices = -2008079,
        OST_CommunicationDevices = -2008081,
        OST_DataDevices = -2008083,
        OST_FireAlarmDevices = -2008085,
        OST_LightingDevices = -2008087,
        OST_Sprinklers = -2008099,
        OST_CableTrayFitting = -2008126,
        OST_ConduitFitting = -2008128,
        OST_CableTray = -2008130,
        OST_Conduit = -2008132,
    }

    public enum ConnectorProfileType { Invalid = -1, Round = 0, Rectangular = 1, Oval = 2 }

    public enum ViewType
    {
        Undefined = 0, FloorPlan = 1, CeilingPlan = 2, Elevation = 3, ThreeD = 4, Schedule = 5,
        DrawingSheet = 6, ProjectBrowser = 7, Report = 8, DraftingView = 10, Legend = 11,
        EngineeringPlan = 115, AreaPlan = 116, Section = 117, Detail = 118, CostReport = 119,
        LoadsReport = 120, PresureLossReport = 121, ColumnSchedule = 122, PanelSchedule = 123,
        Walkthrough = 124, Rendering = 125, SystemsAnalysisReport = 126, Internal = 214,
    }

    public enum StorageType { None = 0, Integer = 1, Double = 2, String = 3, ElementId = 4 }

    /// <summary>
    /// Holds only part of Revit's classifications; a value outside these members comes through only
    /// as a bare number.
    /// </summary>
    public enum MEPSystemClassification
    {
        UndefinedSystemClassification = 0,
        SupplyAir = 1,
        ReturnAir = 2,
        ExhaustAir = 3,
        SupplyHydronic = 7,
        ReturnHydronic = 8,
        DomesticHotWater = 16,
        DomesticColdWater = 17,
        Sanitary = 18,
        OtherAir = 22,
        OtherPipe = 26,
        FireProtectWet = 19,
        FireProtectDry = 20,
        FireProtectPreaction = 21,
        FireProtectOther = 23,
        Vent = 24,
        PowerCircuit = 6,
        DataCircuit = 11,
    }
}

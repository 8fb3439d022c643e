#region Namespaces


using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;

using Welvidor.Revit;
using Welvidor.Revit.Common;
using Welvidor.Revit.RevitAPI;
using Welvidor.Revit.RevitAPI.UI;
using Welvidor.Revit.Launch;

using Welvidor.RevitCommonUtils;
using Welvidor.RevitCommonUtils.Developer;
using Welvidor.RevitAPI.Export;

#endregion

namespace Welvidor.RevitCommonUtils.Developer
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public partial class SmokeTest : IExternalCommand
    {
        // debug using this command
        // http://forums.autodesk.com/t5/Revit-API/Smoke-Test-Dev-App/td-p/5340139    
    }
}

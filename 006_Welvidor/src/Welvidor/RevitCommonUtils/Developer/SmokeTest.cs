#region Namespaces


using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;


using Welvidor.RevitCommonUtils;
using Welvidor.RevitCommonUtils.Developer;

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

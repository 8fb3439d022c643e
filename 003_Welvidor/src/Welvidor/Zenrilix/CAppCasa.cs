using Autodesk.Revit.UI;
using Welvidor;
using Welvidor.RevitCommonUtils;
using System.Xml.XPath;
using BelviLixPluginStatistics;
using System.Runtime.CompilerServices;
using Autodesk.Revit.ApplicationServices;
using System.Windows.Forms;

namespace Welvidor.Zenrilix
{
    public partial class CAppCasa : IExternalApplication
    {
        // constructor
        public CAppCasa()
        {
        }
    }
}

using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace BelviLix.Plugins.Revit.ProSilencer.Properties
{
  [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
  [System.Diagnostics.DebuggerNonUserCode]
  internal class Resources
  {
    private static ResourceManager resourceMan;
    private static CultureInfo resourceCulture;

    internal Resources()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager
    {
      get
      {
        if (object.ReferenceEquals(resourceMan, null))
        {
          ResourceManager manager = new ResourceManager("BelviLix.Plugins.Revit.ProSilencer.Properties.Resources", typeof(Resources).Assembly);
          resourceMan = manager;
        }
        return resourceMan;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static CultureInfo Culture
    {
      get { return resourceCulture; }
      set { resourceCulture = value; }
    }

    internal static Bitmap ProSilencerInsert16x16
    {
      get { return (Bitmap)ResourceManager.GetObject("ProSilencerInsert16x16", resourceCulture); }
    }

    internal static Bitmap ProSilencerInsert32x32
    {
      get { return (Bitmap)ResourceManager.GetObject("ProSilencerInsert32x32", resourceCulture); }
    }
  }
}

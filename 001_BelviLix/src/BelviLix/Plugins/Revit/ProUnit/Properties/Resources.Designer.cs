using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace BelviLix.Plugins.Revit.ProUnit.Properties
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
          ResourceManager manager = new ResourceManager("BelviLix.Plugins.Revit.ProUnit.Properties.Resources", typeof(Resources).Assembly);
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

    internal static Bitmap Import16x16
    {
      get { return (Bitmap)ResourceManager.GetObject("Import16x16", resourceCulture); }
    }

    internal static Bitmap Import32x32
    {
      get { return (Bitmap)ResourceManager.GetObject("Import32x32", resourceCulture); }
    }

    internal static Bitmap Insert16x16
    {
      get { return (Bitmap)ResourceManager.GetObject("Insert16x16", resourceCulture); }
    }

    internal static Bitmap Insert32x32
    {
      get { return (Bitmap)ResourceManager.GetObject("Insert32x32", resourceCulture); }
    }

    internal static Bitmap logo
    {
      get { return (Bitmap)ResourceManager.GetObject("logo", resourceCulture); }
    }

    internal static Bitmap Update16x16
    {
      get { return (Bitmap)ResourceManager.GetObject("Update16x16", resourceCulture); }
    }

    internal static Bitmap Update32x32
    {
      get { return (Bitmap)ResourceManager.GetObject("Update32x32", resourceCulture); }
    }

    internal static Bitmap Validate16x16
    {
      get { return (Bitmap)ResourceManager.GetObject("Validate16x16", resourceCulture); }
    }

    internal static Bitmap Validate32x32
    {
      get { return (Bitmap)ResourceManager.GetObject("Validate32x32", resourceCulture); }
    }

    internal static Bitmap View16x16
    {
      get { return (Bitmap)ResourceManager.GetObject("View16x16", resourceCulture); }
    }

    internal static Bitmap View32x32
    {
      get { return (Bitmap)ResourceManager.GetObject("View32x32", resourceCulture); }
    }
  }
}

using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.UI;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The ProSilencer add-in (007) as far as it loads without WPF: its application object and
    /// "Insert ProSilencer" reach WPF types, so only what Revit reads of it before it makes the
    /// application object runs here.
    /// </summary>
    public class ProSilencerTests
    {
        [Fact]
        public void TheManifestReachesTheApplicationAndTheRibbonImages()
        {
            string folder = Path.GetDirectoryName(new Uri(typeof(ProSilencerTests).Assembly.CodeBase).LocalPath);
            XElement addIn = XElement.Load(Path.Combine(folder, "ProSilencer.addin")).Element("AddIn");
            Assert.Equal("Application", (string)addIn.Attribute("Type"));
            Assembly assembly = Assembly.LoadFrom(Path.Combine(folder, (string)addIn.Element("Assembly")));
            Assert.True(typeof(IExternalApplication).IsAssignableFrom(assembly.GetType((string)addIn.Element("FullClassName"), true)));

            Type resources = assembly.GetType("BelviLix.Plugins.Revit.ProSilencer.Properties.Resources", true);
            foreach (int size in new[] { 16, 32 })
            {
                var image = (Bitmap)resources.GetProperty("ProSilencerInsert" + size + "x" + size, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                Assert.Equal(new Size(size, size), image.Size);
            }
        }
    }
}

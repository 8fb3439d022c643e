using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using Microsoft.Win32;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Helpers shared by the plugins: registry settings, temporary files, numbers as text, names
    /// Revit accepts, embedded images and journal tracing.
    /// </summary>
    public static class StaticUtils
    {
        /// <summary>Characters Revit refuses in element and family names.</summary>
        private static readonly char[] illegalRevitCharacters = { '\\', ':', '{', '}', '[', ']', '|', ';', '<', '>', '?', '`', '~' };

        /// <summary>
        /// Reads a string value; key is the full key path ("HKEY_CURRENT_USER\Software\...").
        /// False when the key or the value is missing, and value is left as it was.
        /// </summary>
        public static bool readStringFromRegistry(string key, string name, ref string value)
        {
            try
            {
                object found = Registry.GetValue(key, name, null);
                if (found == null)
                {
                    return false;
                }
                value = found.ToString();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Writes a string value, creating the key when needed.</summary>
        public static bool writeStringToRegistry(string key, string name, string value)
        {
            try
            {
                Registry.SetValue(key, name, value ?? string.Empty);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>A new empty file in the temporary folder.</summary>
        public static string getTempFileName()
        {
            return Path.GetTempFileName();
        }

        /// <summary>The temporary folder, with its trailing separator.</summary>
        public static string getTempPath()
        {
            return Path.GetTempPath();
        }

        /// <summary>Deletes the file if it is there; false when it can't be deleted.</summary>
        public static bool deleteDiskFile(string path)
        {
            try
            {
                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                {
                    File.Delete(path);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Version of the assembly that holds the caller's class.</summary>
        public static string getPluginVersion(object caller)
        {
            return caller.GetType().Assembly.GetName().Version.ToString();
        }

        /// <summary>An image embedded in the assembly, found by its file name; null when absent.</summary>
        public static System.Drawing.Image GetEmbeddedImage(Assembly assembly, string imageName)
        {
            string resource = assembly.GetManifestResourceNames()
                .FirstOrDefault(n => n.Equals(imageName, StringComparison.OrdinalIgnoreCase)
                    || n.EndsWith("." + imageName, StringComparison.OrdinalIgnoreCase));
            if (resource == null)
            {
                return null;
            }
            using (Stream stream = assembly.GetManifestResourceStream(resource))
            {
                return new System.Drawing.Bitmap(System.Drawing.Image.FromStream(stream));
            }
        }

        /// <summary>Number as text with a point as decimal separator.</summary>
        public static string DoubleToString(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        /// <summary>Text as a number; a point or a comma may separate the decimals, bad text gives 0.</summary>
        public static double StringToDouble(string value)
        {
            double result;
            if (value != null && double.TryParse(value.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return 0.0;
        }

        /// <summary>Removes the characters Revit refuses in names.</summary>
        public static void RemoveIllegalRevitCharacters(ref string name)
        {
            if (name != null)
            {
                name = new string(name.Where(c => !illegalRevitCharacters.Contains(c)).ToArray());
            }
        }

        /// <summary>Removes the characters that can't stand in a family file name.</summary>
        public static void RemoveIllegalRfaCharacters(ref string name)
        {
            if (name != null)
            {
                char[] illegal = Path.GetInvalidFileNameChars().Concat(illegalRevitCharacters).Concat(new[] { '/', '*', '"' }).ToArray();
                name = new string(name.Where(c => !illegal.Contains(c)).ToArray());
            }
        }

        /// <summary>Whether an annotation or detail instance of the category can be placed in the view.</summary>
        public static bool isValidViewForInstance(View view, BuiltInCategory category)
        {
            if (view == null || view.IsTemplate)
            {
                return false;
            }
            switch (view.ViewType)
            {
                case ViewType.FloorPlan:
                case ViewType.CeilingPlan:
                case ViewType.Elevation:
                case ViewType.Section:
                case ViewType.Detail:
                case ViewType.DraftingView:
                case ViewType.EngineeringPlan:
                case ViewType.AreaPlan:
                case ViewType.Legend:
                    return true;
                case ViewType.DrawingSheet:
                    return category == BuiltInCategory.OST_GenericAnnotation;
                default:
                    return false;
            }
        }

        /// <summary>Loads a family file into the document unless a family of that name is already there.</summary>
        public static Family loadFamilyFromDisk(Document document, BuiltInCategory category, string filePath)
        {
            string familyName = Path.GetFileNameWithoutExtension(filePath);
            Family family = Welvidor.RevitAPI.Element.ElementIter.Family(document, category, familyName);
            if (family != null)
            {
                return family;
            }
            if (!File.Exists(filePath) || !document.LoadFamily(filePath, out family))
            {
                return null;
            }
            return family;
        }

        /// <summary>Writes an error to the host's journal.</summary>
        public static void traceError(Autodesk.Revit.ApplicationServices.Application app, string message)
        {
            System.Diagnostics.Trace.WriteLine(message);
            if (app != null)
            {
                app.WriteJournalComment("Error: " + message, true);
            }
        }

        public static void traceError(Element element, string message)
        {
            traceError(element != null && element.Document != null ? element.Document.Application : null, message);
        }
    }
}

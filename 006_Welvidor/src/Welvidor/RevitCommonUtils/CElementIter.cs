using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Welvidor.RevitAPI.Element;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Element lookups of the plugins; they hand on to Welvidor.RevitAPI's ElementIter.
    /// </summary>
    public static class CElementIter
    {
        /// <summary>Elements of the class (instances and types).</summary>
        public static List<Element> findElements(Document document, Type classType)
        {
            return new FilteredElementCollector(document).OfClass(classType).ToElements().ToList();
        }

        /// <summary>Elements of the category whose name is the given one.</summary>
        public static List<Element> findElements(Document document, BuiltInCategory category, string name)
        {
            return document.Elements(category).Where(e => e.Name == name).ToList();
        }

        /// <summary>Instances (no types) of the category.</summary>
        public static List<Element> findElementInstances(Document document, BuiltInCategory category)
        {
            return document.ElementInstances(category);
        }

        /// <summary>Every element of the category.</summary>
        public static List<Element> elements(Document document, BuiltInCategory category)
        {
            return document.Elements(category);
        }

        /// <summary>The family of that name, or null.</summary>
        public static Family findFamily(Document document, string familyName)
        {
            return document.Family(familyName);
        }

        /// <summary>The first dimension type of the style, or null.</summary>
        public static DimensionType findDimensionType(Document document, DimensionStyleType styleType)
        {
            return document.ElementTypes<DimensionType>().FirstOrDefault(t => t.StyleType == styleType);
        }

        /// <summary>Duct types of round shape, or else of oval or rectangular shape.</summary>
        public static List<MEPCurveType> ductTypes(Document document, bool round, bool oval)
        {
            ConnectorProfileType shape = round ? ConnectorProfileType.Round : (oval ? ConnectorProfileType.Oval : ConnectorProfileType.Rectangular);
            return document.ElementTypes<DuctType>().Where(t => t.Shape == shape).Cast<MEPCurveType>().ToList();
        }

        /// <summary>The duct system of the system type and name, or null.</summary>
        public static MechanicalSystem mechanicalSystem(Document document, DuctSystemType systemType, string name)
        {
            return document.MechanicalSystem(systemType, name);
        }

        /// <summary>The mechanical system type of that name, or null.</summary>
        public static MechanicalSystemType mechanicalSystemType(Document document, string name)
        {
            return document.MechanicalSystemType(name);
        }
    }
}

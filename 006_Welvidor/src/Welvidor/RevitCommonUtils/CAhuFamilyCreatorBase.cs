using System;
using System.Globalization;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// What the creators of air handling unit families share: finding a connector of a placed
    /// unit by its position in the unit's own coordinates.
    /// </summary>
    public abstract class CAhuFamilyCreatorBase
    {
        /// <summary>Largest distance, in millimetres, between a connector and the position asked for.</summary>
        protected const double ConnectorTolerance_mm = 5.0;

        /// <summary>
        /// The connector of the instance nearest to the position (millimetres, in the instance's
        /// own coordinates); null when none lies within the tolerance.
        /// </summary>
        public static Connector getConnector(FamilyInstance instance, XYZ position_mm)
        {
            if (instance == null || position_mm == null || instance.MEPModel == null || instance.MEPModel.ConnectorManager == null)
                return null;
            XYZ local = new XYZ(
                UnitUtils.ConvertToInternalUnits(position_mm.X, DisplayUnitType.DUT_MILLIMETERS),
                UnitUtils.ConvertToInternalUnits(position_mm.Y, DisplayUnitType.DUT_MILLIMETERS),
                UnitUtils.ConvertToInternalUnits(position_mm.Z, DisplayUnitType.DUT_MILLIMETERS));
            XYZ point = instance.GetTransform().OfPoint(local);
            double tolerance = UnitUtils.ConvertToInternalUnits(ConnectorTolerance_mm, DisplayUnitType.DUT_MILLIMETERS);
            Connector nearest = null;
            foreach (Connector connector in instance.MEPModel.ConnectorManager.Connectors)
            {
                double distance = connector.Origin.DistanceTo(point);
                if (distance <= tolerance && (nearest == null || distance < nearest.Origin.DistanceTo(point)))
                    nearest = connector;
            }
            return nearest;
        }
    }

    public partial class CAhuFamilyCreator
    {
        /// <summary>
        /// Reads "x,y,z" (numbers with a point as decimal separator) into a point; false when the
        /// text doesn't hold three numbers.
        /// </summary>
        public static bool convertStringToXYZ(string text, ref XYZ xyz)
        {
            if (string.IsNullOrEmpty(text))
                return false;
            string[] parts = text.Split(',');
            double x, y, z;
            if (parts.Length != 3
                || !double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                || !double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out y)
                || !double.TryParse(parts[2].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out z))
                return false;
            xyz = new XYZ(x, y, z);
            return true;
        }

        private void disposeManaged()
        {
            if (m_xmlParser != null)
            {
                m_xmlParser.Dispose();
                m_xmlParser = null;
            }
        }
    }

    /// <summary>A document attached to an air handling unit (a link, a data sheet...).</summary>
    public class CAhuDocument
    {
        public CAhuDocument(string description, string type, string value)
        {
            this.description = description;
            this.type = type;
            this.value = value;
        }

        public string description { get; private set; }

        /// <summary>Kind of document, e.g. "url".</summary>
        public string type { get; private set; }

        public string value { get; private set; }
    }

    /// <summary>The air handling unit a plugin describes in its XML.</summary>
    public class CPluginAhu
    {
    }
}

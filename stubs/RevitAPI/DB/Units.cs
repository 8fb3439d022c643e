// Stand-in for the host's Revit API (not the host's code): display units and conversion to the
// host's internal units (feet, kilograms, seconds, radians).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Only some of Revit's display units are members here. Revit's own enumeration has many more,
    /// such as DUT_FAHRENHEIT.
    /// </summary>
    public enum DisplayUnitType
    {
        DUT_UNDEFINED = -2,
        DUT_CUSTOM = -1,
        DUT_METERS = 0,
        DUT_CENTIMETERS = 1,
        DUT_MILLIMETERS = 2,
        DUT_DECIMAL_FEET = 3,
        DUT_DECIMAL_INCHES = 6,
        DUT_SQUARE_METERS = 12,
        DUT_CUBIC_METERS = 17,
        DUT_DECIMAL_DEGREES = 24,
        DUT_GENERAL = 26,
        DUT_WATTS = 40,
        DUT_KILOWATTS = 41,
        DUT_PASCALS = 45,
        DUT_KILOPASCALS = 46,
        DUT_CELSIUS = 58,
        DUT_LITERS_PER_SECOND = 70,
        DUT_CUBIC_METERS_PER_SECOND = 71,
        DUT_CUBIC_METERS_PER_HOUR = 72,
        DUT_CUBIC_FEET_PER_MINUTE = 73,
        DUT_METERS_PER_SECOND = 82,
        DUT_RADIANS = 107,
        DUT_KILOGRAMS_MASS = 156,
    }

    public static class UnitUtils
    {
        private const double Foot = 0.3048;

        /// <summary>How many internal units one display unit is.</summary>
        private static readonly Dictionary<DisplayUnitType, double> factors = new Dictionary<DisplayUnitType, double>
        {
            { DisplayUnitType.DUT_GENERAL, 1 },
            { DisplayUnitType.DUT_METERS, 1 / Foot },
            { DisplayUnitType.DUT_CENTIMETERS, 0.01 / Foot },
            { DisplayUnitType.DUT_MILLIMETERS, 0.001 / Foot },
            { DisplayUnitType.DUT_DECIMAL_FEET, 1 },
            { DisplayUnitType.DUT_DECIMAL_INCHES, 1.0 / 12 },
            { DisplayUnitType.DUT_SQUARE_METERS, 1 / (Foot * Foot) },
            { DisplayUnitType.DUT_CUBIC_METERS, 1 / (Foot * Foot * Foot) },
            { DisplayUnitType.DUT_DECIMAL_DEGREES, System.Math.PI / 180 },
            { DisplayUnitType.DUT_RADIANS, 1 },
            // kg m^2 / s^3 in kg ft^2 / s^3
            { DisplayUnitType.DUT_WATTS, 1 / (Foot * Foot) },
            { DisplayUnitType.DUT_KILOWATTS, 1000 / (Foot * Foot) },
            // kg / (m s^2) in kg / (ft s^2)
            { DisplayUnitType.DUT_PASCALS, Foot },
            { DisplayUnitType.DUT_KILOPASCALS, 1000 * Foot },
            { DisplayUnitType.DUT_LITERS_PER_SECOND, 0.001 / (Foot * Foot * Foot) },
            { DisplayUnitType.DUT_CUBIC_METERS_PER_SECOND, 1 / (Foot * Foot * Foot) },
            { DisplayUnitType.DUT_CUBIC_METERS_PER_HOUR, 1 / (3600 * Foot * Foot * Foot) },
            { DisplayUnitType.DUT_CUBIC_FEET_PER_MINUTE, 1.0 / 60 },
            { DisplayUnitType.DUT_METERS_PER_SECOND, 1 / Foot },
            { DisplayUnitType.DUT_KILOGRAMS_MASS, 1 },
        };

        private static double Factor(DisplayUnitType unit)
        {
            // Only units in the table convert in this stub. Revit converts many units this stub
            // lacks, such as degrees Fahrenheit.
            if (!factors.TryGetValue(unit, out double f))
                throw new Exceptions.ArgumentException("The display unit has no conversion.", "displayUnit");
            return f;
        }

        public static double ConvertToInternalUnits(double value, DisplayUnitType displayUnit) =>
            displayUnit == DisplayUnitType.DUT_CELSIUS ? value + 273.15 : value * Factor(displayUnit);

        public static double ConvertFromInternalUnits(double value, DisplayUnitType displayUnit) =>
            displayUnit == DisplayUnitType.DUT_CELSIUS ? value - 273.15 : value / Factor(displayUnit);

        public static double Convert(double value, DisplayUnitType currentDisplayUnit, DisplayUnitType desiredDisplayUnit) =>
            ConvertFromInternalUnits(ConvertToInternalUnits(value, currentDisplayUnit), desiredDisplayUnit);
    }
}

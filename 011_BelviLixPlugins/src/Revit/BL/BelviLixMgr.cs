/*
 * Reads the size, shape, air flow and sound value of a picked duct or bend and stores them on a
 * device. GetDataFromDuctOrBend runs the pick through DuctSelection and hands the picked elements
 * to GetDataFromRevitObjects. That method fills the caller's variables by reference, and the
 * caller then writes those variables into the device's properties. Bend fittings are read from
 * their end connectors, which getEndConnectors finds, while straight ducts are read from their
 * built-in parameters. getLongerEndConnector reuses getEndConnectors to choose the end that lies
 * farther from a fitting's insertion point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using Autodesk.Revit;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Electrical;

using Welvidor.RevitCommonUtils;

using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.Device;
using BelviLix.Plugins.Models.AHU;

namespace BelviLix.Plugins.Revit.BL
{
    public partial class BelviLixMgr
    {
        /// <summary>
        /// Always returns true and always writes the device, even when the pick is cancelled, empty
        /// or rejected. In those cases the device gets the defaults below: round shape, zero sizes
        /// and flow, and an empty sound text.
        /// </summary>
        public static bool GetDataFromDuctOrBend(UIDocument activeDocument, string prompt, PluginDevice device, 
                                                 CustomerData customerData, bool separateInletAndOutlet)
        {
            // These defaults reach the device when nothing usable is picked. A round bend keeps
            // ROUND because the bend branch changes the shape only for connectors that are not
            // round.
            DeviceShape deviceShape = DeviceShape.ROUND;
            double diameter = 0;
            double width = 0;
            double height = 0;
            double airFlow_ls = 0;
            string sounds_dB = string.Empty;

            DuctSelection selection = new DuctSelection(activeDocument);
            List<Autodesk.Revit.DB.Element> elements = selection.SelectDuctsOrBends(prompt);
            // Stays null unless a bend is read, so a picked straight duct leaves the device with
            // no replaceable element.
            FamilyInstance inst = null;
            if (elements.Count > 0)
            {
                // The bool result is ignored. Values written before an early false return stay in
                // these variables and are still stored on the device.
                GetDataFromRevitObjects(elements, customerData, ref deviceShape, ref diameter, ref width, ref height,
                                        ref airFlow_ls, ref sounds_dB, ref inst);
            }

            if (device != null)
            {
                // The enum is stored as its integer value under Shape_ID.
                device.Properties.SetPropertyValue<int>("Shape_ID", (int)deviceShape);
                device.Properties.SetPropertyValue<double>("Diameter_mm", diameter);
                device.Properties.SetPropertyValue<double>("Width_mm", width);
                device.Properties.SetPropertyValue<double>("Height_mm", height);
                device.Properties.SetPropertyValue<double>("AirFlow_ls", airFlow_ls);
                device.Properties.SetPropertyValue<string>("Sounds_dB", sounds_dB);
                device.ReplacableElement = inst;
            }

            return true;
        }

        /// <summary>
        /// Each element overwrites the same ref variables, so when several elements are picked the
        /// last one read decides the result. Returns false at the first invalid element: a fitting
        /// whose part type is readable and is not a bend, a duct with an oval end, anything that is
        /// neither a fitting nor a duct, or an element with neither width nor diameter.
        /// </summary>
        private static bool GetDataFromRevitObjects(List<Autodesk.Revit.DB.Element> elements, CustomerData customerData, ref DeviceShape deviceShape, 
                                                    ref double diameter, ref double width, ref double height, ref double airFlow_ls, ref string sounds_dB,
                                                    ref FamilyInstance bend)
        {
            // Revit gives connector flow in cubic feet per second and lengths in feet; these
            // constants turn them into litres per second and millimetres. For example, a flow of 1
            // cfs becomes about 28.3 l/s and is rounded to 28.
            const double CFS_TO_LS = 28.316846592000005d;
            const double FEET_TO_MM = 304.8;

            foreach (Autodesk.Revit.DB.Element elem in elements)
            {
                FamilyInstance instance = elem as FamilyInstance;
                Autodesk.Revit.DB.Mechanical.Duct duct = elem as Autodesk.Revit.DB.Mechanical.Duct;
                if (instance != null)  // This is a Bend fitting?
                {
                    int partType = 0;
                    CElementParameters record = new CElementParameters(instance);
                    // If the part type can't be read, this check is skipped and the fitting is
                    // handled as a bend.
                    if (record.tryGetValue(BuiltInParameter.FAMILY_CONTENT_PART_TYPE, ref partType))
                    {
                        if (partType != 5 /* Style: Bend */ )
                        {
                            MessageBox.Show("Invalid part type", customerData.ApplicationName, MessageBoxButton.OK);
                            return false;
                        }
                    }

                    record.tryGetValue(CSharedParamId.SHPI_Sounds_dB, ref sounds_dB);

                    // This is null when the fitting doesn't have exactly two end connectors. Flow
                    // and size then stay as they were, and only the sound value and the bend
                    // itself are taken.
                    List<Connector> conns = getEndConnectors(instance);
                    if (conns != null)
                    {
                        // The first end connector stands for the whole bend; the other end is not
                        // compared.
                        Connector connector = conns[0];

                        airFlow_ls = connector.Flow * CFS_TO_LS; // Convert from CFS to l/s
                        if (connector.Shape == ConnectorProfileType.Round)
                        {
                            // A round bend's diameter goes into width, not diameter. For example,
                            // radius 0.25 ft gives 0.5 ft × 304.8 = 152.4 mm, which is rounded to
                            // 152 below. The later zero check accepts this because it tests width
                            // as well as diameter.
                            width = connector.Radius * 2d * FEET_TO_MM;  // Diameter in feet, converted to mm.
                        }
                        else
                        {
                            deviceShape = DeviceShape.RECTANGULAR_BEND;
                            width = connector.Width * FEET_TO_MM;
                            height = connector.Height * FEET_TO_MM;
                        }
                    }
                    
                    bend = instance;
                }
                else if (duct != null)  // This is a duct?
                {
                    // If a duct is oval, we do not have devices for it
                    foreach (Connector c in duct.ConnectorManager.Connectors)
                    {
                        // Only end connectors are checked, and one oval end is enough to reject
                        // the whole selection.
                        if (c.ConnectorType == ConnectorType.End && c.Shape == ConnectorProfileType.Oval)
                        {
                            System.Windows.MessageBox.Show("No products available for oval ducts.", customerData.ApplicationName, MessageBoxButton.OK);
                            return false;
                        }
                    }

                    CElementParameters ductProperties = new CElementParameters(duct);
                    // The diameter parameter is read in millimetres, and whether it is present
                    // alone decides between round and rectangular.
                    if (ductProperties.tryGetValue(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM, ref diameter, DisplayUnitType.DUT_MILLIMETERS))
                    {
                        // Diameter is available -> circular duct
                        deviceShape = DeviceShape.ROUND;
                    }
                    else
                    {
                        // No diameter - check out the dimensions => rectangular duct
                        deviceShape = DeviceShape.RECTANGULAR;
                        ductProperties.tryGetValue(BuiltInParameter.RBS_CURVE_WIDTH_PARAM, ref width, DisplayUnitType.DUT_MILLIMETERS);
                        ductProperties.tryGetValue(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM, ref height, DisplayUnitType.DUT_MILLIMETERS);
                    }
                    // Duct flow is read directly in litres per second, so ducts need no conversion
                    // constant.
                    ductProperties.tryGetValue(BuiltInParameter.RBS_DUCT_FLOW_PARAM, ref airFlow_ls, DisplayUnitType.DUT_LITERS_PER_SECOND);
                    ductProperties.tryGetValue(CSharedParamId.SHPI_Sounds_dB, ref sounds_dB);
                }
                else
                {
                    return false;  // other than duct or FamilyInstance -> invalid selection
                }

                // at min another parameter must be. Otherwise, do not assign anything else
                if (Math.Abs(width) < 0.001 && Math.Abs(diameter) < 0.001)
                {
                    // Returning here also skips the rounding, so height and flow already written
                    // stay unrounded in the caller's variables.
                    return false;
                }

                // Rounds to whole millimetres and litres per second. Math.Round's default rounds
                // halves to even, so 152.5 becomes 152.
                diameter = Math.Round(diameter);
                width = Math.Round(width);
                height = Math.Round(height);
                airFlow_ls = Math.Round(airFlow_ls);
            }

            return true;
        }

        /// <summary>
        /// Collects only End connectors and returns null unless there are exactly two. Callers may
        /// therefore index [0] and [1] without checking the count.
        /// </summary>
        public static List<Connector> getEndConnectors(FamilyInstance instance)
        {
            List<Connector> conns = new List<Connector>();
            foreach (Connector c in instance.MEPModel.ConnectorManager.Connectors)
            {
                if (c.ConnectorType == ConnectorType.End)
                {
                    conns.Add(c);
                }
            }

            if (conns.Count != 2)
            {
                return null;
            }

            return conns;
        }

        /// <summary>
        /// Returns null if the fitting has no point location or doesn't have exactly two end
        /// connectors. Distances are measured in feet from the insertion point; for example, 0.5
        /// and 0.8 give index 1, the farther end.
        /// </summary>
        public static Connector getLongerEndConnector(FamilyInstance instance)
        {
            LocationPoint loc = instance.Location as LocationPoint;
            if (loc == null)
            {
                return null;
            }

            List<Connector> conns = getEndConnectors(instance);
            if (conns == null)
            {
                return null;
            }

            double dist0 = loc.Point.DistanceTo(conns[0].Origin);
            double dist1 = loc.Point.DistanceTo(conns[1].Origin);
            if (Math.Abs(Math.Abs(dist0) - Math.Abs(dist1)) > 0.00328084)  // has to be more than 1mm difference (1mm = 0.00328084 feet)
            {
                int index = 0;
                if (dist0 < dist1)
                {
                    index = 1;
                }

                return conns[index];  // get the further connector from origin
            }

            // When the two distances lie within 1 mm of each other, the second end connector is
            // returned.
            return conns[1];  // shouldn't actually jump here
        }

        private static void GetDataFromACADObjects(ref bool straightOrBendFound, ref DeviceShape shape, ref double width, ref double height,
                                                   ref double diameter, ref double airFlow_ls, ref string sounds_dB, object selected_handles)
        {
        }
    }
}

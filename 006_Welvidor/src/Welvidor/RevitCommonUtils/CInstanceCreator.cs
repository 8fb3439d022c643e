using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Places instances of a loaded symbol at points the user picks in the active view, and moves
    /// and turns placed instances.
    /// </summary>
    public class CInstanceCreator
    {
        private Autodesk.Revit.ApplicationServices.Application m_app;
        private UIDocument m_uiDoc;
        private FamilySymbol m_symbol;

        public CInstanceCreator(Autodesk.Revit.ApplicationServices.Application application, UIDocument uiDoc, FamilySymbol symbol)
        {
            m_app = application;
            m_uiDoc = uiDoc;
            m_symbol = symbol;
        }

        /// <summary>Places an instance at each point picked until the user cancels.</summary>
        public List<Element> placeInstances()
        {
            return placeInstances(false);
        }

        /// <summary>
        /// Places instances at picked points, each in its own transaction, on the level of the
        /// active view; with onlyOne, the first point ends the placement. Cancelling ends it too.
        /// </summary>
        public List<Element> placeInstances(bool onlyOne)
        {
            List<Element> placed = new List<Element>();
            Document doc = m_uiDoc.Document;
            Level level = activeLevel(doc);
            while (true)
            {
                XYZ point;
                try
                {
                    point = m_uiDoc.Selection.PickPoint("Pick a point to place " + m_symbol.Name);
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    break;
                }
                using (Transaction transaction = new Transaction(doc, "Place " + m_symbol.Name))
                {
                    transaction.Start();
                    if (!m_symbol.IsActive)
                        m_symbol.Activate();
                    FamilyInstance instance = level != null
                        ? doc.Create.NewFamilyInstance(point, m_symbol, level, StructuralType.NonStructural)
                        : doc.Create.NewFamilyInstance(point, m_symbol, StructuralType.NonStructural);
                    transaction.Commit();
                    placed.Add(instance);
                }
                if (onlyOne)
                    break;
            }
            return placed;
        }

        private static Level activeLevel(Document doc)
        {
            if (doc.ActiveView != null && doc.ActiveView.GenLevel != null)
                return doc.ActiveView.GenLevel;
            return new FilteredElementCollector(doc).OfClass(typeof(Level)).ToElements()
                .Cast<Level>().OrderBy(l => l.Elevation).FirstOrDefault();
        }

        /// <summary>Moves the instance so that its location point lies at the target.</summary>
        public static bool moveTo(FamilyInstance instance, XYZ target)
        {
            LocationPoint location = instance.Location as LocationPoint;
            if (location == null || target == null)
                return false;
            XYZ translation = target.Subtract(location.Point);
            if (!translation.IsZeroLength())
                ElementTransformUtils.MoveElement(instance.Document, instance.Id, translation);
            return true;
        }

        /// <summary>Turns the instance by the angle about an axis of that direction through its location point.</summary>
        public static bool rotateInstance(FamilyInstance instance, XYZ axisDirection, double angle)
        {
            LocationPoint location = instance.Location as LocationPoint;
            if (location == null || axisDirection == null || axisDirection.IsZeroLength())
                return false;
            Line axis = Line.CreateBound(location.Point, location.Point.Add(axisDirection.Normalize()));
            ElementTransformUtils.RotateElement(instance.Document, instance.Id, axis, angle);
            return true;
        }

        /// <summary>
        /// Turns the instance about the vertical through its location point so that it faces the
        /// horizontal direction of facing (or, where facing is vertical, of the second vector).
        /// </summary>
        public static bool rotateInstance(FamilyInstance instance, XYZ facing, XYZ second)
        {
            XYZ target = horizontal(facing);
            if (target == null)
                target = horizontal(second);
            if (target == null)
                return false;
            XYZ current = horizontal(instance.FacingOrientation);
            if (current == null)
                return false;
            double angle = current.AngleOnPlaneTo(target, XYZ.BasisZ);
            if (Math.Abs(angle) < 1e-9 || Math.Abs(angle - 2 * Math.PI) < 1e-9)
                return true;
            return rotateInstance(instance, XYZ.BasisZ, angle);
        }

        /// <summary>
        /// Turns the instance so that its two end connectors point the way the given connectors
        /// do (e.g. a bend silencer taking a bend's place).
        /// </summary>
        public static bool rotateInstance(FamilyInstance instance, List<Connector> connectors)
        {
            if (connectors == null || connectors.Count < 2)
                return false;
            List<Connector> ends = endConnectors(instance);
            if (ends.Count < 2)
                return false;
            Transform current = frame(ends[0].CoordinateSystem.BasisZ, ends[1].CoordinateSystem.BasisZ);
            Transform wanted = frame(connectors[0].CoordinateSystem.BasisZ, connectors[1].CoordinateSystem.BasisZ);
            if (current == null || wanted == null)
                return false;
            // The turn that carries the current frame onto the wanted one.
            Transform rotation = wanted.Multiply(current.Inverse);
            return rotate(instance, rotation);
        }

        /// <summary>Turns the target connector's owner about the vertical so that the target faces the connector (a component put on a unit's connection).</summary>
        public static bool rotateInstance(Document document, Connector connector, Connector target)
        {
            FamilyInstance owner = target?.Owner as FamilyInstance;
            if (owner == null || connector == null)
                return false;
            XYZ current = horizontal(target.CoordinateSystem.BasisZ);
            XYZ wanted = horizontal(connector.CoordinateSystem.BasisZ.Negate());
            if (current == null || wanted == null)
                return true;
            double angle = current.AngleOnPlaneTo(wanted, XYZ.BasisZ);
            if (Math.Abs(angle) < 1e-9 || Math.Abs(angle - 2 * Math.PI) < 1e-9)
                return true;
            return rotateInstance(owner, XYZ.BasisZ, angle);
        }

        private static XYZ horizontal(XYZ v)
        {
            if (v == null)
                return null;
            XYZ h = new XYZ(v.X, v.Y, 0);
            return h.GetLength() < 1e-9 ? null : h.Normalize();
        }

        private static List<Connector> endConnectors(FamilyInstance instance)
        {
            List<Connector> ends = new List<Connector>();
            if (instance.MEPModel == null || instance.MEPModel.ConnectorManager == null)
                return ends;
            foreach (Connector c in instance.MEPModel.ConnectorManager.Connectors)
                if (c.ConnectorType == ConnectorType.End)
                    ends.Add(c);
            return ends;
        }

        /// <summary>An orthonormal frame from two directions that aren't parallel.</summary>
        private static Transform frame(XYZ a, XYZ b)
        {
            XYZ x = a.Normalize();
            XYZ z = a.CrossProduct(b);
            if (z.GetLength() < 1e-9)
                return null;
            z = z.Normalize();
            Transform t = Transform.Identity;
            t.BasisX = x;
            t.BasisY = z.CrossProduct(x);
            t.BasisZ = z;
            return t;
        }

        /// <summary>Applies a pure rotation about the instance's location point, as axis and angle.</summary>
        private static bool rotate(FamilyInstance instance, Transform rotation)
        {
            LocationPoint location = instance.Location as LocationPoint;
            if (location == null)
                return false;
            double trace = rotation.BasisX.X + rotation.BasisY.Y + rotation.BasisZ.Z;
            double angle = Math.Acos(Math.Max(-1.0, Math.Min(1.0, (trace - 1) / 2)));
            if (angle < 1e-9)
                return true;
            XYZ axis;
            if (Math.PI - angle < 1e-6)
            {
                // A half turn: the axis is the column of R + I that isn't zero.
                XYZ[] columns = { rotation.BasisX.Add(XYZ.BasisX), rotation.BasisY.Add(XYZ.BasisY), rotation.BasisZ.Add(XYZ.BasisZ) };
                axis = columns.OrderByDescending(c => c.GetLength()).First();
            }
            else
            {
                axis = new XYZ(rotation.BasisY.Z - rotation.BasisZ.Y, rotation.BasisZ.X - rotation.BasisX.Z, rotation.BasisX.Y - rotation.BasisY.X);
            }
            return rotateInstance(instance, axis, angle);
        }
    }
}

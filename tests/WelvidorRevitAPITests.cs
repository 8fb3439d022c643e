/*
 * Tests the Welvidor.RevitAPI helpers against project documents built by StandInDocument. They
 * cover the external task queue that runs on idling, comparing and formatting dimension values,
 * element queries by category, family and type, the cylindrical search, and extensible-storage
 * round trips. Each test makes its own project document. TestSchema returns a schema already
 * registered under its GUID, so that schema is shared by every use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using Welvidor.RevitAPI.Common;
using Welvidor.RevitAPI.Communication;
using Welvidor.RevitAPI.Element;
using Welvidor.RevitAPI.ExtStorage;
using Xunit;

namespace Security.Tests
{
    public class WelvidorRevitAPITests
    {
        [Fact]
        public void QueuedTasksRunWhenTheExternalEventFires()
        {
            Document doc = StandInDocument.NewProject();
            var app = new UIApplication(doc.Application);
            UIDocument uidoc = app.Activate(doc);
            var manager = new ExternalTaskManager("tasks");
            var seen = new List<object>();

            // Queuing runs nothing yet. The action task records args.UiDocument rather than its
            // Argument of 1.
            manager.ExecuteTask(new ActionTask(args => seen.Add(args.UiDocument)) { Argument = 1 });
            manager.ExecuteTask(new GenericTask<string>("v", (d, v) => seen.Add(v)));
            // The timeout is negative, and the assertions show this task's value is never
            // recorded.
            manager.ExecuteTask(new GenericTaskWithTimeout<string>("late", (d, v) => seen.Add(v), TimeSpan.FromSeconds(-1)));
            Assert.Empty(seen);

            app.RaiseIdling();
            // The first idling event runs the two tasks in queue order: the active UIDocument,
            // then "v". The second event adds nothing, so the first run emptied the queue.
            Assert.Equal(new object[] { uidoc, "v" }, seen);
            Assert.Equal("tasks", manager.GetName());
            app.RaiseIdling();
            Assert.Equal(2, seen.Count);
        }

        [Fact]
        public void DimensionsCompareByAreaAndPrintRounded()
        {
            var round = new DimensionData(200);
            var rect = new DimensionData(300, 100);
            // Dimensions compare by area. A 200 diameter gives π × 100² ≈ 31416, which beats 300 ×
            // 100 = 30000, so CompareTo returns 1. Any value also compares greater than null.
            Assert.Equal(1, round.CompareTo(rect));
            Assert.Equal(1, rect.CompareTo(null));
            Assert.True(rect.IsSwapped(new DimensionData(100, 300)));
            // These differ by 1e-7 and still count as equal. Equality does not need exact doubles.
            Assert.True(new DimensionData(0.123456).Equals(new DimensionData(0.1234561)));
            Assert.Equal(800.0, rect.Perimeter);
            Assert.Throws<InvalidOperationException>(() => DimensionData.ZeroDimension.Perimeter);
            Assert.Equal(0.0, DimensionData.ZeroDimension.Area());
            // Converting 300 × 100 from millimetres to metres gives 0.3 and 0.1, which print as
            // "0.3x0.1".
            Assert.Equal("0.3x0.1", rect.Converted(DisplayUnitType.DUT_MILLIMETERS, DisplayUnitType.DUT_METERS).ToString());

            var items = new List<IDimensional> { new Sized(rect), new Sized(round), new Sized(new DimensionData(10)) };
            items.Sort(DimensionComparer.Normal);
            // Sorted by area: diameter 10 (≈78.5), the rectangle (30000), then diameter 200
            // (≈31416). The rectangle reports a Diameter of 0.
            Assert.Equal(new[] { 10.0, 0.0, 200.0 }, items.Select(i => i.Dimensions.Diameter));
            items.Sort(DimensionComparer.Inversed);
            Assert.Equal(200.0, items[0].Dimensions.Diameter);
        }

        /// <summary>
        /// The smallest IDimensional, so DimensionData values can be sorted with DimensionComparer.
        /// </summary>
        private class Sized : IDimensional
        {
            public Sized(DimensionData d) { Dimensions = d; }
            public DimensionData Dimensions { get; set; }
        }

        [Fact]
        public void ElementQueriesFindInstancesTypesAndFamilies()
        {
            Document doc = StandInDocument.NewProject();
            FamilySymbol ahu = StandInDocument.AddType(doc, BuiltInCategory.OST_MechanicalEquipment, "AHU", "Size 1");
            FamilySymbol grille = StandInDocument.AddType(doc, BuiltInCategory.OST_DuctTerminal, "Grille", "G1");
            FamilyInstance unit = StandInDocument.Place(doc, ahu, 0, 0, 0);
            StandInDocument.Place(doc, grille, 10, 0, 0);
            StandInDocument.Place(doc, grille, 20, 0, 0);

            Assert.Equal(new[] { unit }, doc.ElementInstances(BuiltInCategory.OST_MechanicalEquipment));
            // All three placed instances count as MEP elements, the equipment as well as the duct
            // terminals.
            Assert.Equal(3, doc.MEPelementInstances().Count);
            // The lookups match family and type names regardless of case. A type name from another
            // family, as with "AHU" and "G1", gives null.
            Assert.Same(grille, doc.FamilySymbol(BuiltInCategory.OST_DuctTerminal, "grille", "g1"));
            Assert.Null(doc.FamilySymbol("AHU", "G1"));
            Assert.Same(ahu.Family, doc.Family("ahu"));
            Assert.Equal(2, doc.FamilyInstances(BuiltInCategory.OST_DuctTerminal, "Grille").Count);
            Assert.Equal(2, doc.ElementInstances(grille).Count);
            Assert.Same(unit, doc.FirstInstanceOfFamily(ahu.Family));
            Assert.Equal(new ElementType[] { ahu }, doc.ElementTypes(BuiltInCategory.OST_MechanicalEquipment));
            Assert.Equal(new[] { grille }, doc.ElementTypes<FamilySymbol>(BuiltInCategory.OST_DuctTerminal));
            Assert.Same(unit, doc.FetchElement<FamilyInstance>(unit.Id.IntegerValue));
            // Fetching an id as the wrong element type gives null rather than throwing.
            Assert.Null(doc.FetchElement<FamilySymbol>(unit.Id));
            Assert.Equal(new[] { doc.ActiveView }, doc.ViewInstances());
        }

        [Fact]
        public void SearchCircleKeepsOnlyElementsInsideTheCylinder()
        {
            Document doc = StandInDocument.NewProject();
            FamilySymbol grille = StandInDocument.AddType(doc, BuiltInCategory.OST_DuctTerminal, "Grille", "G1");
            double mm = 1 / 304.8;
            FamilyInstance near = StandInDocument.Place(doc, grille, 0, 0, 100 * mm);
            FamilyInstance off = StandInDocument.Place(doc, grille, 300 * mm, 0, 200 * mm);
            StandInDocument.Place(doc, grille, 0, 0, 2000 * mm);

            // Radius 50 and length 500 are millimetres, while positions are in feet. The instance
            // at z = 100 mm lies on the axis and is kept. The one 300 mm off the axis and the one
            // 2000 mm up are dropped.
            List<Element> found = doc.ElementInstancesInSearchCircle(XYZ.Zero, 50, XYZ.BasisZ, 500, BuiltInCategory.OST_DuctTerminal);
            Assert.Equal(new Element[] { near }, found);
            // A single candidate of the outline pass also goes through the cylinder test.
            Assert.Equal(new Element[] { off }, doc.ElementInstancesInSearchCircle(new XYZ(300 * mm, 0, 0), 50, XYZ.BasisZ, 250, BuiltInCategory.OST_DuctTerminal));
            // With the INVALID category and this radius the search throws ArgumentException.
            Assert.Throws<ArgumentException>(() => doc.ElementInstancesInSearchCircle(XYZ.Zero, 0.1, XYZ.BasisZ, 500, BuiltInCategory.INVALID));
            Assert.Empty(doc.ElementInstancesInSearchCircle(XYZ.Zero, 50, new XYZ(1, -1, 0), 500, BuiltInCategory.INVALID));
            // A direction with a negative component: the only candidate lies in the outline but off the axis.
            XYZ diagonal = new XYZ(1, -1, 0).Normalize();
            // Along the diagonal this point is (300 + 50)/√2 ≈ 247 mm ahead but (300 − 50)/√2 ≈
            // 177 mm off the axis, beyond the 50 mm radius.
            StandInDocument.Place(doc, grille, 300 * mm, -50 * mm, 0);
            Assert.Empty(doc.ElementInstancesInSearchCircle(XYZ.Zero, 50, diagonal, 500, BuiltInCategory.OST_DuctTerminal));
            // (200, −200) mm lies on the diagonal about 283 mm out, within the 500 mm length.
            FamilyInstance onAxis = StandInDocument.Place(doc, grille, 200 * mm, -200 * mm, 0);
            Assert.Equal(new Element[] { onAxis }, doc.ElementInstancesInSearchCircle(XYZ.Zero, 50, diagonal, 500, BuiltInCategory.OST_DuctTerminal));
        }

        private static Schema TestSchema()
        {
            var guid = new Guid("0f1e2d3c-4b5a-6978-8796-a5b4c3d2e1f0");
            // A schema with a given GUID can be built only once per session, so an existing one is
            // reused.
            Schema existing = Schema.Lookup(guid);
            if (existing != null) return existing;
            var sb = new SchemaBuilder(guid);
            sb.SetSchemaName("TestData");
            sb.AddSimpleField("Name", typeof(string));
            sb.AddSimpleField("Count", typeof(int));
            sb.AddArrayField("Bytes", typeof(byte));
            sb.AddMapField("Props", typeof(string), typeof(string));
            return sb.Finish();
        }

        [Fact]
        public void StorageEntityRoundTripWritesOnlyChanges()
        {
            Document doc = StandInDocument.NewProject();
            FamilySymbol ahu = StandInDocument.AddType(doc, BuiltInCategory.OST_MechanicalEquipment, "AHU", "Size 1");
            FamilyInstance unit = StandInDocument.Place(doc, ahu, 0, 0, 0);
            Schema schema = TestSchema();

            // ChangesPending tracks whether the wrapper holds values not yet written. Storing the
            // entity on the unit clears it.
            var entity = StorageEntity.FromEntity(new Entity(schema));
            entity.SetFieldValue("Name", string.Empty);
            Assert.False(entity.ChangesPending);
            entity.SetFieldValue("Name", "unit-1");
            entity.SetFieldValue("Count", 3);
            entity.SetFieldValue<IList<byte>>("Bytes", new List<byte> { 1, 2 });
            entity.SetFieldValue<IDictionary<string, string>>("Props", new Dictionary<string, string> { { "a", "b" } });
            Assert.True(entity.ChangesPending);
            unit.SetEntity(entity);
            Assert.False(entity.ChangesPending);

            Entity stored = unit.GetEntity(schema);
            Assert.Equal("unit-1", stored.Get<string>("Name"));
            Assert.Equal(new byte[] { 1, 2 }, stored.Get<IList<byte>>("Bytes"));
            Assert.Equal("b", ((IDictionary<string, string>)stored.GetFieldValue(schema.GetField("Props")))["a"]);
            // The stored entity matches the wrapper's API entity field by field.
            Assert.True(EntityEqualityComparer.EntitiesEqual(entity.ApiEntity, stored));

            // An identical copy is not written and gives false. Changing Count to 4 makes the call
            // write and return true.
            Assert.False(unit.SetEntityCompare(new Entity(stored), stored));
            var changed = new Entity(stored);
            changed.Set("Count", 4);
            Assert.True(unit.SetEntityCompare(changed));
            Assert.Equal(4, unit.GetEntity(schema).Get<int>("Count"));
            // FromEntity rejects a null entity with ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => StorageEntity.FromEntity(null));
        }
    }
}

// Stand-in for the host's Revit API (not the host's code): element creation.
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.Creation
{
    public abstract class ItemFactoryBase
    {
        protected readonly DB.Document document;

        internal ItemFactoryBase(DB.Document document) { this.document = document; }

        /// <summary>Places an instance of an active type of this document.</summary>
        internal FamilyInstance Place(FamilySymbol symbol, DB.Location location, Element host, Level level, View ownerView, StructuralType structuralType)
        {
            if (symbol == null) throw new Exceptions.ArgumentNullException("symbol");
            if (symbol.Document != document) throw new Exceptions.ArgumentException("The type does not belong to this document.", "symbol");
            if (!symbol.IsActive) throw new Exceptions.ArgumentException("The symbol is not active.", "symbol");
            var instance = new FamilyInstance(document, symbol) { Host = host, StructuralType = structuralType };
            instance.Location = location;
            if (level != null) instance.LevelId = level.Id;
            else if (host is Level hostLevel) instance.LevelId = hostLevel.Id;
            if (ownerView != null) instance.OwnerViewId = ownerView.Id;
            document.AddElement(instance);
            return instance;
        }

        private static DB.Location At(XYZ point) => new LocationPoint(point);

        private static DB.Location Along(Curve curve) => new LocationCurve(curve);

        private static DB.Location AtFacing(XYZ point, XYZ referenceDirection)
        {
            var lp = new LocationPoint(point);
            if (referenceDirection != null && !referenceDirection.IsZeroLength())
                lp.Rotation = XYZ.BasisX.AngleOnPlaneTo(referenceDirection, XYZ.BasisZ);
            return lp;
        }

        public FamilyInstance NewFamilyInstance(Face face, Line position, FamilySymbol symbol) => Place(symbol, Along(position), null, null, null, StructuralType.NonStructural);
        public FamilyInstance NewFamilyInstance(Line line, FamilySymbol symbol, View specView) => Place(symbol, Along(line), null, null, specView, StructuralType.NonStructural);
        public FamilyInstance NewFamilyInstance(Reference reference, Line position, FamilySymbol symbol) => Place(symbol, Along(position), document.GetElement(reference), null, null, StructuralType.NonStructural);
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, StructuralType structuralType) => Place(symbol, At(location), null, null, null, structuralType);
        public FamilyInstance NewFamilyInstance(XYZ origin, FamilySymbol symbol, View specView) => Place(symbol, At(origin), null, null, specView, StructuralType.NonStructural);
        public FamilyInstance NewFamilyInstance(Face face, XYZ location, XYZ referenceDirection, FamilySymbol symbol) => Place(symbol, AtFacing(location, referenceDirection), null, null, null, StructuralType.NonStructural);
        public FamilyInstance NewFamilyInstance(Reference reference, XYZ location, XYZ referenceDirection, FamilySymbol symbol) => Place(symbol, AtFacing(location, referenceDirection), document.GetElement(reference), null, null, StructuralType.NonStructural);
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, StructuralType structuralType) => Place(symbol, At(location), host, null, null, structuralType);
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, XYZ referenceDirection, Element host, StructuralType structuralType) => Place(symbol, AtFacing(location, referenceDirection), host, null, null, structuralType);

        public DetailCurve NewDetailCurve(View view, Curve geometryCurve)
        {
            if (view == null) throw new Exceptions.ArgumentNullException("view");
            if (view.ViewType == ViewType.ThreeD) throw new Exceptions.ArgumentException("Detail curves can't be drawn in a 3D view.", "view");
            var curve = new DetailCurve(document, geometryCurve) { OwnerViewId = view.Id };
            return document.AddElement(curve);
        }
    }

    public class Document : ItemFactoryBase
    {
        internal Document(DB.Document document) : base(document) { }

        public FamilyInstance NewFamilyInstance(Curve curve, FamilySymbol symbol, Level level, StructuralType structuralType) =>
            Place(symbol, new LocationCurve(curve), null, level, null, structuralType);

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Level level, StructuralType structuralType) =>
            Place(symbol, new LocationPoint(location), null, level, null, structuralType);

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, Level level, StructuralType structuralType) =>
            Place(symbol, new LocationPoint(location), host, level, null, structuralType);
    }

    public class FamilyItemFactory : ItemFactoryBase
    {
        internal FamilyItemFactory(DB.Document document) : base(document) { }
    }
}

namespace Autodesk.Revit.DB
{
    public abstract class CurveElement : Element
    {
        private Curve curve;

        internal CurveElement(Document document, Curve curve) : base(document)
        {
            this.curve = curve;
            Category = document.GetCategory(BuiltInCategory.OST_Lines);
            Location = new LocationCurve(curve);
        }

        public Curve GeometryCurve
        {
            get => curve;
            set { Curve old = curve; Document.Record(() => { curve = old; Location = new LocationCurve(old); }); curve = value; Location = new LocationCurve(value); }
        }
    }

    public class DetailCurve : CurveElement
    {
        internal DetailCurve(Document document, Curve curve) : base(document, curve) { }
    }
}

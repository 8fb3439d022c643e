using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Making a product family from the product database (QpdDatabase): the family class of the
    /// part class, the product's data, and its QModel parameters, which may be overridden.
    /// </summary>
    public partial class CProductFamily
    {
        private readonly List<IntPtr> m_allocations = new List<IntPtr>();

        /// <summary>The product read from the database.</summary>
        public QpdProduct product { get; private set; }

        /// <summary>The product's QModel parameters with the overrides applied.</summary>
        public Dictionary<string, string> qmodelParams { get; private set; }

        /// <summary>Which catalogue and user items the QModel keeps when it is converted.</summary>
        public QmodelGeometryBuildFalg qGeometryLevelForConversion
        {
            get { return m_qmodelGeometryFlag; }
            set { m_qmodelGeometryFlag = value; }
        }

        /// <summary>
        /// The product family of the part class for the product, initialised from the database;
        /// null when the product isn't in it.
        /// </summary>
        public static unsafe CProductFamily createProductFamily(CQbase* qb, Int32 partClassId, String productId,
                                                                String rfaName, String familyName, String symbolName)
        {
            CProductFamily family = familyOfPartClass((CQpd.partClassId)partClassId);
            family.m_partClassId = partClassId;
            family.m_productId = productId;
            family.m_familyName = familyName;
            family.m_symbolName = symbolName;
            family.m_twoDFilename = rfaName;
            if (!family.init(qb))
            {
                family.Dispose();
                return null;
            }
            return family;
        }

        private static CProductFamily familyOfPartClass(CQpd.partClassId partClass)
        {
            switch (partClass)
            {
                case CQpd.partClassId.pciFan: return new CFanFamily();
                case CQpd.partClassId.pciFanCoilUnit: return new CStdAhuFamily();
                case CQpd.partClassId.pciAirTerminal: return new CAirTerminalFamily();
                case CQpd.partClassId.pciRectangularSupplyDuct:
                case CQpd.partClassId.pciRectangularExtractDuct:
                case CQpd.partClassId.pciRectangularOutdoorDuct:
                case CQpd.partClassId.pciRectangularExhaustDuct:
                case CQpd.partClassId.pciRectangularFireDamper:
                case CQpd.partClassId.pciAirFlowDamper:
                case CQpd.partClassId.pciSilencer:
                case CQpd.partClassId.pciOtherComponent:
                case CQpd.partClassId.pciOtherDuctPart:
                    return new CDuctComponentFamily();
                case CQpd.partClassId.pciHeatingRadiator:
                case CQpd.partClassId.pciDomesticHeatingRadiator:
                    return new CRadiatorFamily();
                case CQpd.partClassId.pciPump:
                case CQpd.partClassId.pciOtherDevice:
                    return new CPipeDeviceFamily();
                case CQpd.partClassId.pciHeatingPipe:
                case CQpd.partClassId.pciOtherValve:
                case CQpd.partClassId.pciRadiatorValveType:
                case CQpd.partClassId.pciStopValve:
                case CQpd.partClassId.pciZoneValve:
                    return new CPipeComponentFamily();
                case CQpd.partClassId.pciGasComponent: return new CGasComponentFamily();
                case CQpd.partClassId.pciGasDevice: return new CGasDeviceFamily();
                case CQpd.partClassId.pciManifold: return new CManifoldFamily();
                case CQpd.partClassId.pciOtherSewerComponent: return new CSewerComponentFamily();
                case CQpd.partClassId.pciSewerDevice:
                case CQpd.partClassId.pciOtherSewerDevice:
                    return new CSewerPointFamily();
                case CQpd.partClassId.pciWaterDevice:
                case CQpd.partClassId.pciSprinkler:
                    return new CWaterPointFamily();
                case CQpd.partClassId.pciSubUnit: return new CSubstationFamily();
                default:
                    return CQpd.icf(partClass) >= CQpd.categoryId.cidCommunicationDevice
                        && CQpd.icf(partClass) <= CQpd.categoryId.cidConduitFitting
                        ? new CElectricalFamily() : new CProductFamily();
            }
        }

        /// <summary>Reads the product's data from the database: category, geometry type, QModel parameters, 2D symbol.</summary>
        public virtual unsafe Boolean init(CQbase* qb)
        {
            QpdDatabase db = QpdDatabase.of(qb);
            return initFrom(db == null ? null : db.product(m_partClassId, m_productId));
        }

        /// <summary>Takes the product's data from a product description (the database's or one made from a plugin's XML).</summary>
        internal unsafe Boolean initFrom(QpdProduct description)
        {
            product = description;
            if (product == null)
                return false;
            m_partClassId = product.partClassId;
            m_productId = product.id;
            m_rfaCategory = (Int32)QpdUtils.getDefaultBuiltInCategory(m_partClassId);
            m_familyGeometryType = (Int32)product.geometryType;
            m_deviceType = product.name;
            qmodelParams = new Dictionary<string, string>(product.qmodelParams);
            m_rfaParams = string.Join(";", qmodelParams.Select(p => p.Key + "=" + p.Value));
            m_rfaConnectors = new List<CRevFamilyConnector>();
            m_builtInFamilyParams = new List<CParamDef>();
            m_familyParams = new List<CFamilyParamDef>();
            if (!String.IsNullOrEmpty(product.symbolName))
                m_mcs2Dsymbol = CSymbolUtils.newSymbolModel(product.symbolName);
            m_initOk = true;
            return true;
        }

        /// <summary>
        /// Overrides QModel parameters ("name=value;..."); false when a name isn't one of the
        /// product's QModel parameters.
        /// </summary>
        public unsafe Boolean overrideQModelParams(CQbase* qb, String qmodelParams)
        {
            if (!m_initOk)
                return false;
            Dictionary<string, string> overrides = QpdProduct.parseParams(qmodelParams);
            if (overrides.Keys.Any(k => !this.qmodelParams.ContainsKey(k)))
                return false;
            foreach (var pair in overrides)
                this.qmodelParams[pair.Key] = pair.Value;
            m_rfaParams = string.Join(";", this.qmodelParams.Select(p => p.Key + "=" + p.Value));
            return true;
        }

        /// <summary>A duct size of the product in unmanaged memory, freed with the family.</summary>
        protected unsafe CQpdDuctSize* newDuctSize()
        {
            var size = (CQpdDuctSize*)allocate(sizeof(CQpdDuctSize));
            size->width = product.ductWidth;
            size->height = product.ductHeight;
            return size;
        }

        /// <summary>The product's dimensions in unmanaged memory, freed with the family.</summary>
        protected unsafe CQpdSize* newSize()
        {
            var size = (CQpdSize*)allocate(sizeof(CQpdSize));
            size->width = product.width;
            size->height = product.height;
            size->length = product.length;
            return size;
        }

        /// <summary>The values in unmanaged memory (at most 8), freed with the family.</summary>
        protected unsafe CFloatArray* newFloatArray(float[] values)
        {
            var array = (CFloatArray*)allocate(sizeof(CFloatArray));
            array->count = Math.Min(values.Length, 8);
            for (int i = 0; i < array->count; i++)
                array->values[i] = values[i];
            return array;
        }

        private IntPtr allocate(int size)
        {
            IntPtr p = Marshal.AllocHGlobal(size);
            m_allocations.Add(p);
            return p;
        }

        private void releaseAllocations()
        {
            foreach (IntPtr p in m_allocations)
                Marshal.FreeHGlobal(p);
            m_allocations.Clear();
        }
    }
}

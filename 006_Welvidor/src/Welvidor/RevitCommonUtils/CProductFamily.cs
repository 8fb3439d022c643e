/*
 * Defines the base CProductFamily shared by all product families, plus its fan, air handling unit,
 * air terminal, duct, radiator, pipe, sewer, water and electrical variants. The base holds product
 * identity, family and symbol names, native pointers to a geometry model and up to two 2D symbols,
 * a connector list and two parameter lists. It exposes virtual hooks whose defaults do nothing,
 * return true, false or null, or report no opening area. Most variants override init to call
 * base.init first and, only if it succeeds, read sizes through newDuctSize, newSize, newFloatArray
 * or the product. Disposal happens in the base Dispose(bool), and the variants' overrides here add
 * nothing and forward to it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

using Autodesk.Revit.DB;

using Welvidor;
using Autodesk.Revit.Exceptions;


namespace Welvidor.RevitCommonUtils
{
    #region CFamilyCreateOptions
    /// <summary>
    /// Simple POD structure for specifying options used in FamilyCreate
    /// </summary>
    public class CFamilyCreateOptions
    {
        /// <summary>
        /// All three flags start false, and each family gets its own instance through the public
        /// options field without any of them being set here.
        /// </summary>
        public bool connectorsOnDemandAdd;
        public bool connectorsHasPositionParams;
        public bool connectorsRotationCheck;
    }

    #endregion
    //-------------------------------------------------------------
    #region Base Class CProductFamily

    /// <summary>
    /// Base class for products that uses regular qmd query
    /// Other classes derived from this class define custom/specaial query processing
    /// </summary>
    public partial class CProductFamily : IDisposable
    {
        //-------------------------------------------------------------
        #region Public Fields

        public CFamilyCreateOptions options = new CFamilyCreateOptions();

        #endregion
        //-------------------------------------------------------------
        #region Protected Fields

        protected bool m_initOk = false;
        protected Int32 m_partClassId = 0;          // CQpdPartClass::Id()
        /// <summary>
        /// Holds a Revit BuiltInCategory value as an integer, which
        /// CPluginAhuFamily.builtInCategory casts back. It is zero until set.
        /// </summary>
        protected Int32 m_rfaCategory = 0;			
        protected String m_productId = null;        // CQpProduct::Id()
        protected String m_rfaParams = null;        // CQpProduct::GetFirstKeyValue("RFA_PARAMS",&nIndex,&pchKey,&pchValue);
       
        // family specific fields
        protected String m_familyName = null;
        protected String m_symbolName = null;
        protected String m_twoDFilename = null;              
        protected String m_additionalTwoDFilename = null;
        /// <summary>
        /// These are native pointers owned by the family. Dispose(bool) releases each non-null one
        /// and then sets it to null.
        /// </summary>
        protected unsafe CMcSymbolModel* m_mcs2Dsymbol;         // current 2D symbol
        protected unsafe CMcSymbolModel* m_mcsAdditional2Dsymbol;        
        protected unsafe CGmModel* m_gmModel;
        protected List<CRevFamilyConnector> m_rfaConnectors;    // store connectors as iterator so that order remains 
        protected String m_familyId = null;
        protected List<CParamDef> m_builtInFamilyParams;        // Built-in revit parameters of the family
        protected List<CFamilyParamDef> m_familyParams;         // Shared common parameters to be added into the family

        // family specific properties
        protected Int16 m_sizingMode = (Int16) QpdGeometrySizingMode.QmdGeometrySizingMode_NONE;
        /// <summary>
        /// Defaults to free-standing, and isFacebased becomes true only after hostType is set to
        /// the FACE value.
        /// </summary>
        protected Int16 m_hostType = (Int16) QadFamilyBasedOnHostType.QmdFamilyBasedOnHostType_NONE_FreeStanding;
        /// <summary>
        /// The default is Unknown, so isStatic and isParametric both read false until
        /// familyGeometryType is set.
        /// </summary>
        protected Int32 m_familyGeometryType = (Int32)QadGeometryType.QmdGeometryType_Unknown;
        protected String m_qbVersionId = null;
        protected String m_deviceType = null;
        protected QmodelGeometryBuildFalg m_qmodelGeometryFlag;

        #endregion
        //-------------------------------------------------------------
        #region Public Methods - static

        /// <summary>
        /// Creates a product family instance based on the given parameters 
        /// </summary>
        public static unsafe CProductFamily createProductFamily(CQbase* qb, Int32 partClassId, String productId, 
                                                                String familyName, String symbolName)
        {
            // Forwards to the six-argument overload with an empty string as the last argument.
            CProductFamily f = createProductFamily(qb, partClassId, productId, familyName, symbolName,"");
            return f;
        }
        #endregion
        //-------------------------------------------------------------
        #region Properties

        public bool isStatic
        {
            get
            {
                // Both sides are cast to short before comparing, so only the low 16 bits of the
                // stored Int32 decide. isParametric below works the same way.
                if ((short)m_familyGeometryType == (short)QadGeometryType.QmdGeometryType_Static)                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool isParametric
        {
            get
            {
                if ((short)m_familyGeometryType == (short)QadGeometryType.QmdGeometryType_Parametric)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public Int32 partClassId
        {
            get { return m_partClassId; }
        }

        public Int32 rfaCategory
        {
            get { return m_rfaCategory; }
        }

        public String productId
        {
            get { return m_productId; }
        }

        public String rfaParams
        {
            get { return m_rfaParams; }
        }

        public String familyName
        {
            get { return m_familyName; }
            set { m_familyName = value; }
        }

        public String familyId
        {
            get { return m_familyId; }
            set { m_familyId = value; }
        }

        public String symbolName
        {
            get { return m_symbolName; }
            set { m_symbolName = value; }
        }

        public String twoDFilename
        {
            get { return m_twoDFilename; }
        }

        public String additionalTwoDFilename
        {
            get { return m_additionalTwoDFilename; }
        }

        public List<CParamDef> builtInFamilyParams
        {
            get { return m_builtInFamilyParams; }
        }

        public List<CFamilyParamDef> familyParams
        {
            get { return m_familyParams; }
        }

        public Int32 sizingMode
        {
            get { return m_sizingMode; }
        }

        public Int32 familyGeometryType
        {
            get    { return m_familyGeometryType;}
            // Changing this flips isStatic and isParametric, which both read the same field.
            set { m_familyGeometryType = value;}
        }

        public String qbVersionId
        {
            get { return m_qbVersionId; }
        }
        public virtual String familyTemplate
        {
            // Null unless a derived family supplies a template name.
            get { return null; }
        }

        public virtual Boolean hexDataForAllSizes
        {
            // True by default. CAirTerminalFamily and CPipeDeviceFamily return false, and through
            // CPipeDeviceFamily so do CCoolingBeamFamily and CSubstationFamily.
            get { return true; }
        }

        public virtual Int16 oprType
        {
            // Reports no opening area by default. CElectricalFamily overrides this and the two
            // arrays below with values read in its init.
            get { return (Int16)QmdOpeningCutHexReferenceType.QmdOpeningCutHexReferenceType_NONE; }
        }

        public virtual unsafe CFloatArray* oprRadius_mm
        {
            get { return null; }
        }

        public virtual unsafe CFloatArray* oprAngle_deg
        {
            get { return null; }
        }

        public virtual String deviceType
        {
            get { return m_deviceType; }
        }

        public unsafe CGmModel* gmModel
        {
            get { return m_gmModel; }
        }

        public unsafe CMcSymbolModel* mcs2Dsymbol
        {
            get { return m_mcs2Dsymbol; }
        }
        
        public unsafe CMcSymbolModel* mcsAdditional2Dsymbol
        {
            get { return m_mcsAdditional2Dsymbol; }
        }

        public Int16 hostType
        {
            get { return m_hostType; }
            set { m_hostType = value; }
        }

        public Boolean isFacebased
        {
            get
            {
                // The stored short is cast to the host type enum, and any value other than FACE,
                // including the free-standing default, gives false.
                if ((QadFamilyBasedOnHostType)m_hostType == QadFamilyBasedOnHostType.QmdFamilyBasedOnHostType_FACE)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

       public virtual Boolean hasFaceBasedSupport
        {
            // False by default, while CRadiatorFamily and CElectricalFamily report face-based
            // support.
            get { return false; }
        }


        public List<CRevFamilyConnector> rfaConnectors
        {
            get { return m_rfaConnectors; }
        }
        #endregion
        //--------------------------------------------------------------
        #region Public Methods - virt

        public virtual unsafe Boolean addSharedParameters(CQbase* qb, Document doc)
        {
            // non-abstract class implementation
            // cannot be done as base class for this library
            // these derived classes need Welvidor Revit API as they use Revit API
            // and that would add Revit dependancy in the base lib (not allowed)

            return true;
        }

        public virtual unsafe void setRfaParams(CQbase* qb)
        {
        }

        public virtual void setConnectorParams(Document doc)
        {
        }

        /// <summary>
        /// Keeps every connector by default, and each override of this among the families here also
        /// returns false.
        /// </summary>
        public virtual Boolean skipConnector(Int32 qmdConnectorTypeId)
        {
            return false;
        }

        public virtual void setBuiltInFamilyParams()
        {
        }

        public virtual unsafe void addFamilyParams(CQbase* qb)
        {
        }

        public virtual Boolean setSymbolParameters(FamilySymbol symbol)
        {
            // derived family classes can add functionality if needed
            return true;
        }

        /// <summary>
        /// CSubstationFamily overrides this to link paired connectors, while here nothing is
        /// linked.
        /// </summary>
        public virtual Boolean linkConnectors()
        {
            // derived family classes can add functionality if needed
            return true;
        }

        #endregion
        //-------------------------------------------------------------
        #region IDisposable Members

        [HandleProcessCorruptedStateExceptions]             // used for handling AccessViolationExceptions
        protected virtual unsafe void Dispose(bool disposing)      // rev 1.0.0.6              
        {
            // Managed objects are released only on the path from Dispose(), but the native memory
            // below is released on both paths. Each connector and parameter definition is disposed
            // before its list is cleared, so the lists never hold disposed items afterwards.
            if (disposing)
            {
                // Managed resources (= IDisposable objects created in this class) released here.
                // Set also unmanaged reference to null

                // release connector collections
                if (rfaConnectors != null)
                {
                    // Goes through the rfaConnectors property, which returns the same
                    // m_rfaConnectors field that the finally block nulls.
                    foreach (CRevFamilyConnector conn in rfaConnectors)
                    {
                        conn.Dispose();
                    }

                    rfaConnectors.Clear();
                }

                // release param collections
                if (m_builtInFamilyParams != null)
                {
                    foreach (CParamDef param in m_builtInFamilyParams)
                    {
                        param.Dispose();
                    }

                    m_builtInFamilyParams.Clear();
                }

                if (m_familyParams != null)
                {
                    foreach (CFamilyParamDef param in m_familyParams)
                    {
                        param.Dispose();
                    }

                    m_familyParams.Clear();
                }

            }
            // The HandleProcessCorruptedStateExceptions attribute is what lets these catch blocks
            // receive AccessViolationException, which the runtime would otherwise not hand to
            // managed code. An access violation here is swallowed, so disposal still reaches the
            // finally block.
            try
            { 
                // Release unmanaged resources after this line     
                unsafe
                {
                    if (m_gmModel != null)
                    {
                        CGmModel* elem = m_gmModel;

                        if (elem != null)
                        {
                            try  // for handling fatal access violations
                            {
                                // Every exception from releasing the geometry model is swallowed,
                                // so the two 2D symbols below are still deleted.
                                CGmModel.FromPtr(elem).FinalRelease();   
                            }
                            catch (AccessViolationException ae)
                            {
                                // ignore
                            }
                            catch (Exception e)
                            {                               
                                // ignore
                            }
                        }
                    }

                    // Each 2D symbol goes to CSymbolUtils.deleteSymbolModel. An access violation
                    // in either skips the rest and jumps to the finally block, and any other
                    // exception propagates after the finally block has run.
                    if (m_mcs2Dsymbol != null )
                    {
                        CSymbolUtils.deleteSymbolModel(m_mcs2Dsymbol);
                    }
                    if (m_mcsAdditional2Dsymbol != null)
                    {
                        CSymbolUtils.deleteSymbolModel(m_mcsAdditional2Dsymbol);
                    }
                }
            }
            catch (AccessViolationException ae)
            {

            }
            finally
            {
                // Runs whatever happened above. releaseAllocations is called and every pointer and
                // list field is nulled, so a later Dispose finds null fields and skips the release
                // steps above.
                releaseAllocations();
                m_gmModel = null;
                m_mcs2Dsymbol = null;
                
                m_mcsAdditional2Dsymbol = null;
                m_rfaConnectors = null;
                m_builtInFamilyParams = null;
                m_familyParams = null;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Dispose has already done the cleanup, so the runtime is told not to run a finalizer
            // for this object.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
    #endregion
    //-------------------------------------------------------------
    #region Fan Product

    public class CFanFamily : CProductFamily
    {
        /// <summary>
        /// Filled by newDuctSize in init, and it stays null when base.init fails.
        /// </summary>
        private unsafe CQpdDuctSize* m_ductSize;
        //-------------------------------------------------------------
        #region Methods

        #endregion
        //-------------------------------------------------------------
        #region Properties

        public unsafe CQpdDuctSize* ductSize
        {
            get { return m_ductSize; }
        }

        /// <summary>Reads the product and its duct size.</summary>
        public override unsafe Boolean init(CQbase* qb)
        {
            // Stops at the first failure. If base.init returns false, no size is read and the
            // family reports failure to its caller.
            if (!base.init(qb))
                return false;
            m_ductSize = newDuctSize();
            return true;
        }

        #endregion
        //-------------------------------------------------------------
        #region IDisposable Members

        [HandleProcessCorruptedStateExceptions]		// for handling access violations
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Managed resources (= IDisposable objects created in this class) released here.
                // Set also unmanaged references to null

                try
                {                 
                }
                finally
                {
                    // The try block is empty because this class releases nothing of its own. The
                    // finally block forwards to the base, which frees the shared lists, native
                    // models and symbols.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    // Release unmanaged resources after this line     
                }
                finally
                {
                    // Forwarding with false still lets the base release the native models and null
                    // its fields, while it skips disposing the managed lists.
                    base.Dispose(false);
                }
            }
        }

        #endregion
    }
    #endregion
    //-------------------------------------------------------------
    #region AHU Product

    /// <summary>
    /// Class for generic ahu (allows setting direct XML query params)
    /// </summary>
    public class CStdAhuFamily : CProductFamily
    {
        /// <summary>
        /// Follows the same duct size handling as CFanFamily: filled by newDuctSize in init only
        /// after base.init succeeds, and exposed read-only through ductSize.
        /// </summary>
        private unsafe CQpdDuctSize* m_ductSize;

        //-------------------------------------------------------------
        #region Methods

        #endregion
        //-------------------------------------------------------------
        #region Properties

        public unsafe CQpdDuctSize* ductSize
        {
            get { return m_ductSize; }
        }

        /// <summary>Reads the product and its duct size.</summary>
        public override unsafe Boolean init(CQbase* qb)
        {
            if (!base.init(qb))
                return false;
            m_ductSize = newDuctSize();
            return true;
        }

        #endregion
        //-------------------------------------------------------------
        #region IDisposable Members

        [HandleProcessCorruptedStateExceptions]		// for handling access violations
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Managed resources (= IDisposable objects created in this class) released here.
                // Set also unmanaged references to null
                try
                {                   
                }
                finally
                {
                    // Nothing here is specific to this class, so both branches forward to the base
                    // with the same flag.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    // Release unmanaged resources after this line     
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        #endregion
    }

    #endregion
    //-------------------------------------------------------------
    #region Air Terminal Product

    public class CAirTerminalFamily : CProductFamily
    {
        private unsafe CQpdDuctSize* m_ductSize;
        private unsafe CMcSymbolModel* m_airArrowSymbol;
        public override Boolean hexDataForAllSizes
        {
            get{ return false;}
        }

        public unsafe CQpdDuctSize* ductSize
        {
            get { return m_ductSize; }
        }

        /// <summary>Reads the product and its duct size.</summary>
        public override unsafe Boolean init(CQbase* qb)
        {
            if (!base.init(qb))
                return false;
            // Only the duct size is read here, and airArrowSymbol is not filled by this init.
            m_ductSize = newDuctSize();
            return true;
        }

        public unsafe CMcSymbolModel* airArrowSymbol
        {
            get{return m_airArrowSymbol;}
        }

        #region IDisposable Members

        [HandleProcessCorruptedStateExceptions]             // for handling access violations
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Managed resources (= IDisposable objects created in this class) released here.
                // Set also unmanaged references to null
                
                try
                {
                }
                finally
                {
                    // Forwards to the base Dispose, which holds all of the cleanup.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    // Release unmanaged resources after this line     
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        #endregion
    }

    #endregion
    //-------------------------------------------------------------
    #region Duct component family

    public class CDuctComponentFamily : CProductFamily
    {
        private unsafe CQpdDuctSize* m_ductSize;
        private unsafe CQpdSize* m_dimensions;
        private Double m_bendSilencerB1;
        private Double m_bendSilencerB2;

        public unsafe CQpdDuctSize* ductSize
        {
            get { return m_ductSize; }
        }

        /// <summary>Reads the product and its duct size.</summary>
        public override unsafe Boolean init(CQbase* qb)
        {
            if (!base.init(qb))
                return false;
            // Duct components read both the duct size and the general dimensions, in that order,
            // once base.init has succeeded.
            m_ductSize = newDuctSize();
            m_dimensions = newSize();
            return true;
        }

        public unsafe CQpdSize* dimensions
        {
            get { return m_dimensions; }
        }

        #region IDisposable Members

        [HandleProcessCorruptedStateExceptions]             // for handling access violations
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Managed resources (= IDisposable objects created in this class) released here.
                // Set also unmanaged references to null
              
                try
                {
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    // Release unmanaged resources after this line     
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        #endregion
    }

    #endregion
    //-------------------------------------------------------------
    #region Radiator Products

    public class CRadiatorFamily : CProductFamily
    {
        protected Double m_pipeSize = 0.0;        
        protected Int16 m_length = 0;
        protected Int16 m_height = 0;
        protected String m_productCode;

        public Double pipeSize
        {
            get { return m_pipeSize; }
        }

        public Int16 length
        {
            get { return m_length; }
            // The setters let a caller change length and height after init has copied them from
            // the product.
            set { m_length = value; }
        }

        public Int16 height
        {
            get { return m_height; }
            set { m_height = value; }
        }

        public String productCode
        {
            get { return m_productCode; }
        }

        /// <summary>Reads the product and its length and height.</summary>
        public override unsafe Boolean init(CQbase* qb)
        {
            if (!base.init(qb))
                return false;
            // Length, height and product code are copied from product only after base.init has
            // succeeded. Before that, they keep 0, 0 and null.
            m_length = product.length;
            m_height = product.height;
            m_productCode = product.id;
            return true;
        }

        public override Boolean hasFaceBasedSupport
        {
            get {return true;}
        }
        #region IDisposable Members

        [HandleProcessCorruptedStateExceptions]             // for handling access violations
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Managed resources (= IDisposable objects created in this class) released here.
                // Set also unmanaged references to null
                
                try
                {
                }
                finally
                {
                    // As in the other families, the empty try block only guarantees that the base
                    // Dispose runs.
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        #endregion
    }
    #endregion
    //-------------------------------------------------------------
    #region Pipe device Products

    public class CPipeDeviceFamily : CProductFamily
    {
        protected Double m_heatingPipeSize = 0.0; // inner diameter
        protected Double m_coolingPipeSize = 0.0; // inner diameter

        public Double heatingPipeSize
        {
            get { return m_heatingPipeSize; }
        }

        public Double coolingPipeSize
        {
            get { return m_coolingPipeSize; }
        }

        /// <summary>
        /// Pipe devices and all their subclasses report false, as air terminals do.
        /// </summary>
        public override Boolean hexDataForAllSizes
        {
            get { return false; }
        }

        #region IDisposable Members

        [HandleProcessCorruptedStateExceptions]             // for handling access violations
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Managed resources (= IDisposable objects created in this class) released here.
                // Set also unmanaged references to null

                try
                {
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        #endregion
    }

    /// <summary>
    /// Inherits the heating and cooling pipe sizes and the false hexDataForAllSizes from
    /// CPipeDeviceFamily, and adds a duct size read in init.
    /// </summary>
    public class CCoolingBeamFamily : CPipeDeviceFamily
    {
        private unsafe CQpdDuctSize* m_ductSize;
        private unsafe CMcSymbolModel* m_airArrowSymbol;

        public unsafe CQpdDuctSize* ductSize
        {
            get { return m_ductSize; }
        }

        /// <summary>Reads the product and its duct size.</summary>
        public override unsafe Boolean init(CQbase* qb)
        {
            // base here is CPipeDeviceFamily, which does not override init, so this call runs the
            // CProductFamily init.
            if (!base.init(qb))
                return false;
            m_ductSize = newDuctSize();
            return true;
        }

        public unsafe CMcSymbolModel* airArrowSymbol
        {
            get { return m_airArrowSymbol; }
        }

        #region IDisposable Members

        [HandleProcessCorruptedStateExceptions]             // for handling access violations
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Managed resources (= IDisposable objects created in this class) released here.
                // Set also unmanaged references to null

                try
                {
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    // Release unmanaged resources after this line     
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        #endregion
    }
    #endregion
    //-------------------------------------------------------------
    #region Pipe Product Families

    public class CPipeComponentFamily : CProductFamily
    {
        protected Double m_pipeSize = 0.0;   // inner diameter
        protected unsafe CQpdSize* m_dimensions;

        public Double pipeSize
        {
            get { return m_pipeSize; }
        }

        public unsafe CQpdSize* dimensions
        {
            get { return m_dimensions; }
        }

        /// <summary>Reads the product and its dimensions.</summary>
        public override unsafe Boolean init(CQbase* qb)
        {
            if (!base.init(qb))
                return false;
            // Pipe components read only their dimensions after base.init succeeds.
            m_dimensions = newSize();
            return true;
        }

        #region IDisposable Members

        [HandleProcessCorruptedStateExceptions]             // for handling access violations
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Managed resources (= IDisposable objects created in this class) released here.
                // Set also unmanaged references to null
                try
                {
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    // Release unmanaged resources after this line     
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Sewer components
    /// </summary>
    public class CSewerComponentFamily : CPipeComponentFamily
    {
        public override void setBuiltInFamilyParams()
        {
            // no params for demo only SA licences
        }

        public override unsafe void addFamilyParams(CQbase* qb)
        {
            // no params for demo only SA licences
        }
    }

    public class CGasComponentFamily : CPipeComponentFamily
    {
        public override void setBuiltInFamilyParams()
        {
            // derived class setup
        }
    }

    public class CManifoldFamily : CPipeComponentFamily
    {
      
        private Int16 m_subTypeCode;

        // RFA_MANIFOLD_MAIN_1_CONN_CONNECTIONS (QadFamilyParamType.QmdFamilyParamTypeInt32)
        // RFA_MANIFOLD_MAIN_2_CONN_CONNECTIONS (QadFamilyParamType.QmdFamilyParamTypeInt32)        
        private Int16 m_supplyMainConnections;
        private Int16 m_returnMainConnections;

        public override void setBuiltInFamilyParams()
        {
           // derived class setup
        }

        public override unsafe void addFamilyParams(CQbase* qb)
        {
           // derived class setup
        }
    }
    #endregion
    //-------------------------------------------------------------
    #region Sewer point products
    public class CSewerPointFamily : CProductFamily // point product
    {
        protected Double m_pipeSize = 0.0;
        protected Int32 m_qmdConnectorIdStart = 0;
        protected Int32 m_qmdConnectorIdEnd = 0;

        protected Double m_deviceFlow = 0.0;

        public Double pipeSize
        {
            get { return m_pipeSize; }
        }

        public Double deviceFlow
        {
            get { return m_deviceFlow; }
        }

        /// <summary>
        /// Keeps every connector, as the base does.
        /// </summary>
        public override Boolean skipConnector(Int32 qmdConnectorTypeId)
        {
            return false;
        }
    }
    #endregion
    //-------------------------------------------------------------
    #region Water Point Producst

    public class CWaterPointFamily : CProductFamily
    {
        protected Double m_pipeSize = 0.0;
        protected Int32 m_qmdConnectorIdStart = 0;
        protected Int32 m_qmdConnectorIdEnd = 0;

        public Double pipeSize
        {
            get { return m_pipeSize; }
        }
    }
    #endregion
    //-------------------------------------------------------------
    #region Electrical Products

    public class CElectricalFamily : CProductFamily
    {
        protected unsafe CQpdSize* m_dimensions;
        protected Int16 m_oprType = (Int16)QmdOpeningCutHexReferenceType.QmdOpeningCutHexReferenceType_NONE;
        protected unsafe CFloatArray* m_oprRadius_mm;
        protected unsafe CFloatArray* m_oprAngle_deg;

        public unsafe CQpdSize* dimensions
        {
            get { return m_dimensions; }
        }

        /// <summary>Reads the product, its dimensions and its operating area.</summary>
        public override unsafe Boolean init(CQbase* qb)
        {
            // Once base.init has succeeded, reads the dimensions, the operating radius and angle
            // arrays and the operating area type. Until then, the three overrides below return
            // null, null and NONE.
            if (!base.init(qb))
                return false;
            m_dimensions = newSize();
            m_oprRadius_mm = newFloatArray(product.operatingRadius_mm);
            m_oprAngle_deg = newFloatArray(product.operatingAngle_deg);
            m_oprType = product.operatingAreaType;
            return true;
        }

        public override Int16 oprType
        {
            get { return m_oprType; }
        }

        public override unsafe CFloatArray* oprRadius_mm
        {
            get { return m_oprRadius_mm; }
        }

        public override unsafe CFloatArray* oprAngle_deg
        {
            get { return m_oprAngle_deg; }
        }

        public override Boolean hasFaceBasedSupport
        {
            get { return true; }
        }
        #region IDisposable Members

        [HandleProcessCorruptedStateExceptions]             // for handling access violations
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Managed resources (= IDisposable objects created in this class) released here.
                // Set also unmanaged references to null
                
                try
                {
                }
                finally
                {
                    // Forwards to the base, which releases the shared native models, and nothing
                    // specific to this class is freed here.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    // Release unmanaged resources after this line     
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        #endregion
    }
    #endregion
    //-------------------------------------------------------------
}

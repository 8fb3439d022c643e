/*
 * Gives one view of product data kept on a Revit family, family symbol or element type, whether
 * the data is still in named parameters or already in Extensible Storage through CMagiElementData.
 * Reads go through readValue. It uses parameters when the property is parameter-based or the
 * storage is empty (the legacy format), otherwise the storage, and caches each result as a string
 * in m_dataCache until reset. For storage-based properties, setters first migrate legacy data with
 * convertFromLegacyFormat and then write; parameter-based ones are written straight to parameters.
 * commitOnChange decides whether the class opens and commits its own transactions or works inside
 * the caller's. QPD bytes are cached separately in m_qData by readQData.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Element;

namespace Welvidor.RevitCommonUtils
{
    // Product properties:
    public enum MagiProductProperty
    {
        /// <summary>
        /// PartTypeId has a legacy parameter name but no storage field. Each of the other seven
        /// maps to one ElementDataField.
        /// </summary>
        AdditionalSymbolId = 1,
        Flags = 2,
        PartTypeId = 3,
        ProductFamilyId = 4,
        Qpd = 5,
        SymbolFile = 6,
        SymbolId = 7,
        XML = 8
    }

    public partial class CMagiProductData
    {
        /// <summary>
        /// Host element for ElementType and Family hosts. It stays null for a FamilySymbol host,
        /// which uses m_fSymbol instead.
        /// </summary>
        private Element m_elem = null;
        /// <summary>
        /// The symbol whose parameters are read and written for FamilySymbol and Family hosts. For
        /// a Family it is the symbol returned by LookupSymbol.
        /// </summary>
        private FamilySymbol m_fSymbol = null;
        private CMagiElementData m_extsData = null;
        private ProductDataHostType m_hostType;
        /// <summary>
        /// Holds each read or successfully written property as a string. Later reads therefore do
        /// not see changes made to the element elsewhere until reset clears the cache.
        /// </summary>
        private readonly Dictionary<MagiProductProperty, object> m_dataCache;
        /// <summary>
        /// Filled lazily by readQData and cleared by reset.
        /// </summary>
        private CQbDataConverter m_qData = null;

        /// <summary>
        /// By default Set-methods doesn't directly commit changes into Revit data, so program have to control change commiting.
        /// </summary>
        public bool commitOnChange { get; set; } = false;

        /// <summary>
        /// FamilySymbol derives from ElementType in the Revit API, so symbols are rejected here.
        /// They must use the FamilySymbol overload, which keeps them in m_fSymbol rather than
        /// m_elem.
        /// </summary>
        public CMagiProductData( ElementType eType)
        {
            m_elem = eType;
            m_dataCache = new Dictionary<MagiProductProperty, object>();

            if (m_elem == null) {
                throw new ArgumentNullException("eType");
            }
            if (m_elem.IsValidObject == false) {
                throw new InvalidOperationException("Element type is not a valid.");
            }
            if (typeof(FamilySymbol).IsAssignableFrom(eType.GetType())) {
                throw new ArgumentException("Invalid constructor overload for FamilySymbol.", "eType");
            }
            
            commitOnChange = false;
            m_extsData = new CMagiElementData(m_elem);
            
            m_hostType = ProductDataHostType.ElementType;
        }
        public CMagiProductData( FamilySymbol fs)
        {
            m_fSymbol = fs;
            m_dataCache = new Dictionary<MagiProductProperty, object>();

            if (m_fSymbol == null) {
                throw new ArgumentNullException("fs");
            }

            if (m_fSymbol.IsValidObject == false) {
                throw new InvalidOperationException("Family symbol is not a valid element.");
            }

            commitOnChange = false;
            m_extsData = new CMagiElementData(m_fSymbol);
            m_hostType = ProductDataHostType.FamilySymbol;
        }

        /// <summary>
        /// Extensible storage is attached to the family itself, while parameters are read and
        /// written on the symbol from fam.LookupSymbol(). A family without symbols is rejected.
        /// </summary>
        public CMagiProductData( Family fam)
        {
            m_elem = fam;
            m_dataCache = new Dictionary<MagiProductProperty, object>();

            if (m_elem == null) {
                throw new ArgumentNullException("elem");
            }

            if (m_elem.IsValidObject == false) {
                throw new InvalidOperationException("Element is not a valid.");
            }

            commitOnChange = false;
            m_extsData = new CMagiElementData(m_elem);

            if (fam.HasSymbols() == false) {
                throw new InvalidOperationException("Family without symbols");
            }
            m_fSymbol = fam.LookupSymbol();
            m_hostType = ProductDataHostType.Family;
        }

        public string additionalSymbolId {
            get {
                string adsymid = readValue(MagiProductProperty.AdditionalSymbolId);
                return adsymid;
            }
            set {
                setValue(MagiProductProperty.AdditionalSymbolId, value);
            }
        }

        /// <summary>
        /// A missing or unparseable value reads as 0. For example, an absent parameter gives "",
        /// and TryParse then leaves flags at 0.
        /// </summary>
        public int flags {
            get {
                string flagStr = null;
                int flags = 0;

                flagStr = readValue(MagiProductProperty.Flags);
                int.TryParse(flagStr, out flags);

                return flags;
            }
            set {
                setValue(MagiProductProperty.Flags, value);
            }
        }
        /// <summary>
        /// Utilized part of advanced QPD data XML structure.
        /// </summary>
        public int partTypeId {
            // Always comes from the magiPartTypeId parameter and never from Extensible Storage,
            // because isPropertyParameterBased is true only for this property.
            get {
                string partType = null;
                int ptid = 0;

                partType = readValue(MagiProductProperty.PartTypeId);
                int.TryParse(partType, out ptid);

                return ptid;
            }
            // Goes to the int setValue. The parameter must have Integer storage or getParameter
            // throws, and a missing parameter means nothing is written.
            set {
                setValue(MagiProductProperty.PartTypeId, value);
            }
        }

        public string productFamilyId {
            get {
                string familyId = readValue(MagiProductProperty.ProductFamilyId);
                return familyId;
            }
            set {
                setValue(MagiProductProperty.ProductFamilyId, value);
            }
        }

        /// <summary>
        /// Empty while no QPD is loaded. The setter decodes the hex text into bytes for storage, so
        /// null text or an odd number of digits throws ArgumentException.
        /// </summary>
        public string qpdHex {
            get {
                readQData();
                string qpdAsHex = m_qData != null ? m_qData.ToString() : string.Empty;
                return qpdAsHex;
            }
            set {
                setValue(MagiProductProperty.Qpd, value);
            }
        }
        /// <summary>
        /// Product QPD as binary data.
        /// </summary>
        public CQbDataConverter qpdData {
            // Can be null, for example when the legacy hex text is empty.
            get {
                readQData();
                return m_qData;
            }
        }

        public string symbolFileName {
            get {
                string symFile = readValue(MagiProductProperty.SymbolFile);
                return symFile;
            }
            set {
                setValue(MagiProductProperty.SymbolFile, value);
            }
        }

        public string symbolId {
            get {
                string symId = readValue(MagiProductProperty.SymbolId);
                return symId;
            }
            set {
                setValue(MagiProductProperty.SymbolId, value);
            }
        }

        public string XML {
            get {
                string xml = readValue(MagiProductProperty.XML);
                return xml;
            }
            set {
                setValue(MagiProductProperty.XML, value);
            }
        }

        /// <summary>
        /// Empty extensible storage is taken to mean the data still sits in the old parameters.
        /// </summary>
        public bool dataInLegacyFormat { get { return m_extsData.isEmpty; } }
        /// <summary>
        /// For an ElementType host m_fSymbol is null, so this returns null.
        /// </summary>
        public Family family
        {
            get
            {
                if(m_hostType == ProductDataHostType.Family) {
                    return (Family)m_elem;
                }
                else if( m_fSymbol !=null) {
                    return m_fSymbol.Family;
                }
                else {
                    return null;
                }
            }
        }

        public ProductDataHostType hostType { get { return m_hostType; } }

        /// <summary>
        /// Migrate data from Revit native form into Extensible storage.
        /// </summary>
        public void convertFromLegacyFormat()
        {
            string adSymId = null;
            int flags = 0;
            string fsymId = null;
            string qpdata = null;
            string symbolfilename = null;
            string symid = null;
            string xml = null;

            // Once storage holds data this returns at once, so only the first call migrates
            // anything.
            if (!dataInLegacyFormat) {
                 return;
            }

            // All values are captured first, while dataInLegacyFormat is still true and the
            // getters read the parameters. Then reset drops the cache and m_qData so values read
            // from parameters are not served afterwards. PartTypeId is not copied because it stays
            // a parameter.
            adSymId = additionalSymbolId;
            flags = this.flags;
            fsymId = productFamilyId;
            qpdata = qpdHex;
            symbolfilename = symbolFileName;
            symid = symbolId;
            xml = this.XML;
            reset();
            m_extsData.initBlank();

            // Each setter goes through setValue and saveChanges, so every value is saved
            // separately, including empty strings and a flags value of 0.
            additionalSymbolId = adSymId;
            this.flags = flags;
            productFamilyId = fsymId;
            qpdHex = qpdata;
            symbolFileName = symbolfilename;
            symbolId = symid;
            this.XML = xml;

            // For a family, the old parameters on every symbol are then blanked, PartTypeId
            // excepted. The bool results of resetParameters are ignored.
            if (this.hostType == ProductDataHostType.Family) {
                foreach (FamilySymbol fs in family.Symbols())
                {
                    resetParameters(fs);
                }
            }
        }

        /// <summary>
        /// Clean all product data.
        /// </summary>
        public void reset()
        {
            // Dropping m_qData makes the next QPD read go back to storage or parameters.
            if ( m_qData != null) {
                if (m_extsData.isEmpty) {
                    (m_qData as IDisposable)?.Dispose();
                }
                m_qData = null;
            }
            // Storage is reset only when it is not empty. The legacy parameters are never touched
            // here.
            if (m_extsData != null && m_extsData.isEmpty == false) {
                // clear memory storage and saved XData:
                m_extsData.reset();
            }

            // Cleared last, so every property is read again on its next access.
            m_dataCache.Clear();
        }
        /// <summary>
        /// Reading the properties here fills the cache and m_qData as a side effect. QPD hex and
        /// XML longer than 20 characters are cut to their first 20 plus "...", so a 40-digit hex
        /// shows 20 digits.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = null;
            sb = new StringBuilder();

            sb.Append("Data in legacy format: ");
            sb.AppendLine(dataInLegacyFormat ? "Yes" : "No");

            sb.Append("Additional symbol: ");
            sb.AppendLine(additionalSymbolId);

            sb.Append("Flags: ");
            sb.AppendLine(flags.ToString());

            sb.Append("Part type: ");
            sb.AppendLine(partTypeId.ToString());

            sb.Append("Family id: ");
            sb.AppendLine(productFamilyId);

            sb.Append("Hex: ");
            if (qpdHex.Length > 20) {
                sb.AppendLine(qpdHex.Substring(0, 20) + "...");
            }
            else {
                sb.AppendLine(string.Empty);
            }

            sb.Append("2d Symbol file: ");
            sb.AppendLine(symbolFileName);
            sb.Append("Symbol id: ");
            sb.AppendLine(symbolId);
            sb.Append("XML: ");
            if (XML.Length > 20) {
                sb.AppendLine(XML.Substring(0, 20) + "...");
            }
            else {
                sb.AppendLine(string.Empty);
            }

            return sb.ToString();
        }

        #region registry functions

        /// <summary>
        /// Names of the parameters that hold the data in legacy format. resetParameters also uses
        /// them to blank those parameters after migration.
        /// </summary>
        static private string parameterByProperty( MagiProductProperty prop)
        {
            switch (prop) {
                case MagiProductProperty.AdditionalSymbolId:
                    return "magi_additionalSymbolId";
                case MagiProductProperty.Flags:
                    return "magiFlags";
                case MagiProductProperty.PartTypeId:
                    return "magiPartTypeId";
                case MagiProductProperty.ProductFamilyId:
                    return "magiProductFamilyId";
                case MagiProductProperty.Qpd:
                    return "magiQPD";
                case MagiProductProperty.SymbolFile:
                    return "magi2DFilename";
                case MagiProductProperty.SymbolId:
                    return "magi_symbolId";
                case MagiProductProperty.XML:
                    return "magiXML";
                default:
                    throw new ArgumentException("Unknown property identifier");
            }
        }
        /// <summary>
        /// PartTypeId has no storage field and would throw here. It never arrives, because
        /// isPropertyParameterBased routes it to parameters.
        /// </summary>
        static private ElementDataField extFieldByProperty( MagiProductProperty prop)
        {
            switch(prop) {
                case MagiProductProperty.AdditionalSymbolId:
                    return ElementDataField.MagiAdditionalSymbolId;
                case MagiProductProperty.Flags:
                    return ElementDataField.MagiFlags;
                case MagiProductProperty.ProductFamilyId:
                    return ElementDataField.MagiProductFamilyId;
                case MagiProductProperty.Qpd:
                    return ElementDataField.MagiQpd;
                case MagiProductProperty.SymbolFile:
                    return ElementDataField.Magi2DSymbolFile;
                case MagiProductProperty.SymbolId:
                    return ElementDataField.MagiSymbolId;
                case MagiProductProperty.XML:
                        return ElementDataField.MagiXML;
                default:
                    throw new ArgumentException( "Unknown property identifier");
            }
        }

        #endregion

        #region Private functions
        /// <summary>
        /// A missing parameter gives null, but a parameter with the expected name and the wrong
        /// storage type throws.
        /// </summary>
        private Parameter getParameter (Element e, string paramName, StorageType type)
        {
            Parameter param = null;

            if (string.IsNullOrEmpty(paramName)) {
                throw new ArgumentException("Parameter name null or empty", "paramName");
            }

            param = e.LookupParameter(paramName);
            if (param != null && param.StorageType != type ) {
                throw new InvalidOperationException("Invalid storage type in asked parameter.");
            }

            return param;
        }

        /// <summary>
        /// ElementType hosts use the element itself. FamilySymbol and Family hosts use m_fSymbol,
        /// so for a Family the parameters come from one symbol while the storage sits on the
        /// family.
        /// </summary>
        private Element getParameterSourceElement()
        {
            Element paramSourceElem = null;

            paramSourceElem = m_elem;
            if (m_hostType != ProductDataHostType.ElementType) {
                paramSourceElem = m_fSymbol;
            }

            return paramSourceElem;
        }

        /// <summary>
        /// Checks the cache first, then reads parameters or storage as described. Whatever is read
        /// is cached, even an empty string, so a missing parameter keeps reading as "" until reset.
        /// </summary>
        private string readValue( MagiProductProperty prop)
        {
            string propVal = null;

            if (m_dataCache.ContainsKey(prop)) {
                return m_dataCache[prop].ToString();
            }
            if (isPropertyParameterBased(prop) || dataInLegacyFormat )
                propVal = readParameterValue(getParameterSourceElement(), parameterByProperty(prop));
            else
                propVal = readExtStorageValue(prop);

            m_dataCache[prop] = propVal;

            return propVal;
        }

        /// <summary>
        /// A missing parameter or an unset string gives "". Integer and Double values are printed
        /// with ToString, and any other storage type, such as ElementId, also gives "".
        /// </summary>
        private string readParameterValue (Element e, string paramName)
        {
            Parameter param = null;
            string sVal = null;

            if (string.IsNullOrEmpty(paramName)) {
                throw new ArgumentException("Parameter name null or empty", "paramName");
            }

            param = e.LookupParameter( paramName );
            if (param == null) {
                return string.Empty;
            }

            if (param.StorageType == StorageType.String) {
                sVal = param.AsString();
            }
            else if (param.StorageType == StorageType.Integer) {
                int iVal = param.AsInteger();
                sVal = iVal.ToString();
            }
            else if (param.StorageType == StorageType.Double) {
                double dVal = param.AsDouble();
                sVal = dVal.ToString();
            }
            if (sVal == null) {
                sVal = string.Empty;
            }

            return sVal;
        }

        /// <summary>
        /// Read data from element's extensible storage entity.
        /// </summary>
        private string readExtStorageValue(MagiProductProperty prop)
        {
            string val = null;
            ElementDataField field = extFieldByProperty(prop);

            val = m_extsData.valueStr(field);

            return val;
        }

        /// <summary>
        /// Loads QPD once: while m_qData is non-null it is returned as it is. In legacy format a
        /// family goes to collectFamilyQData, and other hosts decode the hex text of their magiQPD
        /// parameter. Empty text leaves m_qData null, so the next call tries again.
        /// </summary>
        private void readQData()
        {
            string qpdAsText = null;

            if (m_qData != null) {
                return;
            }

            if (dataInLegacyFormat) {
                if (this.hostType == ProductDataHostType.Family) {
                    // multisymbol QPD:
                    collectFamilyQData();
                }
                else {
                    // per symbol QPD:
                    qpdAsText = readValue(MagiProductProperty.Qpd);
                    if( string.IsNullOrEmpty( qpdAsText) == false) {
                        m_qData = new CQbDataConverter(qpdAsText);
                    }
                }
            }
            else {
                m_qData = m_extsData.qbData;
            }
        }

        /// <summary>
        /// Blanks every legacy parameter on the symbol except PartTypeId: string ones to "",
        /// ElementId ones to InvalidElementId, and all others to 0. With commitOnChange it runs in
        /// its own transaction and rolls back if any Set fails. Otherwise Revit requires the caller
        /// to have a transaction open.
        /// </summary>
        private bool resetParameters( FamilySymbol fs)
        {
            bool success = true;
            Parameter param = null;
            using (Transaction trans = new Transaction(fs.Document, "Reset MC element parameter data")) {
                if (commitOnChange) {
                    trans.Start();
                }
                foreach (MagiProductProperty prop in Enum.GetValues(typeof(MagiProductProperty)) )
                {
                    if( prop == MagiProductProperty.PartTypeId) {
                        continue;
                    }
                    param = fs.LookupParameter(parameterByProperty(prop));
                    if( param != null) {
                        if (param.StorageType == StorageType.String) {
                            // The result is combined with AND starting from true, so success
                            // becomes false if any Set fails.
                            success = success & param.Set("");
                        }
                        else if (param.StorageType == StorageType.ElementId) {
                            success = success & param.Set(ElementId.InvalidElementId);
                        }
                        else{
                            success = success & param.Set(0);
                        }
                    }
                }
                if (success && commitOnChange) {
                    trans.Commit();
                }
                else if( commitOnChange) {
                    trans.RollBack();
                }
            }
            return success;
        }

        /// <summary>
        /// Always returns true, so storage writes are always reported as having succeeded.
        /// </summary>
        private bool saveChanges()
        {
            if (commitOnChange) {
                m_extsData.saveAndCommit();
            }
            else {
                m_extsData.save();
            }

            return true;
        }
        /// <summary>
        /// Storage-based properties migrate legacy data first, so the other properties are carried
        /// over before this write. On success the cache holds the decimal text, which matches what
        /// readValue would return.
        /// </summary>
        private bool setValue(MagiProductProperty prop, int val)
        {
            bool success = false;
            if (isPropertyParameterBased(prop)) {
                success = setParameterValue(getParameterSourceElement(), parameterByProperty(prop), val);
            }
            else {
                if (dataInLegacyFormat) {
                    convertFromLegacyFormat();
                }
                success = setExtStorageValue(prop, val);
            }

            if (success) {
                m_dataCache[prop] = val.ToString();
            }

            return success;
        }

        /// <summary>
        /// Follows the same route as the int overload. After a failed write the cache keeps its
        /// previous value.
        /// </summary>
        private bool setValue(MagiProductProperty prop, string val)
        {
            bool success = false;
            if( isPropertyParameterBased(prop)) {
                success = setParameterValue(getParameterSourceElement(), parameterByProperty(prop), val);
            }
            else {
                if (dataInLegacyFormat) {
                    convertFromLegacyFormat();
                }
                success = setExtStorageValue(prop, val);
            }

            if (success) {
                m_dataCache[prop] = val;
            }

            return success;
        }

        /// <summary>
        /// Returns false without writing when the parameter is missing, and a wrong storage type
        /// throws from getParameter. With commitOnChange it opens its own transaction, which is
        /// committed only when Set succeeds and rolled back otherwise.
        /// </summary>
        private bool setParameterValue (Element e, string paramName, int val)
        {
            Parameter param = null;

            param = getParameter( e, paramName, StorageType.Integer);
            if (param == null) {
                return false;
            }

            bool success;
            using (Transaction trans = new Transaction(e.Document, "Save MC element parameter data")) {
                if ( commitOnChange) {
                    trans.Start();
                }
                success = param.Set(val);
                if ( success && commitOnChange) {
                        trans.Commit();                  
                }
                else if (commitOnChange) {
                    trans.RollBack();
                }
            }
            return success;
           
        }

        /// <summary>
        /// Same steps as the int version, but the parameter must have String storage.
        /// </summary>
        private bool setParameterValue (Element e, string paramName, string val)
        {
            Parameter param = null;

            param = getParameter( e, paramName, StorageType.String);
            if (param == null) {
                return false;
            }

            bool success;
            using (Transaction trans = new Transaction(e.Document, "Save MC element parameter data")) {
                if (commitOnChange) {
                    trans.Start();
                }
                success = param.Set (val);
                if ( success && commitOnChange) {
                    trans.Commit();                  
                }
                else if (commitOnChange) {
                    trans.RollBack();
                }
            }

            return success;
        }

        /// <summary>
        /// m_extsData.setValue does nothing on empty storage, yet saveChanges still reports
        /// success.
        /// </summary>
        private bool setExtStorageValue(MagiProductProperty prop, int val)
        {
            ElementDataField field = extFieldByProperty(prop);
            m_extsData.setValue(field, val);

            return saveChanges();
        }

        private bool setExtStorageValue(MagiProductProperty prop, string val)
        {
            ElementDataField field = extFieldByProperty(prop);
            m_extsData.setValue(field, val);

            return saveChanges();
        }
        
        /// <summary>
        /// This answer steers readValue and both setValue overloads, and it keeps PartTypeId away
        /// from extFieldByProperty.
        /// </summary>
        private bool isPropertyParameterBased(MagiProductProperty prop)
        {
            // For now only this property is stored as FamilyParameter:
            return prop == MagiProductProperty.PartTypeId ? true : false;
        }

        #endregion
    }
}

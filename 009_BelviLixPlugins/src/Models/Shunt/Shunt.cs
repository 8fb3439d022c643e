using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;



namespace BelviLix.Plugins.Models.Shunt {
    /// <summary>
    /// Serialized with root element shunt; ignored constants and runtime fields are not written.
    /// </summary>
    [XmlRoot("shunt")]
    public class Shunt : IEquatable<Shunt>
    {
        /// <summary>
        /// QPD class name in database
        /// </summary>
        [XmlIgnore]
        public const string QpdClassType = "hShuntStationType";


        /// <summary>
        /// Take this value as allowed round-off error or use CStdDouble.dTol
        /// </summary>
        [XmlIgnore]
        public const double QvTolPrs = 5.0;

        /// <summary>
        /// Take this value as allowed round-off error or use CStdDouble.dTol
        /// </summary>
        [XmlIgnore]
        public const double DpTolPrs = 5.0;

        #region Constructors
        public Shunt()
        {
            this.ProductInfo = new List<ProductInfoItem>();
        }
        #endregion

        #region Public interface
        public class DeltaTMode
        {
            public static int BySystem = 0;
            public static int UserGiven = 1;
            public static int PrimSupplySecReturn = 2;
        }

        public class CalcStatusValue
        { 
            public static int Success = 0;
            public static int Error = 1;
        }

        [XmlElement("facility")]
        public string Facility { get; set; }

        [XmlElement("p_id")]
        public string ProductID { get; set; }


        [XmlElement("p_code")]
        public string ProductCode { get; set; }

        [XmlElement("user_code")]
        public string UserCode { get; set; }

        [XmlElement("manufacturer")]
        public string Manufacturer { get; set; }

        [XmlElement("desc_GBR")]
        public string DescriptionGBR { get; set; }

        [XmlElement("desc_SWE")]
        public string DescriptionSWE { get; set; }

        [XmlElement("web_link")]
        public string ProductURL { get; set; }

        [XmlElement("market_area")]
        public string MarketArea { get; set; }

        [XmlIgnore]
        private string qmodelID;

        /// <summary>
        /// Maximum length of QModelID is 29
        /// </summary>
        [XmlElement("qmodel_id")]
        public string QModelID 
        {
            get
            {
                return this.qmodelID;
            }
            // Stored upper-case and cut to 29 characters, so two IDs differing only after that
            // compare equal; a null value throws.
            set
            {
                this.qmodelID = value.ToUpper();
                if (this.qmodelID.Length > 29)
                {
                    this.qmodelID = this.qmodelID.Substring(0, 29);
                }
            }
        }

        [XmlElement("qmodel_params")]
        public string QModelParams { get; set; }

        [XmlElement("calc_status")]
        public Int16 CalcStatus { get; set; }

        [XmlElement("calc_tool_data")]
        public string CalcToolData { get; set; }


        [XmlElement("prim_circuit")]
        public PrimaryCircuit PrimCircuit { get; set; }

        [XmlElement("sec_circuit")]
        public SecondaryCircuit SecCircuit { get; set; }

        [XmlElement("c_valve")]
        public ControlValve CValve { get; set; }

        [XmlElement("prim_b_valve")]
        public BalancingValve BValve { get; set; }


        [XmlArray("product_info")]
        [XmlArrayItem(ElementName="row")]
        public List<ProductInfoItem> ProductInfo { get; set; }


        [XmlIgnore]
        public Int16 SizingMode { get; set; }


        [XmlIgnore]
        private string qpdFileName;
        /// <summary>
        /// QPD file path from BelviLix when downloaded from server
        /// </summary>
        [XmlIgnore]
        public string QpdFileName
        {
            get
            {
                return this.qpdFileName;
            }
            set
            {
                this.qpdFileName = value;
            }
        }

        [XmlIgnore]
        private string handle;
        [XmlIgnore]
        public string Handle
        {
            get
            {
                return this.handle;
            }
            set
            {
                this.handle = value;
            }
        }

        /// <summary>
        /// Create a dictionary out of QModelParams string.
        /// </summary>
        /// <returns>Dictionary with key value pairs for qParameters</returns>
        public Dictionary<string, string> CreateQModelParamsDictionary()
        {
            // Expects key=value pairs split by semicolons; empty pairs are skipped and a null
            // QModelParams gives an empty dictionary, while a duplicate key throws.
            string[] keysValues = (this.QModelParams ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            var qmodelParams = new Dictionary<string, string>();
            foreach (string keyValue in keysValues)
            {
                string[] keyAndValue = keyValue.Split('=');
                if (keyAndValue.Length != 2)
                {
                    throw new FormatException("QModelParams key value pair " + keyValue + " is malformed.");
                }
                qmodelParams.Add(keyAndValue[0].Trim(), keyAndValue[1].Trim());
            }

            return qmodelParams;
        }

        /// <summary>
        /// deltaT = T1 - T2
        /// </summary>
        public double DeltaT()
        {
            // Uses primary supply and secondary return, matching DeltaTMode.PrimSupplySecReturn;
            // both circuits must be set.
            return Math.Abs(this.PrimCircuit.TempSupply - this.SecCircuit.TempReturn);
        }


        /// <summary>
        /// Checks, if two Shunt objects contains identical product data: 
        /// QModelID, QModelParams, Product Code
        /// </summary>
        /// <param name="other">Object to compare to.</param>
        /// <returns>True, if product related data is identical. False otherwise.</returns>
        public bool ProductDataComparison(Shunt other)
        {
            // Compares the stored upper-cased ID, so IDs differing only in case are equal.
            if (this.ProductCode != other.ProductCode)
            {
                return false;
            }

            if (this.qmodelID != other.qmodelID)
            {
                return false;
            }

            var thisParams = this.CreateQModelParamsDictionary();
            var otherParams = other.CreateQModelParamsDictionary();

            // With equal counts and unique keys, a missing key can only come up through the catch
            // below.
            if (thisParams.Count != otherParams.Count)
            {
                return false;
            }

            foreach (var key in thisParams.Keys)
            {
                try
                {
                    if (thisParams[key] != otherParams[key])
                    {
                        return false;
                    }
                }
                catch (KeyNotFoundException)
                {
                    return false;
                }
            }

            return true;
        }
        

        /// <summary>
        /// Checks, if other Shunt object is identical with this Shunt objec.
        /// </summary>
        /// <param name="other">Other Shunt object.</param>
        /// <returns>True, if identical. False otherwise.</returns>
        public bool Equals(Shunt other)
        {
            // Equality adds facility and user code to the product data; a null other throws, and
            // GetHashCode is not overridden to match.
            if (this.ProductDataComparison(other) && this.Facility == other.Facility && this.UserCode == other.UserCode)
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}

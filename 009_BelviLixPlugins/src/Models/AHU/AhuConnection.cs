/*
 * Models one connection point: its cross-section is kept in two raw numbers that read as either a
 * round diameter or a rectangle, and its placement is a point plus direction and normal vectors.
 * Flow, pressure, heating power, sound and flow-limit values are not fields; they are entries in
 * the inherited Properties list, created with a description and unit on first write and read back
 * with 0 or empty defaults. The classification methods lower-case SystemType and search it for
 * keywords. Compare matches two connections on type, shape, rounded geometry and exact dimensions.
 * InitializeProperties sets the defaults both at construction and before data-contract
 * deserialization.
 */
namespace BelviLix.Plugins.Models.AHU
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.Windows.Media.Media3D;
    using System.Xml.Serialization;

    /// <summary>
    /// Main Model: AhuConnection class
    /// </summary>
    [DataContract]
    public class AhuConnection : BaseModel
    {
        /// <summary>
        /// First raw cross-section value: the diameter when the connection is round, otherwise the
        /// width. XML does not write it directly; XML goes through
        /// Dimension1StringForXmlSerialization instead.
        /// </summary>
        [XmlIgnore]
        [DataMember]
        private double dimension1;

        /// <summary>
        /// Second raw cross-section value: the height, or 0 for a round connection. IsCircular
        /// decides the shape only from whether this field is within 0.001 of zero.
        /// </summary>
        [XmlIgnore]
        [DataMember]
        private double dimension2;

        public AhuConnection()
            : base()
        {
            this.InitializeProperties();
        }

        public AhuConnection(string id)
            : base(id)
        {
            this.InitializeProperties();
        }

        /// <summary>
        /// dim1 and dim2 go straight into the raw fields, so passing dim2 = 0 makes the connection
        /// round with diameter dim1.
        /// </summary>
        public AhuConnection(string id, string system_type, string systemID, double dim1, double dim2, Point3D pos_mp, Vector3D dir_mp, Vector3D nor_mp, string connection_type)
            : base(id)
        {
            // Defaults must be set first so that the arguments below overwrite them.
            this.InitializeProperties();

            this.dimension1 = dim1;
            this.dimension2 = dim2;

            this.SystemType = system_type;

            PositionInMainPartCS = pos_mp;
            DirectionInMainPartCS = dir_mp;
            NormalInMainPartCS = nor_mp;

            SystemID = systemID;

            // A null or empty connection_type keeps the "duct" default set by
            // InitializeProperties.
            if (!string.IsNullOrEmpty(connection_type))
            {
                ConnectionType = connection_type;
            }
        }

        /// <summary>
        /// Gets or sets SystemID.
        /// </summary>
        [DataMember]
        public string SystemID { get; set; }

        /// <summary>
        /// Gets or sets SystemTypeID.
        /// </summary>
        [DataMember]
        public string SystemTypeID { get; set; }

        /// <summary>
        /// Gets or sets SystemType.
        /// </summary>
        [DataMember]
        public string SystemType { get; set; }

        /// <summary>
        /// Gets or sets SystemDescription.
        /// </summary>
        [DataMember]
        public string SystemDescription { get; set; }

        /// <summary>
        /// Gets or sets ConnectionType.
        /// </summary>
        [DataMember]
        public string ConnectionType { get; set; }

        /// <summary>
        /// Gets or sets ConnectionStatus.
        /// </summary>
        [DataMember]
        public bool ConnectionStatus { get; set; }

        /// <summary>
        /// Gets or sets DetailPosition.
        /// </summary>
        [DataMember]
        public Point3D PositionInMainPartCS { get; set; }

        /// <summary>
        /// Gets or sets DetailDirection.
        /// </summary>
        [DataMember]
        public Vector3D DirectionInMainPartCS { get; set; }

        /// <summary>
        /// Gets or sets DetailNormal.
        /// </summary>
        [DataMember]
        public Vector3D NormalInMainPartCS { get; set; }

        [XmlElement("dimension1")]
        [DataMember]
        public string Dimension1StringForXmlSerialization
        {
            get
            {
                // The round-trip format keeps enough digits for the setter to restore the same
                // double.
                return this.dimension1.ToString("r");
            }

            set
            {
                double d;

                // ToString("r") writes with the current culture, so the invariant culture is
                // tried first and the current culture second; a value neither accepts is
                // silently skipped.
                if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) || double.TryParse(value, out d))
                {
                    this.dimension1 = d;
                }
            }
        }

        [XmlElement("dimension2")]
        [DataMember]
        public string Dimension2StringForXmlSerialization
        {
            get
            {
                return this.dimension2.ToString("r");
            }

            set
            {
                double d;

                // Parses the same way as the dimension1 setter; text that fails both parses leaves
                // dimension2 unchanged.
                if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) || double.TryParse(value, out d))
                {
                    this.dimension2 = d;
                }
            }
        }

        /// <summary>
        /// Gets or sets Diameter of the connection (mm)
        /// </summary>
        [XmlIgnore]
        public double Diameter
        {
            get
            {
                // Round connections report dimension1 as diameter and rectangular ones report 0,
                // so Diameter and Width are never both non-zero.
                if (this.IsCircular())
                {
                    return this.dimension1;
                }

                return 0;
            }

            // Private; callers reach it through SetRoundDimensions.
            private set
            {
                this.dimension1 = value;
                // Zeroing dimension2 is what makes IsCircular return true afterwards.
                this.dimension2 = 0;
            }
        }

        /// <summary>
        /// Gets or sets Width of the connection (mm)
        /// </summary>
        [XmlIgnore]
        public double Width
        {
            get
            {
                if (this.IsCircular())
                {
                    return 0;
                }

                return this.dimension1;
            }

            private set
            {
                // Only dimension1 changes; the shape still follows whatever dimension2 holds.
                this.dimension1 = value;
            }
        }

        /// <summary>
        /// Gets or sets Height of the connection (mm)
        /// </summary>
        [XmlIgnore]
        public double Height
        {
            get
            {
                // No shape check here; for a round connection this value is below 0.001 in
                // magnitude.
                return this.dimension2;
            }

            private set
            {
                this.dimension2 = value;
            }
        }

        /// <summary>
        /// Gets or sets Qv_ls Air flow (l/s)
        /// </summary>
        public double Qv_ls
        {
            get
            {
                // Reads 0 when no property with this ID exists yet.
                return this.Properties.GetPropertyValue<double>("Qv_ls", 0.0);
            }

            set
            {
                // The property is created with its description and unit before the first write;
                // SetPropertyValue alone would create it with both empty.
                if (!Properties.HasProperty("Qv_ls"))
                {
                    Properties.Add(new ModelProperty("Qv_ls", "Flow", string.Empty, "l/s", "false"));
                }

                Properties.SetPropertyValue<double>("Qv_ls", value);
            }
        }

        /// <summary>
        /// Gets or sets the pressure drop Dp_Pa of the system (Pa)
        /// </summary>
        [XmlIgnore]
        public double Dp_Pa
        {
            get
            {
                return this.Properties.GetPropertyValue<double>("Dp_Pa", 0.0);
            }

            set
            {
                if (!Properties.HasProperty("Dp_Pa"))
                {
                    Properties.Add(new ModelProperty("Dp_Pa", "Pressure drop", string.Empty, "Pa", "false"));
                }

                Properties.SetPropertyValue<double>("Dp_Pa", value);
            }
        }

        /// <summary>
        /// Gets or sets heating power P_heating_W of the air-to-water recuperator (W)
        /// </summary>
        [XmlIgnore]
        public double P_heating_W
        {
            get
            {
                return this.Properties.GetPropertyValue<double>("P_heating_W", 0.0);
            }

            set
            {
                if (!Properties.HasProperty("P_heating_W"))
                {
                    Properties.Add(new ModelProperty("P_heating_W", "Heating power", string.Empty, "W", "false"));
                }

                Properties.SetPropertyValue<double>("P_heating_W", value);
            }
        }

        /// <summary>
        /// Gets or sets list of Sound Attenuations (dB)
        /// </summary>
        [XmlIgnore]
        public List<double> SoundAttenuation_dB
        {
            get
            {
                // The list is stored as one space-delimited string; an absent property reads as an
                // empty string before conversion.
                return TypeConversion.GetListFromSpaceDelimeteredString<double>(this.Properties.GetPropertyValue<string>("SoundAttenuation_dB", string.Empty));
            }

            set
            {
                // No description or unit is registered here, so a first write creates the property
                // with empty metadata and visibility "false".
                this.Properties.SetPropertyValue("SoundAttenuation_dB", TypeConversion.GetSpaceDelimeteredString(value));
            }
        }

        /// <summary>
        /// Gets or sets list of Sound generations (dB)
        /// </summary>
        [XmlIgnore]
        public List<double> SoundGeneration_dB
        {
            get
            {
                // Same space-delimited storage as SoundAttenuation_dB, under its own ID.
                return TypeConversion.GetListFromSpaceDelimeteredString<double>(this.Properties.GetPropertyValue<string>("SoundGeneration_dB", string.Empty));
            }

            set
            {
                this.Properties.SetPropertyValue("SoundGeneration_dB", TypeConversion.GetSpaceDelimeteredString(value));
            }
        }

        /// <summary>
        /// Gets Pressure drop curve Q point (l/s)
        /// </summary>
        [XmlIgnore]
        public double DpCurve_Qv_ls
        {
            get
            {
                // This property has no setter and reads 0 when the entry is absent.
                return this.Properties.GetPropertyValue<double>("DpCurve_Qv_ls", 0.0);
            }
        }

        /// <summary>
        /// Gets Pressure drop curve dp point (Pa)
        /// </summary>
        [XmlIgnore]
        public double DpCurve_dp_Pa
        {
            get
            {
                return this.Properties.GetPropertyValue<double>("DpCurve_dp_Pa", 0.0);
            }
        }

        /// <summary>
        /// Lower flow bound, stored under the ID AirFlowOperationPointMin_ls rather than under the
        /// property's own name.
        /// </summary>
        [XmlIgnore]
        public double Qv_MinLimit_ls
        {
            get
            {
                return this.Properties.GetPropertyValue<double>("AirFlowOperationPointMin_ls", 0.0);
            }

            set
            {
                if (!Properties.HasProperty("AirFlowOperationPointMin_ls"))
                {
                    Properties.Add(new ModelProperty("AirFlowOperationPointMin_ls", "Minimum air flow", string.Empty, "l/s", "false"));
                }

                Properties.SetPropertyValue<double>("AirFlowOperationPointMin_ls", value);
            }
        }

        /// <summary>
        /// Upper flow bound, stored under the ID AirFlowOperationPointMax_ls.
        /// </summary>
        [XmlIgnore]
        public double Qv_MaxLimit_ls
        {
            get
            {
                return this.Properties.GetPropertyValue<double>("AirFlowOperationPointMax_ls", 0.0);
            }

            set
            {
                if (!Properties.HasProperty("AirFlowOperationPointMax_ls"))
                {
                    Properties.Add(new ModelProperty("AirFlowOperationPointMax_ls", "Maximum air flow", string.Empty, "l/s", "false"));
                }

                Properties.SetPropertyValue<double>("AirFlowOperationPointMax_ls", value);
            }
        }

        [XmlIgnore]
        public string Qv_LimitErrorMsg
        {
            get
            {
                // Example: limits 10 and 250.5 give "Air flow is out of limits 10.0...250.5".
                return "Air flow is out of limits " + this.Qv_MinLimit_ls.ToString("F1") + "..." + this.Qv_MaxLimit_ls.ToString("F1");
            }
        }

        public bool IsFlowInsideUnit()
        {
            // Keyword match on the lower-cased type. "inlet" also matches heating_inlet and
            // cooling_inlet, so those return true as well.
            string stype = this.SystemType.ToLowerInvariant();

            return stype.Contains("extract") || stype.Contains("outdoor") || stype.Contains("inlet");
        }

        /// <summary>
        /// Goes through the Diameter setter, which sets dimension1 and zeroes dimension2.
        /// </summary>
        public void SetRoundDimensions(double diameter)
        {
            this.Diameter = diameter;
        }

        /// <summary>
        /// Example: (500, 300) stores 500 and 300, giving Width 500, Height 300 and Diameter 0. A
        /// height of 0 would make the connection read as round instead.
        /// </summary>
        public void SetRectangularDimensions(double width, double height)
        {
            this.Width = width;
            this.Height = height;
        }

        public bool IsCircular()
        {
            // The tolerance absorbs tiny values: a height of 0.0005 counts as round.
            return Math.Abs(this.dimension2) < 0.001;
        }

        public bool IsDuctConnection()
        {
            // Case-insensitive check against "duct", the default set by InitializeProperties.
            if (this.ConnectionType.ToLower() == "duct")
            {
                return true;
            }

            return false;
        }

        public MagiDefines.EWA_SystemType GetSystemTypeEWA()
        {
            string stype = this.SystemType.ToLowerInvariant();
            // Checks run in order and the first keyword found wins. Heating and cooling inlets
            // share one result, as do their outlets.
            if (stype.Contains("supply"))
            {
                return MagiDefines.EWA_SystemType.EWA_SUBSYSTEMTYPE_SUPPLY;
            }
            else if (stype.Contains("exhaust"))
            {
                return MagiDefines.EWA_SystemType.EWA_SUBSYSTEMTYPE_EXHAUST;
            }
            else if (stype.Contains("extract"))
            {
                return MagiDefines.EWA_SystemType.EWA_SUBSYSTEMTYPE_EXTRACT;
            }
            else if (stype.Contains("outdoor"))
            {
                return MagiDefines.EWA_SystemType.EWA_SUBSYSTEMTYPE_OUTDOOR;
            }
            else if (stype.Contains("heating_inlet"))
            {
                return MagiDefines.EWA_SystemType.EWA_SYSTEMTYPE_HEAT;
            }
            else if (stype.Contains("heating_outlet"))
            {
                return MagiDefines.EWA_SystemType.EWA_SYSTEMTYPE_HEAT_RETURN;
            }
            else if (stype.Contains("cooling_inlet"))
            {
                return MagiDefines.EWA_SystemType.EWA_SYSTEMTYPE_HEAT;
            }
            else if (stype.Contains("cooling_outlet"))
            {
                return MagiDefines.EWA_SystemType.EWA_SYSTEMTYPE_HEAT_RETURN;
            }
            else if (stype.Contains("sewer"))
            {
                return MagiDefines.EWA_SystemType.EWA_SYSTEMTYPE_SEWER;
            }

            // Any type containing none of the keywords, including the empty default, maps to NONE.
            return MagiDefines.EWA_SystemType.EWA_SUBSYSTEMTYPE_NONE;
        }

        public Utils.PipeSystemType GetPipeSystemType()
        {
            string stype = this.SystemType.ToLowerInvariant();
            // Only heating and cooling keywords give a pipe type; air system types fall through to
            // NONE.
            if (stype.Contains("heating_inlet"))
            {
                return Utils.PipeSystemType.HEATING;
            }
            else if (stype.Contains("heating_outlet"))
            {
                return Utils.PipeSystemType.HEATING;
            }
            else if (stype.Contains("cooling_inlet"))
            {
                return Utils.PipeSystemType.COOLING;
            }
            else if (stype.Contains("cooling_outlet"))
            {
                return Utils.PipeSystemType.COOLING;
            }

            return Utils.PipeSystemType.NONE;
        }

        public bool Compare(AhuConnection connection)
        {
            // Geometry is compared after rounding to three decimals, but Width, Height and
            // Diameter must match exactly. ConnectionType is compared case-sensitively here,
            // unlike in IsDuctConnection.
            if (this.ConnectionType == connection.ConnectionType &&
                this.IsCircular() == connection.IsCircular() &&
                this.ComparePositionInMainPartCS(connection.PositionInMainPartCS) &&
                this.CompareDirectionInMainPartCS(connection.DirectionInMainPartCS) &&
                this.CompareNormalInMainPartCS(connection.NormalInMainPartCS) &&
                this.Width.CompareTo(connection.Width) == 0 &&
                this.Height.CompareTo(connection.Height) == 0 &&
                this.Diameter.CompareTo(connection.Diameter) == 0)
            {
                return true;
            }

            return false;
        }

        public bool IsPlug()
        {
            // Exact string match against four fixed IDs; the empty default matches none of them.
            if (this.SystemTypeID == "229" || this.SystemTypeID == "239" || this.SystemTypeID == "249" || this.SystemTypeID == "259")
            {
                return true;
            }

            return false;
        }

        public bool ComparePositionInMainPartCS(Point3D point)
        {
            // Each axis is rounded to three decimals before comparing. So 1.0001 and 1.0004 match
            // (both 1.000), but 1.0004 and 1.0006 do not (1.000 vs 1.001).
            if (Math.Round(this.PositionInMainPartCS.X, 3) != Math.Round(point.X, 3))
            {
                return false;
            }

            if (Math.Round(this.PositionInMainPartCS.Y, 3) != Math.Round(point.Y, 3))
            {
                return false;
            }

            if (Math.Round(this.PositionInMainPartCS.Z, 3) != Math.Round(point.Z, 3))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Data-contract deserialization does not run constructors, so the defaults are set here
        /// before member values are read in.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializingMethod(StreamingContext context)
        {
            this.InitializeProperties();
        }

        private void InitializeProperties()
        {
            this.SystemID = string.Empty;
            this.SystemTypeID = string.Empty;
            this.SystemType = string.Empty;
            this.ConnectionType = "duct";

            // Default frame: position at the origin, direction along +X, normal along +Z.
            this.PositionInMainPartCS = new Point3D(0.0, 0.0, 0.0);
            this.DirectionInMainPartCS = new Vector3D(1.0, 0.0, 0.0);
            this.NormalInMainPartCS = new Vector3D(0.0, 0.0, 1.0);
            this.ConnectionStatus = true;
        }

        /// <summary>
        /// Same per-axis three-decimal rounding as ComparePositionInMainPartCS, applied to the
        /// direction vector.
        /// </summary>
        private bool CompareDirectionInMainPartCS(Vector3D point)
        {
            if (Math.Round(this.DirectionInMainPartCS.X, 3) != Math.Round(point.X, 3))
            {
                return false;
            }

            if (Math.Round(this.DirectionInMainPartCS.Y, 3) != Math.Round(point.Y, 3))
            {
                return false;
            }

            if (Math.Round(this.DirectionInMainPartCS.Z, 3) != Math.Round(point.Z, 3))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same per-axis rounding check, applied to the normal vector.
        /// </summary>
        private bool CompareNormalInMainPartCS(Vector3D point)
        {
            if (Math.Round(this.NormalInMainPartCS.X, 3) != Math.Round(point.X, 3))
            {
                return false;
            }

            if (Math.Round(this.NormalInMainPartCS.Y, 3) != Math.Round(point.Y, 3))
            {
                return false;
            }

            if (Math.Round(this.NormalInMainPartCS.Z, 3) != Math.Round(point.Z, 3))
            {
                return false;
            }

            return true;
        }
    }
}

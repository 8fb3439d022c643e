/*
 * Holds air handling unit data read from an XML export and later completed from a product
 * database. readUnitData fills the unit's own fields, then calls readConnectionData once for each
 * of four sides. Each call records one duct connection with airflow, pressure and sound values,
 * and creates a child CExUnitData for each new external component id listed under that side.
 * loadGraphicalPartData is then run on a part, with the unit passed as unitData, to add connector
 * ids, positions, directions and sizes from the database. The lookup methods are linear scans that
 * return the first match or null/false.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.XPath;
using Welvidor;
using Welvidor.RevitCommonUtils;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace Welvidor.Solribex
{
	public class CExUnitData : CAHUData
	{
		private string m_exSelectObjectId;
		private string m_unitItemCode;
		private string m_databaseFileUrl;
		/// <summary>
		/// Defaults to 1300; readUnitData replaces it only with an ExternalComponentDistance above
		/// 2.
		/// </summary>
		private float m_componentDistance;
		private string m_alignment;
		/// <summary>
		/// Child parts, one per distinct component id across all sides, each with qpdClass "AXW"
		/// and a numeric block id.
		/// </summary>
		private List<CExUnitData> m_components;

		public CExUnitData()
		{
			m_exSelectObjectId = "";
			m_unitItemCode = "";
			m_databaseFileUrl = "";
			m_componentDistance = 1300;
			m_alignment = "";
			m_components = new List<CExUnitData>();
		}

		public string exSelectObjectId
		{
			get { return m_exSelectObjectId; }
			set { m_exSelectObjectId = value; }
		}

		public string unitItemCode
		{
			get { return m_unitItemCode; }
			set { m_unitItemCode = value; }
		}

		public string databaseFileUrl
		{
			get { return m_databaseFileUrl; }
			set { m_databaseFileUrl = value; }
		}

		public float componentDistance
		{
			get { return m_componentDistance; }
			set { m_componentDistance = value; }
		}

		public string alignment
		{
			get { return m_alignment; }
			set { m_alignment = value; }
		}

		public List<CExUnitData> components
		{
			get { return m_components; }
			set { m_components = value; }
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool readUnitData(CXmlParser xmlParser)
		{
			double doubleValue = 0;

			// The root element's local name becomes m_appName; the "//" XPath queries below are
			// descendant searches from the document root.
			xmlParser.moveToRoot();
			m_appName = xmlParser.navigator.LocalName;
			m_blockId = "0";
			m_qpdClass = "AFA";
			// Only a missing UnitId fails the read; the results of the other queries are ignored.
			if (!xmlParser.queryStringValue("//UnitId", ref m_productId))
				return false;
			xmlParser.queryStringValue("//UnitCode", ref m_productCode);
			xmlParser.queryStringValue("//EXselectObjectId", ref m_exSelectObjectId);
			xmlParser.queryStringValue("//UnitItemCode", ref m_unitItemCode);
			xmlParser.queryStringValue("//UnitDescription", ref m_description);
			// for CAHU
			xmlParser.queryStringValue("//Surrounding/Sound/Generation", ref m_soundSurrounding);
			xmlParser.queryStringValue("//ModelDatabaseFileUrl", ref m_databaseFileUrl);
			xmlParser.queryDoubleValue("//ExternalComponentDistance", ref doubleValue);
			// Only values above 2 count: 0 or 1.5 keeps 1300, while 800 sets 800f.
			if (doubleValue > 2)
			{
				m_componentDistance = (float)doubleValue;
			}
			// Passed by ref through all four calls so component block ids stay unique across
			// sides: two components under Supply get "1" and "2", and a new one under Extract gets
			// "3". The unit itself is "0".
			int blockId = 1;

			// Return values are ignored, so a side without Airflow simply adds no connection.
			readConnectionData(xmlParser, "Supply", ConnectionTypeId.CONN_SUPPLY, ref blockId);
			readConnectionData(xmlParser, "Extract", ConnectionTypeId.CONN_EXTRACT, ref blockId);
			readConnectionData(xmlParser, "Outdoor", ConnectionTypeId.CONN_OUTDOOR, ref blockId);
			readConnectionData(xmlParser, "Exhaust", ConnectionTypeId.CONN_EXHAUST, ref blockId);

			return true;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool readConnectionData(CXmlParser xmlParser, string connectionType, ConnectionTypeId connectionId, ref int blockId)
		{
			CExConnectionData connectionData = new CExConnectionData();
			string stringValue = null;

			stringValue = "";
			// Airflow is required; without it this side adds neither a connection nor any
			// components.
			if (!xmlParser.queryStringValue("//" + connectionType + "/Airflow", ref stringValue))
				return false;
			connectionData.flow_ls = stringValue;
			if (xmlParser.queryStringValue("//" + connectionType + "/Pressure", ref stringValue))
				connectionData.pressureDrop_pa = stringValue;
			if (xmlParser.queryStringValue("//" + connectionType + "/Sound/Generation", ref stringValue))
				connectionData.soundGeneration = stringValue;
			if (xmlParser.queryStringValue("//" + connectionType + "/Sound/Attenuation", ref stringValue))
				connectionData.soundAttenuation = stringValue;
			// find component id:s
			XPathNavigator nav = xmlParser.navigatorToElement("//" + connectionType);
			if (nav.MoveToChild("ExternalComponentID", ""))
			{
				do
				{
					// The id is recorded on this connection even when the component already
					// exists. A component listed on two sides therefore appears in both
					// connections' lists but only once in m_components.
					connectionData.insertComponentId(nav.Value);
					bool componentExist = false;
					foreach (CExUnitData compData in m_components)
					{
						if (compData.productId == nav.Value) componentExist = true;
					}
					// In a do-while, continue jumps to the while condition, so the loop still
					// moves on to the next sibling.
					if (componentExist == true) continue;
					// create new component data structure
					CExUnitData compData1 = new CExUnitData();
					// Postfix increment: this component takes the current number and the shared
					// counter moves on for the next one.
					compData1.blockId = (blockId++).ToString();
					compData1.qpdClass = "AXW";
					compData1.productId = nav.Value;
					compData1.productCode = nav.Value;
					m_components.Add(compData1);
				}
				while (nav.MoveToNext("ExternalComponentID", ""));
			}
			connectionData.connectionTypeId = connectionId;
			// Lower-cased side name, e.g. "Supply" becomes "supply"; the string overload of
			// connectionDataByType matches against it.
			connectionData.systemType = connectionType.ToLower();
			m_ductConnections.Add(connectionData);
			return true;
		}

		public CExConnectionData connectionDataByType(ConnectionTypeId connectionTypeId)
		{
			foreach (CExConnectionData connectionData in m_ductConnections)
			{
				if (connectionData.connectionTypeId == connectionTypeId)
					return connectionData;
			}
			return null;
		}

		public CExConnectionData connectionDataByType(string connectionType)
		{
			foreach (CExConnectionData connectionData in m_ductConnections)
			{
				// Case-sensitive comparison, so callers must pass the lower-case name stored by
				// readConnectionData.
				if (connectionData.systemType.Equals(connectionType))
					return connectionData;
			}
			return null;
		}

		public CExUnitData componentData(string componentName)
		{
			foreach (CExUnitData compData in m_components)
			{
				// Component ids from the XML are stored as productId, so this is a lookup by that
				// id.
				if (compData.productId == componentName)
					return compData;
			}
			return null;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool connectionHasComponent(ConnectionTypeId connectionTypeId, string componentId)
		{
			foreach (CExConnectionData connectionData in m_ductConnections)
			{
				if (connectionData.connectionTypeId == connectionTypeId)
				{
					foreach (string cid in connectionData.componentIds)
					{
						if (cid == componentId)
							return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Reads the part's name (as its description, where the unit data has none) and its
		/// connection points from the product database: each connector of the product with its
		/// connection type ("type", a ConnectionTypeId) and its size as model parameters
		/// ("modelParams", "W=…;H=…"). A connection of the unit (when this is unitData) takes the
		/// position, direction, normal and size of the point of its type; every other point becomes
		/// a connection of its own, with the airflow and pressure of the unit's connection on that
		/// side when the part is the unit or lies on it. False when the part isn't in the database
		/// or a connection of the unit has no point.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool loadGraphicalPartData(CQbase* qb, ref CExUnitData unitData)
		{
			QpdDatabase database = QpdDatabase.of(qb);
			QpdProduct product = database == null ? null
				: database.product(QpdUtils.partClassNameToId(QpdUtils.partClassCIDToName(m_qpdClass)), m_productId);
			if (product == null)
				return false;
			if (m_description == "")
				m_description = product.name;
			// Reference identity decides whether this object is the unit itself or one of its
			// components.
			bool isUnit = ReferenceEquals(this, unitData);
			foreach (XElement point in product.connectors)
			{
				// A connector without a "type" attribute is treated as type 0.
				int type = (int?)point.Attribute("type") ?? 0;
				ConnectionTypeId typeId = (ConnectionTypeId)type;
				// 1-5 are sides themselves; 11-44 are side times ten plus the kind of point.
				ConnectionTypeId side = type < 10 ? typeId : (ConnectionTypeId)(type / 10);
				// Only the unit reuses a connection read from the XML, and only when its full type
				// matches; components always get new connections.
				CExConnectionData connectionData = isUnit ? connectionDataByType(typeId) : null;
				if (connectionData == null)
				{
					connectionData = new CExConnectionData();
					connectionData.connectionTypeId = typeId;
					// The side's enum name loses "CONN_" and is lower-cased, so CONN_SUPPLY
					// becomes "supply"; CONN_EXTRACT_SPIGOT is the one exception and maps to
					// "extract".
					connectionData.systemType = side == ConnectionTypeId.CONN_EXTRACT_SPIGOT ? "extract" : side.ToString().Replace("CONN_", "").ToLower();
					CExConnectionData unitConnection = unitData.connectionDataByType(side);
					// Airflow and pressure are copied from the unit's connection on the same side
					// when the part is the unit, or a component listed on that side.
					if (unitConnection != null && (isUnit || unitData.connectionHasComponent(side, m_productId)))
					{
						connectionData.flow_ls = unitConnection.flow_ls;
						connectionData.pressureDrop_pa = unitConnection.pressureDrop_pa;
					}
					m_ductConnections.Add(connectionData);
				}
				// The database id is offset by side through fixConnectionPointId; a missing id
				// counts as 0, so a supply point without an id gets 40.
				connectionData.connectionId = fixConnectionPointId((int?)point.Attribute("id") ?? 0, typeId).ToString();
				connectionData.position_mm = (string)point.Attribute("origin") ?? "";
				connectionData.direction = (string)point.Attribute("direction") ?? "";
				connectionData.normal = (string)point.Attribute("normal") ?? "";
				string modelParams = (string)point.Attribute("modelParams") ?? "";
				int width = 0;
				int height = 0;
				// The size is set only when both W and H are present; otherwise any earlier
				// dimension stays.
				if (getModelParamsValue(modelParams, "W", ref width) && getModelParamsValue(modelParams, "H", ref height))
					connectionData.dimension_mm = CAhuFamilyCreator.convertDimensionsToString(width, height);
			}
			// Every connection, including those read from the XML, must have positionXYZ_mm by
			// now. The first one without makes the result false, but connections added above
			// remain in the list.
			foreach (CAHUConnectionData connectionData in m_ductConnections)
			{
				if (connectionData.positionXYZ_mm == null)
					return false;
			}
			return true;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		private bool getModelParamsValue(string modelParams, string paramName, ref int paramValue)
		{
			// Example: for "W=600;H=400", "W=" is found at 0, the value starts at 2 and the ';' at
			// 5 gives length 3, "600". For "H", the value starts at 8 with no later ';', so the
			// length runs to the end: 11-8 = 3, "400".
			paramName += "=";
			int beginIndex = modelParams.IndexOf(paramName);
			if (beginIndex < 0)
				return false;
			beginIndex += paramName.Length;
			int valueLength = modelParams.IndexOf(";", beginIndex) - beginIndex;
			if (valueLength < 0)
				valueLength = modelParams.Length - beginIndex;
			string valueStr = modelParams.Substring(beginIndex, valueLength);
			paramValue = Convert.ToInt32(valueStr);
			return true;
		}

		/// <summary>
		/// Offsets the id by side family: outdoor +20, exhaust +30, supply +40, extract +50, each
		/// with its _CW and _DX kinds. Other types keep their id, so id 1 on CONN_SUPPLY_DX becomes
		/// 41.
		/// </summary>
		private int fixConnectionPointId(int connectionPointId, ConnectionTypeId connectionTypeId)
		{
			switch (connectionTypeId)
			{
				case ConnectionTypeId.CONN_OUTDOOR:
				case ConnectionTypeId.CONN_OUTDOOR_CW:
				case ConnectionTypeId.CONN_OUTDOOR_DX:
					connectionPointId += 20;
					break;
				case ConnectionTypeId.CONN_SUPPLY:
				case ConnectionTypeId.CONN_SUPPLY_CW:
				case ConnectionTypeId.CONN_SUPPLY_DX:
					connectionPointId += 40;
					break;
				case ConnectionTypeId.CONN_EXHAUST:
				case ConnectionTypeId.CONN_EXHAUST_CW:
				case ConnectionTypeId.CONN_EXHAUST_DX:
					connectionPointId += 30;
					break;
				case ConnectionTypeId.CONN_EXTRACT:
				case ConnectionTypeId.CONN_EXTRACT_CW:
				case ConnectionTypeId.CONN_EXTRACT_DX:
					connectionPointId += 50;
					break;
				default:
					break;
			}
			return connectionPointId;
		}
	}

	/// <summary>
	/// Extends the base connection with its type id, which defaults to CONN_NONE, and the list of
	/// external component ids attached on that side.
	/// </summary>
	public class CExConnectionData : CAHUConnectionData
	{
		private ConnectionTypeId m_connectionTypeId;
		private List<string> m_componentIds;
		public CExConnectionData()
		{
			m_connectionTypeId = ConnectionTypeId.CONN_NONE;
			m_componentIds = new List<string>();
		}
		public ConnectionTypeId connectionTypeId
		{
			get { return m_connectionTypeId; }
			set { m_connectionTypeId = value; }
		}

		public List<string> componentIds
		{
			get { return m_componentIds; }
			set { m_componentIds = value; }
		}

		/// <summary>
		/// No duplicate check; readConnectionData adds each id once per side it is listed under.
		/// </summary>
		public void insertComponentId(string id)
		{
			m_componentIds.Add(id);
		}
	}
}

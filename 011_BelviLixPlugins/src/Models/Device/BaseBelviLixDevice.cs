/*
 * Installs a plugin-described duct device into the open Revit document and wires it into the
 * model. InstallToPureRevit is the entry path: it refreshes the serialized device data, writes a
 * request XML for the family creator, and builds a family symbol. It then either replaces a
 * user-picked duct bend with the new part, when the symbol is a duct accessory whose two end
 * connectors are not parallel, or places the part through CInstanceCreator. Finally it writes
 * flow, power and pressure parameters. All of these model changes run inside one transaction
 * group, so the user sees a single undo step. UiDoc and RvtApp must be set through
 * AddRevitCommandData before any install or version call.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using BelviLix.Plugins.Models.AHU;
using BelviLix.Plugins.Revit.BL;
using Welvidor.RevitCommonUtils;
using Qbase;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Device
{
    /// <summary>
    /// The serializer calls the static GetKnownTypes method by name to learn which derived types
    /// may appear in the data.
    /// </summary>
    [KnownType("GetKnownTypes")]
	[DataContract]
	public class BaseBelviLixDevice : PluginDevice
	{
		//Revit data fields
		[XmlIgnoreAttribute()]
		public FamilyInstance Instance { get; set; }

		[XmlIgnoreAttribute()]
		public FamilyInstance ParentInstance { get; set; }

		public string CustomPartGeometry_ACAD_BlockName { get; set; }

		public string MagiPartType { get; set; }

		[XmlIgnoreAttribute()]
		public FamilySymbol ElementSymbol { get; set; }

		/// <summary>
		/// Set only by AddRevitCommandData and null until then; every document operation here reads
		/// it.
		/// </summary>
		[XmlIgnoreAttribute()]
		public UIDocument UiDoc { get; private set; }
		[XmlIgnoreAttribute()]
		public Autodesk.Revit.ApplicationServices.Application RvtApp { get; private set; }
		
		/// <summary>
		/// One foot is 304.8 mm, and Revit stores lengths internally in feet.
		/// </summary>
		const double FeetToMillimeters = 304.8;
		/// <summary>
		/// Feet per millimetre, the inverse of the value above: 1 / 304.8 ≈ 0.00328084.
		/// </summary>
		const double MillimetersToRevitInternalUnit = 0.00328084;
		/// <summary>
		/// Litres in one cubic foot, since Revit's internal flow unit is cubic feet per second; 1
		/// ft³/s ≈ 28.32 L/s.
		/// </summary>
		const double LiterPerSecondToRevitInternalUnit = 28.316846592000005;
		/// <summary>
		/// Revit's internal pressure unit is kg/(ft·s²), so 1 Pa, which is 1 kg/(m·s²), equals
		/// 0.3048 of it.
		/// </summary>
		const double PaToRevitInternalUnit = 0.3048;

		public BaseBelviLixDevice()
		{
			InitializeProperties();
		}
        /// <summary>
        /// Extends the AHU list with this type; derived classes extend this list the same way.
        /// </summary>
        public static List<Type> GetKnownTypes()
        {
            List<Type> knownTypes = PluginAhu.GetKnownTypes();
            knownTypes.Add(typeof(BaseBelviLixDevice));
            return knownTypes;
        }
        /// <summary>
        /// DataContractSerializer does not run constructors, so defaults are reset here before
        /// members are read.
        /// </summary>
        [System.Runtime.Serialization.OnDeserializing()]
		void OnDeserializingMethod(StreamingContext context)
		{
			InitializeProperties();
		}

		/// <summary>
		/// Strings start empty rather than null, and Revit references start unset; SystemID and
		/// UserCode come from the base class.
		/// </summary>
		private void InitializeProperties()
		{
			SystemID = string.Empty;
			UserCode = string.Empty;
			CustomPartGeometry_ACAD_BlockName = string.Empty;
			MagiPartType = string.Empty;
			ElementSymbol = null;
			Instance = null;
			ParentInstance = null;
		}

		/// <summary>
		/// Must run before an install or GetPlatformVersion, since both dereference these values.
		/// </summary>
		public void AddRevitCommandData(UIDocument uiDocument, Autodesk.Revit.ApplicationServices.Application application)
		{
			UiDoc = uiDocument;
			RvtApp = application;
		}

		public override string GetPlatform()
		{
			return "Revit";
		}

		public override string GetPlatformVersion()
		{
			return RvtApp.VersionNumber;
		}

		/// <summary>
		/// The base returns false, so a plain base device reports nothing installed; BelviLixDevice
		/// overrides this.
		/// </summary>
		protected virtual bool InstallToDrw(bool move)
		{
			return false;
		}

		/// <summary>
		/// Returns true once the device is placed and its parameters are written. Returns false
		/// when the request XML, family creation, bend replacement or parameter writing fails.
		/// </summary>
		protected bool InstallToPureRevit(string xmlData)
		{
			xmlData = ValidateXmlData(xmlData);
			string installDir = InstallationInfo.GetInstance().GetInstallationDirectory();
			double volumeFlowSecondary = 0;
			double coolingPower = 0;
			double heatingPower = 0;
			double supplyAirFlow = 0;
			double extractAirFlow = 0;
			double supplyPressureLoss = 0;
			double extractPressureLoss = 0;

			// Filled by createXmlForFamilyCreator and passed to the family creator as its input.
			MemoryStream familyCreatorXmlStream = new MemoryStream();

			if (!createXmlForFamilyCreator(familyCreatorXmlStream))
			{
				return false;
			}

			// Grouped so that family loading, placement and parameter writes commit or roll back
			// together.
			TransactionGroup trans = new TransactionGroup(UiDoc.Document, "Insert family");
			trans.Start();
			{
				CPluginFamilyCreator familyCreator = new CPluginFamilyCreator(RvtApp, UiDoc.Document, familyCreatorXmlStream);
				FamilySymbol familySymbol = familyCreator.CreateFamily();
				if (familySymbol != null)
				{
					List<Element> instances = null;

					// isBendSilencer places a probe instance inside this transaction, so rolling
					// it back in the non-bend branch also removes that probe.
					Transaction t = new Transaction(UiDoc.Document, "Install bend silencer");
					t.Start();
					{
						if (isBendSilencer(familySymbol))
						{
							instances = installBendSilencer(RvtApp, UiDoc, familySymbol);
							if (instances == null)
							{
								// Rolls back the transaction and group, so nothing from this
								// attempt is kept.
								t.RollBack();
								trans.RollBack();
								return false;
							}

							t.Commit();
						}
						else
						{
							// Undoes the probe placement before the normal placement flow runs.
							t.RollBack();
							CInstanceCreator instanceCreator = new CInstanceCreator(RvtApp, UiDoc, familySymbol);
							instances = instanceCreator.placeInstances();
						}
					}

					// Nothing is written when placement returned null or no instances.
					if (instances != null && instances.Count > 0)
					{
						Transaction t3 = new Transaction(UiDoc.Document, "Set instance parameters");
						try
						{
							t3.Start();
							{
								foreach (Element instance in instances)
								{
									CElementParameters instanceParameters = new CElementParameters(instance);
									// Duct terminals get only the static pressure rise. Every
									// other category gets the shared flow, power and pressure
									// parameters, with the pressure losses also stored as pressure
									// drops.
									if (instance.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctTerminal)
									{
										instanceParameters.setValue(BuiltInParameter.RBS_DUCT_STATIC_PRESSURE_RISE_PARAM, supplyPressureLoss, Autodesk.Revit.DB.DisplayUnitType.DUT_PASCALS);
									}
									else
									{
										instanceParameters.setValue(CSharedParamId.VolumeFlow, volumeFlowSecondary, DisplayUnitType.DUT_LITERS_PER_SECOND);
										instanceParameters.setValue(CSharedParamId.CoolingPower, coolingPower, DisplayUnitType.DUT_WATTS);
										instanceParameters.setValue(CSharedParamId.HeatingPower, heatingPower, DisplayUnitType.DUT_WATTS);
										instanceParameters.setValue(CSharedParamId.SupplyAirFlow, supplyAirFlow, DisplayUnitType.DUT_LITERS_PER_SECOND);
										instanceParameters.setValue(CSharedParamId.ExtractAirFlow, extractAirFlow, DisplayUnitType.DUT_LITERS_PER_SECOND);
										instanceParameters.setValue(CSharedParamId.SupplyPressureLoss, supplyPressureLoss, DisplayUnitType.DUT_PASCALS);
										instanceParameters.setValue(CSharedParamId.ExtractPressureLoss, extractPressureLoss, DisplayUnitType.DUT_PASCALS);
										instanceParameters.setValue(CSharedParamId.SupplyPressureDrop, supplyPressureLoss, DisplayUnitType.DUT_PASCALS);
										instanceParameters.setValue(CSharedParamId.ExtractPressureDrop, extractPressureLoss, DisplayUnitType.DUT_PASCALS);
									}
								}
								t3.Commit();
							}
						}
						catch (Autodesk.Revit.Exceptions.InvalidOperationException)
						{
							// RollBack is only valid on a started transaction, so the status is
							// checked before the partial writes are undone.
							if (t3.GetStatus() == TransactionStatus.Started)
								t3.RollBack();
							trans.RollBack();
							return false;
						}
					}
				}
				else
				{
					// Merges the group even on failure, keeping whatever the family creator
					// already committed.
					MessageBox.Show("Family creation failed.", CustomerData.ApplicationName, MessageBoxButton.OK);
					trans.Assimilate();
					return false;
				}
			}
			// Assimilate merges all inner transactions into one undo entry.
			trans.Assimilate();

			return true;
		}

		/// <summary>
		/// Places a new instance at a far-off point, finds the bend to replace and the flow
		/// direction, aligns the instance to the bend and connects it; returns null on any failure.
		/// When ReplacableElement is a family instance, it serves as the bend and no pick is
		/// needed.
		/// </summary>
		private List<Element> installBendSilencer(Autodesk.Revit.ApplicationServices.Application application, UIDocument uIDocument, FamilySymbol familySymbol)
		{
			List<Element> instances = new List<Element>();

			// A symbol has to be active before instances of it can be placed.
			familySymbol.Activate();

			// Placed at (-1000, -1000, 0) feet, away from the model, before being moved onto the
			// bend.
			FamilyInstance instance = familySymbol.Document.Create.NewFamilyInstance(new XYZ(-1000, -1000, 0f), familySymbol, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
			if (instance == null)
				return null;

			// Regenerates so the connector positions of the new instance are current.
			familySymbol.Document.Regenerate();

			XYZ flowDirection = null;
			FamilyInstance replacableDuct = ReplacableElement as FamilyInstance;

			if (!getFlowDirection(UiDoc, instance, ref replacableDuct, ref flowDirection))
				return null;

			if (!alignSilencer(instance, replacableDuct, flowDirection))
				return null;

			if (!connectBendSilencer(instance, replacableDuct))
				return null;

			instances.Add(instance);

			return instances;
		}

		/// <summary>
		/// Replaces the bend with the silencer. It finds the ducts on both sides, deletes the bend,
		/// joins each duct end to the nearer silencer end and adds a transition fitting where sizes
		/// differ. A side with no duct found is skipped.
		/// </summary>
		private bool connectBendSilencer(FamilyInstance silencer, FamilyInstance bend)
		{
			if (bend == null)
				return false;

			Document document = silencer.Document;

			List<Connector> bendConnectors = BelviLixMgr.getEndConnectors(bend);

			// Looked up before the bend is deleted, while the bend's connectors still reference
			// them.
			Connector bendConn1 = getNeighbourDuctConnector(bendConnectors[0]);
			Connector bendConn2 = getNeighbourDuctConnector(bendConnectors[1]);

			document.Delete(bend.Id);

			if (bendConn1 != null)
			{
				// With the bend gone, the first other element still joined to this duct end, such
				// as a fitting that sat between duct and bend, is deleted to free the end.
				foreach (Connector conn in bendConn1.AllRefs)
				{
					if (conn.ConnectorType == ConnectorType.End && conn.Owner.Id.IntegerValue != bendConn1.Owner.Id.IntegerValue)
					{
						document.Delete(conn.Owner.Id);
						break;
					}
				}
			}
			if (bendConn2 != null)
			{
				foreach (Connector conn in bendConn2.AllRefs)
				{
					if (conn.ConnectorType == ConnectorType.End && conn.Owner.Id.IntegerValue != bendConn2.Owner.Id.IntegerValue)
					{
						document.Delete(conn.Owner.Id);
						break;
					}
				}
			}

			document.Regenerate();

			try
			{
				List<Connector> connectors = BelviLixMgr.getEndConnectors(silencer);
				if (bendConn1 != null)
				{
					Connector connection1 = null;
					// Picks the silencer end nearer to this duct end; on a tie, the second end is
					// used.
					if (connectors[0].Origin.DistanceTo(bendConn1.Origin) < connectors[1].Origin.DistanceTo(bendConn1.Origin))
						connection1 = connectors[0];
					else
						connection1 = connectors[1];

					// Moves the duct end onto the silencer connector, then regenerates so the
					// positions match before connecting.
					bendConn1.Origin = connection1.Origin;
					document.Regenerate();
					connection1.ConnectTo(bendConn1);

					bool useTransitionFitting = false;

					// Sizes are compared after rounding to 5 decimals in feet. For example, radii
					// 0.164042 and 0.164038 both round to 0.16404, so no transition is needed.
					if (connection1.Shape == ConnectorProfileType.Round && Math.Round(connection1.Radius, 5) != Math.Round(bendConn1.Radius, 5))
						useTransitionFitting = true;
					else if (connection1.Shape == ConnectorProfileType.Rectangular)
					{
						if (Math.Round(connection1.Width, 5) != Math.Round(bendConn1.Width, 5) || Math.Round(connection1.Height, 5) != Math.Round(bendConn1.Height, 5))
							useTransitionFitting = true;
					}

					if (useTransitionFitting)
					{
						FamilyInstance fitting = document.Create.NewTransitionFitting(bendConn1, connection1);
					}
				}

				if (bendConn2 != null)
				{
					Connector connection2 = null;
					if (connectors[0].Origin.DistanceTo(bendConn2.Origin) < connectors[1].Origin.DistanceTo(bendConn2.Origin))
						connection2 = connectors[0];
					else
						connection2 = connectors[1];

					bendConn2.Origin = connection2.Origin;
					document.Regenerate();
					connection2.ConnectTo(bendConn2);

					bool useTransitionFitting = false;

					if (connection2.Shape == ConnectorProfileType.Round && Math.Round(connection2.Radius, 5) != Math.Round(bendConn2.Radius, 5))
						useTransitionFitting = true;
					else if (connection2.Shape == ConnectorProfileType.Rectangular)
					{
						if (Math.Round(connection2.Width, 5) != Math.Round(bendConn2.Width, 5) || Math.Round(connection2.Height, 5) != Math.Round(bendConn2.Height, 5))
							useTransitionFitting = true;
					}

					if (useTransitionFitting)
					{
						FamilyInstance fitting = document.Create.NewTransitionFitting(bendConn2, connection2);
					}
				}
			}
			catch (Exception)
			{
				// Any Revit failure while moving, connecting or fitting ends the connection
				// attempt with false.
				MessageBox.Show("Can't connect the silencer", CustomerData.ApplicationName, MessageBoxButton.OK);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Moves the silencer to the bend's location point and turns it to match the bend's end
		/// connectors. It then turns it until its longer end connector points along flowDir.
		/// </summary>
		private bool alignSilencer(FamilyInstance silencer, FamilyInstance bend, XYZ flowDir)
		{
			if (bend == null)
				return false;

			LocationPoint locPoint = bend.Location as LocationPoint;
			if (!CInstanceCreator.moveTo(silencer, locPoint.Point))
				return false;

			List<Connector> connectors = BelviLixMgr.getEndConnectors(bend);

			if (!CInstanceCreator.rotateInstance(silencer, connectors))
				return false;

			Connector connector = BelviLixMgr.getLongerEndConnector(silencer);
			if (connector != null)
			{
				if (connector.CoordinateSystem.BasisZ.IsAlmostEqualTo(flowDir))
					return true;

				// 180.0 * (2π / 360) is π radians, a half turn about the flow axis.
				CInstanceCreator.rotateInstance(silencer, flowDir, 180.0 * ((Math.PI * 2.0) / 360.0));
				silencer.Document.Regenerate();
				int error = 0;
				List<Connector> cons = BelviLixMgr.getEndConnectors(silencer);
				// Each further try is a quarter turn about the axis normal to both end connector
				// directions; after the 11th try without a match, the alignment fails.
				while (!connector.CoordinateSystem.BasisZ.IsAlmostEqualTo(flowDir))
				{
					XYZ rotateCenter = cons[0].CoordinateSystem.BasisZ.CrossProduct(cons[1].CoordinateSystem.BasisZ);
					CInstanceCreator.rotateInstance(silencer, rotateCenter, 90.0 * ((Math.PI * 2.0) / 360.0));
					silencer.Document.Regenerate();

					error += 1;
					if (error > 10)
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Fills bend, asking the user to pick one when none is given, and sets flowDir from a
		/// user-picked duct beside the bend. Returns true with flowDir unchanged when the silencer
		/// has no longer end connector.
		/// </summary>
		private bool getFlowDirection(UIDocument uIDocument, FamilyInstance silencer, ref FamilyInstance bend, ref XYZ flowDir)
		{
			Connector longerConnector = BelviLixMgr.getLongerEndConnector(silencer);
			if (longerConnector != null)
			{
				if (bend == null)
				{
					DuctSelection ductSelection = new DuctSelection(uIDocument);
					Element element = ductSelection.SelectBendDuct("Select bend where device will be replaced");
					if (element != null && element is FamilyInstance)
					{
						bend = element as FamilyInstance;
					}
				}

				// If the bend pick is cancelled, the probe silencer is deleted and this fails.
				if (bend == null)
				{
					// Deletes the probe silencer when no bend is available, so nothing is left
					// behind.
					silencer.Document.Delete(silencer.Id);
					return false;
				}
				List<Connector> bendConnectors = BelviLixMgr.getEndConnectors(bend);
				Connector bendConn1 = getNeighbourDuctConnector(bendConnectors[0]);
				Connector bendConn2 = getNeighbourDuctConnector(bendConnectors[1]);

				Connector adjacentDuctConnector = null;

				CSelection cSelection = new CSelection(uIDocument);
				cSelection.addFilter(BuiltInCategory.OST_DuctCurves);
				// Keeps asking until the pick is one of the two ducts found beside the bend;
				// cancelling the pick deletes the silencer and fails.
				while (adjacentDuctConnector == null)
				{
					Element element = cSelection.selectElement("Select an adjacent duct to show flow direction");
					if (element == null)
					{
						silencer.Document.Delete(silencer.Id);
						return false;
					}

					if (bendConn1 != null && element.Id.IntegerValue == bendConn1.Owner.Id.IntegerValue)
						adjacentDuctConnector = bendConn1;

					if (bendConn2 != null && element.Id.IntegerValue == bendConn2.Owner.Id.IntegerValue)
					    adjacentDuctConnector = bendConn2;

					// A duct end connector's BasisZ points out of the duct toward the bend, so its
					// negation points from the bend into the picked duct.
					if (adjacentDuctConnector == null)
						MessageBox.Show("Please, select an adjacent duct to show flow direction", CustomerData.ApplicationName, MessageBoxButton.OK);
					else
						flowDir = adjacentDuctConnector.CoordinateSystem.BasisZ.Negate();
				}
			}

			return true;
		}

		/// <summary>
		/// Returns the duct connector beside a bend end. This is either a duct joined directly, or,
		/// through one duct fitting, a duct on the fitting's other side not owned by this
		/// connector's element. Returns null if neither is found.
		/// </summary>
		private Connector getNeighbourDuctConnector(Connector connector)
		{
			foreach (Connector conn in connector.AllRefs)
			{
				if (conn.ConnectorType == ConnectorType.End)
				{
					if (conn.Owner.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctCurves)
					{
						return conn;
					}
					else if (conn.Owner.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctFitting)
					{
						FamilyInstance fitting = conn.Owner as FamilyInstance;
						if (fitting != null)
						{
							foreach (Connector fittingCon in fitting.MEPModel.ConnectorManager.Connectors)
							{
								if (fittingCon.ConnectorType == ConnectorType.End)
								{
									foreach (Connector neighbour in fittingCon.AllRefs)
									{
										if (neighbour.ConnectorType == ConnectorType.End && neighbour.Owner.Id.IntegerValue != connector.Owner.Id.IntegerValue && neighbour.Owner.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctCurves)
										{
											return neighbour;
										}
									}
								}
							}
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// A part counts as a bend when it is a duct accessory whose two end connectors are not
		/// parallel. The check places a probe instance far from the model and deletes it on a true
		/// result.
		/// </summary>
		private bool isBendSilencer(FamilySymbol familySymbol)
		{
			if (familySymbol.Category.Id.IntegerValue != (int)BuiltInCategory.OST_DuctAccessory)
				return false;

			familySymbol.Activate();

			FamilyInstance instance = familySymbol.Document.Create.NewFamilyInstance(new XYZ(-1000, -1000, 0f), familySymbol, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
			if (instance == null)
				return false;

			familySymbol.Document.Regenerate();
			List<Connector> connectors = BelviLixMgr.getEndConnectors(instance);
			if (connectors == null)
				return false;

			// Parallel directions give a near-zero cross product. For example, (0,0,1) and
			// (0,0,-1) give 0, a straight part, while (1,0,0) and (0,1,0) give length 1, a bend.
			if (connectors[0].CoordinateSystem.BasisZ.CrossProduct(connectors[1].CoordinateSystem.BasisZ).GetLength() < 0.0001)
				return false;

			familySymbol.Document.Delete(instance.Id);

			return true;
		}

		/// <summary>
		/// Writes the family creator request: product class and ID, database and dictionary paths,
		/// template folder, application name and a template file chosen from the Shape_ID property.
		/// </summary>
		private bool createXmlForFamilyCreator(MemoryStream xmlStream)
		{
			string installDir = InstallationInfo.GetInstance().GetInstallationDirectory() + "\\";
			string tempPath = Utils.GetApplicationTempPath(CustomerData.ApplicationName);
			string familyTemplateDir = installDir + "FamilyTemplates";

			CXmlParser parser = new CXmlParser();
			string productId = null;
			string productClass = null;
			string shapeRfaName = null;

			productId = ID;
			productClass = ClassName;

			int shapeId = Properties.GetPropertyValue<int>("Shape_ID");
			// Unknown shape IDs fall back to the round template, the same as Circle.
			switch ((DeviceShape)shapeId)
			{
				case DeviceShape.Circle:
					shapeRfaName = "mcx1130gen_c001.rfa";
					break;
				case DeviceShape.Rectangle:
					shapeRfaName = "mcx1130gen_r001.rfa";
					break;
				case DeviceShape.Square:
					shapeRfaName = "mcx1130gen_r002.rfa";
					break;
				default:
					shapeRfaName = "mcx1130gen_c001.rfa";
					break;
			}


			// Values are inserted only when the parser created the root element.
			if (parser.createXmlFile("CreateFamily"))
			{
				parser.insertStringValue("QPDClass/Name", productClass);
				parser.insertStringValue("ProductID", productId);
				parser.insertStringValue("QPD/Filename", tempPath + DatabaseFileName);
				parser.insertStringValue("DDQ/Filename", installDir + DictionaryFileName);
				parser.insertStringValue("TemplateFolder", familyTemplateDir);
				parser.insertStringValue("Application/Name", CustomerData.ApplicationName);
				parser.insertStringValue("SymbolRfaName", shapeRfaName);
			}
			// Shows the parser's error text and returns false when the XML can't be written to the
			// stream.
			if (!parser.saveXmlStream(xmlStream))
			{
				MessageBox.Show("Can't save XML stream:\n" + parser.errorDesc(),
					 CustomerData.ApplicationName, System.Windows.MessageBoxButton.OK);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Opens the product database, finds the record whose product ID equals ID and maps its
		/// class ID to a class name. The database is closed on lookup failure as well as on
		/// success, and each failure shows a message and returns false.
		/// </summary>
		private bool getQpdProductData(string productId, string productClass)
		{
			Qbase.CQbaseFile file = new Qbase.CQbaseFile();
			string dictionaryFilePath = DictionaryFileName;
			string qpdFilePath = DatabaseFileName;

			if (!file.openDatabase(dictionaryFilePath, qpdFilePath, false))
			{
				MessageBox.Show("Can't open product database", CustomerData.ApplicationName, MessageBoxButton.OK);
				return false;
			}
			if (!file.fetchEqualRec((uint)QbaseStandardFields.ProductId, ID))
			{
				MessageBox.Show("Can not find device in product database", CustomerData.ApplicationName, MessageBoxButton.OK);
				file.closeDatabase();
				return false;
			}

			uint classId = 0;
			file.getClassId(ref classId);
			productClass = QpdUtils.partClassCIDToName(classId.ToString());
			if (!file.closeDatabase())
			{
				MessageBox.Show("Can not close product database", CustomerData.ApplicationName, MessageBoxButton.OK);
				return false;
			}
			return true;
		}

      
        /// <summary>
        /// For BelviLixDevice only: fills in empty product codes from the name without colons,
        /// stamps the vendor and serializes the device again.
        /// </summary>
        private string ValidateXmlData(string xmlData)
        {
            BelviLixDevice device;
            if (this is BelviLixDevice)
            {
                // Round-trips the XML through a BelviLixDevice copy; both this instance and the
                // copy get a product code, so a name "AB:12" becomes "AB12".
                device = xmlData.DeserializeObject<BelviLixDevice>(BelviLixDevice.GetKnownTypes().ToArray());
                if (string.IsNullOrWhiteSpace(ProductCode))
                    ProductCode = Name.Replace(":", String.Empty);
                if (string.IsNullOrWhiteSpace(device.ProductCode))
                    device.ProductCode = device.Name.Replace(":", String.Empty);

                device.Vendor = CustomerData.Customer;

                var familySymbols = new FilteredElementCollector(UiDoc.Document)
                .WherePasses(new ElementClassFilter(typeof(FamilySymbol)))
                .WherePasses(new ElementCategoryFilter(BuiltInCategory.OST_MechanicalEquipment))
                .Cast<FamilySymbol>()
                    .Where(family => family.Name.Contains(ProductCode));

                // Re-serialized with the full known-type list so derived types survive.
                xmlData = device.SerializeObject<BelviLixDevice>(BelviLixDevice.GetKnownTypes().ToArray());
            }
            return xmlData;
        }
        /// <summary>
        /// Adds a connector to a mechanical system whose classification matches the connector's
        /// duct system type. It becomes base equipment when the system has none, otherwise an
        /// ordinary member. Returns false after a dialog on a mismatch or a Revit failure.
        /// </summary>
        private bool SetConnectorToMechanicalSystem(Connector connector, MechanicalSystem system)
        {
            MechanicalSystemType mechanicalSystemType = (MechanicalSystemType)UiDoc.Document.GetElement(system.GetTypeId());
            // The two enums are compared as integers, so a match depends on both numbering the
            // system kinds alike.
            if ((int)mechanicalSystemType.SystemClassification != (int)connector.DuctSystemType)
            {
                TaskDialog.Show("Base Equipment", "Cannot set base equipment to mechanical system.");
                return false;
            }

            using (Transaction trans = new Transaction(UiDoc.Document, "Set system"))
            try
            {
                trans.Start();
                if (system.BaseEquipmentConnector == null)
                {
                    system.BaseEquipmentConnector = connector;
                }
                else
                {
                    ConnectorSet cs = new ConnectorSet();
                    cs.Insert(connector);
                    system.Add(cs);
                }
                trans.Commit();
            }
            catch (Exception ex)
            {
                TaskDialog.Show("Set system", "Cannot set the system. " + ex.Message.ToString());
                return false;
            }
            return true;
        }
    }
}

/*
 * Models a Revit air handling unit as three data-contract types: the unit, its components and its
 * connections. The unit serializes itself to XML with its known-type list and installs through
 * InstallToPureRevit. Each component places a family instance and records that element's id.
 * SetComponentIds later gathers those recorded ids and passes them to the unit instance, so
 * components need installing before it runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Media;
using System.Windows;
using System.Windows.Media.Media3D;
using System.Xml.Serialization;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Welvidor.RevitCommonUtils;
using BelviLix.Plugins.Revit.BL;
using BelviLix.Plugins;

namespace BelviLix.Plugins.Models.AHU
{
	[DataContract]
	[KnownType("GetKnownTypes")]
	public class BelviLixAhu : BaseBelviLixAhu
	{
		public BelviLixAhu()
			: base()
		{
			InitializeProperties();
		}

		/// <summary>
		/// Adds this unit and its component type to the base list; InstallToDrw hands the same list
		/// to the XML serializer.
		/// </summary>
		public static List<Type> GetKnownTypes()
		{
			List<Type> known_types = BaseBelviLixAhu.GetKnownTypes();
			known_types.Add(typeof(BelviLixAhu));
			known_types.Add(typeof(BelviLixAhuComponent));

			return known_types;
		}

		public void InitializeProperties()
		{
			// With customer data present the label becomes the customer followed by " AHU"; for
			// customer X it reads "X AHU".
			if (CustomerData != null)
				MagiPartType = string.Format("{0} AHU", CustomerData.Customer);
			else
				MagiPartType = "BelviLix Air Handling Unit";
		}

		/// <summary>
		/// Data contract deserialization skips constructors, so this hook sets MagiPartType before
		/// member data is read.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializingMethod(StreamingContext context)
		{
			InitializeProperties();
		}

		public override bool Install()
		{
			return InstallToDrw(true);
		}

		public override void UpdateData(PluginAhu copyFrom)
		{
			// Both this unit and the source end up automatically updated and deselected, and every
			// source child gets the current document and application for later Revit calls.
			UpdateAction = UpdateActions.Automatic;
			Selected = false;

			copyFrom.UpdateAction = UpdateAction;
			copyFrom.Selected = false;
			copyFrom.Childs.ForEach(c => ((BaseBelviLixAhu)c).AddRevitCommandData(UiDoc, RvtApp));

			if (Instance == null)
				MessageBox.Show("Can not get the air handling unit instance from Revit.", "Update air handling unit data", MessageBoxButton.OK);
		}

		public override bool Compare(PluginAhu ahu)
		{
			if (Name != ahu.Name)
				return false;

			// Counts compared components with no Revit instance; any such child makes the units
			// differ unless the compared unit's update action is None.
			int childrenRemaining = ahu.Childs.Cast<BelviLixAhuComponent>().Where(c => c.Instance == null).ToList().Count();

			if (childrenRemaining > 0 && ahu.UpdateAction != UpdateActions.None)
				return false;

			// Checks run in order (name, unplaced children, main dimensions, connections) and the
			// first failure returns false.
			if (!CompareMainDimensions(ahu))
				return false;

			if (!CompareConnections(ahu))
				return false;

			return true;
		}

		public void SetComponentIds()
		{
			if (Instance == null)
				throw new Exception("Cannot find ahu instance when setting component ids to ahu.");

			// Only children with a non-empty ID and a ComponentId assigned during install
			// contribute.
			List<ElementId> component_ids = Childs.Where(c => c.ID != string.Empty)
				.Cast<BelviLixAhuComponent>().Where(d => d.ComponentId != null).Select(c => c.ComponentId).ToList();

			SetComponentIdsToAhuInstance(Instance, component_ids);
		}

		public void RemoveChildren(UIDocument uiDocument, Autodesk.Revit.ApplicationServices.Application application, bool onlyManualUpdated = false)
		{
			// Walks backwards so RemoveAt does not shift indices still to visit. Without
			// onlyManualUpdated every child is removed. A failed Remove throws, leaving earlier
			// removals done and the rest in place.
			for (int i = Childs.Count - 1; i >= 0; i--)
			{
				BelviLixAhuComponent child = (BelviLixAhuComponent)Childs[i];

				if ((onlyManualUpdated && child.UpdateAction == UpdateActions.ManuallyUpdated) || !onlyManualUpdated)
				{
					child.AddRevitCommandData(uiDocument, application);
					if (child.Remove())
						Childs.RemoveAt(i);
					else
						throw new Exception("Failed to remove external duct component from the drawing.");
				}
			}
		}

		public bool IsConnectedToDucts()
		{
			List<Element> connected_to_duct_ids = new List<Element>();

			// Each connector is matched to the first connection with the same system type id; any
			// duct found is recorded and the connection's status refreshed.
			foreach (var connData in GetConnectors(Instance, this))
			{
				AhuConnection aconn = Connections.FirstOrDefault(c => c.SystemTypeID == connData.SystemTypeID);
				if (aconn != null)
				{
					var duct = GetDuct(aconn);

					if (duct != null)
						connected_to_duct_ids.Add(duct);

					UpdateConnectionStatus(connData, aconn);
				}
			}

			// True only when the found ducts equal the duct connections whose status is set; two
			// such connections and two ducts gives true.
			int neededConnectionCount = Connections.Where(conn => conn.ConnectionType == "duct" && conn.ConnectionStatus).Count();
			int existingConnectionCount = connected_to_duct_ids.Count;

			if (neededConnectionCount == existingConnectionCount)
				return true;

			return false;
		}

		public bool IsCalculated()
		{
			bool b = ValidatePressureDropValues();
			return b;
		}

		protected override bool InstallToDrw(bool move)
		{
			// The serialized XML of this unit is what InstallToPureRevit receives.
			string xmlContent = XmlSerializeUtils.SerializeObject(this, GetKnownTypes().ToArray());

			return InstallToPureRevit(xmlContent);
		}
	}

	[DataContract]
	[KnownType("GetKnownTypes")]
	public class BelviLixAhuComponent : BaseBelviLixAhu
	{
		public BelviLixAhuComponent()
			: base()
		{
			InitializeProperties();
			// Stays null until InstallToDrw places an instance; XmlIgnore keeps it out of the XML.
			ComponentId = null;
		}

		[XmlIgnore]
		public ElementId ComponentId { get; set; }

		public static List<Type> GetKnownTypes()
		{
			List<Type> known_types = BaseBelviLixAhu.GetKnownTypes();
			known_types.Add(typeof(BelviLixAhuComponent));

			return known_types;
		}

		public override bool Install()
		{
			return InstallToDrw(true);
		}

		public override void UpdateData(PluginAhu copyFrom)
		{
			BelviLixAhuComponent mdc = (BelviLixAhuComponent)copyFrom;
			// Copies this component's Revit instance onto the source; the cast throws if the
			// source is not a component.
			mdc.Instance = Instance;
		}

		protected override bool InstallToDrw(bool move)
		{
			// With move false nothing is placed, yet true is still returned.
			if (move)
			{
				List<Element> elements = new List<Element>();

				Welvidor.RevitCommonUtils.CInstanceCreator instCreator = new CInstanceCreator(RvtApp, UiDoc, ElementSymbol);

				elements.AddRange(instCreator.placeInstances(true));

				if (elements.Count > 0)
				{
					// Only the first placed element is used; its parameters are set and its id
					// recorded for SetComponentIds.
					FamilyInstance objectInstance = (FamilyInstance)elements[0];
					SetDuctComponentParameters(objectInstance, this);

					ComponentId = objectInstance.Id;
				}
			}

			return true;
		}

		[OnDeserializing]
		private void OnDeserializingMethod(StreamingContext context)
		{
			InitializeProperties();
		}

		private void InitializeProperties()
		{
			// The fixed label is replaced when customer data exists, and IsComponent marks the
			// object as a component.
			MagiPartType = "BelviLix Component";

			if (CustomerData != null)
				MagiPartType = string.Format("{0} Component", CustomerData.Customer);

			IsComponent = true;
		}
	}

	[KnownType("GetKnownTypes")]
	[DataContract]
	public class BelviLixAhuConnection : AutoCADAhuConnection, IBelviLixConnectionStub
	{
		public BelviLixAhuConnection()
		{ }

		public BelviLixAhuConnection(string id, string system_type, double dim1, double dim2,
				Point3D pos_mp, Vector3D dir_mp, Vector3D nor_mp, string connection_type)
			: base(id, system_type, dim1, dim2, pos_mp, dir_mp, nor_mp, connection_type)
		{ }


		/// <summary>
		/// Returns 0 for circular connections and 1 otherwise.
		/// </summary>
		public int ShapeID { get { return IsCircular() ? 0 : 1; } }

		public static List<Type> GetKnownTypes()
		{
			return new List<Type> { typeof(BelviLixAhuConnection) };
		}

		/// <summary>
		/// Explicit interface implementations
		/// </summary>
		double IBelviLixConnectionStub.Diameter { get { return base.Diameter; } }
		double IBelviLixConnectionStub.Width { get { return base.Width; } }
		double IBelviLixConnectionStub.Height { get { return base.Height; } }

	}
}

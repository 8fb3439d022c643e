/*
 * Translates between Qpd part classes, Qpd categories and Revit built-in categories, and opens a
 * Qpd database. Names map to part class ids, and ids map to short CID codes. Old-style CID codes
 * map back to names for a small subset. A part class id reaches a Revit category in two hops:
 * CQpd.icf first turns it into a Qpd category, then a switch turns that category into a
 * BuiltInCategory. All members are static and share no state, so they can be called in any order.
 * Unmapped input throws InvalidOperationException in every mapping except partClassIDToCID, which
 * returns an empty string.
 */
using System;
using Autodesk.Revit;
using Autodesk.Revit.DB;

////////////////////////////////////////////////////////////////////////////
///
/// In this file is Qpd specific utilities
/// These functions that defines a mapping from a string id to a Revit type are not in the WelvidorLib nor in this RevitCommonUtils because they are Qpd specific
/// Not very pretty .dll dependencies as a result ...
///
////////////////////////////////////////////////////////////////////////////

namespace Welvidor.RevitCommonUtils
{
	/// <summary>
	/// Stateless holder of static lookups; each mapping is a fixed table written as a switch or an
	/// if-chain, so adding a part class means editing every table it should appear in.
	/// </summary>
	public class QpdUtils
	{

		#region Utility_methods

		/// <summary>
		/// Takes a plain int and compares it against the CQpd.categoryId values cast to int, so any
		/// integer is accepted as input; only the listed values produce a result.
		/// </summary>
		static public Autodesk.Revit.DB.BuiltInCategory getBuiltInCategory (int categoryId)
		{
			switch (categoryId) {

				// Undefined is not an error here: it returns BuiltInCategory.INVALID, which
				// callers must test for, whereas an id with no case throws below.
				case (int) CQpd.categoryId.cidUndefined: return BuiltInCategory.INVALID;

				// Air
				case (int) CQpd.categoryId.cidDuct: return BuiltInCategory.OST_DuctCurves;
				case (int) CQpd.categoryId.cidFlexDuct: return BuiltInCategory.OST_FlexDuctCurves;
				case (int) CQpd.categoryId.cidDuctFitting: return BuiltInCategory.OST_DuctFitting;
				case (int) CQpd.categoryId.cidDuctAccessory: return BuiltInCategory.OST_DuctAccessory;
				case (int) CQpd.categoryId.cidAirTerminal: return BuiltInCategory.OST_DuctTerminal;

				// Water
				case (int) CQpd.categoryId.cidPipe: return BuiltInCategory.OST_PipeCurves;
				case (int) CQpd.categoryId.cidFlexPipe: return BuiltInCategory.OST_FlexPipeCurves;
				case (int) CQpd.categoryId.cidPipeFitting: return BuiltInCategory.OST_PipeFitting;
				case (int) CQpd.categoryId.cidPipeAccessory: return BuiltInCategory.OST_PipeAccessory;

				case (int) CQpd.categoryId.cidMechanicalEquipment: return BuiltInCategory.OST_MechanicalEquipment;
				case (int) CQpd.categoryId.cidPlumbingFixture: return BuiltInCategory.OST_PlumbingFixtures;
				case (int) CQpd.categoryId.cidSprinkler: return BuiltInCategory.OST_Sprinklers;

				// Security, communications
				case (int) CQpd.categoryId.cidCommunicationDevice: return BuiltInCategory.OST_CommunicationDevices;
				// TeleDevice and TelephoneDevice are separate Qpd categories and land in different
				// Revit categories (data devices versus telephone devices).
				case (int) CQpd.categoryId.cidTeleDevice: return BuiltInCategory.OST_DataDevices;
				case (int) CQpd.categoryId.cidFireAlarmDevice: return BuiltInCategory.OST_FireAlarmDevices;
				case (int) CQpd.categoryId.cidNurseCallDevice: return BuiltInCategory.OST_NurseCallDevices;
				case (int) CQpd.categoryId.cidSecurityDevice: return BuiltInCategory.OST_SecurityDevices;
				case (int) CQpd.categoryId.cidTelephoneDevice: return BuiltInCategory.OST_TelephoneDevices;

				// Power
				case (int) CQpd.categoryId.cidElectricalEquipment: return BuiltInCategory.OST_ElectricalEquipment;
				case (int) CQpd.categoryId.cidElectricalFixture: return BuiltInCategory.OST_ElectricalFixtures;
				case (int) CQpd.categoryId.cidLightingDevice: return BuiltInCategory.OST_LightingDevices;
				case (int) CQpd.categoryId.cidLightingFixture: return BuiltInCategory.OST_LightingFixtures;
				case (int) CQpd.categoryId.cidCableTray: return BuiltInCategory.OST_CableTray;
				case (int) CQpd.categoryId.cidCableTrayFitting: return BuiltInCategory.OST_CableTrayFitting;
				case (int) CQpd.categoryId.cidConduit: return BuiltInCategory.OST_Conduit;
				case (int) CQpd.categoryId.cidConduitFitting: return BuiltInCategory.OST_ConduitFitting;
				// A circuit pattern maps to the Revit electrical circuit category rather than to a
				// device or fixture category.
				case (int) CQpd.categoryId.cidCircuitPattern: return BuiltInCategory.OST_ElectricalCircuit;

				// Common
				case (int) CQpd.categoryId.cidGenericModel: return BuiltInCategory.OST_GenericModel;

				// Reached by any id not listed above, including values that are not members of
				// CQpd.categoryId at all.
				default:
					throw new System.InvalidOperationException ("Category mapping not found");
			}

		}

		/// <summary>
		/// Get a legal Revit builtin CategoryId from a Qpd partClassId
		/// Note that it is translated in two steps
		/// </summary>
		/// <param name="partClassId">Qpd partClassId</param>
		/// <returns></returns>
		static public Autodesk.Revit.DB.BuiltInCategory getDefaultBuiltInCategory (int partClassId)
		{
			// Casting an int to an enum does not check that the value is a defined member, so an
			// out-of-range id passes this line unchanged.
			CQpd.partClassId qpdPartClassId = (CQpd.partClassId) partClassId;
			CQpd.categoryId qpdCategoryId = CQpd.icf (qpdPartClassId);
			// The second hop goes through getBuiltInCategory, so a category with no Revit mapping
			// throws there, and cidUndefined comes back as INVALID.
			return getBuiltInCategory ((int) qpdCategoryId);
		}


		/// <summary>
		/// Maps a product database part class name to its Qpd part class id. Matching is exact and
		/// case sensitive; an empty or unknown name throws, and a null name also falls through to
		/// the throw.
		/// </summary>
		/// <summary>
		/// Opens the product database (qpd) with its dictionary (ddq) into qb, with the library's
		/// own reader (QpdDatabase).
		/// </summary>
		static public unsafe bool openQb (CQbase* qb, string ddqFileName, string qpdFileName, bool readOnly)
		{
			// The boolean result is passed straight through from QpdDatabase.open; qb is a raw
			// pointer, so the caller needs an unsafe context and must keep the pointed-to CQbase
			// alive for the call.
			return QpdDatabase.open (qb, ddqFileName, qpdFileName);
		}

		/// <summary>
		/// Names follow a letter prefix by discipline: d for air, h for heating and gas, w for
		/// domestic water, e for electrical, t for telecom and automation, s for sewer; a few names
		/// such as CoolingBeamType, FanCoilUnitType, OtherPartType and SupportAndHanger have none.
		/// </summary>
		static public int partClassNameToId (string partClassName)
		{
			int partClassId;

			// Each test is an ordinal string equality, and every name appears once, so the order
			// of the branches does not change the result.
			if (partClassName == "dSupplyType") {
				partClassId = (int) CQpd.partClassId.pciRectangularSupplyDuct;
			} else if (partClassName == "dExtractType") {
				partClassId = (int) CQpd.partClassId.pciRectangularExtractDuct;
			} else if (partClassName == "dOutdoorType") {
				partClassId = (int) CQpd.partClassId.pciRectangularOutdoorDuct;
			} else if (partClassName == "dExhaustType") {
				partClassId = (int) CQpd.partClassId.pciRectangularExhaustDuct;
			} else if (partClassName == "dFireDamperType") {
				partClassId = (int) CQpd.partClassId.pciRectangularFireDamper;
			} else if (partClassName == "dFlowDamperType") {
				partClassId = (int) CQpd.partClassId.pciAirFlowDamper;
			} else if (partClassName == "dOtherComponentType") {
				partClassId = (int) CQpd.partClassId.pciOtherComponent;
			} else if (partClassName == "dSilencerType") {
				partClassId = (int) CQpd.partClassId.pciSilencer;
			} else if (partClassName == "CoolingBeamType") {
				// A cooling beam is stored as the generic air terminal class. Its round trip
				// works: partClassIDToCID gives "CCB", and partClassCIDToName maps "CCB" back to
				// "CoolingBeamType".
				partClassId = (int) CQpd.partClassId.pciAirTerminal;
			} else if (partClassName == "dOtherPartType") {
				partClassId = (int) CQpd.partClassId.pciOtherDuctPart;
			} else if (partClassName == "dFanType") {
				partClassId = (int) CQpd.partClassId.pciFan;
			} else if (partClassName == "FanCoilUnitType") {
				// pciFanCoilUnit has no case in partClassIDToCID, so this class converts to an
				// empty CID string.
				partClassId = (int) CQpd.partClassId.pciFanCoilUnit;
			} else if (partClassName == "hRadiatorType") {
				partClassId = (int) CQpd.partClassId.pciHeatingRadiator; // Hydroinc radiator
			} else if (partClassName == "hOtherComponentType") {
				// This name yields pciHeatingPipe, whose CID is "HHW". "HHW" is not among the
				// codes partClassCIDToName accepts, so that CID does not convert back to a name.
				partClassId = (int) CQpd.partClassId.pciHeatingPipe;
			} else if (partClassName == "hOtherValveType") {
				partClassId = (int) CQpd.partClassId.pciOtherValve;
			} else if (partClassName == "hRadiatorValveType") {
				partClassId = (int) CQpd.partClassId.pciRadiatorValveType;
			} else if (partClassName == "hStopValveType") {
				partClassId = (int) CQpd.partClassId.pciStopValve;
			} else if (partClassName == "hZoneValveType") {
				partClassId = (int) CQpd.partClassId.pciZoneValve;
			} else if (partClassName == "hOtherDeviceType") {
				partClassId = (int) CQpd.partClassId.pciOtherDevice;
			} else if (partClassName == "hManifoldType") {
				partClassId = (int) CQpd.partClassId.pciManifold;
			} else if (partClassName == "hGasDevice") {
				partClassId = (int) CQpd.partClassId.pciGasDevice;
			} else if (partClassName == "hGasComponent") {
				partClassId = (int) CQpd.partClassId.pciGasComponent;
			} else if (partClassName == "hPumpType") {
				partClassId = (int) CQpd.partClassId.pciPump;
			} else if (partClassName == "wRadiatorType") {
				// Domestic radiators get their own id and the CID "WRD", separate from the
				// hydronic radiator's "HHR".
				partClassId = (int) CQpd.partClassId.pciDomesticHeatingRadiator; // Different from hydroinc heating radiator
			} else if (partClassName == "wSprinklerType") {
				partClassId = (int) CQpd.partClassId.pciSprinkler;
			} else if (partClassName == "wWaterDeviceType") {
				partClassId = (int) CQpd.partClassId.pciWaterDevice; // I suggest its used only for domestic water applications
			} else if (partClassName == "eLuminaireType") {
				partClassId = (int) CQpd.partClassId.pciLight; // Should have been 'Luminaire'
			} else if (partClassName == "eBoxType") {
				partClassId = (int) CQpd.partClassId.pciJunctionBox;
			} else if (partClassName == "eSocketType") {
				partClassId = (int) CQpd.partClassId.pciSocket;
			} else if (partClassName == "eSwitchType") {
				partClassId = (int) CQpd.partClassId.pciSwitch;
			} else if (partClassName == "eHeaterType") {
				partClassId = (int) CQpd.partClassId.pciHeatingElement;
			} else if (partClassName == "eEquipmentType") {
				partClassId = (int) CQpd.partClassId.pciElectricalEquipment;
			} else if (partClassName == "eOtherType") {
				partClassId = (int) CQpd.partClassId.pciOtherElectricalDevice;
			} else if (partClassName == "eSwitchboardType") {
				partClassId = (int) CQpd.partClassId.pciSwitchboard;
			} else if (partClassName == "tMainUnitType") {
				partClassId = (int) CQpd.partClassId.pciMainUnit;
			} else if (partClassName == "tSubUnitType") {
				partClassId = (int) CQpd.partClassId.pciSubUnit;
			} else if (partClassName == "tSocketType") {
				// tSocketType and eSocketType give different ids, pciForYDataDevice and pciSocket,
				// which convert to the CIDs "320" and "120".
				partClassId = (int) CQpd.partClassId.pciForYDataDevice; // Strange name, but SocketType is both for telcom and power
			} else if (partClassName == "tTeleDataType") {
				partClassId = (int) CQpd.partClassId.pciTelephoneAndDataDevice;
			} else if (partClassName == "tAudioVideoType") {
				partClassId = (int) CQpd.partClassId.pciAudioVideoDevice;
			} else if (partClassName == "tSignalType") {
				partClassId = (int) CQpd.partClassId.pciAlarmSignalDevice;
			} else if (partClassName == "tFireType") {
				partClassId = (int) CQpd.partClassId.pciFireDevice;
			} else if (partClassName == "tSecurityType") {
				partClassId = (int) CQpd.partClassId.pciSecurityDevice;
			} else if (partClassName == "tOtherType") {
				partClassId = (int) CQpd.partClassId.pciOtherTechnicalDevice;
			} else if (partClassName == "tSubstationType") {
				// The substation name maps to the sublocation class, whose CID is "371".
				partClassId = (int) CQpd.partClassId.pciSublocation;
			} else if (partClassName == "tControllerType") {
				partClassId = (int) CQpd.partClassId.pciController;
			} else if (partClassName == "tProbeType") {
				partClassId = (int) CQpd.partClassId.pciProbe;
			} else if (partClassName == "tActuatorType") {
				partClassId = (int) CQpd.partClassId.pciActuator;
			} else if (partClassName == "tAutomationType") {
				partClassId = (int) CQpd.partClassId.pciAutomationDevice;
			} else if (partClassName == "sSewerDeviceType") {
				partClassId = (int) CQpd.partClassId.pciSewerDevice;
			} else if (partClassName == "sOtherSewerDeviceType") {
				partClassId = (int) CQpd.partClassId.pciOtherSewerDevice;
			} else if (partClassName == "sOtherComponentType") {
				partClassId = (int) CQpd.partClassId.pciOtherSewerComponent;
			} else if (partClassName == "OtherPartType") {
				partClassId = (int) CQpd.partClassId.pciOtherPart;
			} else if (partClassName == "SupportAndHanger") {
				partClassId = (int) CQpd.partClassId.pciSupportAndHanger;
			} else {
				// Also reached for null or empty input, because == against a string literal is
				// false for both.
				throw new System.InvalidOperationException ("Part class mapping not found");
			}

			// Every branch that does not throw assigns partClassId, so it is definitely assigned
			// here.
			return partClassId;
		}


		// No need to call this one, as its is just used to translate a qpd file, which is old style
		static public string partClassCIDToName (string partClassCID)
		{
			// Accepts 11 codes, case sensitive: the nine A-prefixed air codes, "CCB" and "HXD".
			// For example, "ASD" gives "dSupplyType", which partClassNameToId turns into
			// pciRectangularSupplyDuct; partClassIDToCID then gives "ASD" again.
			string partClassName;
			if (partClassCID == "ASD") {
				partClassName = "dSupplyType";
			} else if (partClassCID == "AED") {
				partClassName = "dExtractType";
			} else if (partClassCID == "AOD") {
				partClassName = "dOutdoorType";
			} else if (partClassCID == "AEX") {
				partClassName = "dExhaustType";
			} else if (partClassCID == "AXF") {
				partClassName = "dFireDamperType";
			} else if (partClassCID == "AFD") {
				partClassName = "dFlowDamperType";
			} else if (partClassCID == "AXS") {
				partClassName = "dSilencerType";
			} else if (partClassCID == "AXW") {
				partClassName = "dOtherComponentType";
			} else if (partClassCID == "AFA") {
				partClassName = "dFanType";
			} else if (partClassCID == "CCB") {
				partClassName = "CoolingBeamType";
			} else if (partClassCID == "HXD") {
				partClassName = "hOtherDeviceType";
			} else {
				// Any other code throws, including the numeric electrical and telecom CIDs such as
				// "110" that partClassIDToCID produces.
				throw new System.InvalidOperationException ("Part class mapping not found");
			}
			return partClassName;
		}


		/// <summary>
		/// This is the reverse direction of the CID table, keyed by the part class id and covering
		/// far more classes than partClassCIDToName.
		/// </summary>
		static public /* cid */ string partClassIDToCID (int partClassid)
		{
			string cid = null;

			// Starting from an empty string means an id with no case returns "" rather than null,
			// so callers can test with an empty check instead of catching an exception.
			cid = "";

			switch (partClassid) {
				case (int) CQpd.partClassId.pciRectangularSupplyDuct: cid = "ASD"; break;
				case (int) CQpd.partClassId.pciRectangularExtractDuct: cid = "AED"; break;
				case (int) CQpd.partClassId.pciRectangularOutdoorDuct: cid = "AOD"; break;
				case (int) CQpd.partClassId.pciRectangularExhaustDuct: cid = "AEX"; break;
				case (int) CQpd.partClassId.pciRectangularFireDamper: cid = "AXF"; break;
				case (int) CQpd.partClassId.pciAirFlowDamper: cid = "AFD"; break;
				case (int) CQpd.partClassId.pciOtherComponent: cid = "AXW"; break;
				case (int) CQpd.partClassId.pciSilencer: cid = "AXS"; break;
				case (int) CQpd.partClassId.pciAirTerminal: cid = "CCB"; break;
				case (int) CQpd.partClassId.pciFan: cid = "AFA"; break;

				// Heating and gas codes start with H, water codes with W, sewer codes with S, and
				// air codes with A.
				case (int) CQpd.partClassId.pciHeatingRadiator: cid = "HHR"; break;
				case (int) CQpd.partClassId.pciHeatingPipe: cid = "HHW"; break;
				// "HV_" is the catch-all valve code; the specific valve types use a third letter
				// instead, as in "HVR", "HVS" and "HVZ".
				case (int) CQpd.partClassId.pciOtherValve: cid = "HV_"; break;
				case (int) CQpd.partClassId.pciRadiatorValveType: cid = "HVR"; break;
				case (int) CQpd.partClassId.pciStopValve: cid = "HVS"; break;
				case (int) CQpd.partClassId.pciZoneValve: cid = "HVZ"; break;
				case (int) CQpd.partClassId.pciOtherDevice: cid = "HXD"; break;
				case (int) CQpd.partClassId.pciGasDevice: cid = "HGS"; break;
				case (int) CQpd.partClassId.pciGasComponent: cid = "HGC"; break;

				case (int) CQpd.partClassId.pciDomesticHeatingRadiator: cid = "WRD"; break;
				case (int) CQpd.partClassId.pciWaterDevice: cid = "WWD"; break;
				case (int) CQpd.partClassId.pciSewerDevice: cid = "SFW"; break;
				case (int) CQpd.partClassId.pciOtherSewerDevice: cid = "SOW"; break;
				case (int) CQpd.partClassId.pciOtherSewerComponent: cid = "SXW"; break;

                // The sprinkler is grouped with the W codes, so its CID is "WSP".
                case (int) CQpd.partClassId.pciSprinkler: cid = "WSP"; break;

				// Electrical classes use three-digit numeric strings in the 1xx range, ending in
				// "190" for other electrical devices. For example, "eLuminaireType" maps to
				// pciLight, which gives "110".
				case (int) CQpd.partClassId.pciLight: cid = "110"; break; // Should have been 'Luminaire'
				case (int) CQpd.partClassId.pciJunctionBox: cid = "140"; break;
                case (int) CQpd.partClassId.pciSocket: cid = "120"; break;
				case (int) CQpd.partClassId.pciSwitch: cid = "130"; break;
				case (int) CQpd.partClassId.pciHeatingElement: cid = "150"; break;
				case (int) CQpd.partClassId.pciElectricalEquipment: cid = "160"; break;
				case (int) CQpd.partClassId.pciOtherElectricalDevice: cid = "190"; break;

				// Telecom classes use the 3xx range, ending in "390" for the other technical
				// devices.
				case (int) CQpd.partClassId.pciMainUnit: cid = "305"; break;
				case (int) CQpd.partClassId.pciSubUnit: cid = "340"; break;
				case (int) CQpd.partClassId.pciForYDataDevice: cid = "320"; break;
				case (int) CQpd.partClassId.pciTelephoneAndDataDevice: cid = "360"; break;
				case (int) CQpd.partClassId.pciAudioVideoDevice: cid = "355"; break;
				case (int) CQpd.partClassId.pciAlarmSignalDevice: cid = "330"; break;
				case (int) CQpd.partClassId.pciFireDevice: cid = "365"; break;
				case (int) CQpd.partClassId.pciSecurityDevice: cid = "350"; break;
				case (int) CQpd.partClassId.pciOtherTechnicalDevice: cid = "390"; break;

				// The automation group uses 370 to 374, with the general automation device at
				// "370" and the specific kinds numbered 371 to 374.
				case (int) CQpd.partClassId.pciSublocation: cid = "371"; break;
				case (int) CQpd.partClassId.pciController: cid = "372"; break;
				case (int) CQpd.partClassId.pciProbe: cid = "373"; break;
				case (int) CQpd.partClassId.pciActuator: cid = "374"; break;
				case (int) CQpd.partClassId.pciAutomationDevice: cid = "370"; break;

				// Supports and hangers return to a letter code, "SAH".
				case (int) CQpd.partClassId.pciSupportAndHanger: cid = "SAH"; break;

				// Leaves the empty string set above, so unmapped or undefined ids return "" rather
				// than throwing.
				default:
					break;
			}
			return cid;
		}

		#endregion // Utility_methods

	}
}

// The maker's native half as the managed library uses it: the product database (QPD), the
// QMD-to-RFA model, the GM (unit) model and the MCS 2D symbol model. The types are what the code
// points at, with only the fields it reads, in the order it reads them (the native headers and
// their offsets are not in the project); the functions are declared only, from the native half
// "WelvidorNative", which the project does not hold (README, "Native half").
global using CMcSymbolModel = Welvidor.SymbolUtils.Symbol.CMcSymbolModel;
using System;
using System.Runtime.InteropServices;

// Product database handle and the product data read from it; opaque here.
public struct CQbase { }
public struct CQpdSize { }
public struct CQpdDuctSize { }
public struct CFloatArray { }

/// <summary>Product database classification. The database's own numbers are not known here:
/// the members only carry the names the code uses.</summary>
public class CQpd
{
    public enum partClassId
    {
        pciRectangularSupplyDuct, pciRectangularExtractDuct, pciRectangularOutdoorDuct, pciRectangularExhaustDuct,
        pciRectangularFireDamper, pciAirFlowDamper, pciOtherComponent, pciSilencer, pciAirTerminal, pciOtherDuctPart,
        pciFan, pciFanCoilUnit, pciHeatingRadiator, pciHeatingPipe, pciOtherValve, pciRadiatorValveType, pciStopValve,
        pciZoneValve, pciOtherDevice, pciManifold, pciGasDevice, pciGasComponent, pciPump, pciDomesticHeatingRadiator,
        pciSprinkler, pciWaterDevice, pciLight, pciJunctionBox, pciSocket, pciSwitch, pciHeatingElement,
        pciElectricalEquipment, pciOtherElectricalDevice, pciSwitchboard, pciMainUnit, pciSubUnit, pciForYDataDevice,
        pciTelephoneAndDataDevice, pciAudioVideoDevice, pciAlarmSignalDevice, pciFireDevice, pciSecurityDevice,
        pciOtherTechnicalDevice, pciSublocation, pciController, pciProbe, pciActuator, pciAutomationDevice,
        pciSewerDevice, pciOtherSewerDevice, pciOtherSewerComponent, pciOtherPart, pciSupportAndHanger
    }

    public enum categoryId
    {
        cidUndefined, cidDuct, cidFlexDuct, cidDuctFitting, cidDuctAccessory, cidAirTerminal, cidPipe, cidFlexPipe,
        cidPipeFitting, cidPipeAccessory, cidMechanicalEquipment, cidPlumbingFixture, cidSprinkler,
        cidCommunicationDevice, cidTeleDevice, cidFireAlarmDevice, cidNurseCallDevice, cidSecurityDevice,
        cidTelephoneDevice, cidElectricalEquipment, cidElectricalFixture, cidLightingDevice, cidLightingFixture,
        cidCableTray, cidCableTrayFitting, cidConduit, cidConduitFitting, cidCircuitPattern, cidGenericModel
    }

    /// <summary>The category of a part class.</summary>
    [DllImport("WelvidorNative")] public static extern categoryId icf(partClassId partClass);
}

public enum QadGeometryType { QmdGeometryType_Unknown, QmdGeometryType_Static, QmdGeometryType_Parametric }
public enum QadFamilyBasedOnHostType { QmdFamilyBasedOnHostType_NONE_FreeStanding, QmdFamilyBasedOnHostType_FACE }
public enum QmdOpeningCutHexReferenceType { QmdOpeningCutHexReferenceType_NONE }
public enum QpdGeometrySizingMode { QmdGeometrySizingMode_NONE }

/// <summary>Which items the QMD model drops when its geometry is built; combined as flags.</summary>
[Flags]
public enum QmodelGeometryBuildFalg
{
    DropAllNotExistingItems = 1, DropUserAdded = 2, DropInconsistentCatalog = 4, DropAllCatUserItems = 8
}

public static unsafe class QpdNative
{
    [DllImport("WelvidorNative")] public static extern void setDuctSize(CQpdDuctSize* ductSize, short width, short height);
    [DllImport("WelvidorNative")] public static extern void setDuctWidth(CQpdDuctSize* ductSize, short width);
}

// QMD-to-RFA model: the solids and connectors of a product's QMD geometry.
public struct CQmodel { }
public struct CQmrDsgPlane { }

public unsafe struct CQmodelRfa
{
    public CQmrSolid* pSolidTree;
    public CQmrConnectionPoint* m_pConnSet;
}

public unsafe struct CQmrSolid
{
    public enum solidTypeId { extrusion, blend, revolve, sweep, swept_blend }
    public struct Path { public int profileIndex; }
    public struct ExtrusionSolid { public double dfLength; }

    public solidTypeId solidType;
    public CQmrSolid* pPrev;
    public int iProfileCount;
    public CQmrProfileCurve** ppProfileList;
    public Path m_path;
    public ExtrusionSolid extrusion_solid;

    [DllImport("WelvidorNative", EntryPoint = "CQmrSolid_getQmdPrimitiveId")]
    public static extern int getQmdPrimitiveId(CQmrSolid* solid);
}

public unsafe struct CQmrConnectionPoint
{
    public int iQmdPrimitiveId;
    public int iSizeA;
    public int iSizeB;
    public CQmrConnectionPoint* pNext;

    [DllImport("WelvidorNative", EntryPoint = "CQmrConnectionPoint_getQmdPrimitiveId")]
    public static extern int getQmdPrimitiveId(CQmrConnectionPoint* connector);
    [DllImport("WelvidorNative")] [return: MarshalAs(UnmanagedType.U1)] public static extern bool isRound(CQmrConnectionPoint* connector);
    [DllImport("WelvidorNative")] [return: MarshalAs(UnmanagedType.U1)] public static extern bool isRect(CQmrConnectionPoint* connector);
}

public unsafe struct CQmrProfileCurve
{
    [DllImport("WelvidorNative", EntryPoint = "CQmrProfileCurve_getQmdPrimitiveId")]
    public static extern int getQmdPrimitiveId(CQmrProfileCurve* curve);
    [DllImport("WelvidorNative")] [return: MarshalAs(UnmanagedType.U1)] public static extern bool isArc(CQmrProfileCurve* curve);
    [DllImport("WelvidorNative")] [return: MarshalAs(UnmanagedType.U1)] public static extern bool isEllipse(CQmrProfileCurve* curve);
}

public static unsafe class FormRfaVariables
{
    [DllImport("WelvidorNative")] public static extern CQmrDsgPlane* getDsgPlane(CQmodelRfa* model, int planeId);
    [DllImport("WelvidorNative")] public static extern sbyte* getDsgPlnOffsetVariableName(CQmrDsgPlane* plane);
}

public static class CQmd2013ToRfa
{
    /// <summary>Above 0, constraints are added even where Revit dimensions the sketch itself.
    /// The conversion sets it; nothing in the project does, so it stays 0.</summary>
    public static int overrideRevitAutoDim;
}

public static unsafe class MQmrdEx
{
    [DllImport("WelvidorNative")] public static extern int getRefId(CQmodelRfa* model, int csId);
}

public static unsafe class CQmrdEx
{
    [DllImport("WelvidorNative")] public static extern int getCsId(CQmrSolid* solid);
}

public static unsafe class CQmdToRfaConnectorManager
{
    [DllImport("WelvidorNative")] [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool connectorExist(CQmodelRfa* model, CQmrConnectionPoint* connector);
}

// GM model: the geometry of an air handling unit.
public unsafe struct CGmModel
{
    public static ref CGmModel FromPtr(CGmModel* model) => ref *model;

    /// <summary>Releases the model: the release of GmModelNative under its other name.</summary>
    public void FinalRelease()
    {
        fixed (CGmModel* model = &this) GmModelNative.gmModel_release(model);
    }
}

public struct CGmConnectionPoint { }

public static unsafe class GmModelNative
{
    [DllImport("WelvidorNative")] public static extern void gmModel_release(CGmModel* model);
}

// MCS 2D symbol model; 72 bytes, the size the other build's DisposeSymbolModel frees. The library
// names it both qualified and not: the global alias above resolves both.
namespace Welvidor.SymbolUtils.Symbol
{
    [StructLayout(LayoutKind.Sequential, Size = 72)] public struct CMcSymbolModel { }
}

public static unsafe class SymbolNative
{
    [DllImport("WelvidorNative")] public static extern int getTypeId(CGmConnectionPoint* connectionPoint);
}

public static unsafe class CSymbolUtils
{
    [DllImport("WelvidorNative")] public static extern void deleteSymbolModel(CMcSymbolModel* model);
}

/// <summary>A Win32 window handle; only held.</summary>
public struct HWND__ { }

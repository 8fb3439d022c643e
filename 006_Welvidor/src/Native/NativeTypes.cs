// The maker's native half as the managed library uses it: the product database (QPD), the
// QMD-to-RFA model, the GM (unit) model and the MCS 2D symbol model. The types are what the code
// points at, with only the fields it reads, in the order it reads them (the native headers and
// their offsets are not in the project); the functions are declared only, from the native half
// "WelvidorNative", which the project does not hold (README, "Native half").
global using CMcSymbolModel = Welvidor.SymbolUtils.Symbol.CMcSymbolModel;
using System;
using System.Runtime.InteropServices;

// Product database handle and the product data read from it. The database itself is read by
// the library's managed reader (QpdDatabase); the handle names the open database.
public struct CQbase { public int handle; }
public struct CQpdSize { public short width; public short height; public short length; }
public struct CQpdDuctSize { public short width; public short height; }
public unsafe struct CFloatArray { public int count; public fixed float values[8]; }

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
    public static categoryId icf(partClassId partClass)
    {
        switch (partClass)
        {
            case partClassId.pciRectangularSupplyDuct:
            case partClassId.pciRectangularExtractDuct:
            case partClassId.pciRectangularOutdoorDuct:
            case partClassId.pciRectangularExhaustDuct:
                return categoryId.cidDuct;
            case partClassId.pciRectangularFireDamper:
            case partClassId.pciAirFlowDamper:
            case partClassId.pciSilencer:
            case partClassId.pciOtherComponent:
            case partClassId.pciOtherDuctPart:
                return categoryId.cidDuctAccessory;
            case partClassId.pciAirTerminal:
                return categoryId.cidAirTerminal;
            case partClassId.pciFan:
            case partClassId.pciFanCoilUnit:
            case partClassId.pciHeatingRadiator:
            case partClassId.pciDomesticHeatingRadiator:
            case partClassId.pciPump:
            case partClassId.pciOtherDevice:
            case partClassId.pciManifold:
            case partClassId.pciGasDevice:
            case partClassId.pciWaterDevice:
            case partClassId.pciHeatingElement:
            case partClassId.pciMainUnit:
            case partClassId.pciSubUnit:
                return categoryId.cidMechanicalEquipment;
            case partClassId.pciHeatingPipe:
                return categoryId.cidPipe;
            case partClassId.pciOtherValve:
            case partClassId.pciRadiatorValveType:
            case partClassId.pciStopValve:
            case partClassId.pciZoneValve:
            case partClassId.pciGasComponent:
                return categoryId.cidPipeAccessory;
            case partClassId.pciSprinkler:
                return categoryId.cidSprinkler;
            case partClassId.pciSewerDevice:
            case partClassId.pciOtherSewerDevice:
                return categoryId.cidPlumbingFixture;
            case partClassId.pciOtherSewerComponent:
                return categoryId.cidPipeFitting;
            case partClassId.pciLight:
                return categoryId.cidLightingFixture;
            case partClassId.pciSwitch:
                return categoryId.cidLightingDevice;
            case partClassId.pciJunctionBox:
            case partClassId.pciSocket:
                return categoryId.cidElectricalFixture;
            case partClassId.pciElectricalEquipment:
            case partClassId.pciSwitchboard:
            case partClassId.pciController:
                return categoryId.cidElectricalEquipment;
            case partClassId.pciForYDataDevice:
            case partClassId.pciTelephoneAndDataDevice:
                return categoryId.cidTeleDevice;
            case partClassId.pciAudioVideoDevice:
                return categoryId.cidCommunicationDevice;
            case partClassId.pciAlarmSignalDevice:
            case partClassId.pciFireDevice:
                return categoryId.cidFireAlarmDevice;
            case partClassId.pciSecurityDevice:
                return categoryId.cidSecurityDevice;
            case partClassId.pciOtherElectricalDevice:
            case partClassId.pciOtherTechnicalDevice:
            case partClassId.pciProbe:
            case partClassId.pciActuator:
            case partClassId.pciAutomationDevice:
                return categoryId.cidElectricalFixture;
            case partClassId.pciSupportAndHanger:
            case partClassId.pciOtherPart:
            case partClassId.pciSublocation:
                return categoryId.cidGenericModel;
            default:
                return categoryId.cidUndefined;
        }
    }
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

/// <summary>Duct sizes of a product (millimetres).</summary>
public static unsafe class QpdNative
{
    public static void setDuctSize(CQpdDuctSize* ductSize, short width, short height)
    {
        ductSize->width = width;
        ductSize->height = height;
    }

    public static void setDuctWidth(CQpdDuctSize* ductSize, short width)
    {
        ductSize->width = width;
    }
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
    /// <summary>The name of the symbol, null-terminated; the symbol's drawing is the native half's.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 72)] public unsafe struct CMcSymbolModel { public fixed sbyte name[72]; }
}

public static unsafe class SymbolNative
{
    [DllImport("WelvidorNative")] public static extern int getTypeId(CGmConnectionPoint* connectionPoint);
}

public static unsafe class CSymbolUtils
{
    /// <summary>A symbol model of that name, in unmanaged memory (freed by deleteSymbolModel).</summary>
    public static CMcSymbolModel* newSymbolModel(string name)
    {
        var model = (CMcSymbolModel*)Marshal.AllocHGlobal(sizeof(CMcSymbolModel));
        byte[] bytes = System.Text.Encoding.ASCII.GetBytes(name ?? string.Empty);
        int n = Math.Min(bytes.Length, 71);
        for (int i = 0; i < n; i++) model->name[i] = (sbyte)bytes[i];
        model->name[n] = 0;
        return model;
    }

    public static void deleteSymbolModel(CMcSymbolModel* model)
    {
        Marshal.FreeHGlobal((IntPtr)model);
    }
}

/// <summary>A Win32 window handle; only held.</summary>
public struct HWND__ { }

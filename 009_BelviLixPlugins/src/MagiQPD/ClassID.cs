// 
// definitions file for object identifiers
//

namespace MagiQPD
{
//=============================================================
// enumerations

// enumeration defining the BelviLix class
public enum ClassID : uint
{
/// <summary>
/// Each value identifies a record class in product definition files. The values must stay unique
/// and unchanged, or files already written will no longer resolve.
/// </summary>
QpdHeader = 0x303030, /** Definition file header */
qpdManufacturer = 0x464D30, /** Definition of a manufacturer */
qpdProductGroup = 0x475030, /** Definition of a product group */
qpdPropertyValueDef = 0x565030, /** Property value definition */
StandardText = 0x545330, /** Standard text definition */
/// <summary>
/// Electrical device part types.
/// </summary>
eSwitchboardType = 0x353031, /** Switchboard part type definition */
eLuminaireType = 0x303131, /** Luminaire part type definition */
eSocketType = 0x303231, /** Socket part type definition */
eSwitchType = 0x303331, /** Switch part type definition */
eBoxType = 0x303431, /** Box part type definition */
eHeaterType = 0x303531, /** Heater part type definition */
eEquipmentType = 0x303631, /** Equipment part type definition */
eOtherType = 0x303931, /** Other electrical device part type definition */
/// <summary>
/// Tele-data and automation device part types.
/// </summary>
tMainUnitType = 0x353033, /** Main unit part type definition */
tSocketType = 0x303233, /** Socket part type definition */
tSignalType = 0x303333, /** Signal device part type definition */
tSubUnitType = 0x303433, /** Sub-Unit part type definition */
tSecurityType = 0x303533, /** Security device part type definition */
tAudioVideoType = 0x353533, /** Audio-Video part type definition */
tTeleDataType = 0x303633, /** Tele-Data part type definition */
tFireType = 0x353633, /** Fire-alarm device part type definition */
tAutomationType = 0x303733, /** Automation device part type definition */
tSubstationType = 0x313733, /** Telephone-Data substation part type definition */
tControllerType = 0x323733, /** Controller part type definition */
tProbeType = 0x333733, /** Probe part type definition */
tActuatorType = 0x343733, /** Actuator part type definition */
tOtherType = 0x303933, /** Other Tele-Data device part type definition */
/// <summary>
/// Air-side ventilation components.
/// </summary>
absorptionMaterial = 0x4D4241, /** Sound absorption material definition */
dCleaningCoverType = 0x434341, /** Duct cleaning cover (access panel) part type definition */
dExtractType = 0x444541, /** Exhaust-air terminal part type definition */
dExhaustType = 0x584541, /** Kitchen cooker hood part type definition */
dFanType = 0x414641, /** Fan part type definition */
dFlowDamperType = 0x444641, /** Flow damper part type definition */
dOutdoorType = 0x444F41, /** Fresh-air wall cap part type definition */
dOutdoorGrilleType = 0x474F41, /** Fresh-air louvre part type definition */
dPlenumType = 0x445041, /** Plenum part type definition */
dSupplyType = 0x445341, /** Supply-air terminal part type definition */
dTransferGrilleType = 0x475441, /** Transfer-air terminal part type definition */
dFireDamperType = 0x465841, /** Fire damper part type definition */
dSilencerType = 0x535841, /** Silencer part type definition */
dOtherComponentType = 0x575841, /** Other component type definition */
/// <summary>
/// Duct parts. The fixed-angle elbows are separate from the generic elbow.
/// </summary>
de15Type = 0x314242, /** Duct 15 deg elbow part type definition */
de30Type = 0x334242, /** Duct 30 deg elbow part type definition */
de45Type = 0x344242, /** Duct 45 deg elbow part type definition */
de60Type = 0x364242, /** Duct 60 deg elbow part type definition */
de90Type = 0x394242, /** Duct 90 deg elbow part type definition */
dElbowType = 0x5F4242, /** Duct elbow part type definition */
dDuctType = 0x5F4442, /** Duct straight part type definition */
dDuctFlangePartType = 0x504642, /** Duct flange part type definition */
dJointType = 0x5F4A42, /** Duct joint part type definition */
dManifoldType = 0x464D42, /** Duct manifold part type definition */
dOutletType = 0x5F4F42, /** Duct outlet part type definition */
dPlugType = 0x5F5042, /** Duct plug part type definition */
BomReportTemplate = 0x545242, /** Report template definition */
dReductionType = 0x5F5242, /** Duct reduction part type definition */
dSpartType = 0x5F5342, /** Duct spart part type definition */
dTbranchType = 0x5F5442, /** Duct T-branch part type definition */
dXbranchType = 0x5F5842, /** Duct X-branch part type definition */
dYbranchType = 0x5F5942, /** Duct Y-branch part type definition */
dOtherPartType = 0x575A42, /** Other duct part type definition */
/// <summary>
/// Cooling devices and cable trays.
/// </summary>
CoolingBeamType = 0x424343, /** Cooling beam device definition */
FancoilUnitType = 0x434643, /** Fancoil unit device definition */
cableTraySeries = 0x535343, /** Cable tray series definition */
cableTrayBendType = 0x425443, /** Cable tray bend definition */
cableTrayJointType = 0x4A5443, /** Cable tray joint definition */
cableTrayReducerType = 0x525443, /** Cable tray reducter definition */
cableTraySegmentType = 0x535443, /** Cable tray segment definition */
cableTrayTBranchType = 0x545443, /** Cable tray tee branch definition */
cableTrayXBranchType = 0x585443, /** Cable tray cross branch definition */
/// <summary>
/// Dimensioning methods per discipline.
/// </summary>
ductDimMethod = 0x444D44, /** Duct dimensioning method definition */
heatDimMethod = 0x484D44, /** Heating dimensioning method definition */
sprinklerDimMethod = 0x504D44, /** Sprinkler dimensioning method definition */
waterDimMethod = 0x574D44, /** Water dimensioning method definition */
/// <summary>
/// Flange series per discipline.
/// </summary>
ductFlangeSeries = 0x445346, /** Duct flange series definition */
pipeFlangeSeries = 0x505346, /** Pipe flange series definition */
sewerFlangeSeries = 0x535346, /** Sewer flange series definition */
/// <summary>
/// Gas and heating devices and valves.
/// </summary>
hGasComponent = 0x434748, /** Gas component definition */
hGasDevice = 0x534748, /** Gas system device definition */
hRadiatorType = 0x524848, /** Radiator device definition */
hManifoldType = 0x464D48, /** Heating system manifold device definition */
dPumpType = 0x555048, /** Heating system pump part type definition */
hSubstationType = 0x535348, /** Heating (district) substation device definition */
hRadiatorValveType = 0x525648, /** Radiator valve part type definition */
hStopValveType = 0x535648, /** Churn valve part type definition */
hZoneValveType = 0x5A5648, /** Zone valve part type definition */
hOtherValveType = 0x5F5648, /** Heating system valve part type definition */
hOtherDeviceType = 0x445848, /** Heating system device definition */
hOtherComponentType = 0x575848, /** Heating system component other part type definition */
/// <summary>
/// Insulation, liquids, and duct, tube and sewer series.
/// </summary>
InsulationSerie = 0x535349, /** Insulation serie definition */
InsulationType = 0x5F5349, /** Insulation type definition */
LiquidType = 0x54514C, /** Liquid definition */
DuctSerie = 0x53414D, /** Duct serie definition */
TubeSerie = 0x53484D, /** Tube serie definition */
TubeSerieSize = 0x5A484D, /** Tube serie size definition */
SewerSerie = 0x53534D, /** Sewer serie definition */
SewerSerieSize = 0x5A534D, /** Sewer serie size definition */
ObjectIdFormat = 0x46494F, /** Object id format after build bundling definition */
OtherPartType = 0x50544F, /** Other part type definition */
/// <summary>
/// Plumbing parts.
/// </summary>
hPipeElbowType = 0x5F4250, /** Plumbing elbow part type definition */
hPipeType = 0x5F4450, /** Plumbing straight part type definition */
hPipeFlangePartType = 0x504650, /** Plumbing flange part type definition */
hPipeJointType = 0x5F4A50, /** Plumbing joint part type definition */
hPipeOutletType = 0x5F4F50, /** Plumbing outlet part type definition */
hPipePlugType = 0x5F5050, /** Plumbing plug part type definition */
hPipeReductionType = 0x5F5250, /** Plumbing reduction part type definition */
PovSettings = 0x455350, /** POV settings definition */
hPipeTBranchType = 0x5F5450, /** Plumbing T-branch part type definition */
hPipeXBranchType = 0x5F5850, /** Plumbing X-branch part type definition */
xQModel = 0x444D51, /** QModel component definition */
/// <summary>
/// These records are read-only definitions.
/// </summary>
riGeneralData_r = 0x5F4752, /** General data (read-only) */
riTemplate_r = 0x5F4952, /** Parameter set definition (read-only) */
x2DSymbol = 0x443253, /** 2D symbol (read - only) */
/// <summary>
/// Sewer parts.
/// </summary>
SewerBendType = 0x5F4253, /** Sewer bend part type definition */
SewerPipeType = 0x5F4453, /** Sewer straight part type definition */
SewerFlangePartType = 0x504653, /** Sewer flange part type definition */
sSewerDeviceType = 0x574653, /** Sewer device part type definition */
SewerJointType = 0x5F4A53, /** Sewer joint part type definition */
sOtherSewerDeviceType = 0x574F53, /** Sewer device of other than specified type definition */
SewerOutletType = 0x5F4F53, /** Sewer outlet part type definition */
SewerPlugType = 0x5F5053, /** Sewer plug part type definition */
SewerReductionType = 0x5F5253, /** Sewer reduction part type definition */
SewerTBranchType = 0x5F5453, /** Sewer branch part type definition */
sOtherComponentType = 0x575853, /** Sewer other component part type definition */
SewerXBranchType = 0x5F5853, /** Sewer branch part type definition */
/// <summary>
/// System definitions per discipline.
/// </summary>
ductSystem = 0x445953, /** Duct system definition */
electricalSystem = 0x455953, /** Electric system definition */
heatSystem = 0x485953, /** Heat system definition */
sprinklerSystem = 0x505953, /** Sprinkler system definition */
cableRouteSystem = 0x525953, /** Cable rack system definition */
sewerSystem = 0x535953, /** Sewer system definition */
dataSystem = 0x545953, /** Tele-Data system definition */
waterSystem = 0x575953, /** Water system definition */
riTextGroupTemplate_r = 0x5F4754, /** Text group template definition (read only) */
/// <summary>
/// Executables, installation codes and installation packages.
/// </summary>
ExeClass = 0x584556, /** Excecutable part definition */
InstallationCode = 0x434956, /** Installation code definition */
IPClass = 0x504956, /** Installation package definition */
/// <summary>
/// Water system devices.
/// </summary>
wRadiatorType = 0x445257, /** Water system radiator device definition */
wSprinklerType = 0x505357, /** Water system sprinkler device definition */
wWaterDeviceType = 0x445757, /** Water system water device definition */
/// <summary>
/// Has a different value from OtherPartType despite the same description, so the two are distinct
/// classes.
/// </summary>
notConnectedPartType = 0x434E58, /** Other part type definition */
};
}

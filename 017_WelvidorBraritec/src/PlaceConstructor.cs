/*
 * Maps a project XML of blocks holding mtext, texts, lights, devices and hoods onto serializable
 * classes, and places one such item at a time as a Revit family instance.
 * CHood.CreateFamilyInstance drives the placement. insertFamilyInstance builds an XmlCreateFamily
 * request from the item and the constructor's file paths, serializes it to a memory stream for
 * CPluginFamilyCreator, parses the item's position, direction and normal strings, then places and
 * orients the instance on the stored level. Devices of the supply and extract classes then get
 * their airflow written. Supply devices also get a quarter turn about the point kept in
 * m_location, so that turn depends on the insertion that ran just before it. LevelComparer
 * separately orders levels by elevation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Serialization;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Windows.Forms;
using Welvidor.RevitCommonUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using ApplicationServices = Autodesk.Revit.ApplicationServices;

namespace Welvidor.Braritec
{
   /// <summary>
   /// Holds one mtext element of a block: the element's text content goes to mtext and each other
   /// property maps to a lowercase attribute. Every value stays a string, so a malformed number is
   /// not rejected while reading; conversion happens only where a caller parses it.
   /// </summary>
   public class XmlMtext
   {
      private string mMtext;
      private string mFlowdirection;
      private string mAttachment;
      private string mWidth;
      private string mRotation;
      private string mTextheight;
      private string mNormal;
      private string mDirection;
      private string mPosition;

      /// <summary>
      /// XmlText makes this property the element's inner text rather than a child element;
      /// XmlSerializer allows only one member per class in that role.
      /// </summary>
      [System.Xml.Serialization.XmlText]
      public string mtext
      {
         get { return mMtext; }
         set { mMtext = value; }
      }

      [System.Xml.Serialization.XmlAttribute("flowdirection")]
      public string Flowdirection
      {
         get { return mFlowdirection; }
         set { mFlowdirection = value; }
      }

      [System.Xml.Serialization.XmlAttribute("attachment")]
      public string Attachment
      {
         get { return mAttachment; }
         set { mAttachment = value; }
      }

      [System.Xml.Serialization.XmlAttribute("width")]
      public string Width
      {
         get { return mWidth; }
         set { mWidth = value; }
      }

      [System.Xml.Serialization.XmlAttribute("rotation")]
      public string Rotation
      {
         get { return mRotation; }
         set { mRotation = value; }
      }

      [System.Xml.Serialization.XmlAttribute("textheight")]
      public string Textheight
      {
         get { return mTextheight; }
         set { mTextheight = value; }
      }

      [System.Xml.Serialization.XmlAttribute("normal")]
      public string Normal
      {
         get { return mNormal; }
         set { mNormal = value; }
      }

      [System.Xml.Serialization.XmlAttribute("direction")]
      public string Direction
      {
         get { return mDirection; }
         set { mDirection = value; }
      }

      [System.Xml.Serialization.XmlAttribute("position")]
      public string Position
      {
         get { return mPosition; }
         set { mPosition = value; }
      }
   }

   /// <summary>
   /// Describes one text element of a block in the same way as XmlMtext: inner text plus string
   /// attributes for rotation, position, height, alignment and alignment point.
   /// </summary>
   public class XmlText
   {
      private string mText;
      private string mXmlRotation;
      private string mXmlPosition;
      private string mXmlHeight;
      private string mXmlAlignment;
      private string mXmlAlignmentpoint;

      [System.Xml.Serialization.XmlText]
      public string text
      {
         get { return mText; }
         set { mText = value; }
      }

      [System.Xml.Serialization.XmlAttribute("rotation")]
      public string Rotation
      {
         get { return mXmlRotation; }
         set { mXmlRotation = value; }
      }
      [System.Xml.Serialization.XmlAttribute("position")]
      public string Position
      {
         get { return mXmlPosition; }
         set { mXmlPosition = value; }
      }

      [System.Xml.Serialization.XmlAttribute("height")]
      public string Height
      {
         get { return mXmlHeight; }
         set { mXmlHeight = value; }
      }

      [System.Xml.Serialization.XmlAttribute("alignment")]
      public string Alignment
      {
         get { return mXmlAlignment; }
         set { mXmlAlignment = value; }
      }

      [System.Xml.Serialization.XmlAttribute("alignmentpoint")]
      public string Alignmentpoint
      {
         get { return mXmlAlignmentpoint; }
         set { mXmlAlignmentpoint = value; }
      }
   }

   /// <summary>
   /// Base for light, device and hood entries. Position, direction and normal are attributes
   /// holding space-separated x y z numbers, and id is also an attribute. The class name, family
   /// and product ids and model parameters are child elements.
   /// </summary>
   [Serializable()]
   public class XmlGeneralProps
   {
      private string mNormal;
      private string mDirection;
      private string mPosition;
      private string mID;
      private string mDdqClassId;
      private string mDdqClassName;
      private string mFamilyId;
      private string mProductId;
      private string mQmdParams;

      /// <summary>
      /// Normal, direction and position are all read by CHood.getXYZ as "x y z" separated by single
      /// spaces with invariant-culture decimals, e.g. "1000 2000 0"; position and normal are scaled
      /// from millimetres to feet, direction is not.
      /// </summary>
      [System.Xml.Serialization.XmlAttribute("normal")]
      public string Normal
      {
         get { return mNormal; }
         set { mNormal = value; }
      }

      [System.Xml.Serialization.XmlAttribute("direction")]
      public string Direction
      {
         get { return mDirection; }
         set { mDirection = value; }
      }

      [System.Xml.Serialization.XmlAttribute("position")]
      public string Position
      {
         get { return mPosition; }
         set { mPosition = value; }
      }

      [System.Xml.Serialization.XmlAttribute("id")]
      public string Id
      {
         get { return mID; }
         set { mID = value; }
      }

      [System.Xml.Serialization.XmlElement("ddq_class_id")]
      public string DdqClassId
      {
         get { return mDdqClassId; }
         set { mDdqClassId = value; }
      }

      /// <summary>
      /// Child element, not attribute; CreateFamilyInstance compares its lowercased value with
      /// dsupplytype and dextracttype to choose device handling, and it becomes the QPDClass name
      /// in the family request.
      /// </summary>
      [System.Xml.Serialization.XmlElement("ddq_class_name")]
      public string DdqClassName
      {
         get { return mDdqClassName; }
         set { mDdqClassName = value; }
      }

      [System.Xml.Serialization.XmlElement("family_id")]
      public string FamilyId
      {
         get { return mFamilyId; }
         set { mFamilyId = value; }
      }

      [System.Xml.Serialization.XmlElement("product_id")]
      public string ProductId
      {
         get { return mProductId; }
         set { mProductId = value; }
      }

      /// <summary>
      /// Copied unchanged into XmlCreateFamily.QModelParams by createFamilyClass.
      /// </summary>
      [System.Xml.Serialization.XmlElement("qmdparams")]
      public string QmdParams
      {
         get { return mQmdParams; }
         set { mQmdParams = value; }
      }
   }

   /// <summary>
   /// Light entry; adds a hood-type attribute plus light and installation ids as child elements.
   /// Its serialized attribute name is IHoodeType, while XmlDevice reads IHoodType, so the two
   /// classes bind different attribute names.
   /// </summary>
   public class XmlLight : XmlGeneralProps
   {
      private string mIHoodType;
      private string mILightId;
      private string mIInstallationId;

      [System.Xml.Serialization.XmlAttribute("IHoodeType")]
      public string IHoodeType
      {
         get { return mIHoodType; }
         set { mIHoodType = value; }
      }

      [System.Xml.Serialization.XmlElement("ILightID")]
      public string ILightID
      {
         get { return mILightId; }
         set { mILightId = value; }
      }

      [System.Xml.Serialization.XmlElement("IInstallationID")]
      public string IInstallationID
      {
         get { return mIInstallationId; }
         set { mIInstallationId = value; }
      }
   }

   /// <summary>
   /// Device entry. In CreateFamilyInstance an object of exactly this type gets extra steps:
   /// classes named dsupplytype or dextracttype in any letter case get AirFlowLs written as duct
   /// flow, and dsupplytype is also given a quarter turn.
   /// </summary>
   [Serializable()]
   [System.Xml.Serialization.XmlType("device", Namespace = "")]
   public class XmlDevice : XmlGeneralProps
   {
      private string mIHoodType;
      private string mSizeIndex;
      private string mInstallationMode;
      private string mRotationAngle;
      private string mAirflowLs;
      private string mCollarLengthMm;
      private string mInfo;
      private string mIDeviceId;
      private string mIAirflowLs;
      private string mIAirflowMs;

      [System.Xml.Serialization.XmlAttribute("IHoodType")]
      public string IHoodType
      {
         get { return mIHoodType; }
         set { mIHoodType = value; }
      }

      [System.Xml.Serialization.XmlElement("size_index")]
      public string SizeIndex
      {
         get { return mSizeIndex; }
         set { mSizeIndex = value; }
      }

      [System.Xml.Serialization.XmlElement("installation_mode")]
      public string InstallationMode
      {
         get { return mInstallationMode; }
         set { mInstallationMode = value; }
      }

      [System.Xml.Serialization.XmlElement("rotation_angle")]
      public string RotationAngle
      {
         get { return mRotationAngle; }
         set { mRotationAngle = value; }
      }

      /// <summary>
      /// Read by addAirflow as an invariant-culture number in litres per second, e.g. "125.5"; a
      /// value that fails to convert makes CreateFamilyInstance return null for supply and extract
      /// devices.
      /// </summary>
      [System.Xml.Serialization.XmlElement("airflow_ls")]
      public string AirFlowLs
      {
         get { return mAirflowLs; }
         set { mAirflowLs = value; }
      }

      [System.Xml.Serialization.XmlElement("collar_length_mm")]
      public string CollarLengthMm
      {
         get { return mCollarLengthMm; }
         set { mCollarLengthMm = value; }
      }

      [System.Xml.Serialization.XmlElement("info")]
      public string Info
      {
         get { return mInfo; }
         set { mInfo = value; }
      }

      [System.Xml.Serialization.XmlElement("IDeviceID")]
      public string IDeviceID
      {
         get { return mIDeviceId; }
         set { mIDeviceId = value; }
      }

      [System.Xml.Serialization.XmlElement("IAirFlow_ls")]
      public string IAirFlowLs
      {
         get { return mIAirflowLs; }
         set { mIAirflowLs = value; }
      }

      [System.Xml.Serialization.XmlElement("IAirFlow_m3h")]
      public string IAirFlowM3h
      {
         get { return mIAirflowMs; }
         set { mIAirflowMs = value; }
      }
   }

   /// <summary>
   /// Hood entry: per-side (east, west, south, north) widths, lengths, start offsets and visibility
   /// flags plus overall dimensions, all as string attributes. Only the names inside the
   /// XmlAttribute arguments decide binding, so LengtSouthMm and LengtNorthMm read LengthSouth_mm
   /// and LengthNorth_mm.
   /// </summary>
   public class XmlHood : XmlGeneralProps
   {
      private string mIHoodType;
      private string mWidthEast;
      private string mLengthEast;
      private string mStartingEast;
      private string mVisibleCoverBoardEast;
      private string mVisibleEast;
      private string mWidthWest;
      private string mStartingWest;
      private string mVisibleCoverBoardWest;
      private string mVisibleWest;
      private string mWidthSouth;
      private string mLengthSouth;
      private string mStartingSouth;
      private string mVisibleCoverBoardSouth;
      private string mVisibleSouth;
      private string mWidthNorth;
      private string mLengthNorth;
      private string mStartingNorth;
      private string mVisibleCoverBoardNorth;
      private string mVisibleNorth;
      private string mIndentation;
      private string mVisibleLogo;
      private string mIHoodId;
      private string mIheightCoverBoard;
      private string mHoodheightOfBottom;
      private string mHoodheightOfTop;
      private string mHoodIheight;
      private string mHoodWidth;
      private string mHoodLength;
      private string mInfo;

      [System.Xml.Serialization.XmlAttribute("IHoodeType")]
      public string IHoodeType
      {
         get { return mIHoodType; }
         set { mIHoodType = value; }
      }

      [System.Xml.Serialization.XmlAttribute("WidthEast_mm")]
      public string WidthEastMm
      {
         get { return mWidthEast; }
         set { mWidthEast = value; }
      }

      [System.Xml.Serialization.XmlAttribute("LengthEast_mm")]
      public string LengthEastMm
      {
         get { return mLengthEast; }
         set { mLengthEast = value; }
      }

      [System.Xml.Serialization.XmlAttribute("StartingEast_mm")]
      public string StartingEastMm
      {
         get { return mStartingEast; }
         set { mStartingEast = value; }
      }

      [System.Xml.Serialization.XmlAttribute("VisibleCoverBoardEast")]
      public string VisibleCoverBoardEast
      {
         get { return mVisibleCoverBoardEast; }
         set { mVisibleCoverBoardEast = value; }
      }

      [System.Xml.Serialization.XmlAttribute("VisibleEast")]
      public string VisibleEast
      {
         get { return mVisibleEast; }
         set { mVisibleEast = value; }
      }

      [System.Xml.Serialization.XmlAttribute("WidthWest_mm")]
      public string WidthWestMm
      {
         get { return mWidthWest; }
         set { mWidthWest = value; }
      }

      [System.Xml.Serialization.XmlAttribute("StartingWest_mm")]
      public string StartingWestMm
      {
         get { return mStartingWest; }
         set { mStartingWest = value; }
      }

      [System.Xml.Serialization.XmlAttribute("VisibleCoverBoardWest")]
      public string VisibleCoverBoardWest
      {
         get { return mVisibleCoverBoardWest; }
         set { mVisibleCoverBoardWest = value; }
      }

      [System.Xml.Serialization.XmlAttribute("VisibleWest")]
      public string VisibleWest
      {
         get { return mVisibleWest; }
         set { mVisibleWest = value; }
      }

      [System.Xml.Serialization.XmlAttribute("WidthSouth_mm")]
      public string WidthSouthMm
      {
         get { return mWidthSouth; }
         set { mWidthSouth = value; }
      }

      [System.Xml.Serialization.XmlAttribute("LengthSouth_mm")]
      public string LengtSouthMm
      {
         get { return mLengthSouth; }
         set { mLengthSouth = value; }
      }

      [System.Xml.Serialization.XmlAttribute("StartingSouth_mm")]
      public string StartingSouthMm
      {
         get { return mStartingSouth; }
         set { mStartingSouth = value; }
      }

      [System.Xml.Serialization.XmlAttribute("VisibleCoverBoardSouth")]
      public string VisibleCoverBoardSouth
      {
         get { return mVisibleCoverBoardSouth; }
         set { mVisibleCoverBoardSouth = value; }
      }

      [System.Xml.Serialization.XmlAttribute("VisibleSouth")]
      public string VisibleSouth
      {
         get { return mVisibleSouth; }
         set { mVisibleSouth = value; }
      }

      [System.Xml.Serialization.XmlAttribute("WidthNorth_mm")]
      public string WidthNorthMm
      {
         get { return mWidthNorth; }
         set { mWidthNorth = value; }
      }

      [System.Xml.Serialization.XmlAttribute("LengthNorth_mm")]
      public string LengtNorthMm
      {
         get { return mLengthNorth; }
         set { mLengthNorth = value; }
      }

      [System.Xml.Serialization.XmlAttribute("StartingNorth_mm")]
      public string StartingNorthMm
      {
         get { return mStartingNorth; }
         set { mStartingNorth = value; }
      }

      [System.Xml.Serialization.XmlAttribute("VisibleCoverBoardNorth")]
      public string VisibleCoverBoardNorth
      {
         get { return mVisibleCoverBoardNorth; }
         set { mVisibleCoverBoardNorth = value; }
      }

      [System.Xml.Serialization.XmlAttribute("VisibleNorth")]
      public string VisibleNorth
      {
         get { return mVisibleNorth; }
         set { mVisibleNorth = value; }
      }

      [System.Xml.Serialization.XmlAttribute("Indentation")]
      public string Indentation
      {
         get { return mIndentation; }
         set { mIndentation = value; }
      }

      [System.Xml.Serialization.XmlAttribute("VisibleLogo")]
      public string VisibleLogo
      {
         get { return mVisibleLogo; }
         set { mVisibleLogo = value; }
      }

      [System.Xml.Serialization.XmlAttribute("IHoodID")]
      public string IHoodId
      {
         get { return mIHoodId; }
         set { mIHoodId = value; }
      }

      [System.Xml.Serialization.XmlAttribute("IHeightCoverBoard_mm")]
      public string IHeightCoverBoardMm
      {
         get { return mIheightCoverBoard; }
         set { mIheightCoverBoard = value; }
      }

      [System.Xml.Serialization.XmlAttribute("HoodHeightOfBottom_mm")]
      public string HoodHeightOfBottomMm
      {
         get { return mHoodheightOfBottom; }
         set { mHoodheightOfBottom = value; }
      }

      [System.Xml.Serialization.XmlAttribute("HoodHeightOfTop_mm")]
      public string HoodHeightOfTopMm
      {
         get { return mHoodheightOfTop; }
         set { mHoodheightOfTop = value; }
      }

      [System.Xml.Serialization.XmlAttribute("HoodIHeight_mm")]
      public string HoodIHeightMm
      {
         get { return mHoodIheight; }
         set { mHoodIheight = value; }
      }

      [System.Xml.Serialization.XmlAttribute("HoodWidth_mm")]
      public string HoodWidthMm
      {
         get { return mHoodWidth; }
         set { mHoodWidth = value; }
      }

      [System.Xml.Serialization.XmlAttribute("HoodLength_mm")]
      public string HoodLengthMm
      {
         get { return mHoodLength; }
         set { mHoodLength = value; }
      }

      /// <summary>
      /// Info is a child element, unlike the other values declared in this class, which are
      /// attributes.
      /// </summary>
      [System.Xml.Serialization.XmlElement("info")]
      public string Info
      {
         get { return mInfo; }
         set { mInfo = value; }
      }
   }

   /// <summary>
   /// One block of the project. Each list uses XmlElement without a wrapper, so repeated text,
   /// light, device and hood elements sit directly under block and collect into the matching list,
   /// while mtext binds to a single object.
   /// </summary>
   [Serializable()]
   public class XmlBlock
   {
      private XmlMtext mXmlMtext;
      private List<XmlText> mXmlText;
      private List<XmlLight> mXmlLights;
      private List<XmlDevice> mXmlDevices;
      private List<XmlHood> mXmlHoods;

      [System.Xml.Serialization.XmlElement("mtext")]
      public XmlMtext Mtext
      {
         set { mXmlMtext = value; }
         get { return mXmlMtext; }
      }

      [System.Xml.Serialization.XmlElement("text")]
      public List<XmlText> Texts
      {
         set { mXmlText = value; }
         get { return mXmlText; }
      }

      [System.Xml.Serialization.XmlElement("light")]
      public List<XmlLight> Lights
      {
         set { mXmlLights = value; }
         get { return mXmlLights; }
      }

      [System.Xml.Serialization.XmlElement("device")]
      public List<XmlDevice> Devices
      {
         set { mXmlDevices = value; }
         get { return mXmlDevices; }
      }

      [System.Xml.Serialization.XmlElement("hood")]
      public List<XmlHood> Hoods
      {
         set { mXmlHoods = value; }
         get { return mXmlHoods; }
      }
   }

   /// <summary>
   /// Top of the hierarchy: a project holds a sequence of block elements, each read into an
   /// XmlBlock.
   /// </summary>
   [Serializable()]
   [System.Xml.Serialization.XmlType("project", Namespace = "")]
   public class XmlProject
   {
      private List<XmlBlock> mXmlBlocks;

      [System.Xml.Serialization.XmlElement("block")]
      public List<XmlBlock> Block
      {
         set { mXmlBlocks = value; }
         get { return mXmlBlocks; }
      }
   }

   [Serializable()]
   [System.Xml.Serialization.XmlType("QPDClass", Namespace = "")]
   public class XmlQPDClass
   {
      private string mName;

      [System.Xml.Serialization.XmlElement("Name")]
      public string Name
      {
         get { return mName; }
         set { mName = value; }
      }
   }

   [Serializable()]
   [System.Xml.Serialization.XmlType("QPD", Namespace = "")]
   public class XmlQPD
   {
      private string mFilename;

      [System.Xml.Serialization.XmlElement("Filename")]
      public string Filename
      {
         get { return mFilename; }
         set { mFilename = value; }
      }
   }

   [Serializable()]
   [System.Xml.Serialization.XmlType("DDQ", Namespace = "")]
   public class XmlDDQ
   {
      private string mFilename;

      [System.Xml.Serialization.XmlElement("Filename")]
      public string Filename
      {
         get { return mFilename; }
         set { mFilename = value; }
      }
   }

   /// <summary>
   /// Request that CHood serializes and hands to CPluginFamilyCreator: class name, product id, two
   /// file names, template folder and model parameters for the item to build.
   /// </summary>
   [Serializable()]
   [System.Xml.Serialization.XmlType("CreateFamily", Namespace = "")]
   public class XmlCreateFamily
   {
      private XmlQPDClass mXmlQPDClass;
      private string mProductID;
      private XmlQPD mXmlQPD;
      private XmlDDQ mXmlDDQ;
      private string mTemplateFolder;
      private string mQModelParams;

      [System.Xml.Serialization.XmlElement("QPDClass")]
      public XmlQPDClass QPDClass
      {
         get { return mXmlQPDClass; }
         set { mXmlQPDClass = value; }
      }

      [System.Xml.Serialization.XmlElement("ProductID")]
      public string ProductID
      {
         get { return mProductID; }
         set { mProductID = value; }
      }

      [System.Xml.Serialization.XmlElement("QPD")]
      public XmlQPD QPD
      {
         get { return mXmlQPD; }
         set { mXmlQPD = value; }
      }

      [System.Xml.Serialization.XmlElement("DDQ")]
      public XmlDDQ DDQ
      {
         get { return mXmlDDQ; }
         set { mXmlDDQ = value; }
      }

      [System.Xml.Serialization.XmlElement("TemplateFolder")]
      public string TemplateFolder
      {
         get { return mTemplateFolder; }
         set { mTemplateFolder = value; }
      }

      [System.Xml.Serialization.XmlElement("QModelParams")]
      public string QModelParams
      {
         get { return mQModelParams; }
         set { mQModelParams = value; }
      }
   }

   /// <summary>
   /// Orders levels by ascending Elevation for sorting, e.g. a level at 0.0 sorts before one at
   /// 10.0; levels at equal elevation return zero.
   /// </summary>
   public class LevelComparer : IComparer<Autodesk.Revit.DB.Level>
   {
      public virtual int Compare(Autodesk.Revit.DB.Level x, Autodesk.Revit.DB.Level y)
      {
         int CmpVal;
         double xELev = x.Elevation;
         double yElev;

         CmpVal = xELev.CompareTo(y.Elevation);

         if (CmpVal != 0)
         {
            return CmpVal;
         }

         yElev = x.Elevation;
         return yElev.CompareTo(y.Elevation);
      }
   }

   /// <summary>
   /// Places items as family instances, all on the level given to the constructor. The application,
   /// document, two files and template folder stored here are shared by every request this object
   /// builds.
   /// </summary>
   public class CHood : IDisposable
   {
      Autodesk.Revit.ApplicationServices.Application m_app;
      UIDocument m_uiDoc;
      /// <summary>
      /// Selects which space-separated token getPosition reads: X index 0, Y index 1, Z index 2.
      /// </summary>
      private enum PositionType { X, Y, Z };
      string m_magiQpdFile;
      string m_braritecFile;
      string m_templateFolder;
      /// <summary>
      /// Origin until an insertion parses a position; rotateInstance pivots around whatever value
      /// the latest insertion left here.
      /// </summary>
      XYZ m_location;
      Level m_level;

      public CHood(Autodesk.Revit.ApplicationServices.Application app, UIDocument uiDoc, string magiQpdFile, string braritecFile, string templateFolder, Level level)
      {
         m_app = app;
         m_uiDoc = uiDoc;
         m_magiQpdFile = magiQpdFile;
         m_braritecFile = braritecFile;
         m_templateFolder = templateFolder;
         m_location = new XYZ();
         m_level = level;
      }

      /// <summary>
      /// Places the instance, then applies device-specific steps. Returns null when placement fails
      /// or when writing the airflow fails; in the second case the placed instance is already
      /// committed and stays in the document.
      /// </summary>
      public FamilyInstance CreateFamilyInstance(XmlGeneralProps props)
      {
         FamilyInstance newInstance = insertFamilyInstance(props);

         if (newInstance == null)
         {
            CJournal.WriteToJournal(m_app, null, "CreateFamilyInstance: insert family instance failed");
            return newInstance;
         }

         // Exact type comparison, so only XmlDevice objects themselves, not lights, hoods or any
         // subclass, reach the airflow and rotation steps.
         if (props.GetType() == typeof(XmlDevice))
         {
            XmlDevice properties = (XmlDevice)props;
            // ToLower makes the class-name match case-insensitive, e.g. "DSupplyType" matches.
            if (properties.DdqClassName.ToLower() == "dsupplytype" || properties.DdqClassName.ToLower() == "dextracttype")
            {
               bool bOk = addAirflow(newInstance, properties.AirFlowLs);

               if (!bOk)
               {
                  return null;
               }
            }

            // Only supply types are rotated, and only after their airflow has been written;
            // extract types keep the orientation set during placement.
            if (properties.DdqClassName.ToLower() == "dsupplytype")
            {
               rotateInstance(newInstance.Id);
            }
         }

         return newInstance;
      }

      /// <summary>
      /// Builds the family from a serialized request, parses position, direction and normal, then
      /// places and orients the instance on m_level. Returns null if the family cannot be created,
      /// a coordinate cannot be parsed, or the document yields no instance; the first and last
      /// cases also show a message box and write to the journal.
      /// </summary>
      private FamilyInstance insertFamilyInstance(XmlGeneralProps props)
      {
         CPluginFamilyCreator familyCreator = null;

         FamilyInstance newInstance = null;
         Autodesk.Revit.DB.Transaction trSave;

         XmlCreateFamily createFamily = createFamilyClass(props);
         MemoryStream ms = serializeCreateFamily(createFamily);

         using (familyCreator = new CPluginFamilyCreator(m_app, m_uiDoc.Document, ms))
         {
            // A null family is the failure checked here; an exception from CreateFamily leaves the
            // using block, which still disposes the creator.
            Autodesk.Revit.DB.FamilySymbol family = familyCreator.CreateFamily();
            if (family != null)
            {
               XYZ direction;
               XYZ normal;
               try
               {
                  // Direction is passed true so it stays unscaled, while position and normal are
                  // converted to feet. A parse error here ends the method after the family was
                  // already created, before any transaction starts.
                  m_location = getXYZ(props.Position, false);
                  direction = getXYZ(props.Direction, true);
                  normal = getXYZ(props.Normal, false);
               }
               catch (System.Exception ex) when (ex is ArgumentException || ex is FormatException || ex is OverflowException)
               {
                  return null;
               }
               trSave = new Autodesk.Revit.DB.Transaction(m_uiDoc.Document, "Place components");
               trSave.Start();
               // Revit requires a family symbol to be active before instances of it are created,
               // and activation must run inside an open transaction.
               family.Activate();

               newInstance = m_uiDoc.Document.Create.NewFamilyInstance(m_location, family, m_level, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
               // Regenerates so the new instance is up to date in the document before the
               // placement is committed.
               m_uiDoc.Document.Regenerate();

               if (newInstance != null)
               {
                  try
                  {
                     // Placement is committed first and the same transaction object is restarted
                     // for the rotation, so an exception while rotating leaves the placed instance
                     // in the document.
                     trSave.Commit();

                     trSave.Start();
                     CInstanceCreator.rotateInstance(newInstance, direction, normal);
                     trSave.Commit();
                  }
                  finally
                  {
                  }
               }
               else
               {
                  // Undoes the activation when no instance was created, so the failed attempt
                  // leaves no change from this transaction.
                  trSave.RollBack();
                  MessageBox.Show("New instance of a family failed", "Braritec Revit Plugin" + " " + "2017.5.1", MessageBoxButtons.OK);
                  CJournal.WriteToJournal(m_app, null, "New instance of a family failed");
               }
            }
            else
            {
               MessageBox.Show("Family creation failed", "Braritec Revit Plugin" + " " + "2017.5.1", MessageBoxButtons.OK);
               CJournal.WriteToJournal(m_app, null, "Family creation failed");
            }
         }

         return newInstance;
      }

      /// <summary>
      /// Turns the element by 1.5707963268 radians, a quarter turn, about a vertical line through
      /// m_location. The axis points along -Z, so seen from above the turn is clockwise. It must
      /// follow insertFamilyInstance, which sets m_location, and runs in its own transaction.
      /// </summary>
      private void rotateInstance(ElementId elementId)
      {
         Autodesk.Revit.DB.Transaction activity = new Autodesk.Revit.DB.Transaction(m_uiDoc.Document, "Rotate dSupplyType");
         activity.Start();
         Line axis = Line.CreateUnbound(m_location, new XYZ(0.0, 0.0, -1.0));
         ElementTransformUtils.RotateElement(m_uiDoc.Document, elementId, axis, 1.5707963268);
         activity.Commit();
      }

      /// <summary>
      /// Fills the request from the item and the constructor's settings: qpd.Filename receives
      /// m_braritecFile and ddq.Filename receives m_magiQpdFile, while class name, product id and
      /// model parameters come from the item.
      /// </summary>
      private XmlCreateFamily createFamilyClass(XmlGeneralProps properties)
      {
         XmlCreateFamily createFamily = new XmlCreateFamily();
         XmlQPDClass qpdClass = new XmlQPDClass();
         XmlQPD qpd;
         XmlDDQ ddq;

         qpd = new XmlQPD();
         ddq = new XmlDDQ();

         qpdClass.Name = properties.DdqClassName;
         qpd.Filename = m_braritecFile;
         ddq.Filename = m_magiQpdFile;

         createFamily.QPDClass = qpdClass;
         createFamily.ProductID = properties.ProductId;
         createFamily.QPD = qpd;
         createFamily.DDQ = ddq;
         createFamily.TemplateFolder = m_templateFolder;
         createFamily.QModelParams = properties.QmdParams;

         return createFamily;
      }

      /// <summary>
      /// Serializes the request to XML in memory; the caller passes the returned stream to the
      /// family creator.
      /// </summary>
      private MemoryStream serializeCreateFamily(XmlCreateFamily createFamily)
      {
         MemoryStream stream;
         XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
         ns.Add("", ""); // eliminates empty namespace
         XmlSerializer xs = new XmlSerializer(typeof(XmlCreateFamily));
         stream = new MemoryStream();
         xs.Serialize(stream, createFamily, ns);
         stream.Position = 0; // the family creator reads from the stream's position

         return stream;
      }

      /// <summary>
      /// Parses all three components of one "x y z" string; a failing component throws, so no
      /// partial XYZ is returned.
      /// </summary>
      private XYZ getXYZ(string position, bool direction)
      {
         double xPos = getPosition(PositionType.X, position, direction);
         double yPos = getPosition(PositionType.Y, position, direction);
         double zPos = getPosition(PositionType.Z, position, direction);

         return new XYZ(xPos, yPos, zPos);
      }


      /// <summary>
      /// Splits the string on single spaces, takes the token for the requested axis and converts it
      /// with invariant culture. For "1000 2000 0" with direction false, X is 1000 × 0.00328084 =
      /// 3.28084 feet and Y is 6.56168. Too few tokens shows a message box and throws
      /// ArgumentException; a conversion error shows a message box, is journaled and is rethrown.
      /// </summary>
      private double getPosition(PositionType positionType, string position, bool direction)
      {
         string diagMsg = "Exception in CHood::getPosition";
         // Consecutive spaces produce empty tokens, so "1000  2000 0" puts an empty string at
         // index 1 and the Y conversion fails.
         string[] result = position.Split(" ".ToCharArray());
         int idx = 0;
         double pos = 0;

         if (positionType == PositionType.Y)
         {
            idx = 1;
            diagMsg = "Exception in CMcConn::getPosition:\nCannot get y position.";
         }
         else if (positionType == PositionType.X)
         {
            idx = 0;
            diagMsg = "Exception in CMcConn::getPosition:\nCannot get x position.";
         }
         else if (positionType == PositionType.Z)
         {
            idx = 2;
            diagMsg = "Exception in CMcConn::getPosition:\nCannot get z position.";
         }

         // A string holding only "1000 2000" passes for X and Y but fails here for Z, since index
         // 2 needs three tokens.
         if (result.Length < (idx + 1))
         {
            MessageBox.Show(diagMsg, "Braritec Revit Plugin" + " " + "2017.5.1", MessageBoxButtons.OK);
            throw new ArgumentException(diagMsg);
         }

         try
         {
            pos = Convert.ToDouble(result[idx].ToString(), System.Globalization.CultureInfo.InvariantCulture);
         }
         catch (System.Exception ex)
         {
            MessageBox.Show(diagMsg + " " + ex.Message, "Braritec Revit Plugin" + " " + "2017.5.1", MessageBoxButtons.OK);
            CJournal.WriteToJournal(m_app, ex, diagMsg);
            // Rethrowing keeps the original FormatException or OverflowException type, which
            // insertFamilyInstance's exception filter checks for.
            throw;
         }

         if (false == direction)
         {
            pos *= 0.00328084; // from Magi view mm to Freet
         }

         return pos;
      }

      /// <summary>
      /// Writes the airflow into the duct flow parameter in litres per second inside its own
      /// transaction. Any exception, including a conversion failure, is journaled and reported as
      /// false rather than thrown.
      /// </summary>
      private bool addAirflow(FamilyInstance componentInstance, string airflowLS)
      {
         try
         {
            // Conversion runs before the transaction starts, so a malformed value such as "12 l/s"
            // fails without opening one; a null string converts to 0.
            double val = Convert.ToDouble(airflowLS, System.Globalization.CultureInfo.InvariantCulture);
            Autodesk.Revit.DB.Transaction trSave;

            trSave = new Autodesk.Revit.DB.Transaction(m_uiDoc.Document, "Add airflow");
            trSave.Start();
            using (CElementParameters elementParameters = new CElementParameters(componentInstance))
            {
               elementParameters.setValue(BuiltInParameter.RBS_DUCT_FLOW_PARAM, val,
                              DisplayUnitType.DUT_LITERS_PER_SECOND);
            }

            trSave.Commit();

         }
         catch (System.Exception ex)
         {
            CJournal.WriteToJournal(m_app, ex, null);
            return false;
         }

         return true;
      }

      /// <summary>
      /// Nothing to release; kept as the virtual hook of the dispose pattern.
      /// </summary>
      protected virtual void Dispose(bool disposing)
      {
      }

      public void Dispose()
      {
         this.Dispose(true);
         GC.SuppressFinalize(this);
      }
   }
}

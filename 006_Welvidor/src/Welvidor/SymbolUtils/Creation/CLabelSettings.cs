using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Welvidor.SymbolUtils.Utility;

namespace Welvidor.SymbolUtils.Creation
{
    /// <summary>
    /// The label elements of one data type in a symbol template.
    /// </summary>
    class CLabelData
    {
        private DataType m_dataType;
        private List<ElementId> m_labelElemIds;

        public CLabelData(DataType dataType)
        {
            m_dataType = dataType;
            m_labelElemIds = new List<ElementId>();
        }

        public DataType dataType
        {
            get { return m_dataType; }
        }

        public List<ElementId> labelElemIds
        {
            get { return m_labelElemIds; }
        }
    }

    /// <summary>
    /// Finds the label instances a symbol template keeps for its texts. The template names each
    /// one by its unique id in a string family parameter of the current type: "LabelIDs_Text" for
    /// text labels, "LabelIDs_Length" for length (angle) labels and "Text_NoteIDs" for text notes.
    /// </summary>
    class CLabelSettings
    {
        private static readonly KeyValuePair<DataType, string>[] s_labelParameters =
        {
            new KeyValuePair<DataType, string>(DataType.Text, "LabelIDs_Text"),
            new KeyValuePair<DataType, string>(DataType.Angle, "LabelIDs_Length"),
            new KeyValuePair<DataType, string>(DataType.TextNote, "Text_NoteIDs")
        };

        private Document m_document;
        private List<CLabelData> m_labels = new List<CLabelData>();

        public Document document
        {
            get { return m_document; }
        }

        /// <summary>
        /// Reads the label parameters of the family document; false when it names no label.
        /// </summary>
        public bool init(Document document)
        {
            m_document = document;
            m_labels.Clear();
            if (document == null || !document.IsFamilyDocument)
            {
                return false;
            }
            foreach (KeyValuePair<DataType, string> labelParameter in s_labelParameters)
            {
                Element label = CSupport.getElement(document, labelParameter.Value);
                if (label != null)
                {
                    CLabelData data = new CLabelData(labelParameter.Key);
                    data.labelElemIds.Add(label.Id);
                    m_labels.Add(data);
                }
            }
            return m_labels.Count > 0;
        }

        /// <summary>
        /// The labels of dType; an empty set when the template has none.
        /// </summary>
        public CLabelData getLabel(DataType dType)
        {
            foreach (CLabelData data in m_labels)
            {
                if (data.dataType == dType)
                {
                    return data;
                }
            }
            return new CLabelData(dType);
        }

        public List<ElementId> getAllElementIds()
        {
            List<ElementId> ids = new List<ElementId>();
            foreach (CLabelData data in m_labels)
            {
                ids.AddRange(data.labelElemIds);
            }
            return ids;
        }

        /// <summary>
        /// Type of the first label instance of dType.
        /// </summary>
        internal FamilySymbol labelSymbol(DataType dType)
        {
            foreach (ElementId id in getLabel(dType).labelElemIds)
            {
                FamilyInstance label = m_document.GetElement(id) as FamilyInstance;
                if (label != null)
                {
                    return label.Symbol;
                }
            }
            throw new InvalidOperationException("The symbol template has no " + dType + " label");
        }
    }

    /// <summary>
    /// A label placed in a symbol: a new instance of the template's label family of one data type.
    /// label is the instance parameter that shows the value ("Label") and angel the one that turns
    /// it ("Angle"); either is null when the label family lacks it.
    /// </summary>
    class CMCLabel
    {
        private FamilyInstance m_instance;

        private CMCLabel(FamilyInstance instance)
        {
            m_instance = instance;
        }

        public FamilyInstance instance
        {
            get { return m_instance; }
        }

        public Parameter label
        {
            get { return m_instance.LookupParameter("Label"); }
        }

        public Parameter angel
        {
            get { return m_instance.LookupParameter("Angle"); }
        }

        /// <summary>
        /// Line-based annotation label running from the origin to the end of line.
        /// </summary>
        public static CMCLabel createAnnotation(CLabelSettings settings, Line line, View view, DataType dType)
        {
            FamilySymbol symbol = settings.labelSymbol(dType);
            return new CMCLabel(settings.document.FamilyCreate.NewFamilyInstance(line, symbol, view));
        }

        /// <summary>
        /// Detail component label placed at origin.
        /// </summary>
        public static CMCLabel createDetailComponent(CLabelSettings settings, XYZ origin, View view, DataType dType)
        {
            FamilySymbol symbol = settings.labelSymbol(dType);
            return new CMCLabel(settings.document.FamilyCreate.NewFamilyInstance(origin, symbol, view));
        }
    }
}

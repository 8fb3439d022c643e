using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Welvidor.Braritec
{
  public partial class CMcConn
  {
    /// <summary>
    /// Places every hood, light and device of every block on the chosen level, each with its
    /// family created from the product database, and makes each block's elements an assembly with
    /// its 3D view; the assembly tag family is loaded last. It all runs in one transaction group:
    /// the first step that fails rolls the whole import back. The temp folder goes in any case.
    /// </summary>
    public bool CreateAndInstallFamilies()
    {
      Level l_level = getLevelForInstance();
      if (l_level == null)
        return false;
      bool l_return = false;
      List<XmlGeneralProps> l_placed = new List<XmlGeneralProps>();
      m_app.FailuresProcessing += revitFailuresProcessing;
      m_transactionGroup = new TransactionGroup(m_uiDoc.Document, "Import Braritec project");
      m_transactionGroup.Start();
      try
      {
        foreach (XmlBlock l_block in m_project.Block ?? new List<XmlBlock>())
        {
          List<ElementId> l_ids = new List<ElementId>();
          foreach (XmlGeneralProps l_props in blockComponents(l_block))
          {
            using (CHood l_hood = new CHood(m_app, m_uiDoc, m_magiQpdFile, m_braritecFile, m_templateFolder, l_level))
            {
              FamilyInstance l_instance = l_hood.CreateFamilyInstance(l_props);
              if (l_instance == null)
                return false;
              l_ids.Add(l_instance.Id);
              l_placed.Add(l_props);
            }
          }
          if (l_ids.Count == 0)
            continue;
          using (CAssembly l_assembly = new CAssembly(m_uiDoc))
          {
            if (!l_assembly.CreateAssembly(l_ids, assemblyName(l_block)))
              return false;
          }
        }
        using (CAssembly l_assembly = new CAssembly(m_uiDoc))
        {
          l_return = l_assembly.LoadFamilyTag(m_templateFolder);
        }
        return l_return;
      }
      finally
      {
        if (l_return)
          m_transactionGroup.Assimilate();
        else
          m_transactionGroup.RollBack();
        m_app.FailuresProcessing -= revitFailuresProcessing;
        if (l_return)
        {
          // One insert record per placed product: its family and product (variant) code.
          foreach (XmlGeneralProps l_props in l_placed)
            addInsertStats(l_props.FamilyId, l_props.ProductId);
        }
        closeStatsDB();
        deleteTempFolder();
      }
    }

    /// <summary>The block's hoods, then its lights, then its devices.</summary>
    private static List<XmlGeneralProps> blockComponents(XmlBlock block)
    {
      List<XmlGeneralProps> l_components = new List<XmlGeneralProps>();
      if (block.Hoods != null)
        l_components.AddRange(block.Hoods);
      if (block.Lights != null)
        l_components.AddRange(block.Lights);
      if (block.Devices != null)
        l_components.AddRange(block.Devices);
      return l_components;
    }

    /// <summary>The block's multiline text names its assembly, else its first text.</summary>
    private static string assemblyName(XmlBlock block)
    {
      if (block.Mtext != null && !String.IsNullOrWhiteSpace(block.Mtext.mtext))
        return block.Mtext.mtext;
      foreach (XmlText l_text in block.Texts ?? new List<XmlText>())
      {
        if (!String.IsNullOrWhiteSpace(l_text.text))
          return l_text.text;
      }
      return "Braritec";
    }
  }
}

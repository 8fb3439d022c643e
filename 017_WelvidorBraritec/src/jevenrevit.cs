/*
 * Adds a button to the Add-Ins ribbon that launches an import command in this assembly, writes
 * add-in diagnostics to the Revit journal, and groups chosen elements into a named assembly.
 * CAssembly wraps one UIDocument and runs each model change in its own transaction. CreateAssembly
 * logs every failure through CJournal and reports it as false instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.Revit;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Welvidor.RevitCommonUtils;

namespace Welvidor.Braritec;

public class CAppBraritec : IExternalApplication
{
	public Result OnStartup(UIControlledApplication app)
	{
		Assembly executingAssembly = Assembly.GetExecutingAssembly();
		RibbonPanel ribbonPanel = null;
		try
		{
			// Revit raises ArgumentException when a panel with this name already exists, so the
			// catch searches the Add-Ins tab and reuses the panel with a matching name.
			ribbonPanel = app.CreateRibbonPanel(Tab.AddIns, "Braritec");
		}
		catch (Autodesk.Revit.Exceptions.ArgumentException)
		{
			foreach (RibbonPanel ribbonPanel2 in app.GetRibbonPanels(Tab.AddIns))
			{
				if (ribbonPanel2.Name.Equals("Braritec"))
				{
					ribbonPanel = ribbonPanel2;
				}
			}
		}
		string text = "Import Braritec project";
		// The command is found at run time by its full class name inside the file at
		// executingAssembly.Location, so renaming that class without changing this string breaks
		// the button.
		PushButtonData data = new PushButtonData(text, text, executingAssembly.Location, "Welvidor.Braritec.CBraritecImportFile");
		PushButton pushButton = (PushButton)ribbonPanel.AddItem(data);
		pushButton.ToolTip = "Add hood module";
		pushButton.LongDescription = "Hood modules can be imported to the project with the BelviLix plugin";
		pushButton.ToolTipImage = StaticUtils.GetEmbeddedImage(executingAssembly, "braritec.png");
		pushButton.Image = StaticUtils.GetEmbeddedImage(executingAssembly, "logo_ribbon_16.png");
		pushButton.LargeImage = StaticUtils.GetEmbeddedImage(executingAssembly, "logo_ribbon_32.png");
		return Result.Succeeded;
	}

	public Result OnShutdown(UIControlledApplication app)
	{
		return Result.Succeeded;
	}
}

public class CJournal
{
	/// <summary>
	/// The text begins with a header line, adds the exception's namespace-qualified type, message
	/// and stack trace when e is non-null, and adds comment when it is not blank. Passing true asks
	/// Revit to timestamp the journal entry.
	/// </summary>
	public static void WriteToJournal(Autodesk.Revit.ApplicationServices.Application app, System.Exception e, string comment)
	{
		string text = string.Format("{0}{1} {2}", "\n\r", "Braritec Revit Plugin", "2017.5.1");
		if (e != null)
		{
			text = string.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}{9}{10}", text, Environment.NewLine, "exception:", Environment.NewLine, e.GetType().Namespace, "::", e.GetType().Name, Environment.NewLine, e.Message, Environment.NewLine, e.StackTrace);
		}
		if (!string.IsNullOrWhiteSpace(comment))
		{
			text = string.Format("{0}{1}{2}{3}{4}", text, Environment.NewLine, "message:", Environment.NewLine, comment);
		}
		app.WriteJournalComment(text, true);
	}
}

public class CAssembly : IDisposable
{
	private UIDocument m_uiDoc = null;

	public CAssembly(UIDocument uiDoc)
	{
		m_uiDoc = uiDoc;
	}

	/// <summary>
	/// Returns false for a null or empty id list, for any step whose transaction fails to commit,
	/// and for any exception.
	/// </summary>
	public bool CreateAssembly(List<ElementId> elementIds, string assemblyName)
	{
		Transaction transaction = null;
		try
		{
			if (elementIds == null || elementIds.Count == 0)
			{
				return false;
			}
			StaticUtils.RemoveIllegalRevitCharacters(ref assemblyName);
			// After illegal characters are removed, CR and LF are stripped and the name is
			// trimmed, so " Hood A\r\n" becomes "Hood A".
			assemblyName = assemblyName.Replace("\r", "").Replace("\n", "").Trim();
			transaction = new Transaction(m_uiDoc.Document, "Create assembly");
			transaction.Start();
			FilteredElementCollector filteredElementCollector = new FilteredElementCollector(m_uiDoc.Document, elementIds);
			// The assembly's naming category comes from the first mechanical equipment element in
			// the list. If there is none, it comes from the first duct terminal, and failing both,
			// from the first id's element.
			IList<Element> list = filteredElementCollector.OfCategory(BuiltInCategory.OST_MechanicalEquipment).ToElements();
			Category category = null;
			if (list.Count == 0)
			{
				list = new FilteredElementCollector(m_uiDoc.Document, elementIds).OfCategory(BuiltInCategory.OST_DuctTerminal).ToElements();
				if (list.Count == 0)
				{
					category = m_uiDoc.Document.GetElement(elementIds[0]).Category;
				}
				else
				{
					category = list[0].Category;
				}
			}
			else
			{
				category = list[0].Category;
			}
			// flag becomes true when an existing assembly instance already uses the requested type
			// name; in that case no new 3D view is made.
			IList<Element> list2 = new FilteredElementCollector(m_uiDoc.Document).OfCategory(BuiltInCategory.OST_Assemblies).ToElements();
			string text = "";
			bool flag = false;
			foreach (Element item2 in list2)
			{
				if (item2 is AssemblyInstance assemblyInstance)
				{
					text = assemblyInstance.AssemblyTypeName;
					if (text == assemblyName)
					{
						flag = true;
					}
				}
			}
			AssemblyInstance item = AssemblyInstance.Create(m_uiDoc.Document, elementIds, category.Id);
			if (item == null)
			{
				transaction.RollBack();
				CJournal.WriteToJournal(m_uiDoc.Application.Application, null, "CreateAssembly: cannot create assembly");
				return false;
			}
			// The same Transaction object is restarted under a new name for each step: create,
			// then rename, then view. A step runs only after the one before it has committed.
			transaction.Commit();
			if (transaction.GetStatus() == TransactionStatus.Committed)
			{
				transaction.Start("Set assembly name");
				item.AssemblyTypeName = assemblyName;
				transaction.Commit();
				if (transaction.GetStatus() == TransactionStatus.Committed)
				{
					if (!flag)
					{
						transaction.Start("Create 3D view");
						View item3 = AssemblyViewUtils.Create3DOrthographic(m_uiDoc.Document, item.Id);
						transaction.Commit();
						// The new view is activated after its transaction commits, because Revit
						// refuses to change the active view while a transaction is open.
						m_uiDoc.Application.ActiveUIDocument.ActiveView = item3;
						if (transaction.GetStatus() != TransactionStatus.Committed)
						{
							CJournal.WriteToJournal(m_uiDoc.Application.Application, null, "CreateAssembly: cannot create 3D view for assembly");
							return false;
						}
					}
					return true;
				}
				CJournal.WriteToJournal(m_uiDoc.Application.Application, null, "CreateAssembly: cannot rename assembly");
				return false;
			}
			CJournal.WriteToJournal(m_uiDoc.Application.Application, null, "CreateAssembly: cannot create assembly");
			return false;
		}
		catch (System.Exception innerException)
		{
			// The transaction is rolled back only if it is still open, because a committed or
			// rolled-back one cannot be rolled back again.
			if (transaction != null)
			{
				if (transaction.GetStatus() == TransactionStatus.Started)
				{
					transaction.RollBack();
				}
				transaction.Dispose();
			}
			CJournal.WriteToJournal(m_uiDoc.Application.Application, innerException, null);
			return false;
		}
	}

	public bool LoadFamilyTag(string templateFolder)
	{
		Transaction transaction = new Transaction(m_uiDoc.Document, "Load family tag");
		transaction.Start();
		// The path is templateFolder plus a backslash and a fixed file name, so the folder must be
		// passed without a trailing separator. A null result from the loader rolls back the
		// transaction.
		if (StaticUtils.loadFamilyFromDisk(m_uiDoc.Document, BuiltInCategory.OST_AssemblyTags, string.Format("{0}{1}", templateFolder, "\\Braritec Hood Tag.rfa")) == null)
		{
			transaction.RollBack();
			CJournal.WriteToJournal(m_uiDoc.Application.Application, null, "LoadFamilyTag: cannot load family tag");
			return false;
		}
		transaction.Commit();
		return true;
	}

	protected virtual void Dispose(bool disposing)
	{
	}

	/// <summary>
	/// No resources are held here; the UIDocument reference is not released or disposed.
	/// </summary>
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}

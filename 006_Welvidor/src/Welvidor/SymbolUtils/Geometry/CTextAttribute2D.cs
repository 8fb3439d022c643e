/*
 * Builds the text labels of 2D symbol families in Revit and the family parameters that go with
 * them. The static createAssosiateFamilyParameter maps a two-letter attribute code either to a
 * shared parameter id or to a built-in family parameter, and adds a matching "Symbol_" parameter.
 * Instances collect CTextAttribute objects through the newTextAttribute overloads into one
 * internal list. editSmartLabels turns the attributes of one data type into text elements inside a
 * generic annotation family, each with its own Yes/No visibility parameter. The two update methods
 * open the label families placed in a document, run editSmartLabels on them, expose the visibility
 * parameters as instance parameters and load the families back. getYMoveFactor supplies the
 * vertical shift that editSmartLabels applies.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

using Welvidor.RevitCommonUtils;
using Welvidor.SymbolUtils.Utility;
using Welvidor.SymbolUtils.Creation;

namespace Welvidor.SymbolUtils.Geometry
{
	public class CTextAttribute2D
	{
		/// <summary>
		/// Returns null when the code is not supported, the document is not a family document or no
		/// shared definition exists. If an exception is thrown, it is traced and whatever
		/// familyParam holds at that point is returned, which may be null.
		/// </summary>
		public static FamilyParameter createAssosiateFamilyParameter
			( Document document,
			  string name, BuiltInCategory category, int partClassId, symbolTemplateType symbolType )
		{
			// For PD, LS, BC and unknown codes, id keeps its default value. The later `id <= 0`
			// and `0 < id` tests read that default as meaning no shared parameter.
			CSharedParamId id = default(CSharedParamId) ;
			ParameterType type = default(ParameterType);
			BuiltInParameterGroup group = default(BuiltInParameterGroup);
			FamilyParameter familyParam = null;
			bool bIsInstance = false;
			CSharedParamDef paramDef = null;
			CParameterManager parameterManager = null;
			Exception exc = null;
			CParameterBinding paramBinding = null;
			CParamDefs paramDefs = null;
			try
			{
				bIsInstance = false;

				// Codes are matched case-sensitively. A null name throws here, and the catch below
				// handles it, so the method returns null.
				if( name.Equals( "SC" ) )
				{
					id = CSharedParamId.SystemCode ;
				}
				else if( name.Equals( "PC" ) )
				{
					id = CSharedParamId.UserCode ;
				}
				else if( name.Equals( "PP" ) )
				{
					id = CSharedParamId.ProductCode ;
				}
				else if( name.Equals( "PD" ) )
				{
					// PD, LS and BC reuse an existing built-in parameter instead of a shared id.
					// If the family lacks it, familyParam stays null, and the StaticGenaric path
					// treats the code as unsupported.
					familyParam = document.FamilyManager.get_Parameter( BuiltInParameter.ALL_MODEL_TYPE_COMMENTS ) ;
				}
				else if( name.Equals( "P1" ) )
				{
					id = CSharedParamId.Pv_1 ;
				}
				else if( name.Equals( "P2" ) )
				{
					id = CSharedParamId.Pv_2 ;
				}
				else if( name.Equals( "P3" ) )
				{
					id = CSharedParamId.Pv_3 ;
				}
				else if( name.Equals( "P4" ) )
				{
					id = CSharedParamId.Pv_4 ;
				}
				else if( name.Equals( "P5" ) )
				{
					id = CSharedParamId.Pv_5 ;
				}
				else if( name.Equals( "IC" ) )
				{
					id = CSharedParamId.installationcode ;
				}
				else if( name.Equals( "IP" ) )
				{
					id = CSharedParamId.IPClass ;
				}
				else if( name.Equals( "EX" ) )
				{
					id = CSharedParamId.EXEClass ;
				}
				else if( name.Equals( "R1" ) )
				{
					id = CSharedParamId.RI_1 ;
				}
				else if( name.Equals( "X2" ) )
				{
					id = CSharedParamId.RI_2 ;
				}
				else if( name.Equals( "X3" ) )
				{
					id = CSharedParamId.RI_3 ;
				}
				else if( name.Equals( "X4" ) )
				{
					id = CSharedParamId.RI_4 ;
				}
				else if( name.Equals( "R2" ) )
				{
					id = CSharedParamId.RI_format ;
				}
				else if( name.Equals( "R3" ) )
				{
					id = CSharedParamId.RI_group ;
				}
				else if( name.Equals( "GN" ) )
				{
					id = CSharedParamId.Circuit_number ;
				}
				else if( name.Equals( "DL" ) )
				{
					id = CSharedParamId.length ;
				}
				else if( name.Equals( "DW" ) )
				{
					id = CSharedParamId.width ;
				}
				else if( name.Equals( "DH" ) )
				{
					id = CSharedParamId.height ;
				}
				else if( name.Equals( "DI" ) )
				{
					id = CSharedParamId.Object_ID ;
				}
				else if( name.Equals( "O1" ) )
				{
					id = CSharedParamId.ov1 ;
				}
				else if( name.Equals( "O2" ) )
				{
					id = CSharedParamId.ov2 ;
				}
				else if( name.Equals( "O3" ) )
				{
					id = CSharedParamId.ov3 ;
				}
				else if( name.Equals( "O4" ) )
				{
					id = CSharedParamId.ov4 ;
				}
				else if( name.Equals( "NC" ) )
				{
					id = CSharedParamId.NationalCode ;
				}
				else if( name.Equals( "LS" ) )
				{
					familyParam = document.FamilyManager.get_Parameter( BuiltInParameter.FAMILY_ALLOW_CUT_WITH_VOIDS ) ;
					// The new parameter copies the instance or type setting of the built-in one. A
					// null lookup throws inside the try and ends in the catch.
					bIsInstance = familyParam.IsInstance ;
				}
				else if( name.Equals( "BC" ) )
				{
					familyParam = document.FamilyManager.get_Parameter( BuiltInParameter.CONNECTOR_BASE_CONNECTOR_ID ) ;
					// For part class 508 the parameter is forced to instance, whatever the
					// built-in parameter's own setting is.
					if( 508 == partClassId )
					{
						bIsInstance = true ;
					}
					else
					{ 
						bIsInstance = familyParam.IsInstance ;
					}
				}


				// Only the StaticGenaric template creates the "Symbol_" parameter here. Every
				// other template hands shared ids to CParameterManager and ignores built-in codes.
				if( symbolTemplateType.StaticGenaric == symbolType )
				{
					if( familyParam != null )
					{   
						// The built-in definition's group and type are copied so the new parameter
						// mirrors it.
						group = familyParam.Definition.ParameterGroup ;
						type = familyParam.Definition.ParameterType ;
					}
					else if( id <= 0 )
					{
						StaticUtils.traceError( document.Application, "CTextAttribute2D::createAssosiateFamilyParameter, exception: " + "Attribute not support" ) ;
						return null ;
					}

					// familyParam is always null on this path, because no branch that sets id also
					// looks up a built-in parameter.
					if( 0 < id )
					{ 
						if( ! document.IsFamilyDocument )
						{
							StaticUtils.traceError( document.Application, "CTextAttribute2D::createAssosiateFamilyParameter, exception: " + "Allowed only for family documents" ) ;
							return null ;
						}
						paramDefs = CParamDefs.instance ( document.Application ) ;
						paramDef = paramDefs.definition( id ) ;
						if( paramDef == null )
						{
							StaticUtils.traceError( document.Application, "CTextAttribute2D::createAssosiateFamilyParameter, exception: " + "Parameter definition not found" ) ;
							return null ;
						}
						// The binding for this category and part class decides whether the new
						// parameter is per instance.
						paramBinding = paramDef.parameterBinding( category, partClassId );

						// The active shared parameter file is switched to the default one before
						// the parameter is added; the previous path is kept in a local and
						// written back afterwards.
						String defaultSharedParamFilePath ;
						defaultSharedParamFilePath = document.Application.SharedParametersFilename ;
						document.Application.SharedParametersFilename = CParamDefs.instance( document.Application ).defaultSharedParamFilePath ;
						try
						{
							group = paramDef.group;
							bIsInstance = paramBinding.isInstance;
							type = paramDef.externalDefinition.ParameterType;

							// The name is built from the code, so "SC" gives "Symbol_SC". The
							// group comes from the shared definition, the type from its external
							// definition and the instance flag from the binding.
							familyParam = document.FamilyManager.AddParameter( "Symbol_" + name ,
																		   group ,
																		   type ,
																		   bIsInstance );
						}
						finally
						{
							// This runs even when AddParameter throws, so the application's shared
							// parameter file setting is always put back.
							document.Application.SharedParametersFilename = defaultSharedParamFilePath ;
						}

					}
					else if( familyParam != null )
					{
						// Built-in codes get a plain family parameter, such as "Symbol_PD", with
						// the copied group and type. PD stays a type parameter, while LS and BC
						// use the flag worked out above.
						familyParam = document.FamilyManager.AddParameter( "Symbol_" + name ,
																		   group ,
																		   type ,
																		   bIsInstance );
					}

				}
				else
				{
					// The manager is disposed at the end of the using block. For PD, LS and BC the
					// looked-up built-in parameter is returned unchanged, because no shared id is
					// set.
					parameterManager = new CParameterManager( document );
					using( parameterManager )
					{
						if( id > 0 )
						{
							familyParam = parameterManager.addSharedFamilyParameter( id, category, partClassId ) ;
						}
					}
				}


			}
			catch( Exception exc0 )
			{
				// Any failure in lookup or creation is only traced and not rethrown, so callers
				// must check for null.
				exc = exc0;
				StaticUtils.traceError( document.Application, "CTextAttribute2D::createAssosiateFamilyParameter, exception: " + exc.Message ) ;
			}

			return familyParam ;
		}


	#region private members
		/// <summary>
		/// The attribute list starts empty and is filled only by the newTextAttribute overloads.
		/// </summary>
		internal CTextAttribute2D()
		{
			m_textAttributeList = new List<CTextAttribute>() ;
		}

		/// <summary>
		/// Returns the internal list itself, so changes made by callers affect this object.
		/// </summary>
		internal List<CTextAttribute> textAttributeList
		{
			get
			{
				List<CTextAttribute> attributeList = null ;
				attributeList = m_textAttributeList ;
				return attributeList ;
			}
		}

		/// <summary>
		/// Returns false and stores nothing if any reference argument is null. Otherwise it turns
		/// the alignment flag into two alignment values and appends the new attribute.
		/// </summary>
		internal bool newTextAttribute
			( string            text,
			  string            tag,
			  double            height,
			  XYZ               position,
			  XYZ               directionX,
			  XYZ               directionY,
			  textAlignmentFlag textAlignFlag,
			  DataType          dType )
		{
			TextAlignFlags     hAlign ;
			TextAlignFlags     vAlign ;
			bool               bRes ;
			CTextAttribute     textAttribute ;
			double             dX ;
			double             dY ;
			int                nLength ;
			CUnit              unit = null ;

			textAttribute = null;
			unit = new CUnit();
			if( ( null != text) && ( null != tag) && ( null != position) && ( null != directionX) && ( null != directionY ) )
			{
				dX = 0.0 ;
				dY = 0.0 ;
				nLength = text.Length ;
				// Takes the left, center or right part of the flag. As written, rightJustified
				// maps to LEFT and leftJustified to RIGHT. byTheWay and any value not listed
				// become CENTER.
				switch( textAlignFlag )
				{
					case textAlignmentFlag.bottomLeft:
					case textAlignmentFlag.middleLeft:
					case textAlignmentFlag.topLeft:
					case textAlignmentFlag.rightJustified :
						vAlign = TextAlignFlags.TEF_ALIGN_LEFT ;
						break ;
					case textAlignmentFlag.bottomCenter:
					case textAlignmentFlag.middleCenter:
					case textAlignmentFlag.topCenter:
					case textAlignmentFlag.centerJustified :    
						vAlign = TextAlignFlags.TEF_ALIGN_CENTER ;
						break ;
					case textAlignmentFlag.bottomRight:
					case textAlignmentFlag.middleRight:
					case textAlignmentFlag.topRigth:
					case textAlignmentFlag.leftJustified :    
						vAlign = TextAlignFlags.TEF_ALIGN_RIGHT ;
						break ;
					case textAlignmentFlag.byTheWay: 
						vAlign = TextAlignFlags.TEF_ALIGN_CENTER ;
						break ;
					default:
						vAlign = TextAlignFlags.TEF_ALIGN_CENTER ;
						dX = 0.0 ;
						break ;
				}
				// Takes the bottom, middle or top part of the flag. The three justified values
				// count as bottom, and byTheWay and any value not listed become MIDDLE.
				switch( textAlignFlag )
				{
					case textAlignmentFlag.bottomLeft:
					case textAlignmentFlag.bottomCenter:
					case textAlignmentFlag.bottomRight :
						hAlign = TextAlignFlags.TEF_ALIGN_BOTTOM ;
						break ;
					case textAlignmentFlag.rightJustified:
					case textAlignmentFlag.centerJustified:
					case textAlignmentFlag.leftJustified :
						hAlign = TextAlignFlags.TEF_ALIGN_BOTTOM ;
						break ;
					case textAlignmentFlag.middleLeft:
					case textAlignmentFlag.middleCenter:
					case textAlignmentFlag.middleRight :
						hAlign = TextAlignFlags.TEF_ALIGN_MIDDLE ;
						break ;
					case textAlignmentFlag.topLeft:
					case textAlignmentFlag.topCenter:
					case textAlignmentFlag.topRigth :
						hAlign = TextAlignFlags.TEF_ALIGN_TOP ;
						break ;
					case textAlignmentFlag.byTheWay: 
						hAlign = TextAlignFlags.TEF_ALIGN_MIDDLE ;
						break ;
					default:
						hAlign = TextAlignFlags.TEF_ALIGN_MIDDLE ;
						break ;
				}

				// Position and height go through the CUnit helpers. The original flag is stored
				// too, because editSmartLabels later reads it for getYMoveFactor, and dType is
				// what it filters on.
				textAttribute = new CTextAttribute
					( CUnit.mmTofeetXYZ( new XYZ( position.X + dX, position.Y + dY, position.Z ) ),
					  directionX,
					  directionY,
					  CUnit.mmTofeet( height ),
					  vAlign,
					  hAlign,
					  text,
					  tag,
					  dType,
					  textAlignFlag
					 );
				if( null != textAttribute )
				{
					m_textAttributeList.Add( textAttribute ) ;
					bRes = true ;
				}
				else
				{
					bRes = false ;
				}
			}
			else
			{
				bRes = false ;
			}


			return bRes;

		}


		/// <summary>
		/// This overload always uses center/middle alignment with the bottomCenter flag. Before
		/// conversion it raises Y by four fifths of the height, so a height of 2.5 moves Y up by
		/// 2.0.
		/// </summary>
		internal bool newTextAttribute
			( string            text,
			  string            tag,
			  double            height,
			  XYZ               position,
			  XYZ               directionX,
			  XYZ               directionY,
			  DataType          dType )
		{
			bool               bRes ;
			CTextAttribute     textAttribute ;
			CUnit              unit = null ;

			textAttribute = null;
			unit = new CUnit();
			if( ( null != text) && ( null != tag) && ( null != position) && ( null != directionX) && ( null != directionY ) )
			{
				textAttribute = new CTextAttribute
					( CUnit.mmTofeetXYZ( new XYZ( position.X, position.Y + 4.0 * height / 5.0 , position.Z ) ),
					  directionX,
					  directionY,
					  CUnit.mmTofeet( height ),
					  TextAlignFlags.TEF_ALIGN_CENTER,
					  TextAlignFlags.TEF_ALIGN_MIDDLE,
					  text,
					  tag,
					  dType,
					  textAlignmentFlag.bottomCenter
					 );
				if( null != textAttribute )
				{
					m_textAttributeList.Add( textAttribute ) ;
					bRes = true ;
				}
				else
				{
					bRes = false ;
				}
			}
			else
			{
				bRes = false ;
			}


			return bRes;

		}

		/// <summary>
		/// Works only when the document's owner family is in the generic annotation category and
		/// already has at least one TextElement, which serves as the template. Otherwise it returns
		/// an empty list. It returns the names of the visibility parameters it added, one for each
		/// attribute whose dataType matches lData, all inside a single transaction.
		/// </summary>
		internal static List<string> editSmartLabels
		    ( CLabelData lData,
			  List<CTextAttribute> textAttributeList, ref Document document )
		{   
			List<string>      paramLabels = null ;
			TextElementType   textElemType = null ;
			CTextAttribute    textAttribute = null ;
			TextElement       textElement = null ;
			List<Element>     textElements = null ;
			ElementId         textElementId = null ;
			CTransaction      transaction = null ;
			XYZ               transformXYZ = null ;
			List<ElementId>   copyResult = null ;
			short             count = 0 ;
			List<ElementType> textElemTypes = null ;
			string            textSizeMm = null ;
			FamilyParameter   familyParam = null ;
			string            paramName = null ;
			Exception         exc = null ;
			XYZ               transformXYZtop = null ;
			Line              axis = null ;
			Parameter         textEleVisParam = null ;
			paramLabels = new List<string>();

			if( document.OwnerFamily.FamilyCategory.Id.IntegerValue == (int) BuiltInCategory.OST_GenericAnnotation )
			{
				textElemType = null ;

				// The first matching attribute reuses the template text element. Each later one
				// gets a copy of it made in place, with a zero offset.
				textElements = CElementIter.findElements( document, typeof( TextElement ) ) ;
				textElementId = null ;
				if( textElements.Count > 0 )
				{
					textElementId = textElements[0].Id ;
				}
				count = 0 ;
				if( ( textAttributeList.Count > 0 ) && ( textElementId != null ) && ( textElementId != ElementId.InvalidElementId ) )
				{
					using( transaction = new CTransaction( document, "copying text label" ) )
					{
						transaction.start();
						using( List<CTextAttribute>.Enumerator textAttributeListEnumerator = textAttributeList.GetEnumerator() )
						{
							while(textAttributeListEnumerator.MoveNext())
							{

							textAttribute = textAttributeListEnumerator.Current;
							if( lData.dataType != textAttribute.dataType )
								continue;

							textElementId = textElements[0].Id ;
							// A tag of "A" gives the parameter "IsVisibleA". The name is recorded
							// before AddParameter runs, which is outside the inner try, so a name
							// Revit rejects leaves this method before the commit.
							paramName = "IsVisible" + textAttribute.tag ;
							paramLabels.Add( paramName );
							familyParam = document.FamilyManager.AddParameter( paramName,
																	 BuiltInParameterGroup.PG_TEXT,
																	 ParameterType.YesNo,
																	 false ); // false instance parametar
							// count tracks the matching attributes already handled, so only the
							// first one takes over the template itself.
							if( count > 0 )
							{
								copyResult = new List<ElementId>();
								copyResult.AddRange( ElementTransformUtils.CopyElement( document, textElements[0].Id, XYZ.Zero ) ) ;
								if( copyResult.Count > 0 )
								{
									textElementId = copyResult[0];
								}
							}
							else
							{
								textElementId = textElements[0].Id;
							}

							textElement = (TextElement) document.GetElement( textElementId ) ;
							if( ( familyParam != null ) && ( textElement != null ) )
							{
								textEleVisParam = textElement.get_Parameter( BuiltInParameter.IS_VISIBLE_PARAM );
								// Links the text element's visibility to the new type-level Yes/No
								// parameter.
								document.FamilyManager.AssociateElementParameterToFamilyParameter( textEleVisParam, familyParam ) ;
							}

							double textAngle ;
							// AngleOnPlaneTo gives the counterclockwise angle about Z from the X
							// axis to the base vector, so base vectors below the X axis keep their side.
							textAngle = XYZ.BasisX.AngleOnPlaneTo( textAttribute.baseVec, XYZ.BasisZ );
							try
							{
								// Rotation is about the Z axis through the family origin, so a
								// baseVec of (0,-1,0) turns the text by 3π/2.
								axis = Line.CreateUnbound( XYZ.Zero, XYZ.BasisZ ) ;
								ElementTransformUtils.RotateElement( document, textElementId, axis,  textAngle ) ;

								// textSize is in feet, and 304.8 mm per foot turns it into
								// millimetres rounded to one decimal. For example, 0.0082021 ft
								// gives "2.5".
								textSizeMm = System.Math.Round( (textAttribute.textSize * 304.8 ), 1 ).ToString();
								// The first pass renames the template's own type. Later passes
								// reuse a type that already has the name "standard - <size> mm",
								// or else duplicate one under that name.
								if( textElemType == null )
								{
									textElemType = textElement.Symbol;
									textElemType.Name = "standard - " + textSizeMm   + " mm";
								}
								else
								{
									textElemTypes = Welvidor.RevitAPI.Element.ElementIter.ElementTypes( document, typeof( TextElementType ), "standard - " + textSizeMm   + " mm" );
									if( textElemTypes.Count > 0 )
									{
										textElemType = (TextElementType) textElemTypes[0] ;
									}
									else
									{
										textElemType = (TextElementType) ( textElement.Symbol.Duplicate( "standard - " + textSizeMm   + " mm" ) ) ;
									}
								}
								textElemType.get_Parameter( BuiltInParameter.TEXT_SIZE ).Set( textAttribute.textSize ) ;
								textElemType.get_Parameter( BuiltInParameter.TEXT_COLOR ).Set( 1 ) ;
								textElemType.get_Parameter( BuiltInParameter.TEXT_FONT ).Set( "Arial Narrow" ) ;

								textElement.ChangeTypeId( textElemType.Id ) ;
								textElement.get_Parameter( BuiltInParameter.TEXT_ALIGN_HORZ ).Set( (int)textAttribute.hAlign ) ;
								textElement.get_Parameter( BuiltInParameter.TEXT_ALIGN_VERT ).Set( (int)textAttribute.vAlign ) ;
								textElement.get_Parameter( BuiltInParameter.TEXT_BOX_VISIBILITY ).Set( 1 ) ;


								textElement.get_Parameter( BuiltInParameter.KEYNOTE_PARAM ).Set( 0 ) ;

								// Regeneration comes before Coord is read, so the position
								// reflects the rotation and the type changes.
								document.Regenerate();
								// The text is shifted along upVec by getYMoveFactor. The CSupport
								// offset is added only when origin lies within ShortCurveTolerance
								// of zero. Moving by target minus Coord makes the element end up
								// at the target, wherever it sits now.
								transformXYZ = textAttribute.upVec.Multiply( getYMoveFactor( textAttribute.textSize,
																							  textAttribute.textAlignFlag )
																			) ;
								if( ( textAttribute.origin.Subtract( XYZ.Zero ).GetLength() ) < document.Application.ShortCurveTolerance )
								{
									transformXYZ = transformXYZ.Add( CSupport.calculateOriginBySubtract( textAttribute.origin, document.Application ) ) ;
								}

								transformXYZtop = transformXYZ.Subtract( textElement.Coord ) ;
								ElementTransformUtils.MoveElement( document, textElement.Id, transformXYZtop ) ;

							}
							catch( Exception exc0 )
							{
								// A failure in one label is traced and the loop goes on. count
								// still increases, so the next attributes make fresh copies.
								exc = exc0 ;
								StaticUtils.traceError( document.Application, "CTextAttribute2D::editSmartLabels, exception: " + exc.Message ) ;
							}
							count++;
							}
						}
						// One commit covers the parameters and text elements of every matching
						// attribute.
						transaction.commit();
					}
				}
			}
			return paramLabels;
		}




		/// <summary>
		/// For each label id that is a FamilyInstance, opens its family and, inside it, the family
		/// of its first nested instance. editSmartLabels runs on that nested family, which is then
		/// loaded back into the outer family. The outer family gets linked instance parameters and
		/// is reloaded into the document. Ids that are not family instances are skipped, and the
		/// result is always true.
		/// </summary>
		internal static bool updateSmartLabelSymbol( CLabelData lData, List<CTextAttribute> textAttributeList, Document document )
		{           
			ElementId              labelElemId = null ;
			List<string>           paramLabels = null ;
			FamilyInstance         parentInstance = null ;
			Document               editFamilyDocument = null ;
			List<Element>          document_ = null ;
			FamilyInstance         document_0 = null ;
			Family                 loadedFamily = null ;
			FamilySymbol           loadedSymbol = null ;
			Family                 loadedFamily_ = null ;
			FamilyParameter        familyParam = null ;
			Parameter              hostElementParam = null ;
			CTransaction           transaction = null ;
			CTransaction           transaction_ = null ;




			foreach( ElementId elementId in lData.labelElemIds )
			{
				labelElemId = elementId ;
				paramLabels = new List<string>();
				parentInstance = document.GetElement( labelElemId ) as FamilyInstance ;
				if( null != parentInstance )
				{
					editFamilyDocument = document.EditFamily( parentInstance.Symbol.Family ) ;
					document_ = CElementIter.findElements( editFamilyDocument, typeof( FamilyInstance ) ) ;
					if( document_.Count > 0 )
					{
						document_0 = document_[0] as FamilyInstance ;
						loadedFamily = null ;
						loadedSymbol = null ;
						if( ( null != document_0 ) )
						{
							Document editFamilyDocument_ ;
							editFamilyDocument_ = editFamilyDocument.EditFamily( document_0.Symbol.Family );
							paramLabels = editSmartLabels( lData, textAttributeList, ref editFamilyDocument_ );
							loadedFamily = CSupport.loadFamily( ref editFamilyDocument_, editFamilyDocument );
							// loadedSymbol ends up as the last non-null symbol of the reloaded
							// nested family.
							foreach( FamilySymbol fs in Welvidor.RevitAPI.Element.FamilyExtension.Symbols( loadedFamily ) )
							{
								if( fs != null )
								{
									loadedSymbol = fs ;
								}
							}
						}
						using( transaction = new CTransaction( editFamilyDocument, "Family Document 03" ) )
						{
							transaction.start();
							loadedFamily.Name = loadedFamily.Name ;
							foreach( string paramLabel_ in paramLabels )
							{
								// Each outer parameter is an instance Yes/No parameter with the
								// same name as the one editSmartLabels added.
								familyParam = editFamilyDocument.FamilyManager.AddParameter( paramLabel_ ,
																			   BuiltInParameterGroup.PG_TEXT,
																			   ParameterType.YesNo,
																			   true ); // true instance parametar
								// The nested symbol's parameter of that name is driven by the
								// outer instance parameter. Setting it to 0, that is No, hides
								// each label by default.
								hostElementParam = loadedSymbol.LookupParameter( paramLabel_ );
								editFamilyDocument.FamilyManager.AssociateElementParameterToFamilyParameter( hostElementParam, familyParam );
								editFamilyDocument.FamilyManager.Set( familyParam, 0 );
							}
							transaction.commit();
						}

					}
					// The outer family is loaded back into the document even when it held no
					// nested instance.
					loadedFamily_ = CSupport.loadFamily( ref editFamilyDocument, document );
					using( transaction_ = new CTransaction( document, "Family Document 03" ) )
					{
						transaction_.start();
						loadedFamily_.Name = loadedFamily_.Name ;
						transaction_.commit();
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Variant for label families that hold the text directly, with no nested family. The
		/// Yes/No parameters that editSmartLabels created as type parameters are switched to
		/// instance parameters and set to 0, then the family is reloaded. The result is always
		/// true.
		/// </summary>
		internal static bool updateNonRotatableSmartLabelSymbol( CLabelData lData, List<CTextAttribute> textAttributeList, Document document )
		{           
			ElementId              labelElemId = null ;
			List<string>           paramLabels = null ;
			FamilyInstance         parentInstance = null ;
			Document               editFamilyDocument = null ;
			FamilyParameter        familyParam = null ;
			Family                 loadedFamily = null ;
			CTransaction           transaction = null ;
			CTransaction           transaction_ = null ;

			foreach( ElementId elementId in lData.labelElemIds )
			{
				labelElemId = elementId ;
				paramLabels = new List<string>();
				parentInstance = document.GetElement( labelElemId ) as FamilyInstance ;
				if( null != parentInstance )
				{
					editFamilyDocument = document.EditFamily( parentInstance.Symbol.Family ) ;
					paramLabels = editSmartLabels( lData, textAttributeList, ref editFamilyDocument );
					using( transaction = new CTransaction( editFamilyDocument, "Family Document 03" ) )
					{
						transaction.start();
						foreach( string paramLabel_ in paramLabels )
						{
							familyParam = editFamilyDocument.FamilyManager.get_Parameter( paramLabel_ );
							if( null != familyParam )
							{
								// Names that no longer resolve to a family parameter are skipped.
								editFamilyDocument.FamilyManager.MakeInstance( familyParam ) ;
								editFamilyDocument.FamilyManager.Set( familyParam, 0 );
							}
						}
						transaction.commit();
						// Loading happens only after the edit transaction on the family document
						// has been committed.
						loadedFamily = CSupport.loadFamily( ref editFamilyDocument, document );
						using( transaction_ = new CTransaction( document, "Family Document 03" ) )
						{
							transaction_.start();
							loadedFamily.Name = loadedFamily.Name ;
							transaction_.commit();
						}
					}
				}

			}
			return true;
		}

		/// <summary>
		/// Bottom-row flags give minus one third of the height, and top-row flags give plus one
		/// third. Middle, justified and byTheWay flags give 0. For a height of 3, that is -1, +1 or
		/// 0.
		/// </summary>
		internal static double getYMoveFactor( double      textHeight,
												 textAlignmentFlag textAlignFlag )
		{
			double dRes = 0.0;

			switch( textAlignFlag )
			{
				case textAlignmentFlag.bottomLeft:     
				case textAlignmentFlag.bottomCenter:   
				case textAlignmentFlag.bottomRight   :
					dRes = -1.0 * textHeight * ( 1.0 / 3.0 );
					break;
				case textAlignmentFlag.topLeft:   
				case textAlignmentFlag.topCenter:   
				case textAlignmentFlag.topRigth :
					dRes = textHeight * ( 1.0 / 3.0 ) ;
					break;                                      
				default:
					dRes = 0.0;
					break;
			}
			return dRes ;
		}

		/// <summary>
		/// Holds the attributes added through newTextAttribute, and is exposed by
		/// textAttributeList.
		/// </summary>
		List<CTextAttribute> m_textAttributeList = null ;
	#endregion
	}
}

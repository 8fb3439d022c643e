using System.Collections.Generic;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Source of a family template's preparation data: its category, generic template, connector
    /// holder and the family, built-in and shared parameters it gets.
    /// </summary>
    public interface ITemplateResourceReader
    {
        bool isValid();
        string FamilyCategory { get; }
        string GenaricTemplateName { get; }
        string ConnectorHolder { get; }
        Dictionary<string, CFamilyParamDef> FamilyParams { get; }
        Dictionary<string, CParamDef> BuiltInParameters { get; }
        Dictionary<string, CSharedParamDef> FamilySharedParameters { get; }
    }

    /// <summary>
    /// Validity of a parameter definition; the definitions XML gives it as numbers
    /// (ParameterValidity/Value).
    /// </summary>
    public enum parameterValidity
    {
    }

    /// <summary>
    /// Kind of the element parameter a definition is associated with; the definitions XML gives it
    /// in the "type" attribute of AssociatedElementParameter.
    /// </summary>
    public enum parameterType
    {
    }

    /// <summary>
    /// What holds a product's data: an element type, a family type or the family itself.
    /// </summary>
    public enum ProductDataHostType
    {
        ElementType,
        FamilySymbol,
        Family
    }
}

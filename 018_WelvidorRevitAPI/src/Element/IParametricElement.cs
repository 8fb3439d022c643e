/*
 * Lets elements update their parameters for a role; Area is the only role defined.
 */
using Autodesk.Revit.DB;


namespace Welvidor.RevitAPI.Element
{
  public interface IParametricElement
  {
    bool UpdateParameters(ParameterRole role);
  }

  public enum ParameterRole {Area };
}

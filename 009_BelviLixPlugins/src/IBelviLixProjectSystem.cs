/*
 * Read-only description of a project system: an ID, a title and its system type.
 */
namespace BelviLix.Plugins
{
  public interface IBelviLixProjectSystem
  {
    string ID { get; }
    string Title { get; }
    MagiDefines.EWA_SystemType SystemTypeID { get; }
  }
}

/*
 * An abstract bridge that ShuntApplication calls for product insert, update and recalculate
 * operations. The caller treats a null or empty result as cancellation or failure.
 */
using BelviLix.Plugins.Models.Shunt;
using System.Collections.Generic;

namespace BelviLix.Plugins.UI
{
  public abstract class ShuntDIMSwConnectionModule
  {
    public abstract Shunt StartInsertOperation(
      string pluginVersion, string applicationName, 
      PrimaryCircuit primCircuit, SecondaryCircuit secCircuit);
    public abstract Shunt StartUpdateOperation(string applicationName, Shunt shunt);
    public abstract List<Shunt> StartRecalculateOperation(string applicationName, List<Shunt> shunts);
  }
}

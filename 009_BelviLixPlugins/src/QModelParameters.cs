/*
 * Holds named string parameters and converts them to and from a text form of key=value pairs, each
 * ending with a semicolon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BelviLix.Plugins
{
  public class QModelParameters
  {
    #region Private properties
    private Dictionary<string, string> qmodelParametersDictionary = new Dictionary<string, string>();                     

    #endregion

    #region Constructors 
    public QModelParameters()
    {
      // default constructor
    }

    public QModelParameters(Dictionary<string, string> qmodelParamsDict)
    {
      // The entries are copied, so later changes to the passed dictionary do not affect this
      // object.
      foreach(KeyValuePair<string, string> item in qmodelParamsDict)
      {
        qmodelParametersDictionary[item.Key] = item.Value;
      }
    }

    public QModelParameters(string qmodelParamsStr)
    {
      SetQModelParams(qmodelParamsStr);
    }
    #endregion

    #region Public  methods

    /// Set QModel parameters using string presentation
    public void SetQModelParams(string qmodelParamsStr)
    {
      // The dictionary is cleared first, so the string replaces all existing parameters instead of
      // merging with them.
      qmodelParametersDictionary.Clear();
      string[] keyValuePairs = qmodelParamsStr.Split(';');
      string[] keyValuePair;

      foreach (string keyValPair in keyValuePairs)
      {
        keyValuePair = keyValPair.Split('=');

        // Pieces without exactly one equals sign are dropped, and a repeated key keeps its last
        // value; for example a=1;b=2=3;c;a=4 leaves only a=4.
        if (keyValuePair.Length == 2)
          qmodelParametersDictionary[keyValuePair[0]] = keyValuePair[1];
      }
      
    }

    public string GetQModelParams()
    {
      StringBuilder sb = new StringBuilder();

      foreach(KeyValuePair<string, string> item in qmodelParametersDictionary)
      {
        // Every pair gets a trailing semicolon, for example a=1;b=2;, which SetQModelParams reads
        // back as long as no key or value holds ';' or '='.
        sb.Append(string.Format("{0}={1};", item.Key, item.Value));
      }

      return sb.ToString();
    }

    public void SetQModelParam(string paramName, string paramValue)
    {
      qmodelParametersDictionary[paramName] = paramValue;
    }

    public string GetQModelParam(string paramName)
    {
      string paramValue = string.Empty;
      if(qmodelParametersDictionary.TryGetValue(paramName, out paramValue))
      {
        return paramValue;
      }
      // A missing name gives an empty string, the same result as a parameter set to empty.
      return string.Empty;
    }
    #endregion
  }
}

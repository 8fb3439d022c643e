/*
 * Provides a static helper that formats two dimension values as a comma-separated triple ending in
 * zero, plus the Dispose pattern, which runs disposeManaged only on explicit disposal.
 */
using System;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    public partial class CAhuFamilyCreator : CAhuFamilyCreatorBase, IDisposable
    {
        private string m_xmlFilePath;
        private CXmlParser m_xmlParser;

        /// <summary>
        /// For inputs 300 and 200, each value is formatted by StaticUtils.DoubleToString and joined
        /// as "&lt;300&gt;,&lt;200&gt;,0". The third component is always the literal 0.
        /// </summary>
        public static string convertDimensionsToString(double dimension1, double dimension2)
        {
            string str = StaticUtils.DoubleToString(dimension1) + "," +
                         StaticUtils.DoubleToString(dimension2) + ",0";
            return(str);
        }

        #region IDisposable Members

        protected virtual void Dispose(bool disposing)
        {
            if (disposing) 
            {
                disposeManaged();
            }
        }

        /// IDisposable の実装 
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}

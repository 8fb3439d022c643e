using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Welvidor.RevitAPI.Element;

namespace Welvidor.RevitCommonUtils
{
    public partial class CMagiProductData
    {
        /// <summary>
        /// Legacy data of a whole family: each symbol holds its own product data in its Qpd
        /// parameter; the family's data is that of its symbols one after the other.
        /// </summary>
        private void collectFamilyQData()
        {
            List<byte> bytes = new List<byte>();
            foreach (FamilySymbol fs in family.Symbols())
            {
                string qpdAsText = readParameterValue(fs, parameterByProperty(MagiProductProperty.Qpd));
                if (!string.IsNullOrEmpty(qpdAsText))
                {
                    bytes.AddRange(new CQbDataConverter(qpdAsText).bytes);
                }
            }
            if (bytes.Count != 0)
            {
                m_qData = new CQbDataConverter(bytes);
            }
        }
    }
}

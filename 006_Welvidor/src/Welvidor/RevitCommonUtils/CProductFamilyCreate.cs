using System;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Making a product family from the product database. The database reader comes with the
    /// family-creation job (see README): until then init finds no product.
    /// </summary>
    public partial class CProductFamily
    {
        /// <summary>Which catalogue and user items the QModel keeps when it is converted.</summary>
        public QmodelGeometryBuildFalg qGeometryLevelForConversion
        {
            get { return m_qmodelGeometryFlag; }
            set { m_qmodelGeometryFlag = value; }
        }

        /// <summary>
        /// The product family of the part class for the product, initialised from the database;
        /// null when the product can't be read.
        /// </summary>
        public static unsafe CProductFamily createProductFamily(CQbase* qb, Int32 partClassId, String productId,
                                                                String rfaName, String familyName, String symbolName)
        {
            CProductFamily family = new CProductFamily();
            family.m_partClassId = partClassId;
            family.m_productId = productId;
            family.m_familyName = familyName;
            family.m_symbolName = symbolName;
            family.m_twoDFilename = rfaName;
            if (!family.init(qb))
            {
                family.Dispose();
                return null;
            }
            return family;
        }

        /// <summary>Reads the product's data from the database.</summary>
        public virtual unsafe Boolean init(CQbase* qb)
        {
            return m_initOk;
        }

        /// <summary>Overrides QModel parameters ("name=value;...") of the product.</summary>
        public unsafe Boolean overrideQModelParams(CQbase* qb, String qmodelParams)
        {
            return m_initOk;
        }
    }
}

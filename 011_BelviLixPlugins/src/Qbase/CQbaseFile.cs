using System.Runtime.CompilerServices;

namespace Qbase
{
    /// <summary>
    /// Product database file of the maker's native Qbase library, which is not in the project:
    /// declared only. No job reaches it (BaseBelviLixDevice.getQpdProductData, its only user, is
    /// never called).
    /// </summary>
    public class CQbaseFile
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        public extern bool openDatabase(string dictionaryFileName, string databaseFileName, bool readOnly);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public extern bool fetchEqualRec(uint field, string value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public extern bool getClassId(ref uint classId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public extern bool closeDatabase();
    }

    /// <summary>
    /// Standard record fields of a product database; the native numbering is not known.
    /// </summary>
    public enum QbaseStandardFields
    {
        ProductId
    }
}

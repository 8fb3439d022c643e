using System.IO;
using System.Runtime.CompilerServices;

namespace GmModel
{
    /// <summary>
    /// DXF to GM model converter of the maker's native GM model library, which is not in the
    /// project: declared only. No job reaches it (ModelHelper, its only user, has no caller).
    /// </summary>
    public class DxfConverter
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        public extern DxfConverter(string dxfFileName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public extern void ConvertToGmModel(Stream gmModel);
    }
}

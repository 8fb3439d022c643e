/*
 * Converts a DXF file to a GmModel, either as a stream rewound to position 0 so the caller reads
 * it from the start or as a Base64 string; both return null when the file does not exist.
 */
using System;
using System.IO;
using GmModel;
using Welvidor;

namespace BelviLix.Plugins
{
    public static class ModelHelper
    {
        public static MemoryStream ToGmModel(string dxf)
        {
            if (!File.Exists(dxf))
                return null;

            MemoryStream gmModel = new MemoryStream();
            DxfConverter converter = new DxfConverter(dxf);
            converter.ConvertToGmModel(gmModel);
            gmModel.Position = 0;

            return gmModel;
        }

        public static string ToGmModelString(string dxf)
        {
            if (!File.Exists(dxf))
                return null;

            var stream = ToGmModel(dxf);
            return Convert.ToBase64String(stream.ToArray());
        }
    }
}

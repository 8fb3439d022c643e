// Stand-in for the maker's native 3D drawing library Qdraw, which is not in the project: only the
// members the preview calls. It reads the GM model's nodes (28 bytes each; their layout is not
// known here) and a drawing shows the model as a plain placeholder with its node count, not the
// rendered unit.
using System.IO;

namespace Qdraw
{
    public enum viewMode
    {
        rendered
    }

    /// <summary>A GM model read from a stream.</summary>
    public class C3dGmodel
    {
        private const int NodeSize = 28;

        public int NodeCount { get; private set; }

        /// <summary>
        /// Reads the whole stream from its start; false when it holds no whole node.
        /// </summary>
        public bool setGmModel(Stream gmModel)
        {
            if (gmModel == null || !gmModel.CanSeek)
            {
                return false;
            }
            NodeCount = (int)(gmModel.Length / NodeSize);
            return NodeCount > 0;
        }
    }

    /// <summary>The picture a control draws.</summary>
    public class C3dGeometry
    {
        public C3dGmodel PictureModel { get; private set; }

        public void setPictureModel(C3dGmodel model)
        {
            PictureModel = model;
        }
    }
}

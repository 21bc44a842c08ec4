// Stand-in for SVGImporter.SVGImage: a UI graphic that keeps its vector image and how it is laid out; there is no drawing.
using UnityEngine.UI;

namespace SVGImporter
{
    public class SVGImage : MaskableGraphic
    {
        public enum Type
        {
            Simple,
            Sliced
        }

        public SVGAsset vectorGraphics { get; set; }
        public Type type { get; set; }
        public bool preserveAspect { get; set; }
    }
}

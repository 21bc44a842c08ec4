// Stand-in for SVGImporter.SVGAsset: a named vector image asset; it holds no shapes.
using UnityEngine;

namespace SVGImporter
{
    public class SVGAsset : ScriptableObject
    {
    }
}

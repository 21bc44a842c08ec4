// Stand-in for TMPro.TMP_FontAsset: a named font asset; it holds no glyphs.
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
    }
}

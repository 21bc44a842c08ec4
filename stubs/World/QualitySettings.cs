// Stand-in for Unity's QualitySettings: keeps the values set.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
        public static int masterTextureLimit { get; set; }
        public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
    }

    /// <summary>
    /// Unity's enum also has ForceEnable, which is left out here.
    /// </summary>
    public enum AnisotropicFiltering
    {
        Disable = 0,
        Enable = 1
    }
}

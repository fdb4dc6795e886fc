/*
 * Compile-time constants giving the plugin's identifier, display name and version string.
 */
namespace WaterCooledMole
{
    public static class PluginInfo
    {
        public const string PLUGIN_GUID = "WaterCooledMole";
        public const string PLUGIN_NAME = "WaterCooledMole";
        public const string PLUGIN_VERSION = "1.0.0";
    }
}

/*
 * Hands out one INativePlugin per factory instance, created on the first request and reused after
 * that; SelectRuntimePlatform always creates AndroidNativePlugin, whatever the platform.
 */
namespace Assets.CyneTec.Unity3D.NativePlugins
{
    public class NativePluginFactory
    {
        private INativePlugin _curentNativePlugin;

        public NativePluginFactory()
        {
        }

        public INativePlugin GetNativePlugin()
        {
            if (_curentNativePlugin != null)
            {
                return _curentNativePlugin;
            }
            SelectRuntimePlatform();
            return _curentNativePlugin;
        }

        private void SelectRuntimePlatform()
        {
            _curentNativePlugin = new AndroidNativePlugin();
        }
    }
}

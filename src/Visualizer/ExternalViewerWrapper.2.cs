using System;
using System.Windows.Threading;
using Proxy.Net;
using Proxy.Net.CrossPlatform;
using Proxy.Net.WPF.Internal;
using Visualizer.Tools;

namespace Visualizer
{
    /// <summary>
    /// Cross-platform wrapper exposing the viewer plug-in through bool results. Exceptions are
    /// caught and their message is kept for GetLastError.
    /// </summary>
    public class ExternalViewerWrapper : VisualPluginWrapper, IExternalViewerApi, IHYCrossPlatformInterface
    {
        private IViewerControl PluginInstance
        {
            get
            {
                return base.PluginInstance as IViewerControl;
            }
        }

        /// <summary>
        /// Only the most recent failure is kept, and a later success does not clear it.
        /// </summary>
        private String _lastError = String.Empty;
        public string GetLastError()
        {
            return _lastError;
        }

        public bool Initialize(ILoodsmanApi handler, IUserExternal user)
        {
            try
            {
                // Always uses NormalPreview with null for the third argument.
                PluginInstance.Initialize(handler, user, null, LoodsmanPreviewType.NormalPreview);
                return true;
            }
            catch (Exception ex)
            {
                _lastError = ex.Message;
                return false;
            }
        }

        public bool LoadFile(String fileName, bool readOnly)
        {
            try
            {
                PluginInstance.LoadFile(fileName, readOnly);
                return true;
            }
            catch (Exception ex)
            {
                _lastError = ex.Message;
                return false;
            }
        }

        public bool Clear()
        {
            try
            {
                PluginInstance.Clear();
                return true;
            }
            catch (Exception ex)
            {
                _lastError = ex.Message;
                return false;
            }
        }

        public bool GetSignatureCount(out int res)
        {
            try
            {
                res = PluginInstance.GetSignatureCount();
                return true;
            }
            catch (Exception ex)
            {
                _lastError = ex.Message;
                // On failure, out values are reset to 0 or null because the out parameters must be
                // assigned on every path.
                res = 0;
                return false;
            }
        }

        public bool GetSignature(int index, out ISignature res)
        {
            try
            {
                res = PluginInstance.GetSignature(index);
                return true;
            }
            catch (Exception ex)
            {
                _lastError = ex.Message;
                res = null;
                return false;
            }
        }
    }
}

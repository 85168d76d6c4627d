// Plain stand-in for the host's plug-in framework (Proxy.Net), not that framework: only the
// attributes, base classes and wrapper slot that the plug-ins in src/ use. The host loads the
// classes marked [Plugin] and hands each wrapper its plug-in through PluginInstance.
using System;
using System.Windows.Controls;

namespace Proxy.Net
{
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class VisualPluginAttribute : Attribute
    {
    }

    public class NonVisualPlugin
    {
    }
}

namespace Proxy.Net.CrossPlatform
{
    public interface IHYCrossPlatformInterface
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class NeedsManagedWrapperAttribute : Attribute
    {
        public NeedsManagedWrapperAttribute(Type wrapperType)
        {
            WrapperType = wrapperType;
        }

        public Type WrapperType { get; }
    }
}

namespace Proxy.Net.WPF
{
    public class VisualPlugin : UserControl
    {
    }
}

namespace Proxy.Net.WPF.Internal
{
    public class VisualPluginWrapper
    {
        public object PluginInstance { get; set; }
    }
}

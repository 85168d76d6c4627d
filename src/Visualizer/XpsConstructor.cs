/*
 * A non-visual plugin that builds an XPS file page by page through the library constructor. Create
 * must be called first, because AddPage and Close use the instance it makes, and each Create
 * starts a new instance.
 */
using Welletec.Pilot.XpsRender.Tools;
using Proxy.Net;
using Proxy.Net.CrossPlatform;

namespace Visualizer
{
    [Plugin]
    public class XpsConstructor : NonVisualPlugin, IXpsConstructor
    {
        private Welletec.Pilot.XpsRender.Tools.XpsConstructor _xpsConstructor;


        public void Create(string fileName)
        {
            _xpsConstructor = new Welletec.Pilot.XpsRender.Tools.XpsConstructor();
            _xpsConstructor.Create(fileName);
        }

        public void AddPage(string image)
        {
            _xpsConstructor.AddPage(image);
        }

        public void Close()
        {
            _xpsConstructor.Close();
        }

    }
}

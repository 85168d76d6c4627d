using System.Windows.Threading;
using Welletec.Pilot.LoodsmanViewer.ViewerModel;
using Welletec.Pilot.XpsRender.Annotations;
using Visualizer.Tools;

namespace Welletec.Pilot.LoodsmanViewer.Annotations
{
    /// <summary>
    /// Builds the same parts as the base factory, except that saves are reported to the fullscreen
    /// data adapter by the master model's document index. Without a master model (it defaults to
    /// null) saves go through the base factory's modifier.
    /// </summary>
    internal class LoodsmanAnnotationFactoryFullscreen : LoodsmanAnnotationFactory
    {
        private readonly ExternalViewerComparableMasterModel _masterModel;
        private readonly IFullScreenDataAdapter _fullScreenDataAdapter;

        public LoodsmanAnnotationFactoryFullscreen(IUser user,
            string filePath, object lockObject, ILoodsman loodsman, Dispatcher dispatcher, 
            IFullScreenDataAdapter fullScreenDataAdapter, ExternalViewerComparableMasterModel masterModel = null)
            : base(user, filePath, lockObject, loodsman, dispatcher)
        {
            _masterModel = masterModel;
            _fullScreenDataAdapter = fullScreenDataAdapter;
        }

        public override IAnnotationModifier GetModifier()
        {
            if (_masterModel == null)
                return base.GetModifier();
            return new LoodsmanAnnotationModifierFullscreen(_filePath,
                _lockObject, _fullScreenDataAdapter, _dispatcher, _masterModel);
        }
    }
}

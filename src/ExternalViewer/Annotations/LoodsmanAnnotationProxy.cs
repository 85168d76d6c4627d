/*
 * Adapts an IUser to the annotation proxy interface: the constructor caches the user's login as a
 * Guid and a one-character mark, and CanUserEdit compares that Guid with an annotation's second
 * author entry.
 */
using System;
using System.Windows.Annotations;
using Welletec.Pilot.XpsRender.Annotations;
using Visualizer;
using Visualizer.Tools;

namespace ExternalViewer.Annotations
{
    public class LoodsmanAnnotationProxy : IAnnotationProxy
    {
        private readonly IUser _mUser;
        private readonly Guid _mUserId;
        private readonly string _mMark;

        public LoodsmanAnnotationProxy(IUser user)
        {
            _mUser = user;
            _mUserId = Utils.LoginToGuid(_mUser.GetLogin());
            string userFio = _mUser.GetFio();
            // A null or empty name gives the mark "#"; otherwise the mark is the name's first
            // character.
            _mMark = string.IsNullOrEmpty(userFio) ? "#" : userFio.Substring(0, 1);
        }

        #region IAnnotationProxy Members

        public string GetUserName()
        {
            return _mUser.GetFio();
        }

        public string GetUserMark()
        {
            return _mMark;
        }

        public Guid GetUserId()
        {
            return _mUserId;
        }

        public bool CanUserEdit(Annotation annotation)
        {
            // Only Authors[1] is compared. Fewer than two entries, or a value that doesn't parse
            // as a Guid, means the user can't edit.
            if (annotation.Authors.Count < 2) return false;
            Guid authorGuid;
            var isAuthor = Guid.TryParse(annotation.Authors[1], out authorGuid);
            return isAuthor && authorGuid.Equals(_mUserId);
        }

        #endregion
    }
}

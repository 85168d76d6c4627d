/*
 * Turns the users that the ILoodsman service returns into signature definitions and hands them to
 * the document-changed listener in one call. Each user becomes one definition whose SpotId is the
 * login turned into a Guid, the same conversion the signature proxy uses to decide who may sign.
 */
using System;
using System.Collections.Generic;
using System.Windows.Xps.Packaging;
using Welletec.Pilot.XpsRender.Signatures;
using Visualizer.Tools;

namespace Visualizer.Signatures
{
    internal class LoodsmanAddDefinitionDlgPicker : ISignatureDefinitionDlgPicker
    {
        private readonly ILoodsman _mLoodsman;
        private readonly IDocumentChangedListener _mDocumentChangedListener;

        public LoodsmanAddDefinitionDlgPicker(ILoodsman loodsman, IDocumentChangedListener documentChangedListener)
        {
            _mLoodsman = loodsman;
            _mDocumentChangedListener = documentChangedListener;
        }

        public void ShowDialog()
        {
            IUserCollectionHolder users = _mLoodsman.GetUsersForSignatureDefinitions();
            int count = users.GetCount();
            // An empty user list stops here, so the listener isn't notified.
            if (count == 0)
                return;
            List<XpsSignatureDefinition> definitions = new List<XpsSignatureDefinition>();
            for (int i = 0; i < count; i++)
            {
                definitions.Add(GetDefinitionFromUser(users.GetUser(i)));
            }
            _mDocumentChangedListener.OnDefinitionChanged(definitions);
        }

        internal XpsSignatureDefinition GetDefinitionFromUser(IUser user)
        {
            string login = user.GetLogin();
            Guid guid = Utils.LoginToGuid(login);
            var fio = user.GetFio();
            // A user with a null or empty name is shown by login instead.
            if (string.IsNullOrEmpty(fio))
                fio = user.GetLogin();

            return new XpsSignatureDefinition
                             {
                                 Intent = user.GetRole(),
                                 SpotId = guid,
                                 RequestedSigner = fio,
                             };
        }
    }
}

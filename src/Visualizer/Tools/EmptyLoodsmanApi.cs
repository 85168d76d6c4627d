/*
 * Implements ILoodsmanApi with fixed answers. Most bool-returning calls report failure by
 * returning false and set their out values to null, zero, false or a fixed enum member.
 * OnDocumentChanged, OnDocumentSigned and GetTextBlockAndBarcode report success.
 */
using System;

namespace Visualizer.Tools
{
    public class EmptyLoodsmanApi : ILoodsmanApi
    {
        /// <summary>
        /// Returns the same fixed message on every call, whichever call failed.
        /// </summary>
        public string GetLastError()
        {
            return "ILoodsmanApi interface is not implemented.";
        }

        public bool OnDocumentChanged()
        {
            return true;
        }

        public bool OnDocumentSigned(bool isContentChanged)
        {
            return true;
        }

        public bool GetUsersForSignatureDefinitions(out IUserCollectionHolderExternal userCollectionHolder)
        {
            userCollectionHolder = null;
            return false;
        }

        public bool GetWindowHandle(out int windowHandler)
        {
            windowHandler = 0;
            return false;
        }

        public IFullScreenData GetFullScreenData()
        {
            return null;
        }

        public bool StartSaveFile(out bool WasChanged)
        {
            WasChanged = false;
            return false;
        }

        public bool FinishSaveFile()
        {
            return false;
        }

        public bool CancelSaveFile()
        {
            return false;
        }

        public bool GetViewerSettings(out TShowSignMode showSignUserMode)
        {
            showSignUserMode = TShowSignMode.ssumFromCertificate;
            return false;
        }

        /// <summary>
        /// Reports success with empty strings, so no text block or barcode content is supplied.
        /// </summary>
        public bool GetTextBlockAndBarcode(out String textblock, out String barcode)
        {
            textblock = "";
            barcode = "";
            return true;
        }
    }
}

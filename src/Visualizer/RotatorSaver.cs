/*
 * Copies a rotated document stream into a destination file, replacing any file already there. When
 * an ILoodsman was supplied, StartSaveFile runs before the write, followed by FinishSaveFile on
 * success or CancelSaveFile on failure.
 */
using System;
using System.IO;
using Welletec.Pilot.XpsRender.External;
using Visualizer.Tools;

namespace Visualizer
{
    public class RotatorSaver : IRotationSaver
    {
        private readonly string _destFileName;
        private readonly ILoodsman _loodsman;

        public RotatorSaver(string destFileName, ILoodsman loodsman)
        {
            _loodsman = loodsman;
            _destFileName = destFileName;
        }

        /// <summary>
        /// Leaves _loodsman null, so saves skip the start, finish and cancel calls, and write
        /// errors propagate.
        /// </summary>
        public RotatorSaver(string destFileName)
        {
            _destFileName = destFileName;
        }

        public void SaveRotation(Stream rotatedStream)
        {
            if (_loodsman != null)
            {
                _loodsman.StartSaveFile();
            }

            try
            {
                using (var fileStream = File.Open(_destFileName, FileMode.Create, FileAccess.ReadWrite))
                {
                    rotatedStream.CopyTo(fileStream);
                }

                if (_loodsman != null)
                {
                    _loodsman.FinishSaveFile();
                }
            }
            catch (Exception)
            {
                // With an ILoodsman, a failure in the copy or in FinishSaveFile becomes
                // CancelSaveFile and is not rethrown; without one, the exception reaches the
                // caller.
                if (_loodsman != null)
                {
                    _loodsman.CancelSaveFile();
                }
                else
                {
                    throw;
                }
            }
        }
    }
}

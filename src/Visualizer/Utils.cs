using System;
using System.Security.Cryptography;
using System.Text;

namespace Visualizer
{
    /// <summary>
    /// Helpers shared by the signature and annotation code.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Maps a login to a fixed Guid (the MD5 hash of its UTF-8 bytes), so the same login gives
        /// the same signature slot and author id on every run and machine.
        /// </summary>
        public static Guid LoginToGuid(string login)
        {
            using (var md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(login)));
            }
        }
    }
}

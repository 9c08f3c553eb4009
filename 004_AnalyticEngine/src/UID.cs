/*
 * Builds a 48-character ID from a 16-digit local-time stamp followed by the 32 hex digits of a new
 * Guid with its dashes removed.
 */
using System;

namespace Analytic.Engine
{
    public static class UID
    {
        #region Methods

        /// <summary>
        /// Returns a unique ID.
        /// </summary>
        public static string GetUID()
        {
            var strTime = DateTime.Now.ToString("yyMMddHHmmssffff");
            var g = Guid.NewGuid().ToString().Replace("-", "");

            return strTime + g;
        }

        #endregion Methods
    }
}

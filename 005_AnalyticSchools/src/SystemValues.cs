/*
 * Process-wide untyped key-value store exposed as one shared Hashtable.
 */
#region

using System.Collections;

#endregion

namespace Analytic.Schools
{
    public static class SystemValues
    {
        public static Hashtable Items { get; } = new Hashtable();
    }
}

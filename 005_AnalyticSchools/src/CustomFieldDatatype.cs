/*
 * Serializable list of the value kinds a custom field can hold.
 */
#region

using System;

#endregion

namespace Analytic.Schools
{
    [Serializable]
    public enum CustomFieldDatatype
    {
        Text, Numeric, Date, List
    }
}

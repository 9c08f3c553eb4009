/*
 * Serializable list of the record groups a custom field belongs to.
 */
#region

using System;

#endregion

namespace Analytic.Schools
{
    [Serializable]
    public enum CustomFieldGroup
    {
        Position, Employee, Job, None, Identification
    }
}

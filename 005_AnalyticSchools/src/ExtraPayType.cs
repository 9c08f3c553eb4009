/*
 * Serializable kinds of extra pay, such as degree, longevity, stipend, vacation and professional
 * growth.
 */
using System;

namespace Analytic.Schools
{
    [Serializable]
    public enum ExtraPayType
    {
        None, 
        Degree,
        Longevity,
        Stipend,
        Vacation,
        ProfessionalGrowth,
        EmpStipend,
        AllPositions
    }
}

/*
 * A volunteer report document subtype that adds no members or behaviour of its own.
 */
using Analytic.Engine;

namespace Analytic.Schools
{
    public class VolunteerCertificationReportDocument : VolunteerReportDocument
    {
        public VolunteerCertificationReportDocument()
        {
        }
    }
}

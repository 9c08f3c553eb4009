using Analytic.Engine;

namespace Analytic.Schools
{
}

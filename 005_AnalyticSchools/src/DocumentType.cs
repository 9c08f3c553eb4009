/*
 * Kinds of document: test, contracts, assignment letter or none.
 */
namespace Analytic.Schools
{
   public enum DocumentType
   {
      None,
      Test,
      Contracts,
      AssignmentLetter
   }
}

/*
 * Role of a document participant: manager, employee, supervisor or none.
 */
namespace Analytic.Schools
{
   public enum DocumentParticipantType
   {
      None,
      Manager,
      Employee,
      Supervisor
   }
}

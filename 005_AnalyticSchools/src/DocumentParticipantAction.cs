/*
 * Action a document participant is asked for: sign, initial, review or none.
 */
namespace Analytic.Schools
{
   public enum DocumentParticipantAction
   {
      None,
      Sign,
      Initial,
      Review
   }
}

/*
 * Steps in a document's life, from initiation and generation through posting to completion.
 */
namespace Analytic.Schools
{
   public enum DocumentStepType
   {
      None,      
      Initiated,  
      Generated,
      Posted,
      ActionPerformed,
      Completed
   }
}

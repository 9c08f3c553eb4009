/*
 * Shapes a document data field can take: text, paragraph or one of three list kinds.
 */
namespace Analytic.Schools
{
   public enum DocumentDataFieldType
   {
      Text,
      Paragraph,
      List,
      OList,
      XList
   }
}

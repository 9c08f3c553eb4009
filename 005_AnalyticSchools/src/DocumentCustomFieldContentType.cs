/*
 * What a document custom field holds: text, a signature or a signature image.
 */
namespace Analytic.Schools
{
    public enum DocumentCustomFieldContentType
    {
        Text,
        Signature,
        SignatureImage
    }
}

/*
 * Events tied to a document: none, generation, or an employee action.
 */
namespace Analytic.Schools
{
    public enum DocumentEvent
    {
        None,
        Generated,
        OnEmployeeAction
    }
}

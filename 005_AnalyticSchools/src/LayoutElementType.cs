/*
 * Kinds of layout element: text, employee image, rectangle, image or none.
 */
namespace Analytic.Schools
{
    public enum LayoutElementType
    {
        None,
        Text,
        EmployeeImage,
        Rectangle,
        Image
    }
}

/*
 * The modes a form can be in; View is the only one defined.
 */
namespace Analytic.Schools.Wpf;

public enum FormMode
{
    View
}

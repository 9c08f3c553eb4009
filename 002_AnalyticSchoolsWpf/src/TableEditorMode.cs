/*
 * Modes of the table editor: View, Add and Edit.
 */
namespace Analytic.Schools.Wpf;

public enum TableEditorMode
{
    View,
    Add,
    Edit
}

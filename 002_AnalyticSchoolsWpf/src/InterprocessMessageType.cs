/*
 * Kinds of message sent between applications; None is the only one defined.
 */
namespace Analytic.Schools.Wpf;

public enum InterprocessMessageType
{
    None
}

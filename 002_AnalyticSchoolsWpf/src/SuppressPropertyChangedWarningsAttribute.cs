namespace Analytic.Schools.Wpf;

/// <summary>
/// This is the same as in CommunityToolkit.Mvvm, but a weaving module deletes any empty OnXXXChanged methods and then the g
/// CommunityToolkit does not recognize the attribute.
/// </summary>
[AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
internal class SuppressPropertyChangedWarningsAttribute : Attribute { }

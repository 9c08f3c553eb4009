/*
 * Eighteen string constants, each equal to its own identifier, so a value matches what nameof
 * gives for a property of that name. Renaming such a property needs the matching constant changed
 * by hand, or a handler comparing a changed property's name with one of these stops matching.
 */
namespace Analytic.Schools.Wpf;

/// <summary>
/// The names of Session's properties, as raised in its change notifications.
/// </summary>
public static class JsonPropertyNameConstants
{
    public const string ID = "ID";
    public const string UserID = "UserID";
    public const string IsAnalyticUser = "IsAnalyticUser";
    public const string Password = "Password";
    public const string PasswordMd5 = "PasswordMd5";
    public const string Client = "Client";
    public const string Clone = "Clone";
    public const string Version = "Version";
    public const string IsMasterVersion = "IsMasterVersion";
    public const string Year = "Year";
    public const string MacAddress = "MacAddress";
    public const string AppID = "AppID";
    public const string IgnoreCertificate = "IgnoreCertificate";
    public const string IgnoreUpdates = "IgnoreUpdates";
    public const string Servers = "Servers";
    public const string LoginString = "LoginString";
    public const string ConnectionSettings = "ConnectionSettings";
    public const string ValidArguments = "ValidArguments";
}

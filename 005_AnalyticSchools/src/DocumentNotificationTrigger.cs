/*
 * Conditions that can fire a document notification, from readiness and completion to elapsed time
 * or custom rules.
 */
namespace Analytic.Schools
{
    public enum DocumentNotificationTrigger
    {
        None,
        DocumentReady,
        DocumentActionPerformed,
        DocumentComplete,
        ElapsedTime,
        ReminderPendingExpiration,
        Custom
    }
}

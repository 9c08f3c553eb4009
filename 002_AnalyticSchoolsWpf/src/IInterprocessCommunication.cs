namespace Analytic.Schools.Wpf;

public delegate void InterprocessCommunicationEventHandler(object sender, InterprocessCommunicationEventArgs e);

/// <summary>
/// Sends messages to and receives them from the other applications on this machine.
/// </summary>
public interface IInterprocessCommunication
{
    event InterprocessCommunicationEventHandler? Received;

    void SetApp(AppID app);

    void RegisterSenderTo(AppID app);

    void RegisterReceiverFrom(AppID app);

    void Send(AppID app, InterprocessMessageType messageType, string data);
}

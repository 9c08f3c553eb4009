/*
 * Event signature for handlers that receive a sender and NameChangeEventArgs.
 */
namespace Analytic.Schools.Wpf;

public delegate void NameChangeEventHandler(object sender, NameChangeEventArgs e);

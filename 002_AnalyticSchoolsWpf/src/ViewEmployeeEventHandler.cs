/*
 * Event signature for handlers that receive a sender and ViewEmployeeEventArgs.
 */
namespace Analytic.Schools.Wpf;

public delegate void ViewEmployeeEventHandler(object sender, ViewEmployeeEventArgs e);

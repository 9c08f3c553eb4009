/*
 * Checks whether the client file needs an update, once at Start and then every ten seconds, and
 * tells a recipient on the UI thread when it does. Start stores the recipient and assembly info,
 * stops any earlier timer and runs the first check. If an update is needed, Start returns false
 * without starting polling. Otherwise, or if the check throws, it starts a 10000 ms timer and
 * returns true. Each tick stops the timer, checks, then restarts it, so ticks do not overlap.
 */
using Analytic.Engine;
using Analytic.Engine.Wpf;
using System;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;

namespace Analytic.Schools.Wpf;

public class ClientFileCheckerService : IClientFileCheckerService
{
    public IClientFileCheckerRecipient Recipient { get; set; }

    private ICommonTransactionHandler CommonTransactionHandler { get; set; }

    private AssemblyInfo AssemblyInfo { get; set; }

    private System.Timers.Timer Timer { get; set; }

    public ClientFileCheckerService(ICommonTransactionHandler commonTransactionHandler)
    {
        this.CommonTransactionHandler = commonTransactionHandler;
    }

    public async Task<bool> Start(IClientFileCheckerRecipient recipient, AssemblyInfo assemblyInfo)
    {
        this.Recipient = recipient;
        this.AssemblyInfo = assemblyInfo;

        try
        {
            this.Timer?.Stop();

            AnalyticLogger.Add("Initial check if client file needs update");

            if (await this.CommonTransactionHandler.CheckClientFileNeedsUpdate(this.AssemblyInfo))
            {
                AnalyticLogger.Add("Client does need update");

                return false;
            }
            else
            {
                AnalyticLogger.Add("No client update required");
            }
        }
        catch (Exception)
        {
        }

        // A new timer is made on each Start that gets this far. Its interval is 10000 ms, which is
        // ten seconds between the end of one check and the next tick.
        this.Timer = new System.Timers.Timer() { Interval = 10000 };
        this.Timer.Elapsed += this.OnTimerElapsed;

        this.Timer.Start();

        return true;
    }

    private async void OnTimerElapsed(object sender, ElapsedEventArgs e)
    {
        if (this.AssemblyInfo == null)
        {
            throw new InvalidNullStateException(nameof(this.AssemblyInfo));
        }

        try
        {
            this.Timer?.Stop();

            AnalyticLogger.Add("Checking if client file needs update");

            if (await this.CommonTransactionHandler.CheckClientFileNeedsUpdate(this.AssemblyInfo))
            {
                AnalyticLogger.Add("Client does need update");

                // Elapsed runs on a thread-pool thread, so the recipient is called through the WPF
                // dispatcher. Invoke returns the Task of the async lambda, which is awaited so
                // that the timer restarts only after the recipient has finished.
                await Application.Current.Dispatcher.Invoke(async () =>
                {
                    if (this.Recipient != null)
                    {
                        await this.Recipient.HandleUpdateRequired();
                    }
                });
            }
            else
            {
                AnalyticLogger.Add("No client update required");
            }

            // The timer is restarted after both outcomes, so polling continues even after an
            // update notice.
            this.Timer?.Start();
        }
        catch (Exception)
        {
            // A failed check is swallowed and polling resumes on the next interval.
            this.Timer?.Start();
        }
    }
}

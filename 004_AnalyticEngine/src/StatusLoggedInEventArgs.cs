/*
 * Event data carrying a main socket ID, set through the constructor.
 */
using System;

namespace Analytic.Engine {
    public class StatusLoggedInEventArgs : EventArgs {
        public int MainSocketID { get; set; } = 0;
        public StatusLoggedInEventArgs(int mainSocketID) {
            MainSocketID = mainSocketID;
        }
    }
}

/*
 * Builds a semicolon-separated login string. UserID through MAC are wrapped in single quotes,
 * while AppType, Year and SessionID follow unquoted, and the session ID defaults to empty.
 */
using System;

namespace Analytic.Schools {
    public static class LoginString {
        public static string Create(string userID, string passwordMD5, string client, string clone, string version, string macAddress, int appID, string year, string sessionID = "") {
            return "UserID='" + userID + "';Password='" + passwordMD5 + "';Client='" + client + "';Clone='" + clone + "';Version='" + version + "';" +
                string.Format("MAC='{0}';AppType={1};Year={2};SessionID={3}", macAddress, appID, year, sessionID);
        }
    }
}

/*
 * Holds the login parameters for a server connection as observable properties, and fills them from
 * the process command line. Each setter returns early when the value is unchanged. Otherwise it
 * raises change notifications for itself and for the computed LoginString and ConnectionSettings,
 * so bound views re-read them. LoadFromCommandLine reads arguments by position and sets
 * ValidArguments. LoginString combines the fields, with the password as an MD5 hex hash.
 * ConnectionSettings adds the server list and connection flags on top of it. ServerHost pairs a
 * host name with a port.
 */
using System.Security.Cryptography;
using System.Text;
using Analytic.Engine;
using Analytic.Engine.Wpf;
using CommunityToolkit.Mvvm.ComponentModel;
using jc = Analytic.Schools.Wpf.JsonPropertyNameConstants;

namespace Analytic.Schools.Wpf;

public class Session: ObservableObject
{
    /// <summary>
    /// Each instance starts with its own random GUID as its ID unless the ID is set explicitly.
    /// </summary>
    private string id = Guid.NewGuid().ToString();
    private string userID = string.Empty;
    private string? _password = string.Empty;
    private string passwordMd5 = string.Empty;
    private string client = string.Empty;
    private string clone = string.Empty;
    private string version = string.Empty;
    private int year;
    private string macAddress = string.Empty;
    private AppID appID;
    private bool ignoreCertificate;
    private bool ignoreUpdates;
    private List<ServerHost> servers = new();
    /// <summary>
    /// Starts true, so a Session that is filled by hand rather than from the command line still
    /// produces a login string and settings.
    /// </summary>
    private bool validArguments = true;

    public string ID
    {
        get => id;
        set
        {
            if (string.Equals(id, value, StringComparison.Ordinal))
                return;
            id = value;
            OnPropertyChanged(jc.LoginString);
            OnPropertyChanged(jc.ConnectionSettings);
            OnPropertyChanged(jc.ID);
        }
    }

    public string UserID 
    {
        get => userID;
        set
        {
            if (string.Equals(userID, value, StringComparison.Ordinal))
                return;

            userID = value;

            // IsAnalyticUser is computed from UserID, so it is notified as well.
            OnPropertyChanged(jc.IsAnalyticUser);
            OnPropertyChanged(jc.LoginString);
            OnPropertyChanged(jc.ConnectionSettings);
            OnPropertyChanged(jc.UserID);
        }
    }

    /// <summary>
    /// The comparison ignores case, so "Analytic" and "ANALYTIC" both match.
    /// </summary>
    public bool IsAnalyticUser => string.Compare(UserID, "analytic", ignoreCase: true) == 0;

    public string? Password
    {
        get => _password;
        set
        {
            if (string.Equals(_password, value, StringComparison.Ordinal))
                return;

            _password = value;

            OnPropertyChanged(jc.LoginString);
            OnPropertyChanged(jc.ConnectionSettings);
            OnPropertyChanged(jc.Password);

            // A whitespace-only password counts as empty and clears the hash. Any other password
            // is hashed at once, and setting PasswordMd5 raises its own notifications.
            if (value?.Trim().NullIfEmpty() is not null)
            {
                var md5Hash = MD5.Create();
                // Encoding.ASCII turns any non-ASCII character into '?' before hashing.
                var data = Encoding.ASCII.GetBytes(Password!);
                var hash = md5Hash.ComputeHash(data);
                // BitConverter gives a form like "9F-86-..."; removing the dashes leaves 32
                // uppercase hex characters.
                PasswordMd5 = BitConverter.ToString(hash).Replace("-", "");
            }
            else 
            {
                PasswordMd5 = "";
            }
        }
    }

    public string PasswordMd5
    {
        get => passwordMd5;

        set
        {
            if (string.Equals(passwordMd5, value, StringComparison.Ordinal))
                return;

            passwordMd5 = value;
            
            OnPropertyChanged(jc.LoginString);
            OnPropertyChanged(jc.ConnectionSettings);
            OnPropertyChanged(jc.PasswordMd5);
        }
    }

    public string Client 
    {
        get => client;
        set
        {
            if (string.Equals(client, value, StringComparison.Ordinal))
                return;

            client = value;

            OnPropertyChanged(jc.LoginString);
            OnPropertyChanged(jc.ConnectionSettings);
            OnPropertyChanged(jc.Client);
        }
    }

    public string Clone 
    {
        get => clone;
        set
        {
            if (string.Equals(clone, value, StringComparison.Ordinal))
                return;

            clone = value;

            OnPropertyChanged(jc.LoginString);
            OnPropertyChanged(jc.ConnectionSettings);
            OnPropertyChanged(jc.Clone);
        }
    }

    public string Version
    {
        get => version;
        set
        {
            if (string.Equals(version, value, StringComparison.Ordinal))
                return;

            version = value;

            // IsMasterVersion is computed from Version, so it is notified as well.
            OnPropertyChanged(jc.IsMasterVersion);
            OnPropertyChanged(jc.LoginString);
            OnPropertyChanged(jc.ConnectionSettings);
            OnPropertyChanged(jc.Version);
        }
    }

    /// <summary>
    /// The comparison ignores case, so "Master" also counts as the master version.
    /// </summary>
    public bool IsMasterVersion => string.Compare("master", Version, ignoreCase: true) == 0;
    
    public int Year
    {
        get => year;
        set
        {
            if (year == value)
                return;

            year = value;
            
            OnPropertyChanged(jc.LoginString);
            OnPropertyChanged(jc.ConnectionSettings);
            OnPropertyChanged(jc.Year);
        }
    }

    public string MacAddress
    {
        get => macAddress;
        set
        {
            if (string.Equals(macAddress, value, StringComparison.Ordinal))
                return;

            macAddress = value;
            
            OnPropertyChanged(jc.LoginString);
            OnPropertyChanged(jc.ConnectionSettings);
            OnPropertyChanged(jc.MacAddress);
        }
    }

    public AppID AppID
    {
        get => appID;
        set
        {
            if (appID == value)
                return;

            appID = value;
            
            OnPropertyChanged(jc.LoginString);
            OnPropertyChanged(jc.ConnectionSettings);
            OnPropertyChanged(jc.AppID);
        }
    }

    public bool IgnoreCertificate
    {
        get => ignoreCertificate;
        set
        {
            if (ignoreCertificate == value)
                return;

            ignoreCertificate = value;
            // The certificate flag feeds ConnectionSettings but not LoginString.
            OnPropertyChanged(jc.ConnectionSettings);
            OnPropertyChanged(jc.IgnoreCertificate);
        }
    }

    public bool IgnoreUpdates
    {
        get => ignoreUpdates;
        set
        {
            if (ignoreUpdates == value)
                return;
            ignoreUpdates = value;
            // This flag feeds neither computed property, so only its own change is raised.
            OnPropertyChanged(jc.IgnoreUpdates);
        }
    }

    public List<ServerHost> Servers
    {
        get => servers;
        set
        {
            // List equality is by reference, so only assigning a different list raises
            // notifications; adding items through Servers.Add raises none.
            if (Equals(servers, value))
                return;
            servers = value;
            OnPropertyChanged(jc.ConnectionSettings);
            OnPropertyChanged(jc.Servers);
        }
    }

    public string LoginString
    {
        get
        {
            // ConnectionSettings checks ValidArguments first, so it never reaches this throw.
            if (!ValidArguments)
                throw new Exception("Session properties are invalid.");

            string? hash;

            // A stored hash is used as given. Otherwise Password is hashed here the same way as in
            // its setter, so an empty or whitespace-only password is still sent as the MD5 of its
            // bytes.
            if (PasswordMd5?.NullIfEmpty() is not null)
            {
                hash = PasswordMd5;
            }
            else
            {
                var md5Hash = MD5.Create();
                var data = Encoding.ASCII.GetBytes(Password!);
                hash = BitConverter.ToString(md5Hash.ComputeHash(data)).Replace("-", "");
            }

            // Fields are passed by position; AppID is passed as its integer value and Year as its
            // decimal text.
            return Analytic.Schools.LoginString.Create(
                UserID,
                hash,
                Client, Clone, Version,
                MacAddress, (int)AppID,
                Year.ToString(), ID);
        }
    }

    public ConnectionSettings ConnectionSettings
    {
        get
        {
            var result = new ConnectionSettings();
            // With invalid arguments the result is a default ConnectionSettings, with no servers
            // and no login string.
            if (!ValidArguments)
                return result;
            foreach (var server in Servers)
                result.AddServer(server.Hostname, server.Port);
            // A status socket and reconnect are always enabled.
            result.CreateStatusSocket = true;
            result.EnableReconnect = true;
            result.LoginString = LoginString;
            result.IgnoreCertificateErrors = IgnoreCertificate;
            return result;
        }
    }

    public bool ValidArguments
    {
        get => validArguments;
        // The setter is private, so only LoadFromCommandLine changes validity after construction.
        private set
        {
            if (validArguments == value)
                return;

            validArguments = value;

            OnPropertyChanged(jc.LoginString);
            OnPropertyChanged(jc.ConnectionSettings);
            OnPropertyChanged(jc.ValidArguments);
        }
    }

    public Session()
    {
        // The MAC address is read once, when the session is created.
        MacAddress = MacAddressTool.GetMacAddress();
    }

    public bool LoadFromCommandLine()
    {
        // Element 0 of GetCommandLineArgs is the executable, so six elements mean five real
        // arguments: the server list, user, password, client and clone. Version and year are
        // optional.
        ValidArguments = false;

        var args = Environment.GetCommandLineArgs();

        if (args.Length >= 6)
            ValidArguments = true;

        //server host + port
        if (args.Length >= 2)
        {
            // The first argument lists servers as host:port, separated by ';' or '|'. For example,
            // "a:5000|b:5001" adds two ServerHosts. Parts without exactly one colon, or with a
            // non-integer port, are skipped. Hosts are appended to the existing list.
            foreach (var part in args[1].Split(new[] { ';', '|' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var data = part.Split(':');
                if (data.Length == 2)
                {
                    var port = -1;
                    if (int.TryParse(data[1], out port))
                    {
                        var server = new ServerHost(data[0], port);
                        Servers.Add(server);
                    }
                }
            }

            // If no server entry parses, the session is invalid even when enough arguments are
            // present.
            if (Servers.Count == 0)
                ValidArguments = false;
        }

        if (ValidArguments && args.Length > 2)
        {
            UserID = args[2];
        }

        if (ValidArguments && args.Length > 3)
        {
            // A leading "+" marks a precomputed hash: "+ABC" stores "ABC" as PasswordMd5 and
            // leaves Password untouched. Any other value is a plain password that the setter
            // hashes.
            if (args[3].StartsWith("+"))
            {
                var hash = args[3];
                PasswordMd5 = hash.Substring(1, hash.Length - 1);
            }
            else
            {
                Password = args[3];
            }
        }

        if (ValidArguments && args.Length > 4)
        {
            Client = args[4];
        }

        if (ValidArguments && args.Length > 5)
        {
            Clone = args[5];
        }

        if (ValidArguments && args.Length > 6)
        {
            Version = args[6];
        }

        if (ValidArguments && args.Length > 7)
        {
            Year = args[7].ToInt();
        }

        // These flags are checked against every argument, whatever its position and whether or not
        // the arguments were valid.
        IgnoreCertificate = Environment.GetCommandLineArgs().Any(x => x.EqualsNoCase("ignorecert"));

        IgnoreUpdates = Environment.GetCommandLineArgs().Any(x => x.EqualsNoCase("noupdates"));

        // The result is always true, so callers must check ValidArguments to learn whether the
        // arguments were usable.
        return true;
    }
    
    /// <summary>
    /// Appends to the current list in place, so no change notification is raised.
    /// </summary>
    public void AddServer(string hostName, int port)
    {
        var server = new ServerHost(hostName, port);
        Servers.Add(server);
    }
}

/// <summary>
/// An immutable value pair; both properties are set only in the constructor.
/// </summary>
public struct ServerHost
{
    public string Hostname { get; }
    public int Port { get; }

    public ServerHost(string hostName, int port)
    {
        Hostname = hostName;
        Port = port;
    }
}

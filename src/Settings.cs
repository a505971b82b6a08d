/*
 * Holds the application's configuration and session state in static fields. These cover fixed
 * names and paths set once by the static constructor, values that the rest of the program reads
 * and writes through properties, and server endpoints. Each endpoint property joins the base
 * server address to a relative script path on every read, so changing the base changes all of
 * them. reset() returns the session values to their starting state.
 */
namespace QualaRix
{
    using System;

    public static class Settings
    {
        private static bool developMode = false;
        private static string version;
        private static string map;
        private static string fileNameLogin;
        private static string fileNameTelephonebook;
        private static string encryptionKey;
        /// <summary>
        /// Login and pass stay null until they are set or until reset() makes them empty.
        /// </summary>
        private static string login;
        private static string pass;
        private static bool proxy;
        private static string origin;
        private static string countryCode;
        private static string failedLogin;
        private static string method;
        private static string standardGroupName;
        private static bool connectionProblem;
        private static bool bugReport;
        private static string osBuildNumber;
        private static string serverUrlSecure;
        private static string url;
        private static string balance;
        private static string inbox;
        private static string outbox;
        private static string update;
        private static string debug;

        static Settings()
        {
            version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString().Substring(0, System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString().Length - 2);
            // Uses the per-user application data folder; the file names below are joined to it by
            // plain concatenation.
            map = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\qualarix\\dtc\\";
            fileNameLogin = "settings.xml";
            // This is a prefix only; XmlTelephonebook adds the group name and the extension.
            fileNameTelephonebook = "telephonebook_";
            encryptionKey = "YOUR_ENCRYPTION_KEY";
            proxy = false;
            origin = "textportal.example";
            countryCode = "32";
            failedLogin = "loginfailed";
            method = "POST";
            standardGroupName = "Standard";
            connectionProblem = false;
            bugReport = true;
            osBuildNumber = "";
            serverUrlSecure = "https://www.textportal.example/scripts/";
            // QUALARIX_SERVER replaces the base address when it is set. Endpoint paths are
            // appended directly, so its value needs a trailing slash, e.g. a base ending in
            // /scripts/ followed by plugin/inbox.php.
            serverUrlSecure = Environment.GetEnvironmentVariable("QUALARIX_SERVER") ?? serverUrlSecure;
            url = "desktopclient.php";
            balance = "plugin/balance.php";
            inbox = "plugin/inbox.php";
            outbox = "plugin/outbox.php";
            update = "plugin/update.php";
            debug = "plugin/debug.php";
        }

        /// <summary>
        /// Clears the credentials and restores the country code, origin and the two flags to their
        /// starting values; proxy, develop mode and the OS build number keep their current values.
        /// </summary>
        public static void reset()
        {
            login = "";
            pass = "";
            countryCode = "32";
            origin = "textportal.example";
            connectionProblem = false;
            bugReport = true;
        }

        public static string OsBuildNumber
        {
            get { return osBuildNumber; }
            set { osBuildNumber = value; }
        }

        public static bool BugReport
        {
            get { return bugReport; }
            set { bugReport = value; }
        }

        public static string Update
        {
            get { return serverUrlSecure + update; }
        }

        public static string Debug
        {
            get { return serverUrlSecure + debug; }
        }

        public static bool ConnectionProblem
        {
            get { return connectionProblem; }
            set { connectionProblem = value; }
        }

        public static bool DevelopMode
        {
            get { return developMode; }
            set { developMode = value; }
        }

        public static string FailedLogin
        {
            get { return failedLogin; }
        }

        public static string Version
        {
            get { return version; }
        }

        public static string Map
        {
            get { return map; }
        }

        public static string FileNameLogin
        {
            get { return fileNameLogin; }
        }

        public static string FileNameTelephonebook
        {
            get { return fileNameTelephonebook; }
        }

        public static string EncryptionKey
        {
            get { return encryptionKey; }
        }

        public static bool Proxy
        {
            get { return proxy; }
            set { proxy = value; }
        }

        public static string Origin
        {
            get { return origin; }
            set { origin = value; }
        }

        public static string CountryCode
        {
            get { return countryCode; }
            set { countryCode = value; }
        }

        public static string Login
        {
            get { return login; }
            set { login = value; }
        }

        public static string Pass
        {
            get { return pass; }
            set { pass = value; }
        }

        /// <summary>
        /// Example: Url is the base address followed by desktopclient.php.
        /// </summary>
        public static string Url
        {
            get { return serverUrlSecure + url; }
        }

        public static string Method
        {
            get { return method; }
        }

        public static string StandardGroupName
        {
            get { return standardGroupName; }
        }

        public static string Balance
        {
            get { return serverUrlSecure + balance; }
        }

        public static string Inbox
        {
            get { return serverUrlSecure + inbox; }
        }

        public static string Outbox
        {
            get { return serverUrlSecure + outbox; }
        }
    }
}

/*
 * Sends a form-encoded POST to a given URL and keeps the reply in static state: parsed as XML into
 * doc, or as raw text read through GetResponse. Each call first clears the connection flag and the
 * text reply, so callers read doc or GetResponse after makeWebRequest returns. Failures show a
 * message box instead of being thrown.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.Web;

namespace QualaRix
{
    // communication with the gateway
    public static class MyWebRequest
    {
        /// <summary>
        /// Text reply of the last non-XML call; stays empty after an XML call or a failure.
        /// </summary>
        static private string responseFromServer = "";
        public static XmlDocument doc { get; set; }

        public static void makeWebRequest(bool xml, bool extended, string url, string parameters)
        {
            Settings.ConnectionProblem = false;            
            responseFromServer = "";
            string postData = "";
            if (extended)
            {
                string version = String.Format("&version={0}", Settings.Version);
                // The extra parameters are appended as they are, so they must already be
                // URL-encoded and begin with "&".
                postData = String.Format("username={0}&password={1}", HttpUtility.UrlEncode(Settings.Login), HttpUtility.UrlEncode(Settings.Pass)) + version + parameters;
            }
            else
                if (parameters != null && parameters != "")
                postData = parameters;    // delivery report
            
            try
            {
                WebRequest request = WebRequest.Create(url);
                // Timeout is in milliseconds, so a gateway silent for three seconds raises a
                // WebException and sets the connection-problem flag.
                request.Timeout = 3000;
                if (!Settings.Proxy)
                {
                    // A null proxy bypasses the default proxy, so the request goes straight to the
                    // URL.
                    request.Proxy = null;
                }

                request.Method = "POST";
                byte[] byteArray = Encoding.UTF8.GetBytes(postData);
                request.ContentType = "application/x-www-form-urlencoded";

                // The length counts UTF-8 bytes rather than characters, so it matches what is
                // written to the stream.
                request.ContentLength = byteArray.Length;
                Stream dataStream = request.GetRequestStream();
                dataStream.Write(byteArray, 0, byteArray.Length);
                dataStream.Close();
                using (WebResponse response = request.GetResponse())
                {
                    using (dataStream = response.GetResponseStream())
                    {
                        using (StreamReader reader = new StreamReader(dataStream))
                        {
                            if (xml)
                            {
                                doc = new XmlDocument();
                                doc.Load(reader);     // fetch xml
                            }
                            else
                                responseFromServer = reader.ReadToEnd();     // fetch html
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (e is WebException)              // if can't connect to an Internet
                {
                    Settings.ConnectionProblem = true;
                    MessageBox.Show("(!) Internet connection failed ! ");
                }
                else
                {
                    // Other exceptions, such as malformed XML from doc.Load, are logged instead of
                    // flagging the connection.
                    Logging.Log("WebRequest makewebrequest", e);
                    MessageBox.Show("(!) Lost data connection. ");
                }
            }
        }

        // fetch html code
        public static string GetResponse
        {
            get
            {
                return responseFromServer;
            }
        }


    }
}

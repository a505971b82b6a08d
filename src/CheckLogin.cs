/*
 * Asks the balance endpoint for the account status and returns the result code, result message and
 * credits as a three-item array, which serves as a login check.
 */
namespace QualaRix
{
    using System;
    using System.Windows.Forms;

    public class CheckLogin
    {
        public string[] Read()
        {
            var reply = new string[3];
            try
            {
                MyWebRequest.makeWebRequest(true, true, Settings.Balance, null);
                // A missing node makes InnerText throw, so the array can be partly filled: if only
                // credits is absent, items 0 and 1 are set and item 2 stays null.
                reply[0] = MyWebRequest.doc.SelectSingleNode("response/item/resultcode").InnerText;
                reply[1] = MyWebRequest.doc.SelectSingleNode("response/item/resultmessage").InnerText;
                reply[2] = MyWebRequest.doc.SelectSingleNode("response/item/credits").InnerText;
            }
            catch (Exception ex)
            {
                if (Settings.ConnectionProblem)
                {
                    MessageBox.Show("(!) Internet connection failed !");
                }
                else
                {
                    Logging.Log("checklogin read", ex);
                }
            }
            return reply;
        }
    }
}

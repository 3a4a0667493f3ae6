/*
 * Sends the offline queue to the server on a Windows Forms timer tick. The tick handler calls
 * CallRestOffline once per entry kind. Each pass loads the offline XML file, unwraps every
 * matching element back to JSON, sends it through General, and collects the elements that count as
 * handled. Those elements are then deleted from the file, and any others stay for the next tick.
 */
namespace SoftPosNoRel.Classes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using System.Windows.Forms;

    class TimerClasses
    {
        static string path = AppDomain.CurrentDomain.BaseDirectory;

        internal void OnTimedOfflineinvoice(object source, EventArgs e)
        {
            // The timer is disabled while this runs and re-enabled in finally, so a slow pass
            // never overlaps the next tick. Exceptions are swallowed, and the queue is tried again
            // on a later tick.
            Timer myTimer = (Timer)source;
            try
            {
                myTimer.Enabled = false;
                if (!new General().IsTimeoutServer())
                {
                    // Customers and their updates go first, then credit payments, then invoices of
                    // type "1000", so later entries can rely on those before them.
                    CallRestOffline("Cust", "");
                    CallRestOffline("CustCh", "");
                    CallRestOffline("CC", "");
                    CallRestOffline("F", "1000");
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                myTimer.Enabled = true;
            }
        }

        /// <summary>
        /// With Attr empty, every element named tagName is taken; otherwise only those whose name
        /// attribute equals Attr.
        /// </summary>
        private void CallRestOffline(string tagName, string Attr)
        {
            var successJson = "";
            var reqResultJ = "";
            var singleJson = "";
            var Tok = new General().GetToken();
            XDocument doc = XDocument.Load(path + PublicVariable.offlinefile);
            List<XElement> lists;
            if (!string.IsNullOrWhiteSpace(Attr))
            {
                lists = doc.Descendants(tagName).Where(x => x.Attribute("name").Value == Attr).ToList();
            }
            else
            {
                lists = doc.Descendants(tagName).ToList();
            }

            foreach (var item in lists)
            {
                var offStr = item.ToString();

                if (string.IsNullOrWhiteSpace(Attr))
                {
                    offStr = offStr.Replace("<" + tagName + ">", "").Replace("</" + tagName + ">", "");
                }
                else
                {
                    // Matches the double-quoted form that XElement.ToString produces, for example
                    // <F name="1000">.
                    offStr = offStr.Replace("<" + tagName + " name=\"" + Attr + "\">", "").Replace("</" + tagName + ">", "");
                }

                // Undoes RemoveSpace and puts the current token wherever "♫" appears in the stored
                // text.
                singleJson = offStr.Replace("♪", " ").Replace("♫", Tok);
                switch (tagName)
                {
                    case "Cust":
                        reqResultJ = new General().AssignCcardWithPersonPropertyWithUserCcardPass(singleJson);
                        break;
                    case "CustCh":
                        reqResultJ = new General().UpdatePersonPublicAttr(singleJson);
                        break;
                    case "CC":
                        reqResultJ = new General().CallRestPayInvoiceByCredit(singleJson);
                        break;
                    case "F":
                        reqResultJ = CheckDuplicateAndCallRest(singleJson, Attr);
                        break;
                    default:
                        break;
                }

                // Only a "-2■" result or this exact expired-user message keeps the entry queued.
                // Any other result, including other "-1■" errors, counts as handled and is
                // removed.
                if (!reqResultJ.StartsWith("-2■") && !reqResultJ.StartsWith("-1■کاربر منقضی شده است\nلطفا دوباره به برنامه وارد شوید  USER_EXPIRED"))
                {
                    successJson += item.ToString() + "■";
                }
            }

            if (!string.IsNullOrWhiteSpace(successJson))
            {
                RemoveSuccessDuplicateOffline(successJson, tagName, Attr);
            }
        }

        /// <summary>
        /// Reads the sourceDbId value by text search. For {"sourceDbId":"A7",...} the pattern
        /// starts at 1 and startJ is 15; the next quote after 16 is at 17, which gives "A7". The
        /// invoice is sent only when the lookup returns true; otherwise "0■" comes back and the
        /// timer drops the entry.
        /// </summary>
        string CheckDuplicateAndCallRest(string json, string eventTypeId)
        {
            var message = "";
            var referenceNumber = "";
            bool isGift = false;

            // isGift is true only for "1001"; the timer passes "1000", so its calls use false.
            if (eventTypeId == "1001")
                isGift = true;

            int startJ = json.IndexOf("\"sourceDbId\":\"") + "\"sourceDbId\":\"".Length;

            referenceNumber = json.Substring(startJ, json.IndexOf("\"", startJ + 1) - startJ);

            #region Duplicate invoice

            var duplicate = new General().CallRestFindDuplicateTransactionJson(referenceNumber, isGift, eventTypeId, out message);

            if (duplicate == true)
            {
                return (new General().CallRestInvoice(json, eventTypeId, referenceNumber));
            }
            return "0■";

            #endregion
        }
        /// <summary>
        /// Reloads and saves the file once per handled element, removing every element whose text
        /// equals it, so identical entries are removed together. An exception silently stops the
        /// loop, which leaves the rest for a later tick.
        /// </summary>
        private void RemoveSuccessDuplicateOffline(string offline, string tagName, string Attr)
        {
            try
            {
                string[] listOfline = offline.Split(new string[] { "■" }, StringSplitOptions.RemoveEmptyEntries);

                for (int i = 0; i < listOfline.Length; i++)
                {
                    var item = listOfline[i];

                    XDocument doc = XDocument.Load(path + PublicVariable.offlinefile);

                    if (!string.IsNullOrWhiteSpace(Attr))
                    {
                        doc.Descendants(tagName).Where(x => x.ToString() == item && x.Attribute("name").Value == Attr).Remove();
                    }
                    else
                    {
                        doc.Descendants(tagName).Where(x => x.ToString() == item).Remove();
                    }

                    doc.Save(path + PublicVariable.offlinefile);

                }

            }
            catch (Exception)
            {


            }


        }


    }


}

/*
 * Wraps a point-of-sale client's calls to a JSON web service. CallRest and CallRestWithTimeout
 * post a JSON string to PublicVariable.ServiceBase plus a path and return the raw reply. The other
 * methods either build request JSON by string concatenation, or post it and turn the ServiceResult
 * reply into a '■'-separated status string: "0■" plus an optional payload on success,
 * "-1■message■title" on service errors, and "-2■" when the reply deserialized to null. ResultFunc
 * splits the "-1" form and shows it in a ShowMsg dialog. The login methods write shared values
 * into PublicVariable, and the builders read them back along with the ticket.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace SoftPosNoRel.Classes
{
    /// <summary>
    /// Declares no fields; every method works only on its arguments and on static members of
    /// PublicVariable, which is why methods here freely create a new General() for a single call.
    /// </summary>
    internal class General
    {
        /// <summary>
        /// Posts dto as a UTF-8 JSON body to the service path ur and returns the whole response
        /// body as text. Any failure is written to LogRest.txt and then rethrown. That includes the
        /// WebException that HttpWebRequest raises for error status codes or unreachable hosts.
        /// </summary>
        internal string CallRest(string ur, string dto)
        {
            try
            {
                // The base and the path are joined with no checks, and every path in this class
                // starts with a slash; new Uri throws UriFormatException for a malformed result,
                // and the catch below logs it like any other error.
                ur = PublicVariable.ServiceBase + ur;

                System.Text.StringBuilder messagess = new System.Text.StringBuilder();


                System.Net.HttpWebRequest httpWebRequests = System.Net.WebRequest.Create(new Uri(ur)) as System.Net.HttpWebRequest;
                httpWebRequests.Method = "POST";
                httpWebRequests.ContentType = "application/json";
                messagess.Append(dto);


                // ContentLength must be the byte count, not the character count. A dto holding one
                // Persian letter is 1 character but 2 UTF-8 bytes, and a wrong length makes the
                // write or the request fail.
                byte[] buffer = System.Text.Encoding.UTF8.GetBytes(messagess.ToString());
                httpWebRequests.ContentLength = buffer.Length;
                // No connection is reused between calls: each request goes out over HTTP/1.0
                // without keep-alive.
                httpWebRequests.KeepAlive = false;
                httpWebRequests.ProtocolVersion = System.Net.HttpVersion.Version10;

                // The body must be written and its stream closed before GetResponse, which sends
                // the request and waits for the reply.
                using (System.IO.Stream st = httpWebRequests.GetRequestStream())
                {
                    st.Write(buffer, 0, buffer.Length);
                }
                using (System.Net.HttpWebResponse http_Web = httpWebRequests.GetResponse() as System.Net.HttpWebResponse)
                {
                    // StreamReader decodes as UTF-8 by default; an empty body yields an empty
                    // string, which IsTimeoutServer treats as no answer.
                    System.IO.StreamReader sr = new System.IO.StreamReader(http_Web.GetResponseStream());
                    return sr.ReadToEnd();
                }
            }

            catch (Exception e)
            {
                PublicVariable.WriteLog("LogRest.txt", "", e.Message, "Rest", DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss"));

                // A bare throw rethrows the same exception with its stack trace, so callers such
                // as the login methods can show its message.
                throw;
            }

        }
        /// <summary>
        /// Sends the same request as CallRest, except that PublicVariable.TimeoutMilliseconds
        /// bounds the waits in GetRequestStream and GetResponse. On expiry HttpWebRequest raises a
        /// WebException with status Timeout. That exception is logged to LogRestTimeOut.txt and
        /// passed on to the caller.
        /// </summary>
        internal string CallRestWithTimeout(string ur, string dto)
        {
            try
            {
                ur = PublicVariable.ServiceBase + ur;

                System.Text.StringBuilder messagess = new System.Text.StringBuilder();


                System.Net.HttpWebRequest httpWebRequests = System.Net.WebRequest.Create(new Uri(ur)) as System.Net.HttpWebRequest;
                httpWebRequests.Method = "POST";
                httpWebRequests.ContentType = "application/json";
                httpWebRequests.Timeout = PublicVariable.TimeoutMilliseconds;
                messagess.Append(dto);


                byte[] buffer = System.Text.Encoding.UTF8.GetBytes(messagess.ToString());
                httpWebRequests.ContentLength = buffer.Length;
                httpWebRequests.KeepAlive = false;
                httpWebRequests.ProtocolVersion = System.Net.HttpVersion.Version10;

                using (System.IO.Stream st = httpWebRequests.GetRequestStream())
                {
                    st.Write(buffer, 0, buffer.Length);
                }
                using (System.Net.HttpWebResponse http_Web = httpWebRequests.GetResponse() as System.Net.HttpWebResponse)
                {
                    System.IO.StreamReader sr = new System.IO.StreamReader(http_Web.GetResponseStream());
                    return sr.ReadToEnd();
                }
            }

            catch (Exception e)
            {
                PublicVariable.WriteLog("LogRestTimeOut.txt", "", e.Message, "Rest", DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss"));

                throw e;
            }
        }

        /// <summary>
        /// Local wall-clock time on a 24-hour clock, for example 14:05:09; HH pads the hour to two
        /// digits.
        /// </summary>
        internal string GetTime()
        {
            string Time = DateTime.Now.ToString("HH:mm:ss");
            return Time;
        }
        /// <summary>
        /// Builds a year/month/day string in the Persian calendar from the local clock. Month and
        /// day are left-padded to two digits, so month 3 and day 9 give "/03/09" after the year.
        /// The year is written as is.
        /// </summary>
        internal string GetPersianDate()
        {
            System.Globalization.PersianCalendar persianCalender = new System.Globalization.PersianCalendar();
            var persianTime = persianCalender.GetYear(DateTime.Now).ToString() + "/" + persianCalender.GetMonth(DateTime.Now).ToString().PadLeft(2, '0') + "/" + persianCalender.GetDayOfMonth(DateTime.Now).ToString().PadLeft(2, '0');
            return persianTime;
        }

        /// <summary>
        /// Probes the service by posting an empty body to /security/ping through the timeout
        /// variant. A non-empty reply means the server answered and returns false. An empty reply
        /// or any WebException (timeout, refused connection, error status) returns true. Other
        /// exception types are logged and then reach the caller uncaught.
        /// </summary>
        internal bool IsTimeoutServer()
        {
            try
            {

                string dto = "";
                string sqlString = CallRestWithTimeout("/security/ping", dto);

                if (!string.IsNullOrEmpty(sqlString))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            catch (System.Net.WebException)
            {
                return true;
            }

        }

        /// <summary>
        /// Returns the ticket kept in PublicVariable.ticket without contacting the service; the
        /// JSON builders embed this value in their ticket field when they are told they are online.
        /// </summary>
        internal string GetToken()
        {
            return PublicVariable.ticket;
        }
        /// <summary>
        /// Exchanges a serialized user-role object for a ticket by posting it to
        /// /security/selectUserRole and reading the ticket key of the result. Returns an empty
        /// string when done is false or the result is null. UserLogin is its only caller here.
        /// </summary>
        private string GetToken(string userdto)
        {
            string ret = "";
            string sqlString = CallRest("/security/selectUserRole", userdto);

            ServiceResult result = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<ServiceResult>(sqlString);

            if (result.done)
            {
                if (result.result != null)
                {
                    // When the result is a JSON object, JavaScriptSerializer yields it as a
                    // Dictionary<string, object>, so the dynamic indexer looks the key up at run
                    // time and throws KeyNotFoundException if the key is absent.
                    ret = ((dynamic)result.result)["ticket"];
                }
            }

            return ret;
        }

        /// <summary>
        /// Renames the element names of DataTable.WriteXml output and strips line breaks. Each
        /// Replace works on plain substrings, in order, on the output of the one before, so it hits
        /// element names and text values alike. The productId and unitPrice entries map to
        /// themselves and change nothing. Example:
        /// "&lt;Table&gt;&lt;Count&gt;2&lt;/Count&gt;&lt;/Table&gt;" becomes
        /// "&lt;temporaryTransactionDetail&gt;&lt;quantity&gt;2&lt;/quantity&gt;&lt;/temporaryTransactionDetail&gt;".
        /// </summary>
        internal string CorrectName(string strWriter)
        {
            string strDataSetchange = strWriter.Replace("NewDataSet", "vector")
                .Replace("DocumentElement", "vector")
                .Replace("productId", "productId")
                .Replace("BarCode", "barcode")
                .Replace("Count", "quantity")
                .Replace("unitPrice", "unitPrice")
                .Replace("Discount", "discount")
                .Replace("Tax", "tax")
                .Replace("Name", "productName")
                .Replace("groupGoodsId", "sourceDbGroupId")
                .Replace("Table", "temporaryTransactionDetail")
                .Replace(Environment.NewLine, "");

            return strDataSetchange;
        }


        /// <summary>
        /// Shows a dialog only for strings that start with "-1", the failure form produced by the
        /// Call* methods; "0■..." and "-2■" show nothing. Splitting "-1■msg■title" on '■' gives
        /// three parts: part 2 is the title and part 1 the message. "-1■msg" gives two parts and an
        /// empty title. Any other part count opens a dialog with both texts empty.
        /// </summary>
        internal void ResultFunc(string result)
        {

            if (result.StartsWith("-1"))
            {
                string[] catche = result.Split('■');
                string title = "";
                string msg = "";

                if(catche.Length==3)
                {
                    title =catche[2];
                    msg = catche[1];
                }
                else if (catche.Length == 2)
                {                    
                    msg = catche[1];

                }

                ShowMsg s = new ShowMsg(title, msg);
                s.ShowDialog();

            }



        }
        /// <summary>
        /// Shared by the login methods to report service and exception messages; ResultFunc builds
        /// the same dialog itself after parsing a status string.
        /// </summary>
        internal void ShowMsgFunc(string caption, string msg)
        {

            ShowMsg s = new ShowMsg(caption, msg);

            s.ShowDialog();


        }
        /// <summary>
        /// Posts invoice JSON to /transactionMasterService/addInvoiceByDetail and converts the
        /// reply to the status protocol. A reply that deserializes to null gives "-2■". Done with a
        /// non-null result gives "0■" plus the result's ToString(). Anything else gives "-1■", the
        /// ResolveErrorCode prefix, errorDesc, a space, errorTrace, "■" and a fixed title.
        /// </summary>
        internal string CallRestInvoice(string jsonStr, string invoiceType, string invoiceId)
        {
            string sqlString = new General().CallRest("/transactionMasterService/addInvoiceByDetail", jsonStr);
            ServiceResult result = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<ServiceResult>(sqlString);

            if (result == null)
            {
                return "-2■";
            }
            else
            {

                if (result.done && result.result != null)
                {
                    return "0" + "■" + result.result.ToString();
                }
                else
                {
                    // Example: errorCode DUPLICATE, errorDesc "X" and a null trace give "-1■" +
                    // the DUPLICATE prefix + "X " + "■" + the title, which ResultFunc shows with
                    // the title as caption; null desc or trace become empty text.
                    return "-1■" + new General().ResolveErrorCode(result.errorCode.ToString()) + ((result.errorDesc == null) ? "" : result.errorDesc) + " " + ((result.errorTrace == null) ? "" : result.errorTrace) + "■فاکتور";
                }
            }
        }
        /// <summary>
        /// Builds a JSON object by concatenation. Every caller-supplied value passes through
        /// JsonText, so quotes, backslashes and control characters are escaped.
        /// PublicVariable.PosSerial is inserted as it stands. All values, numbers included, go out
        /// as JSON strings, and ccardNumber is always empty.
        /// </summary>
        internal string GiftCreditJson(string invoiceId, string PersonSourcedbID, string xmlcredit, string custId, string cardNumber, string issueTime, string issueDate, string tk)
        {
            return "{" +
                 "\"personId\":\"" + JsonText(custId) + "\"" +
                 ",\"giftCardNumber\":\"" + JsonText(cardNumber) + "\"" +
                 ",\"ccardNumber\":\"" + "" + "\"" +
                 ",\"posSerial\":\"" + PublicVariable.PosSerial + "\"" +
                 ",\"personSourceDbId\":\"" + JsonText(PersonSourcedbID) + "\"" +
                 ",\"sourceDbId\":\"" + JsonText(invoiceId) + "\"" +
                 ",\"issueDate\":\"" + JsonText(issueDate) + "\"" +
                 ",\"issueTime\":\"" + JsonText(issueTime) + "\"" +
                 ",\"creditDetail\":\"" + JsonText(xmlcredit) + "\"" +
                 ",\"ticket\":\"" + JsonText(tk) + "\"" +
                 "}";
        }
        /// <summary>
        /// Handles the reply like CallRestInvoice but for /giftCard/payInvoiceByGiftCredit; success
        /// returns just "0■" with no payload.
        /// </summary>
        internal string CallRestPayInvoiceByGiftCredit(string jsonStr)
        {

            string sqlString = new General().CallRest("/giftCard/payInvoiceByGiftCredit", jsonStr);
            ServiceResult result = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<ServiceResult>(sqlString);

            if (result == null)
            {
                return "-2■";
            }
            else
            {

                if (result.done && result.result != null)
                {
                    return "0" + "■";
                }
                else
                {
                    return "-1■" + new General().ResolveErrorCode(result.errorCode.ToString()) + ((result.errorDesc == null) ? "" : result.errorDesc) + " " + ((result.errorTrace == null) ? "" : result.errorTrace) + "■اعتبار هدیه";
                }
            }
        }
        /// <summary>
        /// Same layout as GiftCreditJson without giftCardNumber and personSourceDbId, with
        /// cardNumber going to ccardNumber; the parameter order differs, since tk comes before
        /// issueTime and issueDate here.
        /// </summary>
        internal string   CCreditJson(string invoiceId,string Xmlcredit,string custId,string cardNumber,string tk, string issueTime , string issueDate)
            {
          return "{" +
               "\"personId\":\"" + JsonText(custId) + "\"" +
               ",\"ccardNumber\":\"" + JsonText(cardNumber) + "\"" +
               ",\"posSerial\":\"" + PublicVariable.PosSerial + "\"" +
               ",\"sourceDbId\":\"" + JsonText(invoiceId) + "\"" +
               ",\"issueDate\":\"" + JsonText(issueDate) + "\"" +
               ",\"issueTime\":\"" + JsonText(issueTime) + "\"" +
               ",\"creditDetail\":\"" + JsonText(Xmlcredit) + "\"" +
               ",\"ticket\":\"" + JsonText(tk) + "\"" +
               "}";
        }
        /// <summary>
        /// Posts to /person/updatePersonPublicAttr with the same status handling as
        /// CallRestInvoice; on success the result text follows "0■".
        /// </summary>
        internal string UpdatePersonPublicAttr(string jsonStr)
        {

            string sqlString = new General().CallRest("/person/updatePersonPublicAttr", jsonStr);
            ServiceResult result = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<ServiceResult>(sqlString);

            if (result == null)
            {
                return "-2■";
            }
            else
            {

                if (result.done && result.result != null)
                {
                    return "0" + "■" + result.result.ToString();
                }
                else
                {
                    return "-1■" + new General().ResolveErrorCode(result.errorCode.ToString()) + ((result.errorDesc == null) ? "" : result.errorDesc) + " " + ((result.errorTrace == null) ? "" : result.errorTrace) + "■تغییر اطلاعات مشتری";
                }
            }
        }
        /// <summary>
        /// Posts to /reward/payInvoiceByCredit; success needs both done and a non-null result and
        /// yields only "0■", while failures carry their own fixed title.
        /// </summary>
        internal string CallRestPayInvoiceByCredit(string jsonStr)
        {

            string sqlString = new General().CallRest("/reward/payInvoiceByCredit", jsonStr);
            ServiceResult result = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<ServiceResult>(sqlString);

            if (result == null)
            {
                return "-2■";
            }
            else
            {

                if (result.done && result.result != null)
                {
                    return "0" + "■" ;
                }
                else
                {
                    return "-1■" + new General().ResolveErrorCode(result.errorCode.ToString()) + ((result.errorDesc == null) ? "" : result.errorDesc) + " " + ((result.errorTrace == null) ? "" : result.errorTrace) + "■اعتبار";
                }
            }
        }
        /// <summary>
        /// Builds a person update request. The ticket is the one from GetToken() when online and
        /// the fixed placeholder "♫" otherwise. nationalId is always sent empty. The first fields
        /// close their quotes at the start of the next segment, which still yields the same JSON
        /// shape as the other builders.
        /// </summary>
        internal string customerUpdateJson(string personId, string ccard, string mobile, string firstName, string lastName, string birthDate, string sex, string refInvitationCode, bool IsOnline)
        {
            string tk = "♫";
            if (IsOnline)
                tk = new General().GetToken();
            return "{" +
                   "\"ccardNumber\":\"" + JsonText(ccard)
                   + "\",\"organizationId\":\"" + PublicVariable.OrganizationId
                   + "\",\"nationalId\":\"" + ""
                   + "\",\"mobileNumber\":\"" + JsonText(mobile) + "\""
                   + ",\"firstName\":\"" + JsonText(firstName) + "\""
                   + ",\"lastName\":\"" + JsonText(lastName) + "\""
                   + ",\"sex\":\"" + JsonText(sex) + "\""
                   + ",\"birthDate\":\"" + JsonText(birthDate) + "\""
                   + ",\"personId\":\"" + JsonText(personId) + "\""
                   + ",\"ticket\":\"" + JsonText(tk) + "\"}";
        }
        /// <summary>
        /// Builds the invoice request. organizationId comes from PublicVariable.Branchid, whereas
        /// the customer builders use OrganizationId. referenceId and organizationCashId are fixed
        /// "0" and description is empty. GetInvoiceDetail turns the detail rows into renamed XML,
        /// and that XML is embedded as one escaped JSON string; a null or empty table sends an
        /// empty string.
        /// </summary>
        internal string InvoiceByDetailsJson(string PersonSourcedbID, string cardNumber, string TotalPrice, string discount, string tax, string totalCredit, string custId, string invoiceId, string tk, string eventAmount, DataTable dtDetailes, string invoiceType, string sourceDbReferenceId, string issueTime, string issueDate)
        {
            return "{" +
                            "\"ccardNumber\":\"" + JsonText(cardNumber) + "\"" +
                            ",\"personSourceDbId\":\"" + JsonText(PersonSourcedbID) + "\"" +
                            ",\"posSerial\":\"" + PublicVariable.PosSerial + "\"" +
                            ",\"totalPrice\":\"" + JsonText(TotalPrice) + "\"" +
                            ",\"discount\":\"" + JsonText(discount) + "\"" +
                            ",\"tax\":\"" + JsonText(tax) + "\"" +
                            ",\"eventAmount\":\"" + JsonText(eventAmount) + "\"" +
                            ",\"creditAmount\":\"" + JsonText(totalCredit) + "\"" +
                            ",\"organizationId\":\"" + PublicVariable.Branchid + "\"" +
                            ",\"personId\":\"" + JsonText(custId) + "\"" +
                            ",\"eventTypeId\":\"" + JsonText(invoiceType) + "\"" +
                             ",\"issueDate\":\"" + JsonText(issueDate) + "\"" +
                            ",\"issueTime\":\"" + JsonText(issueTime) + "\"" +
                            ",\"referenceId\":\"" + "0" + "\"" +
                            ",\"sourceDbId\":\"" + JsonText(invoiceId) + "\"" +
                            ",\"sourceDbReferenceId\":\"" + JsonText(sourceDbReferenceId) + "\"" +
                            ",\"organizationCashId\":\"" + "0" + "\"" +
                            ",\"description\":\"" + "" + "\"" +
                            ",\"details\":\"" + JsonText(GetInvoiceDetail(dtDetailes)) + "\"" +
                            ",\"ticket\":\"" + JsonText(tk) + "\"" +
                            "}";
        }
        /// <summary>
        /// Posts to /user/manyToManySave; a reply that is done with a non-null result returns "0■",
        /// anything else the "-1■message■title" form with its own fixed title.
        /// </summary>
        internal string manyToManySave(string jsonStr)
        {
            string sqlString = new General().CallRest("/user/manyToManySave", jsonStr);
            ServiceResult result = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<ServiceResult>(sqlString);


            if (result.done && result.result != null)
            {
                return "0" + "■";
            }
            else
            {
                return "-1■" + new General().ResolveErrorCode(result.errorCode.ToString()) + ((result.errorDesc == null) ? "" : result.errorDesc) + " " + ((result.errorTrace == null) ? "" : result.errorTrace) + "■کاربر";
            }
        }
        /// <summary>
        /// Builds a nested object in two parts. The first is a user: username is the mobile number,
        /// fullName is the first and last name joined by a space, and the password is
        /// ccardPassword. The second is a listChild array with one entry that ties the user to
        /// PublicVariable.OrganizationId under a fixed role rowId and repeats the password. Flags
        /// such as active and emailIsConfirmed are the strings "true", and both top rowId fields
        /// are "0".
        /// </summary>
        internal string manyToManySaveJson(string personId, string ccardPassword, string mobile, string firstName, string lastName, string birthDate, string sex, bool isOnline)
        {
            string tk = "♫";
            if (isOnline)
                tk = new General().GetToken();

            return                    "{" +
                    "\"user\":{" +
                       "\"rowId\":\"" + "0" + "\"" +
                       ",\"emailIsConfirmed\":\"" + "true" + "\"" +
                      ",\"person\":{" +
                          "\"rowId\":\"" + JsonText(personId) + "\"" +
                              "}" +
                          ",\"fullName\":\"" + JsonText(firstName) + " " + JsonText(lastName) + "\"" +
                          ",\"sex\":\"" + JsonText(sex) + "\"" +
                      ",\"username\":\"" + JsonText(mobile) + "\"" +
                      ",\"userPassword\":\"" + JsonText(ccardPassword) + "\"" +
                      ",\"active\":\"" + "true" + "\"" +
                      ",\"ticket\":\"" + JsonText(tk) + "\"" +
                       "}" +
                    ",\"listChild\":[{" +
                        "\"rowId\":\"" + "0" + "\"" +
                        ",\"active\":\"" + "true" + "\"" +
                        ",\"organization\":{" +
                           "\"rowId\":\"" + PublicVariable.OrganizationId + "\"" +
                            "}" +
                         ",\"role\":{" +
                        "\"rowId\":\"" + "10003" + "\"" +
                        "}" +
                         ",\"password\":\"" + JsonText(ccardPassword) + "\"" +
                        "}]" +
                   "}";
        }
        /// <summary>
        /// Same as customerUpdateJson without personId and with refInvitationCode added; the ticket
        /// follows the same online or placeholder rule and nationalId is always empty.
        /// </summary>
        internal string customerJson(string ccard, string mobile, string firstName, string lastName, string birthDate, string sex, string refInvitationCode, bool IsOnline)
        {
            string tk = "♫";
            if (IsOnline)
                tk = new General().GetToken();
            return "{" +
                    "\"ccardNumber\":\"" + JsonText(ccard)
                    + "\",\"organizationId\":\"" + PublicVariable.OrganizationId
                    + "\",\"nationalId\":\"" + ""
                    + "\",\"mobileNumber\":\"" + JsonText(mobile) + "\""
                    + ",\"firstName\":\"" + JsonText(firstName) + "\""
                    + ",\"lastName\":\"" + JsonText(lastName) + "\""
                    + ",\"sex\":\"" + JsonText(sex) + "\""
                    + ",\"birthDate\":\"" + JsonText(birthDate) + "\""
                    + ",\"refInvitationCode\":\"" + JsonText(refInvitationCode) + "\""
                    + ",\"ticket\":\"" + JsonText(tk) + "\"}";
        }
        /// <summary>
        /// Same fields and fixed values as InvoiceByDetailsJson, plus referenceBranchId, which is
        /// escaped and sent as a string.
        /// </summary>
        internal string AddRejectByDetailByInvoiceBranchIdJson(string personSourcedbID, string cardNumber, string totalPrice, string discount, string tax, string totalCredit, string custId, string invoiceId, string tk, string eventAmount, DataTable dtDetailes, string invoiceType, string sourceDbReferenceId, string referenceBranchId, string issueTime, string issueDate)
        {
            return "{" +
                          "\"ccardNumber\":\"" + JsonText(cardNumber) + "\"" +
                          ",\"personSourceDbId\":\"" + JsonText(personSourcedbID) + "\"" +
                          ",\"posSerial\":\"" + PublicVariable.PosSerial + "\"" +
                          ",\"totalPrice\":\"" + JsonText(totalPrice) + "\"" +
                          ",\"discount\":\"" + JsonText(discount) + "\"" +
                          ",\"tax\":\"" + JsonText(tax) + "\"" +
                          ",\"eventAmount\":\"" + JsonText(eventAmount) + "\"" +
                          ",\"creditAmount\":\"" + JsonText(totalCredit) + "\"" +
                          ",\"organizationId\":\"" + PublicVariable.Branchid + "\"" +
                          ",\"personId\":\"" + JsonText(custId) + "\"" +
                          ",\"eventTypeId\":\"" + JsonText(invoiceType) + "\"" +
                          ",\"issueDate\":\"" + JsonText(issueDate) + "\"" +
                          ",\"issueTime\":\"" + JsonText(issueTime) + "\"" +
                          ",\"referenceId\":\"" + "0" + "\"" +
                          ",\"sourceDbId\":\"" + JsonText(invoiceId) + "\"" +
                          ",\"sourceDbReferenceId\":\"" + JsonText(sourceDbReferenceId) + "\"" +
                          ",\"referenceBranchId\":\"" + JsonText(referenceBranchId) + "\"" +
                          ",\"organizationCashId\":\"" + "0" + "\"" +
                          ",\"description\":\"" + "" + "\"" +
                          ",\"details\":\"" + JsonText(GetInvoiceDetail(dtDetailes)) + "\"" +
                          ",\"ticket\":\"" + JsonText(tk) + "\"" +
                          "}";
        }
        /// <summary>
        /// Posts to /ccardNA/AssignCcardWithPersonPropertyWithoutUser and maps the reply like
        /// CallRestInvoice, so success carries the result text after "0■".
        /// </summary>
        internal string AssignCcardWithPersonPropertyWithoutUser(string jsonStr)
        {
            string sqlString = new General().CallRest("/ccardNA/AssignCcardWithPersonPropertyWithoutUser", jsonStr);
            ServiceResult result = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<ServiceResult>(sqlString);


            if (result == null)
            {
                return "-2■";
            }
            else
            {
                if (result.done && result.result != null)
                {
                    return "0" + "■" + result.result.ToString();
                }
                else
                {
                    return "-1■" + new General().ResolveErrorCode(result.errorCode.ToString()) + ((result.errorDesc == null) ? "" : result.errorDesc) + " " + ((result.errorTrace == null) ? "" : result.errorTrace) + "■مشتری";
                }
            }
        }
        /// <summary>
        /// Same handling as AssignCcardWithPersonPropertyWithoutUser for the path ending in
        /// WithUserCcardPass; both use the same failure title.
        /// </summary>
        internal string AssignCcardWithPersonPropertyWithUserCcardPass(string jsonStr)
        {
            string sqlString = new General().CallRest("/ccardNA/AssignCcardWithPersonPropertyWithUserCcardPass", jsonStr);
            ServiceResult result = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<ServiceResult>(sqlString);

            if (result == null)
            {
                return "-2■";
            }
            else
            {
                if (result.done && result.result != null)
                {
                    return "0" + "■" + result.result.ToString();
                }
                else
                {
                    return "-1■" + new General().ResolveErrorCode(result.errorCode.ToString()) + ((result.errorDesc == null) ? "" : result.errorDesc) + " " + ((result.errorTrace == null) ? "" : result.errorTrace) + "■مشتری";
                }
            }
        }

        /// <summary>
        /// Builds the add-person request with contact fields. PersonSourcedbID goes out as
        /// sourceDbId and insertedUserId is passed through. The ticket follows the same online or
        /// placeholder rule as the other customer builders.
        /// </summary>
        internal string CustomerWithCustomFieldsJson(string fName, string lName, string mobileNumber, string nationalCode, string phoneNumber , string birthDate, string email, string address,string PersonSourcedbID,string insertedUserId, string sex , bool isOnline)
        {
            string tk = "♫";
            if (isOnline)
                tk = new General().GetToken();

            return "{" +
                "\"organizationId\":\"" + PublicVariable.OrganizationId + "\"" +
                ",\"nationalId\":\"" + JsonText(nationalCode) + "\"" +
                ",\"mobileNumber\":\"" + JsonText(mobileNumber) + "\"" +
                ",\"firstName\":\"" + JsonText(fName) + "\"" +
                ",\"lastName\":\"" + JsonText(lName) + "\"" +
                ",\"phoneNumber\":\"" + JsonText(phoneNumber) + "\""+
                ",\"birthDate\":\"" + JsonText(birthDate) + "\"" +
                ",\"email\":\"" + JsonText(email) + "\"" +
                ",\"address\":\"" + JsonText(address) + "\"" +
                ",\"sourceDbId\":\"" + JsonText(PersonSourcedbID) + "\"" +
                ",\"insertedUserId\":\"" + JsonText(insertedUserId) + "\"" +
                ",\"sex\":\"" + JsonText(sex) + "\"" +
                ",\"ticket\":\"" + JsonText(tk) + "\"}";
        }
        /// <summary>
        /// This returns the first table parsed from the service's XML result. It returns null when
        /// the call is not done, the result is null, or the result holds no table or no rows.
        /// </summary>
        internal DataTable FindOrganizationChild()
        {
            // The ticket is read straight from PublicVariable.ticket, the value GetToken()
            // returns, and both this and the organization id are inserted without JsonText.
            string jsonStr = "{" +
                "\"organizationId\":\"" + PublicVariable.OrganizationId + "\"" +
                ",\"ticket\":\"" + PublicVariable.ticket + "\"}";
            string sqlString = CallRest("/organization/findAllOrganizationChilds", jsonStr);
            ServiceResult result = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<ServiceResult>(sqlString);

            if (result.done)
            {
                if (result.result != null)
                {
                    StringReader theReader = new StringReader(result.result.ToString());
                    DataSet TheDataSet = new DataSet();
                    // ReadXml infers the schema from the XML itself, so the table's column names
                    // follow the element names the service sent, and inferred columns hold string
                    // values.
                    TheDataSet.ReadXml(theReader);
                    if (TheDataSet.Tables.Count > 0)
                    {
                        if (TheDataSet.Tables[0].Rows.Count > 0)
                            return TheDataSet.Tables[0];
                    }
                }

            }
            return null;
        }
        /// <summary>
        /// Posts to /person/addPersonWithCustomFields; success returns "0■" without payload, and
        /// failure uses its own fixed title.
        /// </summary>
        internal string CallRestCustomerWithCustomFields(string jsonStr)
        {

            string sqlString = new General().CallRest("/person/addPersonWithCustomFields", jsonStr);
            ServiceResult result = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<ServiceResult>(sqlString);

            if (result == null)
            {
                return "-2■";
            }
            else
            {

                if (result.done && result.result != null)
                {
                    return "0" + "■";
                }
                else
                {
                    return "-1■" + new General().ResolveErrorCode(result.errorCode.ToString()) + ((result.errorDesc == null) ? "" : result.errorDesc) + " " + ((result.errorTrace == null) ? "" : result.errorTrace) + "■ثبت مشتری";
                }
            }
        }


        private string GetInvoiceDetailes(DataTable dtDetailes)
        {
            string detail = "";

            if (dtDetailes != null)
                if (dtDetailes.Rows.Count > 0)
                    using (StringWriter writer = new StringWriter())
                    {
                        dtDetailes.WriteXml(writer);
                        detail = CorrectName(writer.ToString());
                    }
            return detail;

        }
        /// <summary>
        /// Asks /vwEventTransactionService/findDuplicateTransaction whether a transaction with this
        /// source id and event type exists for PublicVariable.Branchid. Returns true when the
        /// service reports done as false, or a count of zero or less, with a null count taken as 0.
        /// Otherwise it returns false and sets ret to a "-1■message■title" string, worded by
        /// isRejected, in the form ResultFunc expects.
        /// </summary>
        internal bool CallRestFindDuplicateTransactionJson(string rejectInvoiceId, bool isRejected, string eventTypeId, out string ret)
        {
            ret = "";
            string jsonStr = "{" +
                "\"sourceDbId\":\"" + JsonText(rejectInvoiceId) + "\"" +
                ",\"organizationId\":\"" + PublicVariable.Branchid + "\"" +
                ",\"eventTypeId\":\"" + JsonText(eventTypeId) + "\"" +
                ",\"ticket\":\"" + JsonText(new General().GetToken()) + "\"" +
                "}";
            string sqlString = CallRest("/vwEventTransactionService/findDuplicateTransaction", jsonStr);
            ServiceResult result = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<ServiceResult>(sqlString);

            // A failed query (done false) counts the same as no match, so only a successful reply
            // with a positive count reports a duplicate.
            if (!result.done || (result.resultCountAll ?? 0) <= 0)
                return true;

            if (isRejected)
                ret = "-1■فاکتور قبلا مرجوع شده است■مرجوعی";
            else
                ret = "-1■فاکتور قبلا ثبت شده است■ثبت فاکتور";
            return false;
        }


        /// <summary>
        /// Returns the table as XML renamed by CorrectName, or an empty string for a null or empty
        /// table. WriteXml names each row element after TableName. So the rows come out as
        /// temporaryTransactionDetail only for a table named "Table", and a name such as "Table1"
        /// would come out as "temporaryTransactionDetail1".
        /// </summary>
        private string GetInvoiceDetail(DataTable dtDetailes)
        {
            string detail = "";

            if (dtDetailes != null)
                if (dtDetailes.Rows.Count > 0)
                    using (StringWriter writer = new StringWriter())
                    {
                        dtDetailes.WriteXml(writer);
                        detail = CorrectName(writer.ToString());
                    }
            return detail;

        }

        /// <summary>
        /// Returns the JSON-escaped form of value without its surrounding quotes, so it can sit
        /// between the quotes the builders write themselves. Example: a"b serializes to "a\"b", and
        /// the Substring drops the first and last character, giving a\"b. Null becomes empty text.
        /// </summary>
        private static string JsonText(string value)
        {
            if (value == null)
                return "";
            string quoted = new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(value);
            return quoted.Substring(1, quoted.Length - 2);
        }

        /// <summary>
        /// Maps the two known service codes to Persian message prefixes; any other code gives an
        /// empty prefix, so the shown message then rests on errorDesc and errorTrace alone. The
        /// USER_EXPIRED text contains \n, which splits it over two lines.
        /// </summary>
        internal string ResolveErrorCode(string errorCode)
        {
            switch (errorCode)
            {
                case "USER_EXPIRED": return "کاربر منقضی شده است\nلطفا دوباره به برنامه وارد شوید ";
                case "DUPLICATE": return "تکراری : ";
                default:
                    return "";
            }
        }


        /// <summary>
        /// Takes the first adapter in the order GetAllNetworkInterfaces returns them. Its address
        /// is formatted as uppercase hex digits with no separators, such as 001A2B3C4D5E. An empty
        /// adapter list throws IndexOutOfRangeException.
        /// </summary>
        internal string getMacAddress()
        {

            return System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()[0].GetPhysicalAddress().ToString();

        }
        //اتصال به رسیور
        internal string UserLogin(string userName, string Pass)
        {

            // First posts PublicVariable.PosSession to /posSession/posSessionOrg and stores the
            // returned organization id in PublicVariable.OrganizationId. That step must come
            // before /security/login, because the role loop below matches against it. The matching
            // role gets username and password added, is serialized, and GetToken(string) exchanges
            // it for the returned ticket. Service and exception errors show a dialog and return an
            // empty string. A rejected login, or a login with no matching role, returns an empty
            // string without a dialog.
            try
            {
                string ret = "";
                string dto = PublicVariable.PosSession;
                string postResult = CallRest("/posSession/posSessionOrg", dto);
                ServiceResult posSession = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<ServiceResult>(postResult);
                if (posSession.done && posSession.result != null)
                {
                    // Convert.ToInt32 accepts the result as an int, a decimal or a numeric string;
                    // other text throws FormatException, which the catch below shows in a dialog.
                    PublicVariable.OrganizationId = Convert.ToInt32(posSession.result);

                    dto = "{\"username\":\"" + JsonText(userName) + "\",\"password\":\"" + JsonText(Pass) + "\",\"lang\":\"fa\"}";
                    postResult = CallRest("/security/login", dto);
                    ServiceResult result = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<ServiceResult>(postResult);

                    if (result.done && result.result != null)
                    {
                        dynamic userRoles = result.result;
                        var firstOrganizationId = userRoles[0]["organizationId"];

                        int taskCount = 0;
                        // resultCountAll is nullable; when it is null, the lifted comparison is
                        // false and no role is checked. Otherwise the loop stops at the first role
                        // whose organizationId equals the stored id, compared at run time through
                        // dynamic.
                        while (taskCount < result.resultCountAll)
                        {
                            if (userRoles[taskCount]["organizationId"] == PublicVariable.OrganizationId)
                            {
                                userRoles[taskCount]["username"] = userName;
                                userRoles[taskCount]["userPassword"] = Pass;

                                // The serialized role, now carrying username and userPassword,
                                // becomes the body that GetToken(string) posts to
                                // /security/selectUserRole.
                                ret = (new System.Web.Script.Serialization.JavaScriptSerializer()).Serialize(userRoles[taskCount]);
                                break;
                            }
                            taskCount++;
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(ret))
                        return GetToken(ret);
                    return "";
                }
                else
                {
                    new General().ShowMsgFunc("توجه", new General().ResolveErrorCode(posSession.errorCode.ToString()) + ((posSession.errorDesc == null) ? "" : posSession.errorDesc) + " " + ((posSession.errorTrace == null) ? "" : posSession.errorTrace));
                }
                return "";
            }
            catch (Exception ex)
            {
                new General().ShowMsgFunc("خطا", ex.Message);
                return "";
            }
        }

        //اتصال به رسیور
        internal string PosLogin(string userName, string Pass, string posserial, string macAdd)
        {

            // Logs in at /pos/posLogin with user credentials plus the terminal's serial and MAC
            // address. On success it returns userInfo.ticket from the reply. It also passes the
            // organization id, branch id, pos serial, session string and the pos organization's
            // name, in that order, to PublicVariable.SaveXmlChangePublicVariable. On a service
            // error it shows the message and returns an empty string. Exceptions, including a
            // missing key in the reply, are caught, shown and turned into an empty string.
            try
            {
                string ret = "";
                string dto = "{\"username\":\"" + JsonText(userName) + "\",\"password\":\"" + JsonText(Pass) + "\",\"posSerial\":\"" + JsonText(posserial) + "\",\"macAddress\":\"" + JsonText(macAdd) + "\"}";
                string postResult = CallRest("/pos/posLogin", dto);
                //مقدار دهی تیکت در کاربر
                ServiceResult result = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<ServiceResult>(postResult);

                if (result.done && result.result != null)
                {
                    dynamic loginInfo = result.result;
                    ret = loginInfo["userInfo"]["ticket"];
                    PublicVariable.SaveXmlChangePublicVariable(loginInfo["organizationId"],
                        loginInfo["branchId"],
                        loginInfo["pos"]["serial"],
                        loginInfo["sessionString"],
                        loginInfo["pos"]["organization"]["name"]
                        );
                }
                else
                {
                    // ResolveErrorCode is not consulted on this path, and a blank errorDesc or
                    // errorTrace becomes empty text around the separating space.
                    new General().ShowMsgFunc("توجه", ((string.IsNullOrWhiteSpace(result.errorDesc)) ? "" : result.errorDesc) + " " + ((string.IsNullOrWhiteSpace(result.errorTrace)) ? "" : result.errorTrace));
                }

                return ret;
            }
            catch (Exception ex)
            {
                new General().ShowMsgFunc("خطا", ex.Message);
                return "";
            }
        }


        //اتصال به سرور
        internal string UserLoginSession(string userName, string Pass, string posSession)
        {

            // Same flow and reply handling as PosLogin, but it authenticates at
            // /pos/posLoginBySessionString with a session string instead of serial and MAC
            // address. The reply's sessionString is then saved again through
            // SaveXmlChangePublicVariable together with the other four values.
            try
            {

                string ret = "";

                string dto = "{\"username\":\"" + JsonText(userName) + "\",\"password\":\"" + JsonText(Pass) + "\",\"sessionString\":\"" + JsonText(posSession) + "\"}";
                string postResult = CallRest("/pos/posLoginBySessionString", dto);
                //مقدار دهی تیکت در کاربر
                ServiceResult result = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<ServiceResult>(postResult);


                if (result.done && result.result != null)
                {
                    dynamic loginInfo = result.result;
                    ret = loginInfo["userInfo"]["ticket"];
                    PublicVariable.SaveXmlChangePublicVariable(loginInfo["organizationId"],
                        loginInfo["branchId"],
                        loginInfo["pos"]["serial"],
                        loginInfo["sessionString"],
                        loginInfo["pos"]["organization"]["name"]
                        );
                }
                else
                {
                    // Like PosLogin, the dialog shows errorDesc and errorTrace without an
                    // error-code prefix, and the method then returns the still-empty ret.
                    new General().ShowMsgFunc("توجه", ((string.IsNullOrWhiteSpace( result.errorDesc) ) ? "" : result.errorDesc) + " " + (( string.IsNullOrWhiteSpace( result.errorTrace ))? "" : result.errorTrace));
                }
                return ret;
            }
            catch (Exception ex)
            {
                new General().ShowMsgFunc("خطا", ex.Message);
                return "";
            }
        }
    }
}

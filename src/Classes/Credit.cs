/*
 * Sends sales invoices, card-credit payments and reject invoices to a remote service through
 * General, and falls back to OfflineClass when the server is timed out or unreachable.
 * SaveInvoiceAndCredit turns the credit rows into XML and runs the duplicate check. It then either
 * pays by credit and adds the invoice, or only adds the invoice, depending on whether totalCredit
 * is above zero. The inner REST methods let WebException escape so the outer method can switch to
 * the offline save, while other errors become result strings. Results are ■-separated strings: a
 * status code first (0 for success, negative otherwise), then a message and usually a caption.
 */
namespace SoftPosNoRel.Classes
{
    using System;
    using System.Data;
    using System.IO;
    using System.Web.Script.Serialization;

    class Credit
    {
        /// <summary>
        /// sourceDbId serves both as the invoice id sent to the service and as the duplicate-check
        /// key. The duplicate check runs before the token fetch and any payment, so a failed check
        /// returns its out message and nothing is posted. Example: totalCredit "0" adds only the
        /// invoice, while "25000" first pays 25000 by credit from the XML rows and then adds the
        /// invoice.
        /// </summary>
        internal string SaveInvoiceAndCredit(DataTable dtCredit, string sourceDbId, string InvoicedFee, string issueDate,
            string issueTime, string personId, string totalCredit, string ccard)
        {
            string ret = "";
            string xmlcredit = "";
            string discount = "0";
            DataTable dtDetailes = null;
            try
            {
                xmlcredit = TableToXml(dtCredit);
                dtDetailes = null;
                General objG = new General();
                // When the server is marked as timed out, no network call is made and the invoice
                // goes straight to the offline store.
                if (!objG.IsTimeoutServer())
                {
                    if (!objG.CallRestFindDuplicateTransactionJson(sourceDbId, false, "1000", out ret))
                        return ret;

                    string ticket = objG.GetToken();
                    if (Convert.ToDouble(totalCredit) > 0)
                        return PayInvoiceByCreditAndAddInvoiceByDetail(
                            sourceDbId, "", xmlcredit, personId, ccard, InvoicedFee, discount, "0", totalCredit,
                            InvoicedFee, dtDetailes, ticket, issueTime, issueDate);
                    else
                        return AddInvoiceByDetail("", ccard, InvoicedFee, discount, "0", totalCredit, personId, sourceDbId,
                            ticket, InvoicedFee, dtDetailes, "1000", "0", issueTime, issueDate);
                }
                else
                {
                    // Offline save with the same amounts the online path would send, as a non-gift
                    // credit sale.
                    return OfflineAddAfterSave(
                                sourceDbId, InvoicedFee, discount, "0", InvoicedFee, dtDetailes, false, "♫", xmlcredit,
                                personId, totalCredit, ccard, "", issueTime, issueDate);
                }

            }
            catch (System.Net.WebException)
            {
                // PayInvoiceByCreditAndAddInvoiceByDetail and AddInvoiceByDetail do not catch
                // WebException, so a network failure inside either one ends here and the invoice
                // is saved offline instead of being reported as an error.
                return OfflineAddAfterSave(sourceDbId, InvoicedFee, discount, "0", InvoicedFee, dtDetailes, false, "♫",
                   xmlcredit, personId, totalCredit, ccard, "", issueTime, issueDate);
            }
            catch (Exception ex)
            {
                // Any other exception becomes -1, the exception message and a caption.
                return "-1■" + ex.Message + "■خطا";
            }

        }

        /// <summary>
        /// The credit or gift rows as the service reads them in creditDetail.
        /// </summary>
        internal static string TableToXml(DataTable dtCredit)
        {
            // Returns an empty string for a null table or a table with no rows, so either can be
            // passed without a check.
            string xmlcredit = "";
            #region tableToXml
            if (dtCredit != null && dtCredit.Rows.Count > 0)
            {
                using (StringWriter writer = new StringWriter())
                {
                    // DataTable.WriteXml needs the table to have a TableName; each row becomes an
                    // element named after the table, wrapped in a DocumentElement root.
                    dtCredit.WriteXml(writer);
                    // Renames the root and joins the output into one line, e.g.
                    // <DocumentElement><T><a>1</a></T></DocumentElement> becomes
                    // <vector><T><a>1</a></T></vector>.
                    xmlcredit = writer.ToString().Replace("DocumentElement", "vector").Replace(System.Environment.NewLine, "");
                }
            }
            #endregion
            return xmlcredit;
        }

        /// <summary>
        /// Picks one of three OfflineClass calls: gift-credit payment with invoice, credit payment
        /// with invoice, or the invoice alone when totalCredit is not above zero. isGift only
        /// matters when there is credit. The invoice type "1000" and reference id "0" match what
        /// the online sale sends.
        /// </summary>
        private static string OfflineAddAfterSave(string invoiceId, string TotalPrice, string discount, string tax, string eventAmount, DataTable dtDetailes, bool isGift, string tk, string Xmlcredit,
           string custId, string totalCredit, string cardNumber, string PersonSourcedbID, string issueTime, string issueDate)
        {
            string ret = "";

            if (Convert.ToDouble(totalCredit) > 0)
            {
                if (isGift)
                    ret = new OfflineClass().AddOfflinePayInvoiceByGiftCreditAndAddInvoiceByDetail(invoiceId, PersonSourcedbID, Xmlcredit, custId,
                        cardNumber, TotalPrice, discount, tax, totalCredit, eventAmount, dtDetailes, tk, "1000",
                        "0", issueTime, issueDate);
                else
                    ret = new OfflineClass().AddOfflinePayInvoiceByCreditAndAddInvoiceByDetail(invoiceId, PersonSourcedbID, Xmlcredit, custId,
                        cardNumber, TotalPrice, discount, tax, totalCredit, eventAmount, dtDetailes, tk, "1000",
                        "0", issueTime, issueDate);
            }
            else
                ret = new OfflineClass().AddOfflineInvoice(
                    PersonSourcedbID, cardNumber, TotalPrice, discount, tax, totalCredit, custId, invoiceId, tk, eventAmount,
                    dtDetailes, "1000", "0", issueTime, issueDate);

            // A successful offline save (code 0) is rewritten to a -1 result with a fixed Persian
            // notice and caption, so this method never returns a 0 code; other results pass
            // through unchanged.
            if (ret.StartsWith("0"))
                ret = "-1■سیستم آفلاین است" + "\r\n" +
                      " فاکتور به صورت افلاین ثبت شد■" + "توجه";
            return ret;
        }
        /// <summary>
        /// Pays with gift credit first and adds the invoice only when the payment reply starts with
        /// "0■"; otherwise the payment reply is returned and no invoice is added. Unlike the credit
        /// path, it passes an empty card number to AddInvoiceByDetail. Its catch takes every
        /// exception, WebException included, so a network failure here returns -1 rather than
        /// reaching an offline fallback.
        /// </summary>
        internal string payInvoiceByGiftCreditAndAddInvoiceByDetail(string invoiceId, string PersonSourcedbID, string xmlcredit,
                             string custId, string cardNumber, string totalPrice, string discount, string tax, string totalCredit,
            string eventAmount, DataTable dtDetailes, string tk, string issueTime, string issueDate)
        {
            try
            {
                string data = new General().GiftCreditJson(invoiceId, PersonSourcedbID, xmlcredit, custId,
                    cardNumber, issueTime, issueDate, tk);

                string ret = new General().CallRestPayInvoiceByGiftCredit(data);
                if (ret.StartsWith("0■"))
                {
                    string res = AddInvoiceByDetail(PersonSourcedbID, "", totalPrice, discount, tax, totalCredit, custId,
                        invoiceId, tk, eventAmount, dtDetailes, "1000", "0", issueTime, issueDate);
                    return res;
                }
                else
                    return ret;

            }
            catch (Exception e)
            {
                return "-1■" + e.Message + "■خطا";
            }
        }
        /// <summary>
        /// Same pay-then-invoice order as the gift path, but the card number goes to both the
        /// payment and the invoice. The catch filter leaves WebException uncaught so
        /// SaveInvoiceAndCredit can save offline.
        /// </summary>
        internal string PayInvoiceByCreditAndAddInvoiceByDetail(string invoiceId, string PersonSourcedbID, string Xmlcredit, string custId,
            string cardNumber, string TotalPrice, string discount, string tax, string totalCredit,
            string eventAmount, DataTable dtDetailes, string tk, string issueTime, string issueDate)
        {
            try
            {
                string data = new General().CCreditJson(invoiceId, Xmlcredit, custId, cardNumber, tk, issueTime, issueDate);

                string ret = new General().CallRestPayInvoiceByCredit(data);
                if (ret.StartsWith("0■"))
                {
                    return AddInvoiceByDetail(PersonSourcedbID, cardNumber, TotalPrice, discount, tax, totalCredit, custId,
                        invoiceId, tk, eventAmount, dtDetailes, "1000", "0", issueTime, issueDate);
                }
                else
                    return ret;

            }
            catch (Exception e) when (!(e is System.Net.WebException))
            {
                return "-1■" + e.Message + "■خطا";
            }
        }
        /// <summary>
        /// Builds the invoice JSON from all arguments and returns CallRestInvoice's reply
        /// unchanged; invoiceType and invoiceId are passed again to that call. WebException is left
        /// to the caller.
        /// </summary>
        internal string AddInvoiceByDetail(string PersonSourcedbID, string cardNumber, string TotalPrice, string discount,
            string tax, string totalCredit, string custId, string invoiceId, string tk, string eventAmount,
            DataTable dtDetailes, string invoiceType, string sourceDbReferenceId, string issueTime, string issueDate)
        {
            try
            {
                string data = new General().InvoiceByDetailsJson(PersonSourcedbID, cardNumber, TotalPrice, discount, tax, totalCredit, custId, invoiceId,
                tk, eventAmount, dtDetailes, invoiceType, sourceDbReferenceId, issueTime, issueDate);
                return new General().CallRestInvoice(data, invoiceType, invoiceId);
            }
            catch (Exception e) when (!(e is System.Net.WebException))
            {
                return "-1■" + e.Message + "■خطا";
            }
        }

        /// <summary>
        /// Posts a reject invoice to transactionMasterService. A reply that deserializes to null
        /// gives "-2■". Success needs both done and a non-null result and returns "0■" plus that
        /// result, which InsertRejectInvoice uses as the transaction master id.
        /// </summary>
        internal string AddRejectByDetailByInvoiceBranchId(string PersonSourcedbID, string cardNumber, string TotalPrice, string discount,
            string tax, string totalCredit, string custId, string invoiceId, string tk, string eventAmount,
            DataTable dtDetailes, string invoiceType, string sourceDbReferenceId, string referenceBranchId,
            string issueTime, string issueDate)
        {
            try
            {
                string data = new General().AddRejectByDetailByInvoiceBranchIdJson(PersonSourcedbID, cardNumber, TotalPrice, discount, tax, totalCredit,
                custId, invoiceId, tk, eventAmount, dtDetailes, invoiceType, sourceDbReferenceId, referenceBranchId, issueTime, issueDate);

                string ret = new General().CallRest("/transactionMasterService/addRejectByDetailByInvoiceBranchId", data);
                ServiceResult serviceResult = new JavaScriptSerializer().Deserialize<ServiceResult>(ret);
                if (serviceResult == null)
                    return "-2■";

                if (serviceResult.done && serviceResult.result != null)
                    return "0■" + serviceResult.result;
                else
                    return "-1■" + new General().ResolveErrorCode(serviceResult.errorCode.ToString()) +
                           (serviceResult.errorDesc == null ? "" : serviceResult.errorDesc) + " " +
                           (serviceResult.errorTrace == null ? "" : serviceResult.errorTrace) + "■مرجوع فاکتور";
            }
            catch (Exception e) when (!(e is System.Net.WebException))
            {
                return "-1■" + e.Message + "■خطا";
            }
        }

        /// <summary>
        /// Rejects are recorded only online: a timed-out server and a WebException both return the
        /// same -1 offline message, and nothing goes to an offline store. On success the reply is
        /// replaced by the amount reply from getRejectPayedValue.
        /// </summary>
        internal string InsertRejectInvoice(string sourceDbId, string issueDate, string issueTime, string price,
            string referenceBranchId, string personId, string ccard, string sourceDbReferenceId)
        {
            string err = "";
            string discount = "0";
            string invoiceId = "";
            string rejectedFee = "";
            try
            {
                General objG = new General();

                if (!objG.IsTimeoutServer())
                {
                    string tk = objG.GetToken();


                    #region checkDuplicateInsert
                    // The duplicate check uses true and "1001" here, where the sale uses false and
                    // "1000"; a false return sends its out message back.
                    if (!objG.CallRestFindDuplicateTransactionJson(sourceDbId, true, "1001", out err))
                        return err;
                    #endregion

                    // Argument mapping: empty PersonSourcedbID, sourceDbId as the invoice id,
                    // price as both total and eventAmount, tax and credit "0", no detail table,
                    // invoice type "1001".
                    string ret = AddRejectByDetailByInvoiceBranchId(invoiceId, ccard, price, discount, "0", "0", personId, sourceDbId,
                        tk, price, null, "1001", sourceDbReferenceId, referenceBranchId, issueTime, issueDate);
                    if (ret.StartsWith("0"))
                        return getRejectPayedValue(ret.Replace("0■", ""), tk, out rejectedFee);
                    else
                        return ret;
                }
                else
                {
                    return "-1■" + "سیستم آفلاین است" + "\r\n" + " امکان ثبت مرجوع نیست" + "■" + "آفلاین";
                }

            }
            catch (System.Net.WebException)
            {
                return "-1■" + "سیستم آفلاین است" + "\r\n" + " امکان ثبت مرجوع نیست" + "■" + "آفلاین";
            }
            catch (Exception ex)
            {
                return "-1■" + ex.Message + "■خطا";
            }
        }

        /// <summary>
        /// Asks the service for the amount paid back on a reject transaction. On success
        /// rejectedFee gets the raw result and the message shows it grouped by thousands; on
        /// failure rejectedFee is empty and an error string is returned.
        /// </summary>
        private string getRejectPayedValue(string transactionMasterId, string tk, out string rejectedFee)
        {
            string data = new JavaScriptSerializer().Serialize(new
            {
                transactionMasterId = transactionMasterId,
                ticket = new General().GetToken()
            });
            string ret = new General().CallRest("/transactionMasterService/getRejectPayedValue", data);
            ServiceResult serviceResult = new JavaScriptSerializer().Deserialize<ServiceResult>(ret);
            if (serviceResult.done && serviceResult.result != null)
            {
                rejectedFee = serviceResult.result.ToString();
                // Example: a result of 1250000 shows as 1,250,000, using the current culture's
                // group separator; the #,##0 format rounds away any fraction.
                return "0■مبلغ مرجوعی : " + String.Format("{0:#,##0}", Convert.ToDouble(serviceResult.result)) + "■مبلغ مرجوعی";
            }
            else
            {
                rejectedFee = "";
                return "-1■" + new General().ResolveErrorCode(serviceResult.errorCode.ToString()) +
                (serviceResult.errorDesc == null ? "" : serviceResult.errorDesc) + " " +
                (serviceResult.errorTrace == null ? "" : serviceResult.errorTrace) + "■مبلغ مرجوعی";
            }
        }


    }
}

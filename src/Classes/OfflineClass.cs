/*
 * Queues customer, customer-update, credit-payment, gift-credit and invoice records in an XML file
 * so they can be sent later while the POS is offline. Each method asks General for a JSON string
 * and replaces its spaces with "♪". It wraps the result in a tag (Cust, CustCh, CC, G or F) and
 * appends it under the single <R> root. To append, it reads the file without its closing tag, adds
 * the element plus "</R>", and rewrites the whole file. TimerClasses later reads these elements
 * back, restores the spaces and sends them.
 */
using System;
using System.Data;

namespace SoftPosNoRel.Classes
{
    class OfflineClass
    {
        /// <summary>
        /// Queues a new customer as a &lt;Cust&gt; element and tells the user in a message box.
        /// Errors are also shown in a message box rather than thrown, so the caller gets no result
        /// either way.
        /// </summary>
        internal void AddOfflineCustomer(string ccard, string mobile, string firstName, string lastName, string birthDate, string sex, string refInvitationCode)
        {
            try
            {
                General _gn = new General();
                var customerjson = _gn.customerJson(ccard, mobile, firstName, lastName, birthDate, sex, refInvitationCode, false);

                var saveJson = new ReadWriteXml().ReadXmlFileForWrite(PublicVariable.offlinefile);
                // ReadXmlFileForWrite returned the content without "</R>", so closing it here
                // keeps one root element. On an empty file it returned just "<R>", which gives
                // "<R><Cust>…</Cust></R>".
                saveJson += "<Cust>" + RemoveSpace(customerjson) + "</Cust></R>";
                new ReadWriteXml().WriteXmlFile(PublicVariable.offlinefile, saveJson);

                new General().ShowMsgFunc("توجه", "سیستم آفلاین است\r\n مشتری به صورت آفلاین ثبت شد");
            }
            catch (Exception ex)
            {
                new General().ShowMsgFunc("ثبت آفلاین", ex.Message);
            }
        }

        /// <summary>
        /// Stores the gift credit as a &lt;G&gt; element and then the invoice through
        /// AddOfflineInvoice. Returns that method's "0■" on success, or "-1■message■ثبت آفلاین" on
        /// failure.
        /// </summary>
        internal string AddOfflinePayInvoiceByGiftCreditAndAddInvoiceByDetail(string invoiceId, string dossierNumbe, string xmlcredit, string custId, string cardNumber, string totalPrice, string discount, string tax, string totalCredit, string eventAmount, DataTable dtDetailes, string tk, string invoiceType, string ReferenceInvoiceId, string issueTime, string issueDate)
        {
            try
            {
                General gn = new General();
                string giftjson = gn.GiftCreditJson(invoiceId, dossierNumbe, xmlcredit, custId, cardNumber, issueTime, issueDate, tk);

                var read = new ReadWriteXml().ReadXmlFileForWrite(PublicVariable.offlinefile);
                read += "<G>" + RemoveSpace(giftjson) + "</G></R>";
                new ReadWriteXml().WriteXmlFile(PublicVariable.offlinefile, read);

                // The <G> entry is already written at this point, so if queuing the invoice fails,
                // the file keeps the gift entry without its invoice.
                return AddOfflineInvoice(dossierNumbe, cardNumber, totalPrice, discount, tax, totalCredit, custId, invoiceId, tk, eventAmount, dtDetailes, invoiceType, ReferenceInvoiceId, issueTime, issueDate);
            }
            catch (Exception ex)
            {
                return "-1■" + ex.Message + "■ثبت آفلاین";
            }
        }

        /// <summary>
        /// Same two steps as the gift variant, but the credit payment goes under &lt;CC&gt;, which
        /// the timer resends before invoices.
        /// </summary>
        internal string AddOfflinePayInvoiceByCreditAndAddInvoiceByDetail(string invoiceId, string dossierNumbe, string xmlcredit, string custId, string cardNumber, string totalPrice, string discount, string tax, string totalCredit, string eventAmount, DataTable dtDetailes, string tk, string invoiceType, string ReferenceInvoiceId, string issueTime, string issueDate)
        {
            try
            {
                General gn = new General();
                string cccjson = gn.CCreditJson(invoiceId, xmlcredit, custId, cardNumber, tk, issueTime, issueDate);

                var read = new ReadWriteXml().ReadXmlFileForWrite(PublicVariable.offlinefile);
                read += "<CC>" + RemoveSpace(cccjson) + "</CC></R>";
                new ReadWriteXml().WriteXmlFile(PublicVariable.offlinefile, read);

                return AddOfflineInvoice(dossierNumbe, cardNumber, totalPrice, discount, tax, totalCredit, custId, invoiceId, tk, eventAmount, dtDetailes, invoiceType, ReferenceInvoiceId, issueTime, issueDate);
            }
            catch (Exception ex)
            {
                return "-1■" + ex.Message + "■ثبت آفلاین";
            }
        }

        /// <summary>
        /// Appends the invoice as an &lt;F&gt; element whose name attribute holds invoiceType. The
        /// timer selects invoices by that attribute and picks up only name "1000".
        /// </summary>
        internal string AddOfflineInvoice(string dossierNumbe, string cardNumber, string TotalPrice, string discount, string tax, string totalCredit, string custId, string invoiceId, string tk, string eventAmount, DataTable dtDetailes, string invoiceType, string ReferenceInvoiceId, string issueTime, string issueDate)
        {
            try
            {
                General gn = new General();

                var checkOutjson = gn.InvoiceByDetailsJson(dossierNumbe, cardNumber, TotalPrice, discount, tax, totalCredit, custId, invoiceId, tk, eventAmount, dtDetailes, invoiceType, ReferenceInvoiceId, issueTime, issueDate);

                var read = new ReadWriteXml().ReadXmlFileForWrite(PublicVariable.offlinefile);

                // Written here with single quotes, but XElement.ToString later renders it as
                // name="…", which is why the timer strips the double-quoted form.
                read += "<F name='" + invoiceType + "'>" + RemoveSpace(checkOutjson) + "</F></R>";
                new ReadWriteXml().WriteXmlFile(PublicVariable.offlinefile, read);

                return "0■";
            }
            catch (Exception ex)
            {
                return "-1■" + ex.Message + "■ثبت آفلاین";
            }
        }

        /// <summary>
        /// Replaces every space with "♪". TimerClasses turns each "♪" back into a space before
        /// sending, so a "♪" already in the JSON would also come back as a space.
        /// </summary>
        private string RemoveSpace(string jsonStr)
        {
            return jsonStr.Replace(" ", "♪");
        }

        #region Customer
        /// <summary>
        /// Queues a change to an existing customer, identified by personId, in the same way as
        /// AddOfflineCustomer.
        /// </summary>
        internal void AddOfflineUpdateCustomer(string personId, string ccard, string mobile, string firstName, string lastName, string birthDate, string sex, string refInvitationCode)
        {
            try
            {
                General _gn = new General();
                var customerjson = _gn.customerUpdateJson(personId, ccard, mobile, firstName, lastName, birthDate, sex, refInvitationCode, false);

                var saveJson = new ReadWriteXml().ReadXmlFileForWrite(PublicVariable.offlinefile);
                // Stored under <CustCh>, which the timer resends after the <Cust> entries.
                saveJson += "<CustCh>" + RemoveSpace(customerjson) + "</CustCh></R>";
                new ReadWriteXml().WriteXmlFile(PublicVariable.offlinefile, saveJson);

                new General().ShowMsgFunc("توجه", "سیستم آفلاین است\r\n اطلاعات مشتری به صورت آفلاین بروز رسانی شد");
            }
            catch (Exception ex)
            {
                new General().ShowMsgFunc("بروز رسانی آفلاین", ex.Message);
            }
        }
        #endregion
    }
}

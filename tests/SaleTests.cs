/*
 * Runs sales, gift card payments and returns through SoftPosForm against the Ccard server and
 * checks the messages shown, the fields cleared and the credit a customer is found with
 * afterwards. Sales go through Sell and the credit check through Credit, building on the customer
 * helpers of CustomerTests. Offline behaviour is forced two ways: ServiceBase is pointed at a
 * closed port, or at a PartialServer that answers only the ping and duplicate check and drops the
 * connection on other paths, so a job fails partway. Queued work is read from the offline file and
 * resent with CustomerTests.Tick, and ServiceBase is put back after each forced failure.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using SoftPosNoRel.Classes;
using Xunit;

namespace SoftPosNoRel.Tests
{
    [Collection("Ccard")]
    public class SaleTests
    {
        /// <summary>
        /// Returns the message boxes the save-invoice click showed; empty means the sale went
        /// through without a message.
        /// </summary>
        private static System.Collections.Generic.List<string[]> Sell(SoftPosForm window, string invoiceNo, string amount)
        {
            window.InvoiceNo_txt.Text = invoiceNo;
            window.AmountTxt.Text = amount;
            return CustomerTests.Click(window.SaveInvoice_btn);
        }

        private static string[] Credit(SoftPosForm window)
        {
            // Credit amounts as strings sorted, so comparisons don't depend on row order; no table
            // gives an empty array.
            return window.creditTable == null ? new string[0]
                : window.creditTable.Rows.Cast<DataRow>().Select(r => r["creditAmount"].ToString()).OrderBy(c => c).ToArray();
        }

        /// <summary>A registered customer who has bought for 1000, found again with 100 of credit.</summary>
        private static SoftPosForm CustomerWithCredit(out string card)
        {
            var window = SettingFormTests.OpenWindow();
            card = CustomerTests.Unique("71");
            CustomerTests.Register(window, card, CustomerTests.Unique("097"));
            // A sale of 1000 with no credit used must leave the customer with one credit row of
            // 100.
            Assert.Empty(Sell(window, CustomerTests.Unique("F"), "1000"));
            Assert.Empty(CustomerTests.FindByCard(window, card));
            Assert.Equal(new[] { "100" }, Credit(window));
            return window;
        }

        /// <summary>Replies of a server that is up and holds no transaction of the number asked.</summary>
        private static Dictionary<string, string> PingAndDuplicateCheck()
        {
            // Both replies report success, so a sale gets past its first checks before reaching a
            // path the PartialServer drops.
            return new Dictionary<string, string>
            {
                { "/security/ping", "{\"done\":true,\"result\":\"pong\"}" },
                { "/vwEventTransactionService/findDuplicateTransaction", "{\"done\":true,\"resultCountAll\":0}" }
            };
        }

        [Fact]
        public void SaleGrantsCreditAndASaleSpendingItLowersTheBalance()
        {
            string card;
            var window = CustomerWithCredit(out card);

            // Spends 40 of the 100 credit from the first row on the next sale.
            window.CreditGrid.Rows[0].Cells["usedAmount"].Value = "40";
            Assert.Empty(Sell(window, CustomerTests.Unique("F"), "500"));
            // A sale that went through clears the invoice number, the amount and the credit grid.
            Assert.Equal("", window.InvoiceNo_txt.Text);
            Assert.Equal("", window.AmountTxt.Text);
            Assert.Null(window.CreditGrid.DataSource);

            Assert.Empty(CustomerTests.FindByCard(window, card));
            // 100 less the 40 spent, and 10% of the 460 paid in cash.
            Assert.Equal(new[] { "46", "60" }, Credit(window));
            window.Dispose();
        }

        [Fact]
        public void SameInvoiceNumberAgainIsRefused()
        {
            var window = SettingFormTests.OpenWindow();
            string invoiceNo = CustomerTests.Unique("F");
            Assert.Empty(Sell(window, invoiceNo, "300"));
            var shown = Sell(window, invoiceNo, "300");
            // One message, with this caption and text, refuses the repeat, and the invoice number
            // stays in the field.
            Assert.Equal(new[] { "ثبت فاکتور", "فاکتور قبلا ثبت شده است" }, Assert.Single(shown));
            Assert.Equal(invoiceNo, window.InvoiceNo_txt.Text);
            window.Dispose();
        }

        [Fact]
        public void GiftCardBalancePaymentAndOneAboveTheBalance()
        {
            var window = SettingFormTests.OpenWindow();
            window.GiftCardTxt.Text = "GIFT-200";
            Assert.Empty(CustomerTests.Click(window.GiftBalance_btn));
            // The starting gift balance is read from the server rather than assumed.
            double before = double.Parse(window.giftTable.Rows[0]["creditAmount"].ToString());

            // Pays 5000 of an 8000 invoice from the gift card, so the balance must fall by exactly
            // 5000.
            window.CreditGrid.Rows[0].Cells["usedAmount"].Value = "5000";
            window.InvoiceNo_txt.Text = CustomerTests.Unique("G");
            window.AmountTxt.Text = "8000";
            Assert.Empty(CustomerTests.Click(window.GiftPay_btn));
            Assert.Empty(CustomerTests.Click(window.GiftBalance_btn));
            Assert.Equal(before - 5000, double.Parse(window.giftTable.Rows[0]["creditAmount"].ToString()));

            // Asks for one more than what is left after the payment; it must be refused and leave
            // the balance as it was.
            window.CreditGrid.Rows[0].Cells["usedAmount"].Value = (before - 5000 + 1).ToString();
            window.InvoiceNo_txt.Text = CustomerTests.Unique("G");
            var shown = CustomerTests.Click(window.GiftPay_btn);
            Assert.Equal("اعتبار هدیه", Assert.Single(shown)[0]);
            Assert.Contains("more than the gift credit left", shown[0][1]);
            Assert.Empty(CustomerTests.Click(window.GiftBalance_btn));
            Assert.Equal(before - 5000, double.Parse(window.giftTable.Rows[0]["creditAmount"].ToString()));
            window.Dispose();
        }

        [Fact]
        public void ReturnShowsCashToPayBackOnceAndUnknownInvoiceShowsWhy()
        {
            string card;
            var window = CustomerWithCredit(out card);
            string sale = CustomerTests.Unique("F");
            // Spends all 100 credit on a sale of 700, leaving 600 paid in cash.
            window.CreditGrid.Rows[0].Cells["usedAmount"].Value = "100";
            Assert.Empty(Sell(window, sale, "700"));
            // The sale is made under branch 101, selected in the branch combo.
            Assert.Equal("101", window.BranchCmb.SelectedValue);

            string returnNo = CustomerTests.Unique("R");
            window.InvoiceNo_txt.Text = returnNo;
            window.AmountTxt.Text = "1000";
            window.ReferenceInvoiceTxt.Text = sale;
            // At most what the sale was paid in cash: 700 less the 100 of credit.
            Assert.Equal(new[] { "مبلغ مرجوعی", "مبلغ مرجوعی : 600" }, Assert.Single(CustomerTests.Click(window.Return_btn)));
            Assert.Empty(CustomerTests.FindByCard(window, card));
            // After the return the customer has no credit rows left.
            Assert.Empty(Credit(window));

            window.InvoiceNo_txt.Text = returnNo;
            window.ReferenceInvoiceTxt.Text = sale;
            // Returning the same sale again under the same return number is refused.
            Assert.Equal(new[] { "مرجوعی", "فاکتور قبلا مرجوع شده است" }, Assert.Single(CustomerTests.Click(window.Return_btn)));

            window.InvoiceNo_txt.Text = CustomerTests.Unique("R");
            // A reference invoice the server does not know gets its reason shown under the return
            // caption.
            window.ReferenceInvoiceTxt.Text = CustomerTests.Unique("X");
            var shown = Assert.Single(CustomerTests.Click(window.Return_btn));
            Assert.Equal("مرجوع فاکتور", shown[0]);
            Assert.Contains("invoice not found", shown[1]);
            window.Dispose();

            // An organization without child branches: the window opens with no branch to choose.
            // A return that loses the connection while it is posted is reported as offline.
            string serviceBase = PublicVariable.ServiceBase;
            var errors = new List<System.Exception>();
            // Exceptions raised in the form's event handlers go to Application.ThreadException; an
            // empty list at the end means the dropped connection was handled inside the window.
            ThreadExceptionEventHandler onError = (s, e) => errors.Add(e.Exception);
            var replies = PingAndDuplicateCheck();
            // An empty vector of child organizations must leave the branch combo without a data
            // source.
            replies["/organization/findAllOrganizationChilds"] = "{\"done\":true,\"result\":\"<vector></vector>\"}";
            using (var partial = new PartialServer(replies))
            {
                try
                {
                    PublicVariable.ServiceBase = partial.Url;
                    Application.ThreadException += onError;
                    // The window is opened while ServiceBase points at the PartialServer, so its
                    // start-up calls get these replies too.
                    window = new SoftPosForm();
                    window.Show();
                    window.InvoiceNo_txt.Text = CustomerTests.Unique("R");
                    window.ReferenceInvoiceTxt.Text = sale;
                    // The return path has no reply, so the connection drops while the return is
                    // posted.
                    shown = Assert.Single(CustomerTests.Click(window.Return_btn));
                }
                finally
                {
                    Application.ThreadException -= onError;
                    PublicVariable.ServiceBase = serviceBase;
                }
            }
            Assert.Empty(errors);
            Assert.Equal("آفلاین", shown[0]);
            Assert.Null(window.BranchCmb.DataSource);
            window.Dispose();
        }

        [Fact]
        public void OfflineSaleIsQueuedAndResentByTheTimerButNotUnderAnExpiredTicket()
        {
            // Deleting the queue file first makes the queued entries below the only ones.
            File.Delete(CustomerTests.OfflineFile);
            string card;
            var window = CustomerWithCredit(out card);
            string invoiceNo = CustomerTests.Unique("F");
            string serviceBase = PublicVariable.ServiceBase;
            try
            {
                // With the port closed, the sale spending 40 of the credit is queued and reported
                // as offline.
                PublicVariable.ServiceBase = "http://127.0.0.1:1";
                window.CreditGrid.Rows[0].Cells["usedAmount"].Value = "40";
                var shown = Assert.Single(Sell(window, invoiceNo, "500"));
                Assert.Equal("توجه", shown[0]);
                Assert.Contains("سیستم آفلاین است", shown[1]);
            }
            finally
            {
                PublicVariable.ServiceBase = serviceBase;
            }
            // One sale queues two elements in this order: CC, then F.
            Assert.Equal(new[] { "CC", "F" }, XDocument.Load(CustomerTests.OfflineFile).Root.Elements().Select(x => x.Name.LocalName));

            string ticket = PublicVariable.ticket;
            // A tick under the replaced ticket must show nothing and send nothing: both entries
            // stay queued.
            PublicVariable.ticket = "expired";
            Assert.Empty(CustomerTests.Tick(window));
            PublicVariable.ticket = ticket;
            Assert.Equal(2, XDocument.Load(CustomerTests.OfflineFile).Root.Elements().Count());

            // Under the real ticket one tick resends both and empties the queue, leaving the same
            // 46 and 60 as the sale made online.
            Assert.Empty(CustomerTests.Tick(window));
            Assert.Empty(XDocument.Load(CustomerTests.OfflineFile).Root.Elements());
            Assert.Empty(CustomerTests.FindByCard(window, card));
            Assert.Equal(new[] { "46", "60" }, Credit(window));
            // The resent invoice is now on the server, so selling it again is refused.
            Assert.Equal(new[] { "ثبت فاکتور", "فاکتور قبلا ثبت شده است" }, Assert.Single(Sell(window, invoiceNo, "500")));

            // The server answers the ping, then drops the connection while credit is charged, and
            // next time while the invoice is posted after the charge: both sales are queued.
            File.Delete(CustomerTests.OfflineFile);
            var replies = PingAndDuplicateCheck();
            // The first pass has no reply for the credit charge, so it drops there; the reply
            // added after it lets the second pass's charge succeed and drop while the invoice is
            // posted.
            for (int i = 0; i < 2; i++)
            {
                using (var partial = new PartialServer(replies))
                {
                    PublicVariable.ServiceBase = partial.Url;
                    window.CreditGrid.Rows[0].Cells["usedAmount"].Value = "10";
                    var shown = Sell(window, CustomerTests.Unique("F"), "200");
                    // Restored before asserting, so a failed assertion still leaves ServiceBase on
                    // the real server.
                    PublicVariable.ServiceBase = serviceBase;
                    Assert.Contains("سیستم آفلاین است", Assert.Single(shown)[1]);
                }
                replies["/reward/payInvoiceByCredit"] = "{\"done\":true,\"result\":10}";
            }
            // Each pass queues its own CC and F.
            Assert.Equal(new[] { "CC", "F", "CC", "F" }, XDocument.Load(CustomerTests.OfflineFile).Root.Elements().Select(x => x.Name.LocalName));
            // Deleting the file leaves no queued sale for a later tick to resend.
            File.Delete(CustomerTests.OfflineFile);
            window.Dispose();
        }
    }
}

/*
 * Drives the main SoftPosForm through its buttons to register, update and find customers against
 * the Ccard server, and checks what each click shows and leaves in the form. The helpers are
 * shared with the sale tests: Unique makes fresh card and mobile numbers, Click runs a button and
 * returns the message boxes it opened, and Register and FindByCard chain Fill, a save or search
 * click and checks on personId. Tick fires the window's offline timer once, so the tests can
 * resend queued work whenever they choose. The offline test points PublicVariable.ServiceBase at a
 * closed port to force queueing, then restores it before the resend.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using SoftPosNoRel.Classes;
using Xunit;

namespace SoftPosNoRel.Tests
{
    [Collection("Ccard")]
    public class CustomerTests
    {
        /// <summary>
        /// Shared by every call to Unique in the run, so two calls within the same tick still
        /// differ.
        /// </summary>
        private static int counter;

        /// <summary>A number no other test of this run uses, for cards and mobiles.</summary>
        internal static string Unique(string prefix)
        {
            // Prefix, the last 8 digits of the tick count and a 2-digit counter: "61" at a tick
            // ending 12345678 with counter 3 gives "611234567803"; past 99 the counter takes three
            // digits.
            return prefix + (DateTime.Now.Ticks % 100000000).ToString("D8") + (++counter).ToString("D2");
        }

        /// <summary>
        /// Each entry is a caption and text of one message box shown during the click; an empty
        /// list means the click showed no message.
        /// </summary>
        internal static System.Collections.Generic.List<string[]> Click(Button button)
        {
            return Dialogs.Answer(() => button.PerformClick());
        }

        internal static void Fill(SoftPosForm window, string card, string mobile, string first, string last)
        {
            // Clearing first keeps values and personId from the previous customer out of this one.
            window.Clear_btn.PerformClick();
            window.CardMaskTxt.Text = card;
            window.MobileTxt.Text = mobile;
            window.FirstNameTxt.Text = first;
            window.LastNameTxt.Text = last;
            window.BirthDateTxt.Text = "1370/05/12";
            window.SexCmb.SelectedIndex = 1;
        }

        internal static string Register(SoftPosForm window, string card, string mobile)
        {
            Fill(window, card, mobile, "علی", "رضایی");
            // The save must show no message and must leave the server's id in personId.
            Assert.Empty(Click(window.SaveCustomer_btn));
            Assert.NotEqual("", window.personId);
            return window.personId;
        }

        internal static System.Collections.Generic.List<string[]> FindByCard(SoftPosForm window, string card)
        {
            window.Clear_btn.PerformClick();
            window.CardMaskTxt.Text = card;
            return Click(window.Search_btn);
        }

        /// <summary>One tick of the window's own offline timer.</summary>
        internal static System.Collections.Generic.List<string[]> Tick(SoftPosForm window)
        {
            // OnTick is protected; invoking it raises the timer's Tick handlers at once on this
            // thread instead of waiting for the interval.
            MethodInfo onTick = typeof(Timer).GetMethod("OnTick", BindingFlags.NonPublic | BindingFlags.Instance);
            return Dialogs.Answer(() => onTick.Invoke(window.OfflineTimer, new object[] { EventArgs.Empty }));
        }

        internal static string OfflineFile
        {
            // The queue file lives in the base directory under the name the program uses.
            get { return Path.Combine(CcardServerFixture.BaseDir, PublicVariable.offlinefile); }
        }

        [Fact]
        public void RegisterThenFindByCardAndByMobile()
        {
            var window = SettingFormTests.OpenWindow();
            string card = Unique("61"), mobile = Unique("091");
            window.InvitationCode_txt.Text = "";
            string id = Register(window, card, mobile);

            // A search with only the card filled must load every field that was saved.
            Assert.Empty(FindByCard(window, card));
            Assert.Equal(id, window.personId);
            Assert.Equal(mobile, window.MobileTxt.Text);
            Assert.Equal("علی", window.FirstNameTxt.Text);
            Assert.Equal("رضایی", window.LastNameTxt.Text);
            Assert.Equal("1370/05/12", window.BirthDateTxt.Text);
            Assert.Equal(1, window.SexCmb.SelectedIndex);

            // Searching again with only the mobile filled must find the same person and bring back
            // the card.
            window.Clear_btn.PerformClick();
            window.MobileTxt.Text = mobile;
            Assert.Empty(Click(window.Search_btn));
            Assert.Equal(id, window.personId);
            Assert.Equal(card, window.CardMaskTxt.Text);
            Assert.Equal("رضایی", window.LastNameTxt.Text);
            window.Dispose();
        }

        [Fact]
        public void WithTheCardFieldHiddenCustomersAreRegisteredAndFoundByMobile()
        {
            var window = SettingFormTests.OpenWindow();
            // Unchecking Ccard in the settings must hide the card field, so customers here are
            // registered with an empty card.
            window.settingForm.Ccardchk.Checked = false;
            Assert.False(window.CardMaskTxt.Visible);
            var issued = new System.Collections.Generic.List<string>();
            foreach (string mobile in new[] { Unique("096"), Unique("096") })
            {
                string id = Register(window, "", mobile);
                window.FirstNameTxt.Text = "کیان";
                // With personId set, this second save updates the name just registered.
                Assert.Empty(Click(window.SaveCustomer_btn));
                window.Clear_btn.PerformClick();
                window.MobileTxt.Text = mobile;
                Assert.Empty(Click(window.Search_btn));
                Assert.Equal(id, window.personId);
                Assert.Equal("کیان", window.FirstNameTxt.Text);
                Assert.Equal("رضایی", window.LastNameTxt.Text);
                // The server has issued a card number for a customer registered without one, and
                // it must differ from the one issued in the earlier pass.
                Assert.NotEqual("", window.CardMaskTxt.Text);
                Assert.DoesNotContain(window.CardMaskTxt.Text, issued);
                issued.Add(window.CardMaskTxt.Text);
            }
            window.Dispose();
        }

        [Fact]
        public void SecondRegistrationOnSameMobileIsRefusedAndSendsNothing()
        {
            var window = SettingFormTests.OpenWindow();
            string mobile = Unique("092"), second = Unique("62");
            Register(window, Unique("62"), mobile);

            Fill(window, second, mobile, "مریم", "احمدی");
            var shown = Click(window.SaveCustomer_btn);
            // The second mobile is refused with one message and personId stays empty.
            Assert.Equal(" شماره موبایل تکراری است! ", Assert.Single(shown)[1]);
            Assert.Equal("", window.personId);

            // The card of the refused registration must be unknown to the server, proving nothing
            // was sent.
            Assert.Contains("person not found", Assert.Single(FindByCard(window, second))[1]);
            window.Dispose();
        }

        [Fact]
        public void UpdateChangesWhatFindReturns()
        {
            var window = SettingFormTests.OpenWindow();
            string card = Unique("63");
            string id = Register(window, card, Unique("093"));

            window.LastNameTxt.Text = "کریمی";
            window.SexCmb.SelectedIndex = 0;
            // With personId set from Register, this save is an update rather than a new customer.
            Assert.Empty(Click(window.SaveCustomer_btn));

            Assert.Empty(FindByCard(window, card));
            Assert.Equal(id, window.personId);
            Assert.Equal("کریمی", window.LastNameTxt.Text);
            Assert.Equal(0, window.SexCmb.SelectedIndex);
            window.Dispose();
        }

        [Fact]
        public void UnknownCardShowsTheServersReason()
        {
            var window = SettingFormTests.OpenWindow();
            var shown = FindByCard(window, Unique("69"));
            Assert.Contains("person not found", Assert.Single(shown)[1]);
            Assert.Equal("", window.personId);
            window.Dispose();
        }

        [Fact]
        public void OfflineRegistrationAndUpdateAreQueuedAndResentByTheTimer()
        {
            // Deleting the queue file first makes the count of queued entries start from zero.
            File.Delete(OfflineFile);
            var window = SettingFormTests.OpenWindow();
            string known = Unique("64"), queued = Unique("65"), mobile = Unique("094");
            Register(window, known, Unique("095"));
            string serviceBase = PublicVariable.ServiceBase;
            try
            {
                // Port 1 of the loopback gets no answer, so the first save, an update of the
                // registered customer, and the second, a new registration, must each be queued and
                // reported as offline.
                PublicVariable.ServiceBase = "http://127.0.0.1:1";
                window.FirstNameTxt.Text = "حسن";
                Assert.Contains("آفلاین", Assert.Single(Click(window.SaveCustomer_btn))[1]);
                Fill(window, queued, mobile, "زهرا", "محمدی");
                Assert.Contains("آفلاین", Assert.Single(Click(window.SaveCustomer_btn))[1]);
                // One queued element per save.
                Assert.Equal(2, XDocument.Load(OfflineFile).Root.Elements().Count());
            }
            finally
            {
                PublicVariable.ServiceBase = serviceBase;
            }

            // With ServiceBase restored, one tick must resend both entries without a message and
            // empty the queue.
            Assert.Empty(Tick(window));

            Assert.Empty(XDocument.Load(OfflineFile).Root.Elements());
            Assert.Empty(FindByCard(window, known));
            Assert.Equal("حسن", window.FirstNameTxt.Text);
            Assert.Empty(FindByCard(window, queued));
            Assert.Equal("زهرا", window.FirstNameTxt.Text);
            Assert.Equal(mobile, window.MobileTxt.Text);
            window.Dispose();
        }
    }
}

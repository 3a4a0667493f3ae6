/*
 * Drives the point-of-sale main window through its settings dialog. It checks that the dialog's
 * checkboxes change the window at once and that closing the dialog stores the flags in Config.xml.
 * OpenWindow logs in and sets card and invitation fields shown with auto numbering off, and the
 * test's first assertions depend on that starting state. Dialogs.Answer clicks the settings button
 * and runs the handler on the shown form, so the window is inspected while the dialog is open.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SoftPosNoRel.Classes;
using Xunit;

namespace SoftPosNoRel.Tests
{
    [Collection("Ccard")]
    public class SettingFormTests
    {
        /// <summary>
        /// Logs in with the seeded serial and opens the main window with the card and invitation
        /// code fields shown and auto numbering off.
        /// </summary>
        internal static SoftPosForm OpenWindow()
        {
            LoginForm login;
            // The login must return an empty result before the window is opened.
            Assert.Empty(LoginFormTests.Login("cashier", "1234", "POS-1001", out login));
            PublicVariable.UpdateSettingXmlPublicVariable(1, 1, 0);
            var window = new SoftPosForm();
            window.Show();
            return window;
        }

        [Fact]
        public void SettingsButtonTogglesFieldsAndCloseStoresFlags()
        {
            var window = OpenWindow();
            Assert.True(window.CardMaskTxt.Visible);
            Assert.True(window.InvitationCode_txt.Visible);
            Assert.True(window.InvoiceNo_txt.Enabled);
            window.CardMaskTxt.Text = "9988";

            SettingForm shown = null;
            bool[] hidden = null;
            string invoiceNo = null;
            bool invoiceNoEnabled = true;
            Dialogs.Answer(() => window.Setting_btn.PerformClick(), form =>
            {
                shown = (SettingForm)form;
                shown.Ccardchk.Checked = false;
                shown.InvitationCodeChk.Checked = false;
                // Read inside the handler, before closing, so this shows that unchecking hides the
                // fields immediately; the third entry also requires the card text to be cleared.
                hidden = new[] { window.CardMaskTxt.Visible, window.CCard_lbl.Visible, window.CardMaskTxt.Text != "",
                    window.InvitationCode_txt.Visible, window.InvitationCode_lbl.Visible };
                shown.AutoInvChk.Checked = true;
                invoiceNo = window.InvoiceNo_txt.Text;
                invoiceNoEnabled = window.InvoiceNo_txt.Enabled;
                shown.CloseBtn.PerformClick();
            });

            Assert.Equal(new[] { false, false, false, false, false }, hidden);
            // Checking auto numbering fills the invoice number with exactly 15 digits and disables
            // editing it.
            Assert.Matches("^[0-9]{15}$", invoiceNo);
            Assert.False(invoiceNoEnabled);
            // The window keeps the dialog instance in settingForm, and the second click below
            // reuses that same instance.
            Assert.Same(window.settingForm, shown);
            Assert.False(shown.Visible, "the close button hides the settings");
            // Closing writes the flags as "0" or "1" text into Config.xml under the fixture's base
            // directory.
            var config = XDocument.Load(Path.Combine(CcardServerFixture.BaseDir, "Config.xml"));
            Assert.Equal("0", config.Descendants("CCardShow").First().Value);
            Assert.Equal("0", config.Descendants("RefInvitedCodeShow").First().Value);
            Assert.Equal("1", config.Descendants("AutoInvoiceNo").First().Value);
            Assert.True(window.Enabled, "closing the settings enables the window again");

            // The same dialog opens a second time, and closing it again enables the window.
            SettingForm again = null;
            Dialogs.Answer(() => window.Setting_btn.PerformClick(), form =>
            {
                again = (SettingForm)form;
                again.CloseBtn.PerformClick();
            });
            Assert.Same(shown, again);
            Assert.False(again.Visible);
            Assert.True(window.Enabled, "closing the settings a second time enables the window");
            // Under Mono a closed form stays in Application.OpenForms until it is disposed.
            window.Dispose();
            Assert.Null(System.Windows.Forms.Application.OpenForms["SoftPosForm"]);

            // A new window's settings apply the stored flags.
            var next = new SoftPosForm();
            next.Show();
            Assert.False(next.CardMaskTxt.Visible, "stored card flag");
            Assert.False(next.InvitationCode_txt.Visible, "stored invitation flag");
            Assert.False(next.InvoiceNo_txt.Enabled, "stored auto numbering");
            next.Dispose();
            // Restores the OpenWindow settings so other tests in the Ccard collection start from
            // them.
            PublicVariable.UpdateSettingXmlPublicVariable(1, 1, 0);
        }
    }
}

/*
 * Logs in through LoginForm against the Ccard server and checks the ticket, branch and session it
 * leaves in PublicVariable and Config.xml. Login fills the form and clicks the button through
 * Dialogs, returning any message boxes; one test logs in by POS serial and then again with no
 * serial.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using SoftPosNoRel.Classes;
using Xunit;

namespace SoftPosNoRel.Tests
{
    [Collection("Ccard")]
    public class LoginFormTests
    {
        internal static System.Collections.Generic.List<string[]> Login(string user, string password, string serial, out LoginForm form)
        {
            // Clearing the ticket first means a ticket seen afterwards can only come from this
            // login.
            PublicVariable.ticket = null;
            var login = form = new LoginForm();
            login.Show();
            login.UserNameTxt.Text = user;
            login.PasswordTxt.Text = password;
            login.PosSerialTxt.Text = serial;
            return Dialogs.Answer(() => login.LoginBtn.PerformClick());
        }

        [Fact]
        public void LoginWithSerialThenWithStoredSessionString()
        {
            LoginForm form;
            Assert.Empty(Login("cashier", "1234", "POS-1001", out form));
            string first = PublicVariable.ticket;
            Assert.False(string.IsNullOrEmpty(first));
            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Equal("101", PublicVariable.Branchid);
            // The first login stores a session string as possession in Config.xml, and PosSession
            // must equal it.
            string stored = XDocument.Load(Path.Combine(CcardServerFixture.BaseDir, "Config.xml")).Descendants("possession").First().Value;
            Assert.False(string.IsNullOrEmpty(stored));
            Assert.Equal(stored, PublicVariable.PosSession);

            // With the serial left empty, the stored session must be enough to log in, giving a
            // new ticket and bringing back the serial.
            Assert.Empty(Login("cashier", "1234", "", out form));
            Assert.False(string.IsNullOrEmpty(PublicVariable.ticket));
            Assert.NotEqual(first, PublicVariable.ticket);
            Assert.Equal("POS-1001", PublicVariable.PosSerial);
        }

        [Fact]
        public void WrongPasswordLeavesNoTicketAndShowsWhy()
        {
            LoginForm form;
            var shown = Login("cashier", "wrong", "POS-1001", out form);
            Assert.Null(PublicVariable.ticket);
            // A refused login keeps the form open and sets no ticket.
            Assert.True(form.Visible);
            Assert.Contains("رمز عبور اشتباه", Assert.Single(shown)[1]);
            form.Close();
        }
    }
}

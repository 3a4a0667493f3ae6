/*
 * Runs the login round trip: the login button picks one of two General calls depending on whether
 * a serial was typed. Only a non-empty reply is kept in PublicVariable.ticket before the dialog
 * ends with OK, and the close button ends it with Cancel. Program opens the sales window only
 * after OK.
 */
using System;
using System.Windows.Forms;
using SoftPosNoRel.Classes;

namespace SoftPosNoRel
{
    /// <summary>
    /// Logs the cashier in: with a POS serial typed through PosLogin, else through the session
    /// string stored in Config.xml. The form closes with OK only when a ticket came back.
    /// </summary>
    public class LoginForm : Form
    {
        private System.ComponentModel.IContainer components;
        private Panel panel1;
        internal Panel panel2;
        internal Button CloseBtn;
        internal PictureBox PictureBox1;
        internal Label UserName_lbl;
        internal Label Password_lbl;
        internal Label PosSerial_lbl;
        internal TextBox UserNameTxt;
        internal TextBox PasswordTxt;
        internal TextBox PosSerialTxt;
        internal Button LoginBtn;

        public LoginForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A serial made only of spaces counts as empty and takes the session path.
        /// </summary>
        private void LoginBtn_Click(object sender, EventArgs e)
        {
            General objG = new General();
            // An empty ticket means General has already shown why the login failed.
            string ticket = string.IsNullOrWhiteSpace(PosSerialTxt.Text)
                ? objG.UserLoginSession(UserNameTxt.Text, PasswordTxt.Text, PublicVariable.PosSession)
                : objG.PosLogin(UserNameTxt.Text, PasswordTxt.Text, PosSerialTxt.Text, PublicVariable.macAdd);
            if (string.IsNullOrEmpty(ticket))
                return;
            // Set before DialogResult, so the ticket is in place by the time ShowDialog returns OK
            // to Program.
            PublicVariable.ticket = ticket;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void CloseBtn_Click(object sender, EventArgs e)
        {
            // Cancel makes Program return without opening the sales window.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.CloseBtn = new Button();
            this.PictureBox1 = new PictureBox();
            this.UserName_lbl = new Label();
            this.Password_lbl = new Label();
            this.PosSerial_lbl = new Label();
            this.UserNameTxt = new TextBox();
            this.PasswordTxt = new TextBox();
            this.PosSerialTxt = new TextBox();
            this.LoginBtn = new Button();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.LoginBtn);
            this.panel1.Controls.Add(this.PosSerialTxt);
            this.panel1.Controls.Add(this.PasswordTxt);
            this.panel1.Controls.Add(this.UserNameTxt);
            this.panel1.Controls.Add(this.PosSerial_lbl);
            this.panel1.Controls.Add(this.Password_lbl);
            this.panel1.Controls.Add(this.UserName_lbl);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.RightToLeft = RightToLeft.Yes;
            this.panel1.Size = new System.Drawing.Size(300, 250);
            this.panel1.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.ControlDark;
            this.panel2.Controls.Add(this.CloseBtn);
            this.panel2.Controls.Add(this.PictureBox1);
            this.panel2.Dock = DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(298, 45);
            this.panel2.TabIndex = 52;
            // 
            // CloseBtn
            // 
            this.CloseBtn.BackColor = System.Drawing.Color.White;
            this.CloseBtn.BackgroundImage = Properties.Resources.Ccard_close_button;
            this.CloseBtn.BackgroundImageLayout = ImageLayout.Center;
            this.CloseBtn.FlatAppearance.BorderSize = 0;
            this.CloseBtn.FlatStyle = FlatStyle.Flat;
            this.CloseBtn.Location = new System.Drawing.Point(253, 0);
            this.CloseBtn.Margin = new Padding(0);
            this.CloseBtn.Name = "CloseBtn";
            this.CloseBtn.Size = new System.Drawing.Size(45, 45);
            this.CloseBtn.TabIndex = 10;
            this.CloseBtn.UseVisualStyleBackColor = false;
            this.CloseBtn.Click += new EventHandler(this.CloseBtn_Click);
            // 
            // PictureBox1
            // 
            this.PictureBox1.Image = Properties.Resources.Ccard_logo;
            this.PictureBox1.Location = new System.Drawing.Point(4, 3);
            this.PictureBox1.Name = "PictureBox1";
            this.PictureBox1.Size = new System.Drawing.Size(146, 45);
            this.PictureBox1.TabIndex = 0;
            this.PictureBox1.TabStop = false;
            // 
            // UserName_lbl
            // 
            this.UserName_lbl.AutoSize = true;
            this.UserName_lbl.Font = new System.Drawing.Font("B Nazanin", 12F, System.Drawing.FontStyle.Bold);
            this.UserName_lbl.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.UserName_lbl.Location = new System.Drawing.Point(200, 60);
            this.UserName_lbl.Name = "UserName_lbl";
            this.UserName_lbl.Text = "نام کاربری:";
            // 
            // Password_lbl
            // 
            this.Password_lbl.AutoSize = true;
            this.Password_lbl.Font = new System.Drawing.Font("B Nazanin", 12F, System.Drawing.FontStyle.Bold);
            this.Password_lbl.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.Password_lbl.Location = new System.Drawing.Point(200, 100);
            this.Password_lbl.Name = "Password_lbl";
            this.Password_lbl.Text = "رمز عبور:";
            // 
            // PosSerial_lbl
            // 
            this.PosSerial_lbl.AutoSize = true;
            this.PosSerial_lbl.Font = new System.Drawing.Font("B Nazanin", 12F, System.Drawing.FontStyle.Bold);
            this.PosSerial_lbl.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.PosSerial_lbl.Location = new System.Drawing.Point(200, 140);
            this.PosSerial_lbl.Name = "PosSerial_lbl";
            this.PosSerial_lbl.Text = "سریال پوز:";
            // 
            // UserNameTxt
            // 
            this.UserNameTxt.Font = new System.Drawing.Font("B Nazanin", 12F);
            this.UserNameTxt.Location = new System.Drawing.Point(15, 57);
            this.UserNameTxt.Name = "UserNameTxt";
            this.UserNameTxt.Size = new System.Drawing.Size(175, 30);
            this.UserNameTxt.TabIndex = 1;
            // 
            // PasswordTxt
            // 
            this.PasswordTxt.Font = new System.Drawing.Font("B Nazanin", 12F);
            this.PasswordTxt.Location = new System.Drawing.Point(15, 97);
            this.PasswordTxt.Name = "PasswordTxt";
            this.PasswordTxt.PasswordChar = '*';
            this.PasswordTxt.Size = new System.Drawing.Size(175, 30);
            this.PasswordTxt.TabIndex = 2;
            // 
            // PosSerialTxt
            // 
            this.PosSerialTxt.Font = new System.Drawing.Font("B Nazanin", 12F);
            this.PosSerialTxt.Location = new System.Drawing.Point(15, 137);
            this.PosSerialTxt.Name = "PosSerialTxt";
            this.PosSerialTxt.Size = new System.Drawing.Size(175, 30);
            this.PosSerialTxt.TabIndex = 3;
            // 
            // LoginBtn
            // 
            this.LoginBtn.BackColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.LoginBtn.FlatStyle = FlatStyle.Popup;
            this.LoginBtn.Font = new System.Drawing.Font("B Nazanin", 12F, System.Drawing.FontStyle.Bold);
            this.LoginBtn.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.LoginBtn.Location = new System.Drawing.Point(110, 190);
            this.LoginBtn.Name = "LoginBtn";
            this.LoginBtn.Size = new System.Drawing.Size(80, 35);
            this.LoginBtn.TabIndex = 4;
            this.LoginBtn.Text = "ورود";
            this.LoginBtn.UseVisualStyleBackColor = false;
            this.LoginBtn.Click += new EventHandler(this.LoginBtn_Click);
            // 
            // LoginForm
            // 
            this.AcceptButton = this.LoginBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(300, 250);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginForm";
            this.RightToLeft = RightToLeft.Yes;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "ورود";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

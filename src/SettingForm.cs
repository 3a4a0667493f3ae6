/*
 * Lets the user change a few display options and applies each change at once to the open
 * SoftPosForm. The constructor loads the organization name, the POS serial and three 0/1 flags
 * from PublicVariable into read-only text boxes and check boxes. Each check box's CheckedChanged
 * handler shows, hides, clears or fills fields on SoftPosForm while this dialog is still open.
 * CloseBtn turns the boxes back into 0/1 flags and passes them to
 * PublicVariable.UpdateSettingXmlPublicVariable. Every handler finds the main form by name, so
 * that form must be open.
 */
using System;
using System.Windows.Forms;
using SoftPosNoRel.Classes;

namespace SoftPosNoRel
{
    public class SettingForm : Form
    {
        private System.ComponentModel.IContainer components;
        private Panel panel1;
        internal Panel panel2;
        internal Button CloseBtn;
        internal PictureBox PictureBox1;
        internal Label Label1;
        internal Label PosSerial_lbl;
        private TextBox posserialTxt;
        private TextBox organizationNameTxt;
        internal CheckBox Ccardchk;
        internal CheckBox InvitationCodeChk;
        internal CheckBox AutoInvChk;

        public SettingForm()
        {
            InitializeComponent();
            organizationNameTxt.Text = PublicVariable.OrganizationName;
            posserialTxt.Text = PublicVariable.PosSerial;
            // The events are wired in InitializeComponent, so setting Checked to true raises
            // CheckedChanged and runs the handler. Any flag value other than 1 counts as
            // unchecked.
            if (PublicVariable.CCardShow == 1)
            {
                Ccardchk.Checked = true;
            }
            else
            {
                Ccardchk.Checked = false;
            }
            if (PublicVariable.AutoInvoiceNo == 1)
            {
                AutoInvChk.Checked = true;
            }
            else
            {
                AutoInvChk.Checked = false;
            }
            if (PublicVariable.RefInvitedCodeShow == 1)
            {
                InvitationCodeChk.Checked = true;
            }
            else
            {
                InvitationCodeChk.Checked = false;
            }
            // These calls cover the unchecked case, where Checked stays false and no event fires.
            // Auto invoice has no such call, so its field is only touched when the flag turns the
            // box on.
            EnableDisableCCard();
            EnableDisableInvitationCode();
        }

        private void CloseBtn_Click(object sender, EventArgs e)
        {
            var ccard = 0;
            var invCode = 0;
            var AutoInv = 0;
            if (Ccardchk.Checked)
            {
                ccard = 1;
            }

            if (AutoInvChk.Checked)
            {
                AutoInv = 1;
            }

            if (InvitationCodeChk.Checked)
            {
                invCode = 1;
            }
            // Flags reach PublicVariable only here, so changes made while the dialog is open are
            // handed over only when CloseBtn is clicked.
            PublicVariable.UpdateSettingXmlPublicVariable(ccard,invCode,AutoInv);
            Close();
        }

        private void Ccardchk_CheckedChanged(object sender, EventArgs e)
        {
            EnableDisableCCard();
        }

        private void EnableDisableCCard()
        {
            // OpenForms looks the form up by its Name. The casts below need it to be an open
            // SoftPosForm.
            var f = Application.OpenForms["SoftPosForm"];
            if (Ccardchk.Checked == false)
            {
                ((SoftPosForm) f).CardMaskTxt.Text = "";
                ((SoftPosForm) f).CardMaskTxt.Visible = false;
                ((SoftPosForm) f).CCard_lbl.Visible = false;
            }
            else
            {
                ((SoftPosForm) f).CardMaskTxt.Visible = true;
                ((SoftPosForm) f).CCard_lbl.Visible = true;
            }
        }

        private void InvitationCodeChk_CheckedChanged(object sender, EventArgs e)
        {
            EnableDisableInvitationCode();
        }

        private void EnableDisableInvitationCode()
        {
            var f = Application.OpenForms["SoftPosForm"];
            if (InvitationCodeChk.Checked == false)
            {
                ((SoftPosForm) f).InvitationCode_txt.Text = "";
                ((SoftPosForm) f).InvitationCode_txt.Visible = false;
                ((SoftPosForm) f).InvitationCode_lbl.Visible = false;
            }
            else
            {
                ((SoftPosForm) f).InvitationCode_txt.Visible = true;
                ((SoftPosForm) f).InvitationCode_lbl.Visible = true;
            }
        }

        private void AutoInvChk_CheckedChanged(object sender, EventArgs e)
        {
            EnableDisableAutoInv();
        }

        internal void EnableDisableAutoInv()
        {
            var f = Application.OpenForms["SoftPosForm"];
            if (AutoInvChk.Checked)
            {
                // Builds a 15-digit number from local time: the last two digits of the year, then
                // month, day, hour, minute and second as two digits each, then milliseconds as
                // three digits; 14:05:09.007 ends the number with 140509007. The box is disabled
                // so the value can't be edited.
                DateTime now = DateTime.Now;
                ((SoftPosForm)f).InvoiceNo_txt.Text = now.Year.ToString().Substring(2, 2) + now.Month.ToString("D2") + now.Day.ToString("D2") +
                                now.Hour.ToString("D2") + now.Minute.ToString("D2") + now.Second.ToString("D2") + now.Millisecond.ToString("D3");
                ((SoftPosForm)f).InvoiceNo_txt.Enabled = false;
            }
            else
            {
                ((SoftPosForm)f).InvoiceNo_txt.Text = "";
                ((SoftPosForm)f).InvoiceNo_txt.Enabled = true;
                
            }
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
            this.InvitationCodeChk = new CheckBox();
            this.Ccardchk = new CheckBox();
            this.posserialTxt = new TextBox();
            this.organizationNameTxt = new TextBox();
            this.panel2 = new Panel();
            this.CloseBtn = new Button();
            this.PictureBox1 = new PictureBox();
            this.Label1 = new Label();
            this.PosSerial_lbl = new Label();
            this.AutoInvChk = new CheckBox();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.AutoInvChk);
            this.panel1.Controls.Add(this.InvitationCodeChk);
            this.panel1.Controls.Add(this.Ccardchk);
            this.panel1.Controls.Add(this.posserialTxt);
            this.panel1.Controls.Add(this.organizationNameTxt);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.Label1);
            this.panel1.Controls.Add(this.PosSerial_lbl);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.RightToLeft = RightToLeft.Yes;
            this.panel1.Size = new System.Drawing.Size(269, 227);
            this.panel1.TabIndex = 1;
            // 
            // InvitationCodeChk
            // 
            this.InvitationCodeChk.Font = new System.Drawing.Font("B Nazanin", 12F, System.Drawing.FontStyle.Bold);
            this.InvitationCodeChk.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.InvitationCodeChk.Location = new System.Drawing.Point(95, 100);
            this.InvitationCodeChk.Name = "InvitationCodeChk";
            this.InvitationCodeChk.Size = new System.Drawing.Size(163, 30);
            this.InvitationCodeChk.TabIndex = 56;
            this.InvitationCodeChk.Text = "نمایش فیلد کد معرف";
            this.InvitationCodeChk.UseVisualStyleBackColor = true;
            this.InvitationCodeChk.CheckedChanged += new EventHandler(this.InvitationCodeChk_CheckedChanged);
            // 
            // Ccardchk
            // 
            this.Ccardchk.Font = new System.Drawing.Font("B Nazanin", 12F, System.Drawing.FontStyle.Bold);
            this.Ccardchk.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.Ccardchk.Location = new System.Drawing.Point(95, 53);
            this.Ccardchk.Name = "Ccardchk";
            this.Ccardchk.Size = new System.Drawing.Size(163, 30);
            this.Ccardchk.TabIndex = 55;
            this.Ccardchk.Text = "نمایش فیلد شماره کارت";
            this.Ccardchk.UseVisualStyleBackColor = true;
            this.Ccardchk.CheckedChanged += new EventHandler(this.Ccardchk_CheckedChanged);
            // 
            // posserialTxt
            // 
            this.posserialTxt.BackColor = System.Drawing.SystemColors.Control;
            this.posserialTxt.BorderStyle = BorderStyle.None;
            this.posserialTxt.Enabled = false;
            this.posserialTxt.Font = new System.Drawing.Font("B Nazanin", 12F);
            this.posserialTxt.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.posserialTxt.Location = new System.Drawing.Point(11, 133);
            this.posserialTxt.Name = "posserialTxt";
            this.posserialTxt.Size = new System.Drawing.Size(163, 24);
            this.posserialTxt.TabIndex = 54;
            // 
            // organizationNameTxt
            // 
            this.organizationNameTxt.BackColor = System.Drawing.SystemColors.Control;
            this.organizationNameTxt.BorderStyle = BorderStyle.None;
            this.organizationNameTxt.Enabled = false;
            this.organizationNameTxt.Font = new System.Drawing.Font("B Nazanin", 12F);
            this.organizationNameTxt.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.organizationNameTxt.Location = new System.Drawing.Point(11, 170);
            this.organizationNameTxt.Multiline = true;
            this.organizationNameTxt.Name = "organizationNameTxt";
            this.organizationNameTxt.Size = new System.Drawing.Size(163, 46);
            this.organizationNameTxt.TabIndex = 11;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.ControlDark;
            this.panel2.Controls.Add(this.CloseBtn);
            this.panel2.Controls.Add(this.PictureBox1);
            this.panel2.Dock = DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(267, 45);
            this.panel2.TabIndex = 52;
            // 
            // CloseBtn
            // 
            this.CloseBtn.BackColor = System.Drawing.Color.White;
            this.CloseBtn.BackgroundImage = Properties.Resources.Ccard_close_button;
            this.CloseBtn.BackgroundImageLayout = ImageLayout.Center;
            this.CloseBtn.FlatAppearance.BorderSize = 0;
            this.CloseBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.CloseBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gray;
            this.CloseBtn.FlatStyle = FlatStyle.Flat;
            this.CloseBtn.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(178)));
            this.CloseBtn.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.CloseBtn.Location = new System.Drawing.Point(224, 0);
            this.CloseBtn.Margin = new Padding(0);
            this.CloseBtn.Name = "CloseBtn";
            this.CloseBtn.Size = new System.Drawing.Size(45, 45);
            this.CloseBtn.TabIndex = 10;
            this.CloseBtn.UseVisualStyleBackColor = false;
            this.CloseBtn.Click += new EventHandler(this.CloseBtn_Click);
            // 
            // PictureBox1
            // 
            this.PictureBox1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.PictureBox1.Image = Properties.Resources.Ccard_logo;
            this.PictureBox1.Location = new System.Drawing.Point(4, 3);
            this.PictureBox1.Name = "PictureBox1";
            this.PictureBox1.Size = new System.Drawing.Size(146, 45);
            this.PictureBox1.TabIndex = 0;
            this.PictureBox1.TabStop = false;
            // 
            // Label1
            // 
            this.Label1.AutoSize = true;
            this.Label1.BackColor = System.Drawing.Color.Transparent;
            this.Label1.Font = new System.Drawing.Font("B Nazanin", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Label1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.Label1.Location = new System.Drawing.Point(170, 167);
            this.Label1.Margin = new Padding(2, 0, 2, 0);
            this.Label1.Name = "Label1";
            this.Label1.RightToLeft = RightToLeft.Yes;
            this.Label1.Size = new System.Drawing.Size(93, 26);
            this.Label1.TabIndex = 50;
            this.Label1.Text = "نام کسب و کار:";
            // 
            // PosSerial_lbl
            // 
            this.PosSerial_lbl.AutoSize = true;
            this.PosSerial_lbl.BackColor = System.Drawing.Color.Transparent;
            this.PosSerial_lbl.Font = new System.Drawing.Font("B Nazanin", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.PosSerial_lbl.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.PosSerial_lbl.Location = new System.Drawing.Point(170, 130);
            this.PosSerial_lbl.Margin = new Padding(2, 0, 2, 0);
            this.PosSerial_lbl.Name = "PosSerial_lbl";
            this.PosSerial_lbl.RightToLeft = RightToLeft.Yes;
            this.PosSerial_lbl.Size = new System.Drawing.Size(70, 26);
            this.PosSerial_lbl.TabIndex = 53;
            this.PosSerial_lbl.Text = "سریال پوز:";
            // 
            // AutoInvChk
            // 
            this.AutoInvChk.Font = new System.Drawing.Font("B Nazanin", 12F, System.Drawing.FontStyle.Bold);
            this.AutoInvChk.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.AutoInvChk.Location = new System.Drawing.Point(95, 77);
            this.AutoInvChk.Name = "AutoInvChk";
            this.AutoInvChk.Size = new System.Drawing.Size(163, 30);
            this.AutoInvChk.TabIndex = 57;
            this.AutoInvChk.Text = "شماره فاکتور اتوماتیک";
            this.AutoInvChk.UseVisualStyleBackColor = true;
            this.AutoInvChk.CheckedChanged += new EventHandler(this.AutoInvChk_CheckedChanged);
            // 
            // SettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(269, 227);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "settingForm";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

using System;
using System.Windows.Forms;
using SoftPosNoRel.Classes;

namespace SoftPosNoRel
{
    /// <summary>
    /// The main sales window. It holds the one SettingForm that toggles its optional fields and
    /// the timer that resends the offline file.
    /// </summary>
    public class SoftPosForm : Form
    {
        private System.ComponentModel.IContainer components;
        internal SettingForm settingForm;
        internal Timer OfflineTimer;
        private Panel panel1;
        internal Panel panel2;
        internal Button CloseBtn;
        internal Button Setting_btn;
        internal PictureBox PictureBox1;
        internal Label CCard_lbl;
        internal MaskedTextBox CardMaskTxt;
        internal Label InvitationCode_lbl;
        internal TextBox InvitationCode_txt;
        internal Label InvoiceNo_lbl;
        internal TextBox InvoiceNo_txt;

        public SoftPosForm()
        {
            InitializeComponent();
        }

        private void SoftPosForm_Load(object sender, EventArgs e)
        {
            // SettingForm finds this window through Application.OpenForms, so it is made here,
            // once the window is open; its constructor applies the stored flags.
            settingForm = new SettingForm();
            OfflineTimer.Interval = PublicVariable.TimerOfflineMin * 60000;
            OfflineTimer.Tick += new TimerClasses().OnTimedOfflineinvoice;
            OfflineTimer.Start();
        }

        private void Setting_btn_Click(object sender, EventArgs e)
        {
            settingForm.ShowDialog(this);
        }

        private void CloseBtn_Click(object sender, EventArgs e)
        {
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
            this.components = new System.ComponentModel.Container();
            this.OfflineTimer = new Timer(this.components);
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.CloseBtn = new Button();
            this.Setting_btn = new Button();
            this.PictureBox1 = new PictureBox();
            this.CCard_lbl = new Label();
            this.CardMaskTxt = new MaskedTextBox();
            this.InvitationCode_lbl = new Label();
            this.InvitationCode_txt = new TextBox();
            this.InvoiceNo_lbl = new Label();
            this.InvoiceNo_txt = new TextBox();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.InvoiceNo_txt);
            this.panel1.Controls.Add(this.InvoiceNo_lbl);
            this.panel1.Controls.Add(this.InvitationCode_txt);
            this.panel1.Controls.Add(this.InvitationCode_lbl);
            this.panel1.Controls.Add(this.CardMaskTxt);
            this.panel1.Controls.Add(this.CCard_lbl);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.RightToLeft = RightToLeft.Yes;
            this.panel1.Size = new System.Drawing.Size(720, 520);
            this.panel1.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.ControlDark;
            this.panel2.Controls.Add(this.Setting_btn);
            this.panel2.Controls.Add(this.CloseBtn);
            this.panel2.Controls.Add(this.PictureBox1);
            this.panel2.Dock = DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(718, 45);
            this.panel2.TabIndex = 52;
            // 
            // CloseBtn
            // 
            this.CloseBtn.BackColor = System.Drawing.Color.White;
            this.CloseBtn.BackgroundImage = Properties.Resources.Ccard_close_button;
            this.CloseBtn.BackgroundImageLayout = ImageLayout.Center;
            this.CloseBtn.FlatAppearance.BorderSize = 0;
            this.CloseBtn.FlatStyle = FlatStyle.Flat;
            this.CloseBtn.Location = new System.Drawing.Point(673, 0);
            this.CloseBtn.Margin = new Padding(0);
            this.CloseBtn.Name = "CloseBtn";
            this.CloseBtn.Size = new System.Drawing.Size(45, 45);
            this.CloseBtn.TabIndex = 10;
            this.CloseBtn.UseVisualStyleBackColor = false;
            this.CloseBtn.Click += new EventHandler(this.CloseBtn_Click);
            // 
            // Setting_btn
            // 
            this.Setting_btn.BackColor = System.Drawing.Color.White;
            this.Setting_btn.BackgroundImage = Properties.Resources.setting;
            this.Setting_btn.BackgroundImageLayout = ImageLayout.Center;
            this.Setting_btn.FlatAppearance.BorderSize = 0;
            this.Setting_btn.FlatStyle = FlatStyle.Flat;
            this.Setting_btn.Location = new System.Drawing.Point(627, 0);
            this.Setting_btn.Margin = new Padding(0);
            this.Setting_btn.Name = "Setting_btn";
            this.Setting_btn.Size = new System.Drawing.Size(45, 45);
            this.Setting_btn.TabIndex = 11;
            this.Setting_btn.UseVisualStyleBackColor = false;
            this.Setting_btn.Click += new EventHandler(this.Setting_btn_Click);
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
            // CCard_lbl
            // 
            this.CCard_lbl.AutoSize = true;
            this.CCard_lbl.Font = new System.Drawing.Font("B Nazanin", 12F, System.Drawing.FontStyle.Bold);
            this.CCard_lbl.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.CCard_lbl.Location = new System.Drawing.Point(610, 60);
            this.CCard_lbl.Name = "CCard_lbl";
            this.CCard_lbl.Text = "شماره کارت:";
            // 
            // CardMaskTxt
            // 
            this.CardMaskTxt.Font = new System.Drawing.Font("B Nazanin", 12F);
            this.CardMaskTxt.Location = new System.Drawing.Point(430, 57);
            this.CardMaskTxt.Name = "CardMaskTxt";
            this.CardMaskTxt.Size = new System.Drawing.Size(170, 30);
            this.CardMaskTxt.TabIndex = 1;
            // 
            // InvitationCode_lbl
            // 
            this.InvitationCode_lbl.AutoSize = true;
            this.InvitationCode_lbl.Font = new System.Drawing.Font("B Nazanin", 12F, System.Drawing.FontStyle.Bold);
            this.InvitationCode_lbl.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.InvitationCode_lbl.Location = new System.Drawing.Point(610, 270);
            this.InvitationCode_lbl.Name = "InvitationCode_lbl";
            this.InvitationCode_lbl.Text = "کد معرف:";
            // 
            // InvitationCode_txt
            // 
            this.InvitationCode_txt.Font = new System.Drawing.Font("B Nazanin", 12F);
            this.InvitationCode_txt.Location = new System.Drawing.Point(430, 267);
            this.InvitationCode_txt.Name = "InvitationCode_txt";
            this.InvitationCode_txt.Size = new System.Drawing.Size(170, 30);
            this.InvitationCode_txt.TabIndex = 7;
            // 
            // InvoiceNo_lbl
            // 
            this.InvoiceNo_lbl.AutoSize = true;
            this.InvoiceNo_lbl.Font = new System.Drawing.Font("B Nazanin", 12F, System.Drawing.FontStyle.Bold);
            this.InvoiceNo_lbl.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.InvoiceNo_lbl.Location = new System.Drawing.Point(300, 60);
            this.InvoiceNo_lbl.Name = "InvoiceNo_lbl";
            this.InvoiceNo_lbl.Text = "شماره فاکتور:";
            // 
            // InvoiceNo_txt
            // 
            this.InvoiceNo_txt.Font = new System.Drawing.Font("B Nazanin", 12F);
            this.InvoiceNo_txt.Location = new System.Drawing.Point(120, 57);
            this.InvoiceNo_txt.Name = "InvoiceNo_txt";
            this.InvoiceNo_txt.Size = new System.Drawing.Size(170, 30);
            this.InvoiceNo_txt.TabIndex = 20;
            // 
            // SoftPosForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(720, 520);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SoftPosForm";
            this.RightToLeft = RightToLeft.Yes;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "سافت پوز";
            this.Load += new EventHandler(this.SoftPosForm_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

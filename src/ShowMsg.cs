/*
 * Shows a borderless message dialog with a caption and a read-only message text, and sets
 * DialogResult.OK when its button is clicked.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace SoftPosNoRel
{
    public class ShowMsg : Form
    {
        private System.ComponentModel.IContainer components;
        private Panel panel1;
        internal Panel panel2;
        internal PictureBox PictureBox1;
        internal Button OkBtn;
        internal TextBox msgTxt;
        internal Label CaptionLbl;

        public ShowMsg(string caption, string msg)
        {
            InitializeComponent();
            CaptionLbl.Text = caption;
            ChangeFont(msg);
            msgTxt.Text = msg;
        }

        private void ChangeFont(string msg)
        {
            // Only the first character is tested, because Remove(1) keeps just that one. If it is
            // an ASCII letter or digit, the text switches to left-to-right with a smaller font.
            // The empty check must come first because Remove(1) throws on an empty string.
            if (!string.IsNullOrEmpty(msg) && Regex.IsMatch(msg.Remove(1),(@"^[a-zA-Z0-9]*$")))
            {
                msgTxt.Font = new System.Drawing.Font("B Nazanin", 10.25F, System.Drawing.FontStyle.Bold);
                msgTxt.RightToLeft = RightToLeft.No;
            }
        }

        private void OkBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            ExitApp();
        }

        private void ExitApp()
        {
            // Any exception raised by Close is ignored.
            try
            {
                Close();
            }
            catch (Exception)
            {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShowMsg));
            this.panel1 = new Panel();
            this.msgTxt = new TextBox();
            this.OkBtn = new Button();
            this.panel2 = new Panel();
            this.CaptionLbl = new Label();
            this.PictureBox1 = new PictureBox();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.msgTxt);
            this.panel1.Controls.Add(this.OkBtn);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(261, 177);
            this.panel1.TabIndex = 5;
            // 
            // msgTxt
            // 
            this.msgTxt.BackColor = System.Drawing.SystemColors.Control;
            this.msgTxt.BorderStyle = BorderStyle.None;
            this.msgTxt.Enabled = false;
            this.msgTxt.Font = new System.Drawing.Font("B Nazanin", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.msgTxt.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.msgTxt.Location = new System.Drawing.Point(3, 51);
            this.msgTxt.Multiline = true;
            this.msgTxt.Name = "msgTxt";
            this.msgTxt.Size = new System.Drawing.Size(245, 79);
            this.msgTxt.TabIndex = 45;
            this.msgTxt.Text = "aklhsd";
            // 
            // OkBtn
            // 
            this.OkBtn.BackColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.OkBtn.BackgroundImageLayout = ImageLayout.Stretch;
            this.OkBtn.FlatAppearance.BorderSize = 0;
            this.OkBtn.FlatStyle = FlatStyle.Popup;
            this.OkBtn.Font = new System.Drawing.Font("B Nazanin", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.OkBtn.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.OkBtn.Location = new System.Drawing.Point(103, 136);
            this.OkBtn.Margin = new Padding(1);
            this.OkBtn.Name = "OkBtn";
            this.OkBtn.Size = new System.Drawing.Size(48, 32);
            this.OkBtn.TabIndex = 44;
            this.OkBtn.Text = "تایید";
            this.OkBtn.UseVisualStyleBackColor = false;
            this.OkBtn.Click += new EventHandler(this.OkBtn_Click);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.ControlDark;
            this.panel2.BorderStyle = BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.CaptionLbl);
            this.panel2.Controls.Add(this.PictureBox1);
            this.panel2.Dock = DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(259, 45);
            this.panel2.TabIndex = 6;
            // 
            // CaptionLbl
            // 
            this.CaptionLbl.BackColor = System.Drawing.SystemColors.ControlDark;
            this.CaptionLbl.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.CaptionLbl.Location = new System.Drawing.Point(147, 9);
            this.CaptionLbl.Name = "CaptionLbl";
            this.CaptionLbl.Size = new System.Drawing.Size(108, 27);
            this.CaptionLbl.TabIndex = 47;
            this.CaptionLbl.Text = "label1";
            // 
            // PictureBox1
            // 
            this.PictureBox1.Image = Properties.Resources.Ccard_logo;
            this.PictureBox1.Location = new System.Drawing.Point(7, 5);
            this.PictureBox1.Name = "PictureBox1";
            this.PictureBox1.Size = new System.Drawing.Size(143, 41);
            this.PictureBox1.TabIndex = 0;
            this.PictureBox1.TabStop = false;
            // 
            // ShowMsg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 26F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(261, 177);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("B Nazanin", 12F, System.Drawing.FontStyle.Bold);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(6);
            this.Name = "ShowMsg";
            this.RightToLeft = RightToLeft.Yes;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "ShowMsg";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

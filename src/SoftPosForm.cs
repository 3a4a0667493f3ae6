/*
 * Drives the cashier's sales screen around one shared personId. The customer handlers find or
 * register a person and set it, and the invoice, gift card and return handlers then pass it to
 * Credit. Server replies are strings split on '■' whose first field is a status code, usually
 * shown through General.ResultFunc. creditTable and giftTable track what the grid last bound, and
 * Edited commits any pending grid edit before UsedAmount sums the rows. Load must run first,
 * because it creates settingForm, starts the offline timer and fills the branch list.
 */
using System;
using System.Data;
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
        internal Label Mobile_lbl;
        internal TextBox MobileTxt;
        internal Label FirstName_lbl;
        internal TextBox FirstNameTxt;
        internal Label LastName_lbl;
        internal TextBox LastNameTxt;
        internal Label BirthDate_lbl;
        internal TextBox BirthDateTxt;
        internal Label Sex_lbl;
        internal ComboBox SexCmb;
        internal Button Search_btn;
        internal Button SaveCustomer_btn;
        internal Button Clear_btn;
        internal Label InvoiceNo_lbl;
        internal TextBox InvoiceNo_txt;
        internal Label Amount_lbl;
        internal TextBox AmountTxt;
        internal DataGridView CreditGrid;
        internal Label GiftCard_lbl;
        internal TextBox GiftCardTxt;
        internal Button GiftBalance_btn;
        internal Button GiftPay_btn;
        internal Label ReferenceInvoice_lbl;
        internal TextBox ReferenceInvoiceTxt;
        internal Label Branch_lbl;
        internal ComboBox BranchCmb;
        internal Button SaveInvoice_btn;
        internal Button Return_btn;
        // The customer's reward credit rows and the gift card's rows, whichever the grid shows.
        internal DataTable creditTable;
        internal DataTable giftTable;
        // The id of the person found or registered; empty while none is.
        internal string personId = "";

        public SoftPosForm()
        {
            InitializeComponent();
        }

        private void SoftPosForm_Load(object sender, EventArgs e)
        {
            // SettingForm finds this window through Application.OpenForms, so it is made here,
            // once the window is open; its constructor applies the stored flags.
            settingForm = new SettingForm();
            // Timer.Interval is in milliseconds, so the stored minutes are multiplied by 60000; a
            // setting of 5 gives 300000. The interval must come out above zero.
            OfflineTimer.Interval = PublicVariable.TimerOfflineMin * 60000;
            OfflineTimer.Tick += new TimerClasses().OnTimedOfflineinvoice;
            OfflineTimer.Start();
            // DisplayMember and ValueMember are set before DataSource so the list binds with them
            // from the start. SelectedValue comes last because it can only match once the items
            // exist.
            BranchCmb.DisplayMember = "name";
            BranchCmb.ValueMember = "organizationId";
            BranchCmb.DataSource = new General().FindOrganizationChild();
            BranchCmb.SelectedValue = PublicVariable.Branchid;
        }

        /// <summary>
        /// A non-blank card number wins over the mobile, and the same flag later decides which of
        /// the two boxes the reply fills.
        /// </summary>
        private void Search_btn_Click(object sender, EventArgs e)
        {
            bool byCard = CardMaskTxt.Text.Trim() != "";
            string ret = byCard
                ? new Customers().LoadCustomerData(CardMaskTxt.Text.Trim())
                : new Customers().LoadCustomerDataWithMobileNo(MobileTxt.Text.Trim());
            // Any reply without the 0■ prefix is shown and leaves every field as it was.
            if (!ret.StartsWith("0■"))
            {
                new General().ResultFunc(ret);
                return;
            }
            // personId■first name■last name■mobile (by card) or card (by mobile)■card password■
            // invitation code■sex■birth date
            string[] fields = ret.Split('■');
            // fields[0] is the status, so the listed fields start at index 1; the card password at
            // index 5 is not put in any control.
            personId = fields[1];
            FirstNameTxt.Text = fields[2];
            LastNameTxt.Text = fields[3];
            if (byCard)
                MobileTxt.Text = fields[4];
            else
                CardMaskTxt.Text = fields[4];
            InvitationCode_txt.Text = fields[6];
            // Only "1" selects the second item; any other value, blank included, selects the
            // first.
            SexCmb.SelectedIndex = fields[7] == "1" ? 1 : 0;
            BirthDateTxt.Text = fields[8];

            string credit;
            // Read after the card box may have been filled from a mobile search, so a lookup by
            // mobile still passes the found card.
            DataSet ds = new Customers().LoadCustomerCredit(CardMaskTxt.Text.Trim(), personId, out credit);
            // A null DataSet empties the grid, and creditTable is assigned together with the grid
            // so the save handler reads the rows shown.
            CreditGrid.DataSource = creditTable = ds == null ? null : ds.Tables[0];
            // "-2" is no credit at all, which leaves the grid empty.
            if (credit.StartsWith("-1"))
                new General().ResultFunc(credit);
        }

        private void SaveInvoice_btn_Click(object sender, EventArgs e)
        {
            General objG = new General();
            // Arguments run left to right, so Edited commits a cell still being edited before
            // UsedAmount sums the same table.
            string ret = new Credit().SaveInvoiceAndCredit(Edited(creditTable), InvoiceNo_txt.Text, AmountTxt.Text,
                objG.GetPersianDate(), objG.GetTime(), personId, UsedAmount(creditTable), CardMaskTxt.Text.Trim());
            objG.ResultFunc(ret);
            // On a reply not starting with 0, the amount and grid are left as typed.
            if (!ret.StartsWith("0"))
                return;
            AmountTxt.Text = "";
            // creditTable is cleared along with the grid so a second save sends no earlier rows.
            CreditGrid.DataSource = creditTable = null;
            // Gives a new number with auto numbering on, else empties the field.
            settingForm.EnableDisableAutoInv();
        }

        private void GiftBalance_btn_Click(object sender, EventArgs e)
        {
            string ret;
            DataSet ds = new Customers().LoadGiftCreditBalance(GiftCardTxt.Text.Trim(), out ret);
            // The gift rows replace whatever the grid showed; creditTable is left untouched here.
            CreditGrid.DataSource = giftTable = ds == null ? null : ds.Tables[0];
            new General().ResultFunc(ret);
        }

        private void GiftPay_btn_Click(object sender, EventArgs e)
        {
            General objG = new General();
            // Uses the same commit-then-sum order as the invoice save, with the gift rows sent as
            // XML.
            objG.ResultFunc(new Credit().payInvoiceByGiftCreditAndAddInvoiceByDetail(InvoiceNo_txt.Text, "",
                Credit.TableToXml(Edited(giftTable)), personId, GiftCardTxt.Text.Trim(), AmountTxt.Text, "0", "0",
                UsedAmount(giftTable), AmountTxt.Text, null, objG.GetToken(), objG.GetTime(), objG.GetPersianDate()));
        }

        private void Return_btn_Click(object sender, EventArgs e)
        {
            General objG = new General();
            // Convert.ToString turns a missing branch selection into an empty string instead of
            // throwing.
            string ret = new Credit().InsertRejectInvoice(InvoiceNo_txt.Text, objG.GetPersianDate(), objG.GetTime(),
                AmountTxt.Text, Convert.ToString(BranchCmb.SelectedValue), personId, CardMaskTxt.Text.Trim(),
                ReferenceInvoiceTxt.Text);
            // "0■" carries the cash to pay back: 0■message■title.
            string[] parts = ret.Split('■');
            // ShowMsgFunc takes the title first, as in the duplicate-mobile warning, so parts[2]
            // goes before parts[1].
            if (parts[0] == "0")
                objG.ShowMsgFunc(parts[2], parts[1]);
            else
                objG.ResultFunc(ret);
        }

        /// <summary>
        /// Commits the cashier's last edit in the grid to the table it shows.
        /// </summary>
        private DataTable Edited(DataTable table)
        {
            // BindingContext[table] is the currency manager the grid uses for this table, and
            // EndCurrentEdit pushes a half-typed cell into its row. A null table is passed through
            // untouched.
            if (table != null)
                BindingContext[table].EndCurrentEdit();
            return table;
        }

        /// <summary>
        /// Sums the usedAmount column, skipping cells that print as blank, as DBNull does. For
        /// example, rows of 1500, blank and 2500 give "4000", and a null or empty table gives "0".
        /// Parsing follows the current culture.
        /// </summary>
        private static string UsedAmount(DataTable table)
        {
            double sum = 0;
            if (table != null)
                foreach (DataRow row in table.Rows)
                    if (row["usedAmount"].ToString() != "")
                        sum += Convert.ToDouble(row["usedAmount"]);
            return sum.ToString();
        }

        private void SaveCustomer_btn_Click(object sender, EventArgs e)
        {
            General objG = new General();
            string card = CardMaskTxt.Text.Trim();
            string mobile = MobileTxt.Text.Trim();
            string sex = SexCmb.SelectedIndex == 1 ? "1" : "0";
            // Asked once; the answer picks between the queued offline call and the direct server
            // call on both the update path and the register path.
            bool offline = objG.IsTimeoutServer();
            if (personId != "")
            {
                if (offline)
                    new OfflineClass().AddOfflineUpdateCustomer(personId, card, mobile, FirstNameTxt.Text, LastNameTxt.Text,
                        BirthDateTxt.Text, sex, InvitationCode_txt.Text);
                else
                    objG.ResultFunc(new Customers().UpdatePersonPublicAttr(personId, card, mobile, FirstNameTxt.Text,
                        LastNameTxt.Text, BirthDateTxt.Text, sex, InvitationCode_txt.Text));
                return;
            }
            // An offline registration leaves personId empty, so the next invoice calls pass an
            // empty person id.
            if (offline)
            {
                new OfflineClass().AddOfflineCustomer(card, mobile, FirstNameTxt.Text, LastNameTxt.Text, BirthDateTxt.Text,
                    sex, InvitationCode_txt.Text);
                return;
            }
            // Any non-null reply is shown as a warning and stops the registration before a card is
            // assigned.
            string duplicate = new Customers().HaveCCardOnMobile(mobile);
            if (duplicate != null)
            {
                objG.ShowMsgFunc("توجه", duplicate);
                return;
            }
            string ret = new Customers().AssignCcardWithPersonPropertyWithUserCcardPass(card, mobile, FirstNameTxt.Text,
                LastNameTxt.Text, BirthDateTxt.Text, sex, InvitationCode_txt.Text);
            objG.ResultFunc(ret);
            // The new id is kept so the invoice, gift and return calls made next use this person.
            if (ret.StartsWith("0■"))
                personId = ret.Split('■')[1];
        }

        private void Clear_btn_Click(object sender, EventArgs e)
        {
            // Only the customer fields and the credit grid are reset; the invoice number, amount,
            // gift card and giftTable stay.
            personId = "";
            CardMaskTxt.Text = "";
            MobileTxt.Text = "";
            FirstNameTxt.Text = "";
            LastNameTxt.Text = "";
            BirthDateTxt.Text = "";
            // -1 leaves no sex chosen, which the customer save sends as "0".
            SexCmb.SelectedIndex = -1;
            InvitationCode_txt.Text = "";
            CreditGrid.DataSource = creditTable = null;
        }

        private void Setting_btn_Click(object sender, EventArgs e)
        {
            // ShowDialog hides rather than disposes the form on close, so the single instance made
            // at load can be opened again.
            settingForm.ShowDialog(this);
        }

        private void CloseBtn_Click(object sender, EventArgs e)
        {
            // Closing the main window ends Application.Run in Program.
            Close();
        }

        /// <summary>
        /// components owns OfflineTimer, so disposing it also stops and frees the timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// OfflineTimer is created here but gets its interval and handler only at Load.
        /// </summary>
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
            this.Mobile_lbl = new Label();
            this.MobileTxt = new TextBox();
            this.FirstName_lbl = new Label();
            this.FirstNameTxt = new TextBox();
            this.LastName_lbl = new Label();
            this.LastNameTxt = new TextBox();
            this.BirthDate_lbl = new Label();
            this.BirthDateTxt = new TextBox();
            this.Sex_lbl = new Label();
            this.SexCmb = new ComboBox();
            this.Search_btn = new Button();
            this.SaveCustomer_btn = new Button();
            this.Clear_btn = new Button();
            this.InvoiceNo_lbl = new Label();
            this.InvoiceNo_txt = new TextBox();
            this.Amount_lbl = new Label();
            this.AmountTxt = new TextBox();
            this.CreditGrid = new DataGridView();
            this.GiftCard_lbl = new Label();
            this.GiftCardTxt = new TextBox();
            this.GiftBalance_btn = new Button();
            this.GiftPay_btn = new Button();
            this.ReferenceInvoice_lbl = new Label();
            this.ReferenceInvoiceTxt = new TextBox();
            this.Branch_lbl = new Label();
            this.BranchCmb = new ComboBox();
            this.SaveInvoice_btn = new Button();
            this.Return_btn = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.CreditGrid)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.Return_btn);
            this.panel1.Controls.Add(this.SaveInvoice_btn);
            this.panel1.Controls.Add(this.BranchCmb);
            this.panel1.Controls.Add(this.Branch_lbl);
            this.panel1.Controls.Add(this.ReferenceInvoiceTxt);
            this.panel1.Controls.Add(this.ReferenceInvoice_lbl);
            this.panel1.Controls.Add(this.GiftPay_btn);
            this.panel1.Controls.Add(this.GiftBalance_btn);
            this.panel1.Controls.Add(this.GiftCardTxt);
            this.panel1.Controls.Add(this.GiftCard_lbl);
            this.panel1.Controls.Add(this.CreditGrid);
            this.panel1.Controls.Add(this.AmountTxt);
            this.panel1.Controls.Add(this.Amount_lbl);
            this.panel1.Controls.Add(this.InvoiceNo_txt);
            this.panel1.Controls.Add(this.InvoiceNo_lbl);
            this.panel1.Controls.Add(this.Clear_btn);
            this.panel1.Controls.Add(this.SaveCustomer_btn);
            this.panel1.Controls.Add(this.Search_btn);
            this.panel1.Controls.Add(this.SexCmb);
            this.panel1.Controls.Add(this.Sex_lbl);
            this.panel1.Controls.Add(this.BirthDateTxt);
            this.panel1.Controls.Add(this.BirthDate_lbl);
            this.panel1.Controls.Add(this.LastNameTxt);
            this.panel1.Controls.Add(this.LastName_lbl);
            this.panel1.Controls.Add(this.FirstNameTxt);
            this.panel1.Controls.Add(this.FirstName_lbl);
            this.panel1.Controls.Add(this.MobileTxt);
            this.panel1.Controls.Add(this.Mobile_lbl);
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
            // Mobile_lbl
            // 
            this.Mobile_lbl.AutoSize = true;
            this.Mobile_lbl.Font = new System.Drawing.Font("B Nazanin", 12F, System.Drawing.FontStyle.Bold);
            this.Mobile_lbl.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.Mobile_lbl.Location = new System.Drawing.Point(610, 95);
            this.Mobile_lbl.Name = "Mobile_lbl";
            this.Mobile_lbl.Text = "موبایل:";
            // 
            // MobileTxt
            // 
            this.MobileTxt.Font = new System.Drawing.Font("B Nazanin", 12F);
            this.MobileTxt.Location = new System.Drawing.Point(430, 92);
            this.MobileTxt.Name = "MobileTxt";
            this.MobileTxt.Size = new System.Drawing.Size(170, 30);
            this.MobileTxt.TabIndex = 2;
            // 
            // FirstName_lbl
            // 
            this.FirstName_lbl.AutoSize = true;
            this.FirstName_lbl.Font = new System.Drawing.Font("B Nazanin", 12F, System.Drawing.FontStyle.Bold);
            this.FirstName_lbl.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.FirstName_lbl.Location = new System.Drawing.Point(610, 130);
            this.FirstName_lbl.Name = "FirstName_lbl";
            this.FirstName_lbl.Text = "نام:";
            // 
            // FirstNameTxt
            // 
            this.FirstNameTxt.Font = new System.Drawing.Font("B Nazanin", 12F);
            this.FirstNameTxt.Location = new System.Drawing.Point(430, 127);
            this.FirstNameTxt.Name = "FirstNameTxt";
            this.FirstNameTxt.Size = new System.Drawing.Size(170, 30);
            this.FirstNameTxt.TabIndex = 3;
            // 
            // LastName_lbl
            // 
            this.LastName_lbl.AutoSize = true;
            this.LastName_lbl.Font = new System.Drawing.Font("B Nazanin", 12F, System.Drawing.FontStyle.Bold);
            this.LastName_lbl.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.LastName_lbl.Location = new System.Drawing.Point(610, 165);
            this.LastName_lbl.Name = "LastName_lbl";
            this.LastName_lbl.Text = "نام خانوادگی:";
            // 
            // LastNameTxt
            // 
            this.LastNameTxt.Font = new System.Drawing.Font("B Nazanin", 12F);
            this.LastNameTxt.Location = new System.Drawing.Point(430, 162);
            this.LastNameTxt.Name = "LastNameTxt";
            this.LastNameTxt.Size = new System.Drawing.Size(170, 30);
            this.LastNameTxt.TabIndex = 4;
            // 
            // BirthDate_lbl
            // 
            this.BirthDate_lbl.AutoSize = true;
            this.BirthDate_lbl.Font = new System.Drawing.Font("B Nazanin", 12F, System.Drawing.FontStyle.Bold);
            this.BirthDate_lbl.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.BirthDate_lbl.Location = new System.Drawing.Point(610, 200);
            this.BirthDate_lbl.Name = "BirthDate_lbl";
            this.BirthDate_lbl.Text = "تاریخ تولد:";
            // 
            // BirthDateTxt
            // 
            this.BirthDateTxt.Font = new System.Drawing.Font("B Nazanin", 12F);
            this.BirthDateTxt.Location = new System.Drawing.Point(430, 197);
            this.BirthDateTxt.Name = "BirthDateTxt";
            this.BirthDateTxt.Size = new System.Drawing.Size(170, 30);
            this.BirthDateTxt.TabIndex = 5;
            // 
            // Sex_lbl
            // 
            this.Sex_lbl.AutoSize = true;
            this.Sex_lbl.Font = new System.Drawing.Font("B Nazanin", 12F, System.Drawing.FontStyle.Bold);
            this.Sex_lbl.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.Sex_lbl.Location = new System.Drawing.Point(610, 235);
            this.Sex_lbl.Name = "Sex_lbl";
            this.Sex_lbl.Text = "جنسیت:";
            // 
            // SexCmb
            // 
            this.SexCmb.Font = new System.Drawing.Font("B Nazanin", 12F);
            this.SexCmb.Location = new System.Drawing.Point(430, 232);
            this.SexCmb.Name = "SexCmb";
            this.SexCmb.Size = new System.Drawing.Size(170, 30);
            this.SexCmb.TabIndex = 6;
            this.SexCmb.DropDownStyle = ComboBoxStyle.DropDownList;
            this.SexCmb.Items.AddRange(new object[] { "زن", "مرد" });
            // 
            // Search_btn
            // 
            this.Search_btn.BackColor = System.Drawing.Color.White;
            this.Search_btn.BackgroundImage = Properties.Resources.search;
            this.Search_btn.BackgroundImageLayout = ImageLayout.Center;
            this.Search_btn.FlatStyle = FlatStyle.Flat;
            this.Search_btn.Location = new System.Drawing.Point(555, 310);
            this.Search_btn.Name = "Search_btn";
            this.Search_btn.Size = new System.Drawing.Size(45, 45);
            this.Search_btn.TabIndex = 8;
            this.Search_btn.UseVisualStyleBackColor = false;
            this.Search_btn.Click += new EventHandler(this.Search_btn_Click);
            // 
            // SaveCustomer_btn
            // 
            this.SaveCustomer_btn.BackColor = System.Drawing.Color.White;
            this.SaveCustomer_btn.BackgroundImage = Properties.Resources.Profile;
            this.SaveCustomer_btn.BackgroundImageLayout = ImageLayout.Center;
            this.SaveCustomer_btn.FlatStyle = FlatStyle.Flat;
            this.SaveCustomer_btn.Location = new System.Drawing.Point(505, 310);
            this.SaveCustomer_btn.Name = "SaveCustomer_btn";
            this.SaveCustomer_btn.Size = new System.Drawing.Size(45, 45);
            this.SaveCustomer_btn.TabIndex = 9;
            this.SaveCustomer_btn.UseVisualStyleBackColor = false;
            this.SaveCustomer_btn.Click += new EventHandler(this.SaveCustomer_btn_Click);
            // 
            // Clear_btn
            // 
            this.Clear_btn.BackColor = System.Drawing.Color.White;
            this.Clear_btn.BackgroundImage = Properties.Resources.clear_history_icon24;
            this.Clear_btn.BackgroundImageLayout = ImageLayout.Center;
            this.Clear_btn.FlatStyle = FlatStyle.Flat;
            this.Clear_btn.Location = new System.Drawing.Point(455, 310);
            this.Clear_btn.Name = "Clear_btn";
            this.Clear_btn.Size = new System.Drawing.Size(45, 45);
            this.Clear_btn.TabIndex = 10;
            this.Clear_btn.UseVisualStyleBackColor = false;
            this.Clear_btn.Click += new EventHandler(this.Clear_btn_Click);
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
            // Amount_lbl
            // 
            this.Amount_lbl.AutoSize = true;
            this.Amount_lbl.Font = new System.Drawing.Font("B Nazanin", 12F, System.Drawing.FontStyle.Bold);
            this.Amount_lbl.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.Amount_lbl.Location = new System.Drawing.Point(300, 95);
            this.Amount_lbl.Name = "Amount_lbl";
            this.Amount_lbl.Text = "مبلغ فاکتور:";
            // 
            // AmountTxt
            // 
            this.AmountTxt.Font = new System.Drawing.Font("B Nazanin", 12F);
            this.AmountTxt.Location = new System.Drawing.Point(120, 92);
            this.AmountTxt.Name = "AmountTxt";
            this.AmountTxt.Size = new System.Drawing.Size(170, 30);
            this.AmountTxt.TabIndex = 21;
            // 
            // CreditGrid
            // 
            this.CreditGrid.AllowUserToAddRows = false;
            this.CreditGrid.AllowUserToDeleteRows = false;
            this.CreditGrid.Location = new System.Drawing.Point(20, 130);
            this.CreditGrid.Name = "CreditGrid";
            this.CreditGrid.Size = new System.Drawing.Size(400, 150);
            this.CreditGrid.TabIndex = 22;
            // 
            // GiftCard_lbl
            // 
            this.GiftCard_lbl.AutoSize = true;
            this.GiftCard_lbl.Font = new System.Drawing.Font("B Nazanin", 12F, System.Drawing.FontStyle.Bold);
            this.GiftCard_lbl.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.GiftCard_lbl.Location = new System.Drawing.Point(300, 293);
            this.GiftCard_lbl.Name = "GiftCard_lbl";
            this.GiftCard_lbl.Text = "کارت هدیه:";
            // 
            // GiftCardTxt
            // 
            this.GiftCardTxt.Font = new System.Drawing.Font("B Nazanin", 12F);
            this.GiftCardTxt.Location = new System.Drawing.Point(120, 290);
            this.GiftCardTxt.Name = "GiftCardTxt";
            this.GiftCardTxt.Size = new System.Drawing.Size(170, 30);
            this.GiftCardTxt.TabIndex = 23;
            // 
            // GiftBalance_btn
            // 
            this.GiftBalance_btn.BackColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.GiftBalance_btn.FlatStyle = FlatStyle.Popup;
            this.GiftBalance_btn.Font = new System.Drawing.Font("B Nazanin", 11F, System.Drawing.FontStyle.Bold);
            this.GiftBalance_btn.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.GiftBalance_btn.Location = new System.Drawing.Point(160, 325);
            this.GiftBalance_btn.Name = "GiftBalance_btn";
            this.GiftBalance_btn.Size = new System.Drawing.Size(130, 35);
            this.GiftBalance_btn.TabIndex = 24;
            this.GiftBalance_btn.Text = "مانده کارت هدیه";
            this.GiftBalance_btn.UseVisualStyleBackColor = false;
            this.GiftBalance_btn.Click += new EventHandler(this.GiftBalance_btn_Click);
            // 
            // GiftPay_btn
            // 
            this.GiftPay_btn.BackColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.GiftPay_btn.FlatStyle = FlatStyle.Popup;
            this.GiftPay_btn.Font = new System.Drawing.Font("B Nazanin", 11F, System.Drawing.FontStyle.Bold);
            this.GiftPay_btn.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.GiftPay_btn.Location = new System.Drawing.Point(20, 325);
            this.GiftPay_btn.Name = "GiftPay_btn";
            this.GiftPay_btn.Size = new System.Drawing.Size(130, 35);
            this.GiftPay_btn.TabIndex = 25;
            this.GiftPay_btn.Text = "پرداخت با کارت هدیه";
            this.GiftPay_btn.UseVisualStyleBackColor = false;
            this.GiftPay_btn.Click += new EventHandler(this.GiftPay_btn_Click);
            // 
            // ReferenceInvoice_lbl
            // 
            this.ReferenceInvoice_lbl.AutoSize = true;
            this.ReferenceInvoice_lbl.Font = new System.Drawing.Font("B Nazanin", 12F, System.Drawing.FontStyle.Bold);
            this.ReferenceInvoice_lbl.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.ReferenceInvoice_lbl.Location = new System.Drawing.Point(300, 378);
            this.ReferenceInvoice_lbl.Name = "ReferenceInvoice_lbl";
            this.ReferenceInvoice_lbl.Text = "فاکتور مرجوعی:";
            // 
            // ReferenceInvoiceTxt
            // 
            this.ReferenceInvoiceTxt.Font = new System.Drawing.Font("B Nazanin", 12F);
            this.ReferenceInvoiceTxt.Location = new System.Drawing.Point(120, 375);
            this.ReferenceInvoiceTxt.Name = "ReferenceInvoiceTxt";
            this.ReferenceInvoiceTxt.Size = new System.Drawing.Size(170, 30);
            this.ReferenceInvoiceTxt.TabIndex = 26;
            // 
            // Branch_lbl
            // 
            this.Branch_lbl.AutoSize = true;
            this.Branch_lbl.Font = new System.Drawing.Font("B Nazanin", 12F, System.Drawing.FontStyle.Bold);
            this.Branch_lbl.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.Branch_lbl.Location = new System.Drawing.Point(300, 413);
            this.Branch_lbl.Name = "Branch_lbl";
            this.Branch_lbl.Text = "شعبه:";
            // 
            // BranchCmb
            // 
            this.BranchCmb.Font = new System.Drawing.Font("B Nazanin", 12F);
            this.BranchCmb.Location = new System.Drawing.Point(120, 410);
            this.BranchCmb.Name = "BranchCmb";
            this.BranchCmb.Size = new System.Drawing.Size(170, 30);
            this.BranchCmb.TabIndex = 27;
            this.BranchCmb.DropDownStyle = ComboBoxStyle.DropDownList;
            // 
            // SaveInvoice_btn
            // 
            this.SaveInvoice_btn.BackColor = System.Drawing.Color.White;
            this.SaveInvoice_btn.BackgroundImage = Properties.Resources.Factors;
            this.SaveInvoice_btn.BackgroundImageLayout = ImageLayout.Center;
            this.SaveInvoice_btn.FlatStyle = FlatStyle.Flat;
            this.SaveInvoice_btn.Location = new System.Drawing.Point(375, 455);
            this.SaveInvoice_btn.Name = "SaveInvoice_btn";
            this.SaveInvoice_btn.Size = new System.Drawing.Size(45, 45);
            this.SaveInvoice_btn.TabIndex = 28;
            this.SaveInvoice_btn.UseVisualStyleBackColor = false;
            this.SaveInvoice_btn.Click += new EventHandler(this.SaveInvoice_btn_Click);
            // 
            // Return_btn
            // 
            this.Return_btn.BackColor = System.Drawing.Color.White;
            this.Return_btn.BackgroundImage = Properties.Resources.Easy_Returns_45;
            this.Return_btn.BackgroundImageLayout = ImageLayout.Center;
            this.Return_btn.FlatStyle = FlatStyle.Flat;
            this.Return_btn.Location = new System.Drawing.Point(325, 455);
            this.Return_btn.Name = "Return_btn";
            this.Return_btn.Size = new System.Drawing.Size(45, 45);
            this.Return_btn.TabIndex = 29;
            this.Return_btn.UseVisualStyleBackColor = false;
            this.Return_btn.Click += new EventHandler(this.Return_btn_Click);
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
            ((System.ComponentModel.ISupportInitialize)(this.CreditGrid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

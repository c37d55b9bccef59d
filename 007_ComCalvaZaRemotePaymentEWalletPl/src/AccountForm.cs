using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Com.CalvaZa.RemotePayment.EWalletPlugin
{
    /// <summary>
    /// The new e-wallet account's details. The account type list holds the rows SetAccountTypes
    /// gets, in their order; AccountTypeChanged is raised whenever another one is selected, the
    /// first selection included. Plugin reads the values from its Closing handler while
    /// DialogResult is OK.
    /// </summary>
    public class AccountForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Raised from the list's SelectedIndexChanged, so SetAccountTypes raises it too when it
        /// selects the first row. Subscribe before calling SetAccountTypes to see that first
        /// selection.
        /// </summary>
        public event EventHandler AccountTypeChanged;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox accountTypeComboBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox firstNameTextBox;
        private System.Windows.Forms.TextBox middleNameTextBox;
        private System.Windows.Forms.TextBox lastNameTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DateTimePicker birthDatePicker;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox address1TextBox;
        private System.Windows.Forms.TextBox address2TextBox;
        private System.Windows.Forms.TextBox address3TextBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox cityTextBox;
        private System.Windows.Forms.TextBox regionTextBox;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox postalCodeTextBox;
        private System.Windows.Forms.TextBox countryTextBox;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox homeAreaTextBox;
        private System.Windows.Forms.TextBox homePhoneTextBox;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox workAreaTextBox;
        private System.Windows.Forms.TextBox workPhoneTextBox;
        private System.Windows.Forms.TextBox workExtTextBox;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox mobileAreaTextBox;
        private System.Windows.Forms.TextBox mobilePhoneTextBox;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox cardNumberTextBox;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox emailTextBox;
        private System.Windows.Forms.CheckBox webAccessCheckBox;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox idTypeTextBox;
        private System.Windows.Forms.TextBox idTextBox;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox idCountryTextBox;
        private System.Windows.Forms.TextBox idRegionTextBox;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.DateTimePicker idIssueDatePicker;
        private System.Windows.Forms.DateTimePicker idExpirationDatePicker;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;

        public AccountForm()
        {
            // The account type list stays empty until SetAccountTypes runs.
            InitializeComponent();
        }

        /// <summary>
        /// Lists the account types (e-wallet providers) by name and selects the first.
        /// </summary>
        public void SetAccountTypes(DataTable accountTypes)
        {
            // Items are appended in row order, so list index n is row n. A second call adds the
            // rows again after the first set.
            foreach (DataRow accountType in accountTypes.Rows)
            {
                // Throws if the table has no "Name" column.
                accountTypeComboBox.Items.Add(accountType["Name"]);
            }
            // Throws if the table has no rows. Raises AccountTypeChanged unless row 0 was already
            // selected.
            accountTypeComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Returns -1 before SetAccountTypes. After that it is a row index, because the drop-down
        /// list style accepts no typed text.
        /// </summary>
        public int SelectedAccountType
        {
            get { return accountTypeComboBox.SelectedIndex; }
        }

        /// <summary>
        /// Disabling keeps the text, so Email still returns whatever was typed or set.
        /// </summary>
        public bool EmailEnabled
        {
            get { return emailTextBox.Enabled; }
            set { emailTextBox.Enabled = value; }
        }

        public string FirstName
        {
            get { return firstNameTextBox.Text; }
            set { firstNameTextBox.Text = value; }
        }

        public string MiddleName
        {
            get { return middleNameTextBox.Text; }
            set { middleNameTextBox.Text = value; }
        }

        public string LastName
        {
            get { return lastNameTextBox.Text; }
            set { lastNameTextBox.Text = value; }
        }

        /// <summary>
        /// The time of day is kept even though only the date is shown. Setting a value outside the
        /// picker's MinDate..MaxDate throws.
        /// </summary>
        public DateTime BirthDate
        {
            get { return birthDatePicker.Value; }
            set { birthDatePicker.Value = value; }
        }

        public string Address1
        {
            get { return address1TextBox.Text; }
            set { address1TextBox.Text = value; }
        }

        public string Address2
        {
            get { return address2TextBox.Text; }
            set { address2TextBox.Text = value; }
        }

        public string Address3
        {
            get { return address3TextBox.Text; }
            set { address3TextBox.Text = value; }
        }

        public string City
        {
            get { return cityTextBox.Text; }
            set { cityTextBox.Text = value; }
        }

        public string StateOrRegion
        {
            get { return regionTextBox.Text; }
            set { regionTextBox.Text = value; }
        }

        public string PostalCode
        {
            get { return postalCodeTextBox.Text; }
            set { postalCodeTextBox.Text = value; }
        }

        public string Country
        {
            get { return countryTextBox.Text; }
            set { countryTextBox.Text = value; }
        }

        /// <summary>
        /// This getter-only field, like the others without a setter, starts empty on every new form
        /// because callers cannot fill it in beforehand.
        /// </summary>
        public string HomePhoneAreaCode
        {
            get { return homeAreaTextBox.Text; }
        }

        public string HomePhone
        {
            get { return homePhoneTextBox.Text; }
            set { homePhoneTextBox.Text = value; }
        }

        public string WorkPhoneAreaCode
        {
            get { return workAreaTextBox.Text; }
        }

        public string WorkPhone
        {
            get { return workPhoneTextBox.Text; }
            set { workPhoneTextBox.Text = value; }
        }

        public string WorkPhoneExt
        {
            get { return workExtTextBox.Text; }
        }

        public string MobilePhoneAreaCode
        {
            get { return mobileAreaTextBox.Text; }
        }

        public string MobilePhone
        {
            get { return mobilePhoneTextBox.Text; }
            set { mobilePhoneTextBox.Text = value; }
        }

        public string CardNumber
        {
            get { return cardNumberTextBox.Text; }
            set { cardNumberTextBox.Text = value; }
        }

        public string Email
        {
            get { return emailTextBox.Text; }
            set { emailTextBox.Text = value; }
        }

        public bool WebAccess
        {
            get { return webAccessCheckBox.Checked; }
            set { webAccessCheckBox.Checked = value; }
        }

        public string GovermentIdType
        {
            get { return idTypeTextBox.Text; }
        }

        public string GovermentId
        {
            get { return idTextBox.Text; }
            set { idTextBox.Text = value; }
        }

        public string GovermentIdIssuingCountry
        {
            get { return idCountryTextBox.Text; }
            set { idCountryTextBox.Text = value; }
        }

        public string GovermentIdIssuingRegion
        {
            get { return idRegionTextBox.Text; }
        }

        /// <summary>
        /// Both id dates hold the moment their picker was created until the user picks a date.
        /// </summary>
        public DateTime GovermentIdIssueDate
        {
            get { return idIssueDatePicker.Value; }
        }

        public DateTime GovermentIdExpirationDate
        {
            get { return idExpirationDatePicker.Value; }
        }

        private void accountTypeComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The event is null while nothing is subscribed.
            if (AccountTypeChanged != null)
            {
                AccountTypeChanged(this, EventArgs.Empty);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.accountTypeComboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.firstNameTextBox = new System.Windows.Forms.TextBox();
            this.middleNameTextBox = new System.Windows.Forms.TextBox();
            this.lastNameTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.birthDatePicker = new System.Windows.Forms.DateTimePicker();
            this.label4 = new System.Windows.Forms.Label();
            this.address1TextBox = new System.Windows.Forms.TextBox();
            this.address2TextBox = new System.Windows.Forms.TextBox();
            this.address3TextBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cityTextBox = new System.Windows.Forms.TextBox();
            this.regionTextBox = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.postalCodeTextBox = new System.Windows.Forms.TextBox();
            this.countryTextBox = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.homeAreaTextBox = new System.Windows.Forms.TextBox();
            this.homePhoneTextBox = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.workAreaTextBox = new System.Windows.Forms.TextBox();
            this.workPhoneTextBox = new System.Windows.Forms.TextBox();
            this.workExtTextBox = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.mobileAreaTextBox = new System.Windows.Forms.TextBox();
            this.mobilePhoneTextBox = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.cardNumberTextBox = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.emailTextBox = new System.Windows.Forms.TextBox();
            this.webAccessCheckBox = new System.Windows.Forms.CheckBox();
            this.label12 = new System.Windows.Forms.Label();
            this.idTypeTextBox = new System.Windows.Forms.TextBox();
            this.idTextBox = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.idCountryTextBox = new System.Windows.Forms.TextBox();
            this.idRegionTextBox = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.idIssueDatePicker = new System.Windows.Forms.DateTimePicker();
            this.idExpirationDatePicker = new System.Windows.Forms.DateTimePicker();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 15);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "Account type:";
            // 
            // accountTypeComboBox
            // 
            this.accountTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.accountTypeComboBox.Location = new System.Drawing.Point(184, 12);
            this.accountTypeComboBox.Name = "accountTypeComboBox";
            this.accountTypeComboBox.Size = new System.Drawing.Size(200, 20);
            this.accountTypeComboBox.TabIndex = 1;
            this.accountTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.accountTypeComboBox_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 41);
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            this.label2.Text = "First, middle, last name:";
            // 
            // firstNameTextBox
            // 
            this.firstNameTextBox.Location = new System.Drawing.Point(184, 38);
            this.firstNameTextBox.Name = "firstNameTextBox";
            this.firstNameTextBox.Size = new System.Drawing.Size(110, 20);
            this.firstNameTextBox.TabIndex = 3;
            // 
            // middleNameTextBox
            // 
            this.middleNameTextBox.Location = new System.Drawing.Point(300, 38);
            this.middleNameTextBox.Name = "middleNameTextBox";
            this.middleNameTextBox.Size = new System.Drawing.Size(110, 20);
            this.middleNameTextBox.TabIndex = 4;
            // 
            // lastNameTextBox
            // 
            this.lastNameTextBox.Location = new System.Drawing.Point(416, 38);
            this.lastNameTextBox.Name = "lastNameTextBox";
            this.lastNameTextBox.Size = new System.Drawing.Size(110, 20);
            this.lastNameTextBox.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 67);
            this.label3.Name = "label3";
            this.label3.TabIndex = 6;
            this.label3.Text = "Birth date:";
            // 
            // birthDatePicker
            // 
            this.birthDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.birthDatePicker.Location = new System.Drawing.Point(184, 64);
            this.birthDatePicker.Name = "birthDatePicker";
            this.birthDatePicker.Size = new System.Drawing.Size(110, 20);
            this.birthDatePicker.TabIndex = 7;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 93);
            this.label4.Name = "label4";
            this.label4.TabIndex = 8;
            this.label4.Text = "Address:";
            // 
            // address1TextBox
            // 
            this.address1TextBox.Location = new System.Drawing.Point(184, 90);
            this.address1TextBox.Name = "address1TextBox";
            this.address1TextBox.Size = new System.Drawing.Size(342, 20);
            this.address1TextBox.TabIndex = 9;
            // 
            // address2TextBox
            // 
            this.address2TextBox.Location = new System.Drawing.Point(184, 116);
            this.address2TextBox.Name = "address2TextBox";
            this.address2TextBox.Size = new System.Drawing.Size(342, 20);
            this.address2TextBox.TabIndex = 10;
            // 
            // address3TextBox
            // 
            this.address3TextBox.Location = new System.Drawing.Point(184, 142);
            this.address3TextBox.Name = "address3TextBox";
            this.address3TextBox.Size = new System.Drawing.Size(342, 20);
            this.address3TextBox.TabIndex = 11;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 171);
            this.label5.Name = "label5";
            this.label5.TabIndex = 12;
            this.label5.Text = "City, state or region:";
            // 
            // cityTextBox
            // 
            this.cityTextBox.Location = new System.Drawing.Point(184, 168);
            this.cityTextBox.Name = "cityTextBox";
            this.cityTextBox.Size = new System.Drawing.Size(168, 20);
            this.cityTextBox.TabIndex = 13;
            // 
            // regionTextBox
            // 
            this.regionTextBox.Location = new System.Drawing.Point(358, 168);
            this.regionTextBox.Name = "regionTextBox";
            this.regionTextBox.Size = new System.Drawing.Size(168, 20);
            this.regionTextBox.TabIndex = 14;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(8, 197);
            this.label6.Name = "label6";
            this.label6.TabIndex = 15;
            this.label6.Text = "Postal code, country:";
            // 
            // postalCodeTextBox
            // 
            this.postalCodeTextBox.Location = new System.Drawing.Point(184, 194);
            this.postalCodeTextBox.Name = "postalCodeTextBox";
            this.postalCodeTextBox.Size = new System.Drawing.Size(110, 20);
            this.postalCodeTextBox.TabIndex = 16;
            // 
            // countryTextBox
            // 
            this.countryTextBox.Location = new System.Drawing.Point(300, 194);
            this.countryTextBox.Name = "countryTextBox";
            this.countryTextBox.Size = new System.Drawing.Size(110, 20);
            this.countryTextBox.TabIndex = 17;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(8, 223);
            this.label7.Name = "label7";
            this.label7.TabIndex = 18;
            this.label7.Text = "Home phone (area, number):";
            // 
            // homeAreaTextBox
            // 
            this.homeAreaTextBox.Location = new System.Drawing.Point(184, 220);
            this.homeAreaTextBox.Name = "homeAreaTextBox";
            this.homeAreaTextBox.Size = new System.Drawing.Size(50, 20);
            this.homeAreaTextBox.TabIndex = 19;
            // 
            // homePhoneTextBox
            // 
            this.homePhoneTextBox.Location = new System.Drawing.Point(240, 220);
            this.homePhoneTextBox.Name = "homePhoneTextBox";
            this.homePhoneTextBox.Size = new System.Drawing.Size(140, 20);
            this.homePhoneTextBox.TabIndex = 20;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(8, 249);
            this.label8.Name = "label8";
            this.label8.TabIndex = 21;
            this.label8.Text = "Work phone (area, number, ext.):";
            // 
            // workAreaTextBox
            // 
            this.workAreaTextBox.Location = new System.Drawing.Point(184, 246);
            this.workAreaTextBox.Name = "workAreaTextBox";
            this.workAreaTextBox.Size = new System.Drawing.Size(50, 20);
            this.workAreaTextBox.TabIndex = 22;
            // 
            // workPhoneTextBox
            // 
            this.workPhoneTextBox.Location = new System.Drawing.Point(240, 246);
            this.workPhoneTextBox.Name = "workPhoneTextBox";
            this.workPhoneTextBox.Size = new System.Drawing.Size(140, 20);
            this.workPhoneTextBox.TabIndex = 23;
            // 
            // workExtTextBox
            // 
            this.workExtTextBox.Location = new System.Drawing.Point(386, 246);
            this.workExtTextBox.Name = "workExtTextBox";
            this.workExtTextBox.Size = new System.Drawing.Size(50, 20);
            this.workExtTextBox.TabIndex = 24;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(8, 275);
            this.label9.Name = "label9";
            this.label9.TabIndex = 25;
            this.label9.Text = "Mobile phone (area, number):";
            // 
            // mobileAreaTextBox
            // 
            this.mobileAreaTextBox.Location = new System.Drawing.Point(184, 272);
            this.mobileAreaTextBox.Name = "mobileAreaTextBox";
            this.mobileAreaTextBox.Size = new System.Drawing.Size(50, 20);
            this.mobileAreaTextBox.TabIndex = 26;
            // 
            // mobilePhoneTextBox
            // 
            this.mobilePhoneTextBox.Location = new System.Drawing.Point(240, 272);
            this.mobilePhoneTextBox.Name = "mobilePhoneTextBox";
            this.mobilePhoneTextBox.Size = new System.Drawing.Size(140, 20);
            this.mobilePhoneTextBox.TabIndex = 27;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(8, 301);
            this.label10.Name = "label10";
            this.label10.TabIndex = 28;
            this.label10.Text = "Card number:";
            // 
            // cardNumberTextBox
            // 
            this.cardNumberTextBox.Location = new System.Drawing.Point(184, 298);
            this.cardNumberTextBox.Name = "cardNumberTextBox";
            this.cardNumberTextBox.Size = new System.Drawing.Size(200, 20);
            this.cardNumberTextBox.TabIndex = 29;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(8, 327);
            this.label11.Name = "label11";
            this.label11.TabIndex = 30;
            this.label11.Text = "Email:";
            // 
            // emailTextBox
            // 
            this.emailTextBox.Location = new System.Drawing.Point(184, 324);
            this.emailTextBox.Name = "emailTextBox";
            this.emailTextBox.Size = new System.Drawing.Size(200, 20);
            this.emailTextBox.TabIndex = 31;
            // 
            // webAccessCheckBox
            // 
            this.webAccessCheckBox.AutoSize = true;
            this.webAccessCheckBox.Location = new System.Drawing.Point(390, 326);
            this.webAccessCheckBox.Name = "webAccessCheckBox";
            this.webAccessCheckBox.TabIndex = 32;
            this.webAccessCheckBox.Text = "Web access";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(8, 353);
            this.label12.Name = "label12";
            this.label12.TabIndex = 33;
            this.label12.Text = "Government id type, number:";
            // 
            // idTypeTextBox
            // 
            this.idTypeTextBox.Location = new System.Drawing.Point(184, 350);
            this.idTypeTextBox.Name = "idTypeTextBox";
            this.idTypeTextBox.Size = new System.Drawing.Size(110, 20);
            this.idTypeTextBox.TabIndex = 34;
            // 
            // idTextBox
            // 
            this.idTextBox.Location = new System.Drawing.Point(300, 350);
            this.idTextBox.Name = "idTextBox";
            this.idTextBox.Size = new System.Drawing.Size(168, 20);
            this.idTextBox.TabIndex = 35;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(8, 379);
            this.label13.Name = "label13";
            this.label13.TabIndex = 36;
            this.label13.Text = "Id issued in (country, region):";
            // 
            // idCountryTextBox
            // 
            this.idCountryTextBox.Location = new System.Drawing.Point(184, 376);
            this.idCountryTextBox.Name = "idCountryTextBox";
            this.idCountryTextBox.Size = new System.Drawing.Size(110, 20);
            this.idCountryTextBox.TabIndex = 37;
            // 
            // idRegionTextBox
            // 
            this.idRegionTextBox.Location = new System.Drawing.Point(300, 376);
            this.idRegionTextBox.Name = "idRegionTextBox";
            this.idRegionTextBox.Size = new System.Drawing.Size(110, 20);
            this.idRegionTextBox.TabIndex = 38;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(8, 405);
            this.label14.Name = "label14";
            this.label14.TabIndex = 39;
            this.label14.Text = "Id issue, expiration date:";
            // 
            // idIssueDatePicker
            // 
            this.idIssueDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.idIssueDatePicker.Location = new System.Drawing.Point(184, 402);
            this.idIssueDatePicker.Name = "idIssueDatePicker";
            this.idIssueDatePicker.Size = new System.Drawing.Size(110, 20);
            this.idIssueDatePicker.TabIndex = 40;
            // 
            // idExpirationDatePicker
            // 
            this.idExpirationDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.idExpirationDatePicker.Location = new System.Drawing.Point(300, 402);
            this.idExpirationDatePicker.Name = "idExpirationDatePicker";
            this.idExpirationDatePicker.Size = new System.Drawing.Size(110, 20);
            this.idExpirationDatePicker.TabIndex = 41;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(451, 436);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 43;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(370, 436);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 42;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // AccountForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(534, 471);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.idExpirationDatePicker);
            this.Controls.Add(this.idIssueDatePicker);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.idRegionTextBox);
            this.Controls.Add(this.idCountryTextBox);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.idTextBox);
            this.Controls.Add(this.idTypeTextBox);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.webAccessCheckBox);
            this.Controls.Add(this.emailTextBox);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.cardNumberTextBox);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.mobilePhoneTextBox);
            this.Controls.Add(this.mobileAreaTextBox);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.workExtTextBox);
            this.Controls.Add(this.workPhoneTextBox);
            this.Controls.Add(this.workAreaTextBox);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.homePhoneTextBox);
            this.Controls.Add(this.homeAreaTextBox);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.countryTextBox);
            this.Controls.Add(this.postalCodeTextBox);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.regionTextBox);
            this.Controls.Add(this.cityTextBox);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.address3TextBox);
            this.Controls.Add(this.address2TextBox);
            this.Controls.Add(this.address1TextBox);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.birthDatePicker);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lastNameTextBox);
            this.Controls.Add(this.middleNameTextBox);
            this.Controls.Add(this.firstNameTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.accountTypeComboBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "AccountForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create EWallet Account";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

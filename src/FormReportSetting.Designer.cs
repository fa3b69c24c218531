namespace ZalleVo
{
    partial class FormReportSetting
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.RadioButton rdbFullName;
        private System.Windows.Forms.RadioButton rdbShortName;
        private System.Windows.Forms.Label lblDetails;
        private System.Windows.Forms.CheckBox chkbAddress;
        private System.Windows.Forms.CheckBox chkbContact;
        private System.Windows.Forms.CheckBox chkbMail;
        private System.Windows.Forms.CheckBox chkbWebsite;
        private System.Windows.Forms.Button btnSave;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblName = new System.Windows.Forms.Label();
            this.rdbFullName = new System.Windows.Forms.RadioButton();
            this.rdbShortName = new System.Windows.Forms.RadioButton();
            this.lblDetails = new System.Windows.Forms.Label();
            this.chkbAddress = new System.Windows.Forms.CheckBox();
            this.chkbContact = new System.Windows.Forms.CheckBox();
            this.chkbMail = new System.Windows.Forms.CheckBox();
            this.chkbWebsite = new System.Windows.Forms.CheckBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(12, 12);
            this.lblName.Name = "lblName";
            this.lblName.Text = "Institution name";
            // 
            // rdbFullName
            // 
            this.rdbFullName.AutoSize = true;
            this.rdbFullName.Location = new System.Drawing.Point(24, 34);
            this.rdbFullName.Name = "rdbFullName";
            this.rdbFullName.Text = "Full name";
            // 
            // rdbShortName
            // 
            this.rdbShortName.AutoSize = true;
            this.rdbShortName.Location = new System.Drawing.Point(130, 34);
            this.rdbShortName.Name = "rdbShortName";
            this.rdbShortName.Text = "Short name";
            // 
            // lblDetails
            // 
            this.lblDetails.AutoSize = true;
            this.lblDetails.Location = new System.Drawing.Point(12, 66);
            this.lblDetails.Name = "lblDetails";
            this.lblDetails.Text = "Show in the header";
            // 
            // chkbAddress
            // 
            this.chkbAddress.AutoSize = true;
            this.chkbAddress.Location = new System.Drawing.Point(24, 88);
            this.chkbAddress.Name = "chkbAddress";
            this.chkbAddress.Text = "Address";
            // 
            // chkbContact
            // 
            this.chkbContact.AutoSize = true;
            this.chkbContact.Location = new System.Drawing.Point(130, 88);
            this.chkbContact.Name = "chkbContact";
            this.chkbContact.Text = "Contact";
            // 
            // chkbMail
            // 
            this.chkbMail.AutoSize = true;
            this.chkbMail.Location = new System.Drawing.Point(24, 114);
            this.chkbMail.Name = "chkbMail";
            this.chkbMail.Text = "E-mail";
            // 
            // chkbWebsite
            // 
            this.chkbWebsite.AutoSize = true;
            this.chkbWebsite.Location = new System.Drawing.Point(130, 114);
            this.chkbWebsite.Name = "chkbWebsite";
            this.chkbWebsite.Text = "Website";
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(150, 148);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 28);
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // FormReportSetting
            // 
            this.ClientSize = new System.Drawing.Size(256, 190);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.rdbFullName);
            this.Controls.Add(this.rdbShortName);
            this.Controls.Add(this.lblDetails);
            this.Controls.Add(this.chkbAddress);
            this.Controls.Add(this.chkbContact);
            this.Controls.Add(this.chkbMail);
            this.Controls.Add(this.chkbWebsite);
            this.Controls.Add(this.btnSave);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormReportSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Report Settings";
            this.Load += new System.EventHandler(this.FormReportSetting_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}

namespace ZalleVo
{
    partial class FormReport
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea("ChartArea1");
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend("Legend1");
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series("Series1");
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea2 = new System.Windows.Forms.DataVisualization.Charting.ChartArea("ChartArea1");
            System.Windows.Forms.DataVisualization.Charting.Legend legend2 = new System.Windows.Forms.DataVisualization.Charting.Legend("Legend1");
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pcbIcon = new System.Windows.Forms.PictureBox();
            this.label5 = new System.Windows.Forms.Label();
            this.pcbClose = new System.Windows.Forms.PictureBox();
            this.label6 = new System.Windows.Forms.Label();
            this.lstbReportType = new System.Windows.Forms.ListBox();
            this.pnlSearch = new System.Windows.Forms.Panel();
            this.label10 = new System.Windows.Forms.Label();
            this.cmbCategory = new System.Windows.Forms.ComboBox();
            this.lblSebcategory = new System.Windows.Forms.Label();
            this.cmbSubcategory = new System.Windows.Forms.ComboBox();
            this.chkbFilter = new System.Windows.Forms.CheckBox();
            this.cmbSearchBy = new System.Windows.Forms.ComboBox();
            this.lblValue = new System.Windows.Forms.Label();
            this.txtbValue = new System.Windows.Forms.TextBox();
            this.lnklblFieldAdd = new System.Windows.Forms.LinkLabel();
            this.panelMostLeast = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbTransaction = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.numUpto = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.rdbAll = new System.Windows.Forms.RadioButton();
            this.rdbDate = new System.Windows.Forms.RadioButton();
            this.label9 = new System.Windows.Forms.Label();
            this.dtpFrom = new System.Windows.Forms.DateTimePicker();
            this.label11 = new System.Windows.Forms.Label();
            this.dtpTo = new System.Windows.Forms.DateTimePicker();
            this.btnApply = new System.Windows.Forms.Button();
            this.pnlField = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.lstbAvailableField = new System.Windows.Forms.ListBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.lstbAddedField = new System.Windows.Forms.ListBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.pcbPanelClose = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pcbFullView = new System.Windows.Forms.PictureBox();
            this.pcbNormalView = new System.Windows.Forms.PictureBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.dgvReport = new System.Windows.Forms.DataGridView();
            this.pnlView = new System.Windows.Forms.Panel();
            this.pieChart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.barChart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.lblInfo1 = new System.Windows.Forms.Label();
            this.lblInfo2 = new System.Windows.Forms.Label();
            this.lblInfo3 = new System.Windows.Forms.Label();
            this.lblInfo4 = new System.Windows.Forms.Label();
            this.panelStatus = new System.Windows.Forms.Panel();
            this.label14 = new System.Windows.Forms.Label();
            this.ttlRecord = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.lblScanning = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.btnPdf = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnCsv = new System.Windows.Forms.Button();
            this.lnklblReportSetting = new System.Windows.Forms.LinkLabel();
            this.panel1.SuspendLayout();
            this.pnlSearch.SuspendLayout();
            this.panelMostLeast.SuspendLayout();
            this.pnlField.SuspendLayout();
            this.panel2.SuspendLayout();
            this.pnlView.SuspendLayout();
            this.panelStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpto)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvReport)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.DimGray;
            this.panel1.Controls.Add(this.pcbIcon);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.pcbClose);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1280, 32);
            // 
            // pcbIcon
            // 
            this.pcbIcon.BackColor = System.Drawing.Color.Gainsboro;
            this.pcbIcon.Location = new System.Drawing.Point(6, 4);
            this.pcbIcon.Name = "pcbIcon";
            this.pcbIcon.Size = new System.Drawing.Size(24, 24);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ForeColor = System.Drawing.Color.White;
            this.label5.Location = new System.Drawing.Point(38, 9);
            this.label5.Name = "label5";
            this.label5.Text = "Report";
            // 
            // pcbClose
            // 
            this.pcbClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pcbClose.BackColor = System.Drawing.Color.DimGray;
            this.pcbClose.Location = new System.Drawing.Point(1248, 4);
            this.pcbClose.Name = "pcbClose";
            this.pcbClose.Size = new System.Drawing.Size(24, 24);
            this.pcbClose.Click += new System.EventHandler(this.pcbClose_Click);
            this.pcbClose.MouseEnter += new System.EventHandler(this.pcbClose_MouseEnter);
            this.pcbClose.MouseLeave += new System.EventHandler(this.pcbClose_MouseLeave);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(10, 40);
            this.label6.Name = "label6";
            this.label6.Text = "Report Type";
            // 
            // lstbReportType
            // 
            this.lstbReportType.Items.AddRange(new object[] {
            "Borrower Data",
            "Items Data",
            "Borrower Circulation History",
            "Item Circulation History",
            "Issued Items",
            "Overdue Items",
            "Lost/Damage Report",
            "Most Active Borrower",
            "Least Active Borrower",
            "Most Circulated Items",
            "Least Circulated Items",
            "Payment Data",
            "Librarian Activity"});
            this.lstbReportType.Location = new System.Drawing.Point(10, 58);
            this.lstbReportType.Name = "lstbReportType";
            this.lstbReportType.Size = new System.Drawing.Size(280, 186);
            this.lstbReportType.SelectedIndexChanged += new System.EventHandler(this.lstbReportType_SelectedIndexChanged);
            // 
            // pnlSearch
            // 
            this.pnlSearch.Controls.Add(this.label10);
            this.pnlSearch.Controls.Add(this.cmbCategory);
            this.pnlSearch.Controls.Add(this.lblSebcategory);
            this.pnlSearch.Controls.Add(this.cmbSubcategory);
            this.pnlSearch.Controls.Add(this.chkbFilter);
            this.pnlSearch.Controls.Add(this.cmbSearchBy);
            this.pnlSearch.Controls.Add(this.lblValue);
            this.pnlSearch.Controls.Add(this.txtbValue);
            this.pnlSearch.Controls.Add(this.lnklblFieldAdd);
            this.pnlSearch.Location = new System.Drawing.Point(10, 250);
            this.pnlSearch.Name = "pnlSearch";
            this.pnlSearch.Size = new System.Drawing.Size(280, 168);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(0, 6);
            this.label10.Name = "label10";
            this.label10.Text = "Category";
            // 
            // cmbCategory
            // 
            this.cmbCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCategory.Location = new System.Drawing.Point(90, 3);
            this.cmbCategory.Name = "cmbCategory";
            this.cmbCategory.Size = new System.Drawing.Size(190, 21);
            this.cmbCategory.SelectedIndexChanged += new System.EventHandler(this.cmbCategory_SelectedIndexChanged);
            // 
            // lblSebcategory
            // 
            this.lblSebcategory.AutoSize = true;
            this.lblSebcategory.Location = new System.Drawing.Point(0, 36);
            this.lblSebcategory.Name = "lblSebcategory";
            this.lblSebcategory.Text = "Subcategory";
            // 
            // cmbSubcategory
            // 
            this.cmbSubcategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSubcategory.Location = new System.Drawing.Point(90, 33);
            this.cmbSubcategory.Name = "cmbSubcategory";
            this.cmbSubcategory.Size = new System.Drawing.Size(190, 21);
            // 
            // chkbFilter
            // 
            this.chkbFilter.AutoSize = true;
            this.chkbFilter.Location = new System.Drawing.Point(0, 65);
            this.chkbFilter.Name = "chkbFilter";
            this.chkbFilter.Text = "Filter by";
            this.chkbFilter.CheckedChanged += new System.EventHandler(this.chkbFilter_CheckedChanged);
            // 
            // cmbSearchBy
            // 
            this.cmbSearchBy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSearchBy.Location = new System.Drawing.Point(90, 63);
            this.cmbSearchBy.Name = "cmbSearchBy";
            this.cmbSearchBy.Size = new System.Drawing.Size(190, 21);
            this.cmbSearchBy.SelectedIndexChanged += new System.EventHandler(this.cmbSearchBy_SelectedIndexChanged);
            // 
            // lblValue
            // 
            this.lblValue.AutoSize = true;
            this.lblValue.Location = new System.Drawing.Point(0, 96);
            this.lblValue.Name = "lblValue";
            this.lblValue.Text = "Value";
            // 
            // txtbValue
            // 
            this.txtbValue.Location = new System.Drawing.Point(90, 93);
            this.txtbValue.Name = "txtbValue";
            this.txtbValue.Size = new System.Drawing.Size(190, 20);
            // 
            // lnklblFieldAdd
            // 
            this.lnklblFieldAdd.AutoSize = true;
            this.lnklblFieldAdd.Location = new System.Drawing.Point(0, 126);
            this.lnklblFieldAdd.Name = "lnklblFieldAdd";
            this.lnklblFieldAdd.Text = "Add / remove fields";
            this.lnklblFieldAdd.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnklblFieldAdd_LinkClicked);
            // 
            // panelMostLeast
            // 
            this.panelMostLeast.Controls.Add(this.label2);
            this.panelMostLeast.Controls.Add(this.cmbTransaction);
            this.panelMostLeast.Controls.Add(this.label3);
            this.panelMostLeast.Controls.Add(this.numUpto);
            this.panelMostLeast.Location = new System.Drawing.Point(10, 420);
            this.panelMostLeast.Name = "panelMostLeast";
            this.panelMostLeast.Size = new System.Drawing.Size(280, 60);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(0, 6);
            this.label2.Name = "label2";
            this.label2.Text = "Transaction";
            // 
            // cmbTransaction
            // 
            this.cmbTransaction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTransaction.Items.AddRange(new object[] {
            "All Transactions",
            "Issue",
            "Reissue",
            "Return"});
            this.cmbTransaction.Location = new System.Drawing.Point(90, 3);
            this.cmbTransaction.Name = "cmbTransaction";
            this.cmbTransaction.Size = new System.Drawing.Size(190, 21);
            this.cmbTransaction.SelectedIndex = 0;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(0, 36);
            this.label3.Name = "label3";
            this.label3.Text = "Up to (0 = all)";
            // 
            // numUpto
            // 
            this.numUpto.Location = new System.Drawing.Point(90, 33);
            this.numUpto.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.numUpto.Name = "numUpto";
            this.numUpto.Size = new System.Drawing.Size(190, 20);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 486);
            this.label4.Name = "label4";
            this.label4.Text = "Period";
            // 
            // rdbAll
            // 
            this.rdbAll.Location = new System.Drawing.Point(100, 482);
            this.rdbAll.Name = "rdbAll";
            this.rdbAll.Size = new System.Drawing.Size(85, 22);
            this.rdbAll.Text = "All Dates";
            this.rdbAll.CheckedChanged += new System.EventHandler(this.rdbAll_CheckedChanged);
            // 
            // rdbDate
            // 
            this.rdbDate.Location = new System.Drawing.Point(190, 482);
            this.rdbDate.Name = "rdbDate";
            this.rdbDate.Size = new System.Drawing.Size(100, 22);
            this.rdbDate.Text = "Date Range";
            this.rdbDate.CheckedChanged += new System.EventHandler(this.rdbDate_CheckedChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(10, 516);
            this.label9.Name = "label9";
            this.label9.Text = "From";
            // 
            // dtpFrom
            // 
            this.dtpFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpFrom.CustomFormat = "dd/MM/yyyy";
            this.dtpFrom.Location = new System.Drawing.Point(100, 513);
            this.dtpFrom.Name = "dtpFrom";
            this.dtpFrom.Size = new System.Drawing.Size(190, 20);
            this.dtpFrom.ValueChanged += new System.EventHandler(this.dtpFrom_ValueChanged);
            this.dtpFrom.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dtpFrom_KeyDown);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(10, 546);
            this.label11.Name = "label11";
            this.label11.Text = "To";
            // 
            // dtpTo
            // 
            this.dtpTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpTo.CustomFormat = "dd/MM/yyyy";
            this.dtpTo.Location = new System.Drawing.Point(100, 543);
            this.dtpTo.Name = "dtpTo";
            this.dtpTo.Size = new System.Drawing.Size(190, 20);
            this.dtpTo.ValueChanged += new System.EventHandler(this.dtpTo_ValueChanged);
            this.dtpTo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dtpTo_KeyDown);
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(190, 576);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(100, 28);
            this.btnApply.Text = "Apply";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // pnlField
            // 
            this.pnlField.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlField.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlField.Controls.Add(this.label8);
            this.pnlField.Controls.Add(this.lstbAvailableField);
            this.pnlField.Controls.Add(this.btnAdd);
            this.pnlField.Controls.Add(this.btnRemove);
            this.pnlField.Controls.Add(this.label7);
            this.pnlField.Controls.Add(this.lstbAddedField);
            this.pnlField.Controls.Add(this.btnSave);
            this.pnlField.Controls.Add(this.pcbPanelClose);
            this.pnlField.Location = new System.Drawing.Point(300, 64);
            this.pnlField.Name = "pnlField";
            this.pnlField.Size = new System.Drawing.Size(440, 0);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(8, 6);
            this.label8.Name = "label8";
            this.label8.Text = "Available Fields";
            // 
            // lstbAvailableField
            // 
            this.lstbAvailableField.Location = new System.Drawing.Point(8, 24);
            this.lstbAvailableField.Name = "lstbAvailableField";
            this.lstbAvailableField.Size = new System.Drawing.Size(170, 173);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(186, 70);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(66, 26);
            this.btnAdd.Text = "Add >";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(186, 104);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(66, 26);
            this.btnRemove.Text = "< Remove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(260, 6);
            this.label7.Name = "label7";
            this.label7.Text = "Added Fields";
            // 
            // lstbAddedField
            // 
            this.lstbAddedField.Location = new System.Drawing.Point(260, 24);
            this.lstbAddedField.Name = "lstbAddedField";
            this.lstbAddedField.Size = new System.Drawing.Size(170, 173);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(350, 204);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(80, 26);
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // pcbPanelClose
            // 
            this.pcbPanelClose.BackColor = System.Drawing.Color.Gainsboro;
            this.pcbPanelClose.Location = new System.Drawing.Point(416, 2);
            this.pcbPanelClose.Name = "pcbPanelClose";
            this.pcbPanelClose.Size = new System.Drawing.Size(18, 18);
            this.pcbPanelClose.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(300, 40);
            this.label1.Name = "label1";
            this.label1.Text = "Report View";
            // 
            // pcbFullView
            // 
            this.pcbFullView.BackColor = System.Drawing.Color.Gainsboro;
            this.pcbFullView.Location = new System.Drawing.Point(1248, 38);
            this.pcbFullView.Name = "pcbFullView";
            this.pcbFullView.Size = new System.Drawing.Size(22, 22);
            this.pcbFullView.Click += new System.EventHandler(this.pcbFullView_Click);
            // 
            // pcbNormalView
            // 
            this.pcbNormalView.BackColor = System.Drawing.Color.Silver;
            this.pcbNormalView.Location = new System.Drawing.Point(1248, 38);
            this.pcbNormalView.Name = "pcbNormalView";
            this.pcbNormalView.Size = new System.Drawing.Size(22, 22);
            this.pcbNormalView.Visible = false;
            this.pcbNormalView.Click += new System.EventHandler(this.pcbNormalView_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.dgvReport);
            this.panel2.Controls.Add(this.pnlView);
            this.panel2.Location = new System.Drawing.Point(300, 64);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(970, 510);
            // 
            // dgvReport
            // 
            this.dgvReport.AllowUserToAddRows = false;
            this.dgvReport.AllowUserToDeleteRows = false;
            this.dgvReport.BackgroundColor = System.Drawing.Color.White;
            this.dgvReport.ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.Color.SteelBlue;
            this.dgvReport.ColumnHeadersDefaultCellStyle.ForeColor = System.Drawing.Color.White;
            this.dgvReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvReport.EnableHeadersVisualStyles = false;
            this.dgvReport.Name = "dgvReport";
            this.dgvReport.ReadOnly = true;
            this.dgvReport.RowHeadersVisible = false;
            this.dgvReport.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvReport.Sorted += new System.EventHandler(this.dgvReport_Sorted);
            // 
            // pnlView
            // 
            this.pnlView.Controls.Add(this.pieChart);
            this.pnlView.Controls.Add(this.barChart);
            this.pnlView.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlView.Name = "pnlView";
            this.pnlView.Size = new System.Drawing.Size(340, 510);
            // 
            // pieChart
            // 
            this.pieChart.ChartAreas.Add(chartArea1);
            this.pieChart.Legends.Add(legend1);
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Pie;
            this.pieChart.Series.Add(series1);
            this.pieChart.Location = new System.Drawing.Point(6, 0);
            this.pieChart.Name = "pieChart";
            this.pieChart.Size = new System.Drawing.Size(334, 250);
            // 
            // barChart
            // 
            this.barChart.ChartAreas.Add(chartArea2);
            this.barChart.Legends.Add(legend2);
            this.barChart.Location = new System.Drawing.Point(6, 258);
            this.barChart.Name = "barChart";
            this.barChart.Size = new System.Drawing.Size(334, 250);
            // 
            // lblInfo1
            // 
            this.lblInfo1.AutoSize = true;
            this.lblInfo1.Location = new System.Drawing.Point(300, 580);
            this.lblInfo1.Name = "lblInfo1";
            this.lblInfo1.Text = "Info 1";
            // 
            // lblInfo2
            // 
            this.lblInfo2.AutoSize = true;
            this.lblInfo2.Location = new System.Drawing.Point(500, 580);
            this.lblInfo2.Name = "lblInfo2";
            this.lblInfo2.Text = "Info 2";
            // 
            // lblInfo3
            // 
            this.lblInfo3.AutoSize = true;
            this.lblInfo3.Location = new System.Drawing.Point(700, 580);
            this.lblInfo3.Name = "lblInfo3";
            this.lblInfo3.Text = "Info 3";
            // 
            // lblInfo4
            // 
            this.lblInfo4.AutoSize = true;
            this.lblInfo4.Location = new System.Drawing.Point(900, 580);
            this.lblInfo4.Name = "lblInfo4";
            this.lblInfo4.Text = "Info 4";
            // 
            // panelStatus
            // 
            this.panelStatus.Controls.Add(this.label14);
            this.panelStatus.Controls.Add(this.ttlRecord);
            this.panelStatus.Controls.Add(this.progressBar1);
            this.panelStatus.Controls.Add(this.lblScanning);
            this.panelStatus.Location = new System.Drawing.Point(300, 604);
            this.panelStatus.Name = "panelStatus";
            this.panelStatus.Size = new System.Drawing.Size(600, 26);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(0, 6);
            this.label14.Name = "label14";
            this.label14.Text = "Total Records :";
            // 
            // ttlRecord
            // 
            this.ttlRecord.AutoSize = true;
            this.ttlRecord.Location = new System.Drawing.Point(90, 6);
            this.ttlRecord.Name = "ttlRecord";
            this.ttlRecord.Text = "0";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(150, 3);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(300, 20);
            // 
            // lblScanning
            // 
            this.lblScanning.AutoSize = true;
            this.lblScanning.Location = new System.Drawing.Point(460, 6);
            this.lblScanning.Name = "lblScanning";
            this.lblScanning.Text = "Scanning...";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(300, 652);
            this.label12.Name = "label12";
            this.label12.Text = "Export";
            // 
            // btnPdf
            // 
            this.btnPdf.Location = new System.Drawing.Point(350, 646);
            this.btnPdf.Name = "btnPdf";
            this.btnPdf.Size = new System.Drawing.Size(90, 28);
            this.btnPdf.Text = "PDF";
            this.btnPdf.Click += new System.EventHandler(this.btnPdf_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Location = new System.Drawing.Point(450, 646);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(90, 28);
            this.btnPrint.Text = "Print";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnCsv
            // 
            this.btnCsv.Location = new System.Drawing.Point(550, 646);
            this.btnCsv.Name = "btnCsv";
            this.btnCsv.Size = new System.Drawing.Size(90, 28);
            this.btnCsv.Text = "CSV";
            this.btnCsv.Click += new System.EventHandler(this.btnCsv_Click);
            // 
            // lnklblReportSetting
            // 
            this.lnklblReportSetting.AutoSize = true;
            this.lnklblReportSetting.Location = new System.Drawing.Point(660, 653);
            this.lnklblReportSetting.Name = "lnklblReportSetting";
            this.lnklblReportSetting.Text = "Report Settings";
            this.lnklblReportSetting.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnklblReportSetting_LinkClicked);
            // 
            // FormReport
            // 
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1280, 690);
            this.Controls.Add(this.pnlField);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.lstbReportType);
            this.Controls.Add(this.pnlSearch);
            this.Controls.Add(this.panelMostLeast);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.rdbAll);
            this.Controls.Add(this.rdbDate);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.dtpFrom);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.dtpTo);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pcbFullView);
            this.Controls.Add(this.pcbNormalView);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.lblInfo1);
            this.Controls.Add(this.lblInfo2);
            this.Controls.Add(this.lblInfo3);
            this.Controls.Add(this.lblInfo4);
            this.Controls.Add(this.panelStatus);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.btnPdf);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.btnCsv);
            this.Controls.Add(this.lnklblReportSetting);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormReport";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Report";
            this.Load += new System.EventHandler(this.FormReport_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FormReport_Paint);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.pnlSearch.ResumeLayout(false);
            this.pnlSearch.PerformLayout();
            this.panelMostLeast.ResumeLayout(false);
            this.panelMostLeast.PerformLayout();
            this.pnlField.ResumeLayout(false);
            this.pnlField.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.pnlView.ResumeLayout(false);
            this.panelStatus.ResumeLayout(false);
            this.panelStatus.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpto)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvReport)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}

/*
 * Builds a payment report in dgvReport from the SQLite table paymentDetails and shows running
 * totals in four labels. rdbAll chooses between the whole history and a day-by-day walk from
 * dtpFrom to dtpTo, and cmbCategory chooses between every member ("All Data") and the single
 * member id typed in txtbValue. Each row is sorted into one of three cases: paid and remitted,
 * paid but not remitted, or due. Its amount is added to the form fields remitedAmount, paidAmount
 * (plus discountAmount) or dueAmount. Borrower names come from borrowerDetails, written per row
 * for all members or into the brrName field for one member. One connection and one command serve
 * every query, and each reader is closed before the command runs again.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Data.SQLite;
using System.Data.SqlTypes;
using System.Windows.Forms.DataVisualization.Charting;

namespace ZalleVo
{
    public partial class FormReport : Form
    {
        /// <summary>
        /// Rows are only appended here; nothing in this method empties dgvReport before the new
        /// rows are added.
        /// </summary>
        private void PaymentHistory()
        {
            SQLiteConnection con = ConnectionClass.sqliteConnection();
            // The connection is opened only when it is closed, and it stays open for every query
            // below until the close near the end.
            if (con.State == ConnectionState.Closed)
            {
                con.Open();
            }

            // This single command object is reused for every query in the method; only its text
            // and parameters change between runs.
            SQLiteCommand cmd = con.CreateCommand();
            SQLiteDataReader sdr = null;
            // The four totals are form fields, so they are zeroed here to make the labels reflect
            // only the rows read in this call.
            paidAmount = 0;
            dueAmount = 0;
            remitedAmount = 0;
            discountAmount = 0;

            DateTime feesDate = DateTime.Now.Date;
            // rdbAll reads every payment regardless of date; otherwise the else branch walks the
            // picker range one day at a time.
            if (rdbAll.Checked)
            {
                // "All Data" lists every member with id and name columns; any other category
                // treats txtbValue as one member id and uses a shorter row layout.
                if (cmbCategory.Text == "All Data")
                {
                    cmd.CommandText = "Select * from paymentDetails";
                    cmd.CommandType = CommandType.Text;
                    sdr = cmd.ExecuteReader();

                    if (sdr.HasRows)
                    {
                        while (sdr.Read())
                        {
                            // feesDate is stored as text and must match dd/MM/yyyy exactly, so
                            // "05/03/…" reads as day 5, month 3; text in any other shape makes
                            // ParseExact throw a FormatException.
                            feesDate = DateTime.ParseExact(sdr["feesDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                            // isPaid and isRemited are compared as the text "True". For example, a
                            // row with isPaid True, isRemited False, dueAmount 500 and
                            // discountAmnt 50 adds 500 to paidAmount and 50 to discountAmount;
                            // discounts are summed only in this paid-but-not-remitted case.
                            if (sdr["isPaid"].ToString() == "True")
                            {
                                if (sdr["isRemited"].ToString() == "True")
                                {
                                    // Column order: serial (current row count plus one, so the
                                    // fourth row gets 4), date, member id, an empty name cell
                                    // filled in by the pass below, amount, discount, status,
                                    // remitted flag, description and collector.
                                    dgvReport.Rows.Add(dgvReport.Rows.Count + 1, feesDate, sdr["memberId"].ToString(), "", sdr["dueAmount"].ToString(), sdr["discountAmnt"].ToString(), "Paid", "True", sdr["feesDesc"].ToString(), sdr["collctedBy"].ToString());
                                    remitedAmount += Convert.ToDouble(sdr["dueAmount"].ToString());
                                }
                                else
                                {
                                    dgvReport.Rows.Add(dgvReport.Rows.Count + 1, feesDate, sdr["memberId"].ToString(), "", sdr["dueAmount"].ToString(), sdr["discountAmnt"].ToString(), "Paid", "False", sdr["feesDesc"].ToString(), sdr["collctedBy"].ToString());
                                    paidAmount += Convert.ToDouble(sdr["dueAmount"].ToString());
                                    discountAmount += Convert.ToDouble(sdr["discountAmnt"].ToString());
                                }
                            }
                            else
                            {
                                dgvReport.Rows.Add(dgvReport.Rows.Count + 1, feesDate, sdr["memberId"].ToString(), "", sdr["dueAmount"].ToString(), sdr["discountAmnt"].ToString(), "Due", "False", sdr["feesDesc"].ToString(), sdr["collctedBy"].ToString());
                                dueAmount += Convert.ToDouble(sdr["dueAmount"].ToString());
                            }
                            // Lets the form repaint and handle pending messages while a long
                            // result set is loaded.
                            Application.DoEvents();
                        }
                    }
                    sdr.Close();

                    // Second pass: column 2 holds the member id, which is looked up as brrId to
                    // fill the name in column 3; if several borrower rows match, the last one read
                    // wins.
                    foreach (DataGridViewRow dgv in dgvReport.Rows)
                    {
                        cmd.CommandText = "Select brrName from borrowerDetails where brrId=@brrId";
                        cmd.Parameters.AddWithValue("@brrId", dgv.Cells[2].Value.ToString());
                        sdr = cmd.ExecuteReader();
                        if (sdr.HasRows)
                        {
                            while (sdr.Read())
                            {
                                dgv.Cells[3].Value = sdr["brrName"].ToString();
                            }
                        }
                        sdr.Close();
                    }
                    dgvReport.ClearSelection();
                }
                else
                {
                    // collate nocase makes the member id match regardless of letter case.
                    cmd.CommandText = "Select * from paymentDetails where memberId=@memberId collate nocase";
                    cmd.Parameters.AddWithValue("@memberId", txtbValue.Text);
                    sdr = cmd.ExecuteReader();
                    if (sdr.HasRows)
                    {
                        while (sdr.Read())
                        {
                            feesDate = DateTime.ParseExact(sdr["feesDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                            if (sdr["isPaid"].ToString() == "True")
                            {
                                if (sdr["isRemited"].ToString() == "True")
                                {
                                    // Single-member layout has eight cells: serial, date, amount,
                                    // discount, status, remitted flag, description and collector,
                                    // with no id or name columns.
                                    dgvReport.Rows.Add(dgvReport.Rows.Count + 1, feesDate, sdr["dueAmount"].ToString(), sdr["discountAmnt"].ToString(), "Paid", "True", sdr["feesDesc"].ToString(), sdr["collctedBy"].ToString());
                                    remitedAmount += Convert.ToDouble(sdr["dueAmount"].ToString());
                                }
                                else
                                {
                                    dgvReport.Rows.Add(dgvReport.Rows.Count + 1, feesDate, sdr["dueAmount"].ToString(), sdr["discountAmnt"].ToString(), "Paid", "False", sdr["feesDesc"].ToString(), sdr["collctedBy"].ToString());
                                    paidAmount += Convert.ToDouble(sdr["dueAmount"].ToString());
                                    discountAmount += Convert.ToDouble(sdr["discountAmnt"].ToString());
                                }
                            }
                            else
                            {
                                dgvReport.Rows.Add(dgvReport.Rows.Count + 1, feesDate, sdr["dueAmount"].ToString(), sdr["discountAmnt"].ToString(), "Due", "False", sdr["feesDesc"].ToString(), sdr["collctedBy"].ToString());
                                dueAmount += Convert.ToDouble(sdr["dueAmount"].ToString());
                            }
                            Application.DoEvents();
                        }
                        dgvReport.ClearSelection();
                    }
                    sdr.Close();

                    // For one member the name is looked up once and kept in the brrName field
                    // rather than written into the grid.
                    cmd.CommandText = "Select brrName from borrowerDetails where brrId=@brrId";
                    cmd.Parameters.AddWithValue("@brrId", txtbValue.Text);
                    sdr = cmd.ExecuteReader();
                    if (sdr.HasRows)
                    {
                        while (sdr.Read())
                        {
                            brrName = sdr["brrName"].ToString();
                        }
                    }
                    sdr.Close();
                }

                // The issueDate of the issuedItem row with the lowest id becomes the start of the
                // date range in dtpFrom.
                cmd.CommandText = "select [issueDate] from issuedItem order by [id] asc limit 1";
                sdr = cmd.ExecuteReader();
                if (sdr.HasRows)
                {
                    while (sdr.Read())
                    {
                        try
                        {
                            // A date that does not parse is ignored, leaving dtpFrom at its
                            // previous value.
                            dtpFrom.Value = DateTime.ParseExact(sdr["issueDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                            //do nothing
                        }
                    }
                }
                sdr.Close();
            }
            else
            {
                // Both ends of the range are included: a range from day 1 to day 3 runs the loop
                // three times, one query per day.
                DateTime dtStart = dtpFrom.Value.Date;

                string startDt = "";
                while (dtStart <= dtpTo.Value.Date)
                {
                    // Builds the same dd/MM/yyyy text that paymentDetails stores, so equality in
                    // SQL matches; day 5, month 3 becomes "05/03/" followed by the four-digit
                    // year.
                    startDt = dtStart.Day.ToString("00") + "/" + dtStart.Month.ToString("00") + "/" + dtStart.Year.ToString("0000");
                    if (cmbCategory.Text == "All Data")
                    {
                        cmd.CommandText = "Select * from paymentDetails where feesDate=@feesDate";
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddWithValue("@feesDate", startDt);
                        sdr = cmd.ExecuteReader();

                        if (sdr.HasRows)
                        {
                            while (sdr.Read())
                            {
                                feesDate = DateTime.ParseExact(sdr["feesDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                if (sdr["isPaid"].ToString() == "True")
                                {
                                    if (sdr["isRemited"].ToString() == "True")
                                    {
                                        dgvReport.Rows.Add(dgvReport.Rows.Count + 1, feesDate, sdr["memberId"].ToString(), "", sdr["dueAmount"].ToString(), sdr["discountAmnt"].ToString(), "Paid", "True", sdr["feesDesc"].ToString(), sdr["collctedBy"].ToString());
                                        remitedAmount += Convert.ToDouble(sdr["dueAmount"].ToString());
                                    }
                                    else
                                    {
                                        dgvReport.Rows.Add(dgvReport.Rows.Count + 1, feesDate, sdr["memberId"].ToString(), "", sdr["dueAmount"].ToString(), sdr["discountAmnt"].ToString(), "Paid", "False", sdr["feesDesc"].ToString(), sdr["collctedBy"].ToString());
                                        paidAmount += Convert.ToDouble(sdr["dueAmount"].ToString());
                                        discountAmount += Convert.ToDouble(sdr["discountAmnt"].ToString());
                                    }
                                }
                                else
                                {
                                    dgvReport.Rows.Add(dgvReport.Rows.Count + 1, feesDate, sdr["memberId"].ToString(), "", sdr["dueAmount"].ToString(), sdr["discountAmnt"].ToString(), "Due", "False", sdr["feesDesc"].ToString(), sdr["collctedBy"].ToString());
                                    dueAmount += Convert.ToDouble(sdr["dueAmount"].ToString());
                                }
                                Application.DoEvents();
                            }
                        }
                        sdr.Close();

                        // This name pass runs after each day's query over every row in the grid,
                        // so rows added on earlier days are looked up again on every later day.
                        foreach (DataGridViewRow dgv in dgvReport.Rows)
                        {
                            cmd.CommandText = "Select brrName from borrowerDetails where brrId=@brrId";
                            cmd.Parameters.AddWithValue("@brrId", dgv.Cells[2].Value.ToString());
                            sdr = cmd.ExecuteReader();
                            if (sdr.HasRows)
                            {
                                while (sdr.Read())
                                {
                                    dgv.Cells[3].Value = sdr["brrName"].ToString();
                                }
                            }
                            sdr.Close();
                        }
                        dgvReport.ClearSelection();
                    }
                    else
                    {
                        // As in the all-time member query, collate nocase makes the member id
                        // match regardless of letter case.
                        cmd.CommandText = "Select * from paymentDetails where memberId=@memberId collate nocase and feesDate=@feesDate";
                        cmd.Parameters.AddWithValue("@memberId", txtbValue.Text);
                        cmd.Parameters.AddWithValue("@feesDate", startDt);
                        sdr = cmd.ExecuteReader();
                        if (sdr.HasRows)
                        {
                            while (sdr.Read())
                            {
                                feesDate = DateTime.ParseExact(sdr["feesDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                if (sdr["isPaid"].ToString() == "True")
                                {
                                    if (sdr["isRemited"].ToString() == "True")
                                    {
                                        dgvReport.Rows.Add(dgvReport.Rows.Count + 1, feesDate, sdr["dueAmount"].ToString(), sdr["discountAmnt"].ToString(), "Paid", "True", sdr["feesDesc"].ToString(), sdr["collctedBy"].ToString());
                                        remitedAmount += Convert.ToDouble(sdr["dueAmount"].ToString());
                                    }
                                    else
                                    {
                                        dgvReport.Rows.Add(dgvReport.Rows.Count + 1, feesDate, sdr["dueAmount"].ToString(), sdr["discountAmnt"].ToString(), "Paid", "False", sdr["feesDesc"].ToString(), sdr["collctedBy"].ToString());
                                        paidAmount += Convert.ToDouble(sdr["dueAmount"].ToString());
                                        discountAmount += Convert.ToDouble(sdr["discountAmnt"].ToString());
                                    }
                                }
                                else
                                {
                                    dgvReport.Rows.Add(dgvReport.Rows.Count + 1, feesDate, sdr["dueAmount"].ToString(), sdr["discountAmnt"].ToString(), "Due", "False", sdr["feesDesc"].ToString(), sdr["collctedBy"].ToString());
                                    dueAmount += Convert.ToDouble(sdr["dueAmount"].ToString());
                                }
                                Application.DoEvents();
                            }
                            dgvReport.ClearSelection();
                        }
                        sdr.Close();
                    }
                    // Advancing by one day ends the loop once dtStart passes the end picker's
                    // date; if dtpFrom is after dtpTo, no query runs.
                    dtStart = dtStart.AddDays(1);
                }
                // For a single member the name is read once, after all days have been queried.
                if (cmbCategory.Text != "All Data")
                {
                    cmd.CommandText = "Select brrName from borrowerDetails where brrId=@brrId";
                    cmd.Parameters.AddWithValue("@brrId", txtbValue.Text);
                    sdr = cmd.ExecuteReader();
                    if (sdr.HasRows)
                    {
                        while (sdr.Read())
                        {
                            brrName = sdr["brrName"].ToString();
                        }
                    }
                    sdr.Close();
                }
            }
            // Closed only after every reader above has been closed.
            con.Close();

            lblInfo1.Visible = true;
            lblInfo2.Visible = true;
            lblInfo3.Visible = true;
            lblInfo4.Visible = true;
            // Totals are shown with the default double formatting of the current culture.
            lblInfo1.Text = "Total Paid : " + paidAmount.ToString();
            lblInfo2.Text = "Total Discount : " + discountAmount.ToString();
            lblInfo3.Text = "Total Remited : " + remitedAmount.ToString();
            lblInfo4.Text = "Total Due : " + dueAmount.ToString();

            // Column 1 holds DateTime values, so the sort is chronological across rows added by
            // separate queries; serial numbers keep the order in which rows were inserted.
            dgvReport.Sort(dgvReport.Columns[1], ListSortDirection.Ascending);
            // Only the display format changes; the cells keep their DateTime values, so sorting
            // stays chronological rather than textual.
            dgvReport.Columns[1].DefaultCellStyle.Format = "dd/MM/yyyy";
            dgvReport.ClearSelection();
        }
    }
}

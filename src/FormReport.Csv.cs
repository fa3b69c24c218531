using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ZalleVo
{
    public partial class FormReport : Form
    {
        /// <summary>
        /// Saves the grid as a CSV file. Unlike the PDF export, it needs no licence check.
        /// </summary>
        private void btnCsv_Click(object sender, EventArgs e)
        {
            if (dgvReport.Rows.Count == 0)
            {
                MessageBox.Show("No datafound !", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                SaveFileDialog viewReport = new SaveFileDialog();
                viewReport.Filter = "Csv Files (*.csv)|*.csv";
                viewReport.DefaultExt = "csv";
                viewReport.AddExtension = true;
                if (viewReport.ShowDialog() == DialogResult.OK)
                {
                    GenerateCsv(viewReport.FileName);
                    MessageBox.Show("Report save successfully.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Writes the column headers, then one line per grid row of the values as the grid shows
        /// them, so dates read dd/MM/yyyy. A value holding a comma, a quote or a line break is
        /// quoted, with its quotes doubled.
        /// </summary>
        private void GenerateCsv(string fileName)
        {
            var lines = new List<string>();
            lines.Add(string.Join(",", dgvReport.Columns.Cast<DataGridViewColumn>().Select(c => CsvValue(c.HeaderText))));
            foreach (DataGridViewRow dr in dgvReport.Rows)
            {
                lines.Add(string.Join(",", dr.Cells.Cast<DataGridViewCell>().Select(c => CsvValue(Convert.ToString(c.FormattedValue)))));
            }
            File.WriteAllLines(fileName, lines);
        }

        private static string CsvValue(string value)
        {
            if (value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) != -1)
            {
                return "\"" + value.Replace("\"", "\"\"") + "\"";
            }
            return value;
        }
    }
}

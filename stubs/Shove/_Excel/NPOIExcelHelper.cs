// Stand-in for Shove._Excel.NPOIExcelHelper (outside library Shove, not served): moves a DataTable
// to and from an Excel workbook through the NPOI package.
using System;
using System.Data;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Shove._Excel
{
    public class NPOIExcelHelper
    {
        /// <summary>
        /// Writes the table to an .xls file: a first row of the column names, then one row per data
        /// row, each value as its text.
        /// </summary>
        public static void RenderToExcel(DataTable table, string fileName)
        {
            IWorkbook workbook = new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("Sheet1");
            IRow header = sheet.CreateRow(0);
            for (int c = 0; c < table.Columns.Count; c++)
            {
                header.CreateCell(c).SetCellValue(table.Columns[c].ColumnName);
            }
            for (int r = 0; r < table.Rows.Count; r++)
            {
                IRow row = sheet.CreateRow(r + 1);
                for (int c = 0; c < table.Columns.Count; c++)
                {
                    object value = table.Rows[r][c];
                    row.CreateCell(c).SetCellValue(value == null || value == DBNull.Value ? string.Empty : value.ToString());
                }
            }
            using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(fs);
            }
        }

        /// <summary>True when a sheet of the workbook holds at least one row; false when the stream is no workbook.</summary>
        public static bool HasData(Stream excelFileStream)
        {
            IWorkbook workbook;
            try
            {
                workbook = WorkbookFactory.Create(excelFileStream);
            }
            catch (Exception)
            {
                return false;
            }
            for (int i = 0; i < workbook.NumberOfSheets; i++)
            {
                if (workbook.GetSheetAt(i).PhysicalNumberOfRows > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads sheet sheetIndex: the row headerRowIndex names the columns, the rows below it are the
        /// data, every cell as the text it shows.
        /// </summary>
        public static DataTable RenderFromExcel(Stream excelFileStream, int sheetIndex, int headerRowIndex)
        {
            IWorkbook workbook = WorkbookFactory.Create(excelFileStream);
            ISheet sheet = workbook.GetSheetAt(sheetIndex);
            DataFormatter formatter = new DataFormatter();
            DataTable table = new DataTable();
            IRow header = sheet.GetRow(headerRowIndex);
            if (header == null)
            {
                return table;
            }
            int cellCount = header.LastCellNum;
            for (int c = header.FirstCellNum; c < cellCount; c++)
            {
                ICell cell = header.GetCell(c);
                string name = cell == null ? string.Empty : formatter.FormatCellValue(cell);
                if (name.Length == 0 || table.Columns.Contains(name))
                {
                    name = "Column" + c;
                }
                table.Columns.Add(name, typeof(string));
            }
            for (int r = headerRowIndex + 1; r <= sheet.LastRowNum; r++)
            {
                IRow row = sheet.GetRow(r);
                if (row == null)
                {
                    continue;
                }
                DataRow dataRow = table.NewRow();
                for (int c = header.FirstCellNum; c < cellCount; c++)
                {
                    ICell cell = row.GetCell(c);
                    dataRow[c - header.FirstCellNum] = cell == null ? string.Empty : formatter.FormatCellValue(cell);
                }
                table.Rows.Add(dataRow);
            }
            return table;
        }
    }
}

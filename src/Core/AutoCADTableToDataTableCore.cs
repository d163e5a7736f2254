/*
 * Turns the first AutoCAD Table in the active document's selection into a DataTable with one Cell
 * at each slot, once the wrapped converter agrees that the selection can be converted.
 */
namespace com.valvotec.kdtable.Core
{
    using Autodesk.AutoCAD.ApplicationServices;
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.EditorInput;

    public class AutoCADTableToDataTableCore : IACAD2DataTable
    {
        private IACAD2DataTable converter;

        public AutoCADTableToDataTableCore(IACAD2DataTable converter)
        {
            this.converter = converter;
        }

        public bool CanConvert(SelectionSet obj, Transaction trans, OpenMode mode = OpenMode.ForRead)
        {
            return this.converter.CanConvert(obj, trans, mode);
        }

        /// <summary>
        /// 将CAD表格转换成数据表格; null when nothing is selected, the selection can't be
        /// converted, or it holds no table.
        /// </summary>
        public DataTable ToDataTable()
        {
            Document acDoc = Application.DocumentManager.MdiActiveDocument;
            PromptSelectionResult acSSPrompt = acDoc.Editor.GetSelection();
            if (acSSPrompt.Status != PromptStatus.OK)
            {
                return null;
            }
            using (Transaction acTrans = acDoc.Database.TransactionManager.StartTransaction())
            {
                if (!this.CanConvert(acSSPrompt.Value, acTrans))
                {
                    return null;
                }
                foreach (SelectedObject acSSObj in acSSPrompt.Value)
                {
                    Table table = acTrans.GetObject(acSSObj.ObjectId, OpenMode.ForRead) as Table;
                    if (table == null)
                    {
                        continue;
                    }
                    DataTable dt = new DataTable(table.NumRows, table.NumColumns);
                    for (int r = 0; r < table.NumRows; r++)
                    {
                        for (int c = 0; c < table.NumColumns; c++)
                        {
                            Cell cell = new Cell();
                            cell.Row = r;
                            cell.Column = c;
                            cell.Content = table.TextString(r, c);
                            cell.Text = Cell.Content2Text(cell.Content);
                            dt.Set(r, c, cell);
                        }
                    }
                    acTrans.Commit();
                    return dt;
                }
            }
            return null;
        }
    }
}

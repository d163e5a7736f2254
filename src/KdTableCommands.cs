/*
 * The plug-in's commands: KDTAG tags the grid lines of a drawn table with their row and column
 * numbers, KDTABLE writes out the cells of a selected AutoCAD Table.
 */
namespace com.valvotec.kdtable
{
    using Autodesk.AutoCAD.ApplicationServices;
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.EditorInput;
    using Autodesk.AutoCAD.Runtime;
    using com.valvotec.kdtable.Core;

    public class KdTableCommands
    {
        /// <summary>
        /// Prompts for the tolerance first, then for the selection; cancelling either ends the
        /// command before any transaction starts, so nothing is tagged.
        /// </summary>
        [CommandMethod("KDTAG")]
        public void TagTable()
        {
            Document acDoc = Application.DocumentManager.MdiActiveDocument;
            PromptDoubleResult mistake = acDoc.Editor.GetDouble("\n输入误差值: ");
            if (mistake.Status != PromptStatus.OK)
            {
                return;
            }
            PromptSelectionResult selection = acDoc.Editor.GetSelection();
            if (selection.Status != PromptStatus.OK)
            {
                return;
            }
            AcadLine2TableCore core = new AcadLine2TableCore(mistake.Value);
            using (Transaction trans = acDoc.Database.TransactionManager.StartTransaction())
            {
                // Every selected object is opened for write, as the lines receive their tags
                // through this transaction, and is handed to both Addobject and AddToDic.
                foreach (SelectedObject each in selection.Value)
                {
                    Entity ent = trans.GetObject(each.ObjectId, OpenMode.ForWrite) as Entity;
                    core.Addobject(ent, trans);
                    core.AddToDic(ent);
                }
                // Runs once after the loop, so it works on the whole selection; without the Commit
                // after it the changes are not kept.
                core.DataTableTo(null, 0, 1, acDoc.Database.TextStyleTableId, ObjectId.Null);
                trans.Commit();
            }
        }

        /// <summary>
        /// ToDataTable prompts its own selection; a null result, which the tests get when the
        /// selection holds no table, ends the command with a message.
        /// </summary>
        [CommandMethod("KDTABLE")]
        public void ReadTable()
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            DataTable dt = new AcadLine2TableCore().ToDataTable();
            if (dt == null)
            {
                ed.WriteMessage("\n没有找到表格 (no table found)");
                return;
            }
            // Prints each cell row by row as row,column: text, for example 0,1: Valve A for the
            // content {\T;Valve}\~A.
            for (int r = 0; r < dt.Rows; r++)
            {
                for (int c = 0; c < dt.Cols; c++)
                {
                    Cell cell = dt.Get(r, c);
                    ed.WriteMessage("\n{0},{1}: {2}", cell.Row, cell.Column, cell.Text);
                }
            }
        }
    }
}

namespace com.valvotec.kdtable.Core
{
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.EditorInput;

    /// <summary>
    /// Turns what is selected in the drawing into a DataTable.
    /// </summary>
    public interface IACAD2DataTable
    {
        DataTable ToDataTable();

        bool CanConvert(SelectionSet obj, Transaction trans, OpenMode mode = OpenMode.ForRead);
    }
}

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;

/// <summary>
/// Plays the host in the tests: puts the entities into a new drawing's model space and makes it
/// the active document.
/// </summary>
public static class Drawing
{
    public static Document Open(params Entity[] entities)
    {
        Database db = new Database();
        using (Transaction trans = db.TransactionManager.StartTransaction())
        {
            BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
            BlockTableRecord ms = (BlockTableRecord)trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
            foreach (Entity ent in entities)
            {
                ms.AppendEntity(ent);
            }
            trans.Commit();
        }
        Document doc = new Document(db);
        Application.DocumentManager.MdiActiveDocument = doc;
        return doc;
    }
}

/*
 * Gives back the id of the active drawing's block definition with a given name, looking it up in
 * the block table and adding an empty definition under that name when none exists.
 */
namespace com.valvotec.kdtable.Core
{
    using Autodesk.AutoCAD.ApplicationServices;
    using Autodesk.AutoCAD.DatabaseServices;

    public enum BzKind
    {
        CZST
    }

    public static class LocationCore
    {
        /// <summary>
        /// 取得块定义ID: the block definition named blockName in the active drawing, added empty
        /// when the drawing has none of that name.
        /// </summary>
        public static ObjectId CBDI(string dxfName, string blockName, BzKind kind)
        {
            Database acCurDb = Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
            {
                BlockTable acBlkTbl = acTrans.GetObject(acCurDb.BlockTableId, OpenMode.ForWrite) as BlockTable;
                ObjectId id;
                if (acBlkTbl.Has(blockName))
                {
                    id = acBlkTbl[blockName];
                }
                else
                {
                    BlockTableRecord acBlkTblRec = new BlockTableRecord();
                    acBlkTblRec.Name = blockName;
                    id = acBlkTbl.Add(acBlkTblRec);
                    // Registers the new record with the transaction, so it is kept only once the
                    // Commit below runs.
                    acTrans.AddNewlyCreatedDBObject(acBlkTblRec, true);
                }
                acTrans.Commit();
                return id;
            }
        }
    }
}

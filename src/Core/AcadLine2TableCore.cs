/*
 * Collects drawing entities for a table. Addobject sorts lines into two lists by orientation,
 * explodes block references into cloned parts mapped back to their source block, and keeps
 * single-line texts and multiline texts that carry hyperlinks. DataTableTo groups the collected
 * lines by endpoint coordinate within the mistake tolerance and writes a numbered X or Y tag onto
 * each line. GMistake derives the line tolerance from the general one. ToDataTable passes
 * conversion to AutoCADTableToDataTableCore, and SetToCellRef builds a cell block reference from a
 * single-line text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;

using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace com.valvotec.kdtable.Core
{
    public class AcadLine2TableCore:IACAD2DataTable
    {
        //通过线条收集矩阵的对象
        private List<Line> xlines = new List<Line>();//线的容器
        /// <summary>
        /// ChooseTableLine puts lines parallel to the X axis here, while xlines receives lines
        /// parallel to the Y axis.
        /// </summary>
        private List<Line> ylines = new List<Line>();//横线容器
        private List<MText> mtextlist = new List<MText>();
        private List<DBText> dbtextlist = new List<DBText>();
        private List<AttributeDefinition> adlist = new List<AttributeDefinition>();
        private List<AttributeReference> arlist = new List<AttributeReference>();
        /// <summary>
        /// Maps each cloned part of an exploded block to the block reference it came from; a nested
        /// block's parts map to the clone of that inner block.
        /// </summary>
        private Dictionary<Entity, BlockReference> ebdic = new Dictionary<Entity, BlockReference>();
        /// <summary>
        /// Set by the constructor; grouping compares with a strict less-than, so the parameterless
        /// constructor's zero matches no line.
        /// </summary>
        private double mistake;//定义工程误差值
        private double linemistake;//定义同点误差值
        private double mistakex;
        private double mistakey;
        private Transaction trans;
        private BlockReference currentblock;

        public AcadLine2TableCore()
        {
        }

        public AcadLine2TableCore(double mistake)
        {
            this.mistake = mistake;
            GMistake(ref xlines, ref ylines, ref this.mistake, ref mistakex, ref mistakey, ref linemistake);
        }

        /// <summary>
        /// Returns true for any selection, transaction and mode, without examining its arguments.
        /// </summary>
        public bool CanConvert(SelectionSet obj, Transaction trans, OpenMode mode = OpenMode.ForRead)
        {
            return true;
        }



        /// <summary>
        /// 分析和获得误差值
        /// </summary>
        /// <param name="xlines"></param>
        /// <param name="ylines"></param>
        /// <param name="mistake"></param>
        /// <param name="mistakex"></param>
        /// <param name="mistakey"></param>
        /// <param name="linemistake"></param>
        public static void GMistake(ref List<Line> xlines, ref List<Line> ylines, ref double mistake, ref double mistakex, ref double mistakey, ref double linemistake)
        {
            //获得线的误差值
            linemistake = mistake;
            // Keeps the line tolerance at 1 or more: mistake 0.2 gives linemistake 1 and mistakex
            // = mistakey = 0.2, while mistake 3 gives 3 for all three.
            if (mistake < 1)
            {
                linemistake = 1;
            }
            mistakex = mistake;
            mistakey = mistake;

        }

        public void AddToDic(Entity ent)
        {
            if (ent is AttributeReference)
            {
                AttributeReference ar = ent as AttributeReference;

                // Constant attributes are skipped, so only attribute references with their own
                // values are collected.
                if (!ar.IsConstant)
                {
                    arlist.Add(ar);
                }
            }
        }

        public void Addobject(Entity ent, Transaction trans)
        {

            if (ent is Line)
            {
                ChooseTableLine(ent as Line);
            }

            //存入块引用集合
            else if (ent is BlockReference)
            {
                // Exploded parts are cloned before being stored, and each clone goes back through
                // Addobject, so blocks nested inside blocks are exploded in turn.
                DBObjectCollection parts = new DBObjectCollection();
                (ent as BlockReference).Explode(parts);
                foreach (Entity _ent in parts)
                {
                    Entity copy = _ent.Clone() as Entity;
                    _ent.Dispose();
                    ebdic.Add(copy, ent as BlockReference);
                    Addobject(copy, trans);
                }
            }
            else if (ent is DBText)
            {
                dbtextlist.Add(ent as DBText);
            }
            else if (ent is MText)
            {
                // Multiline texts without hyperlinks are ignored; entity types not handled by
                // these branches are dropped.
                if (ent.Hyperlinks.Count>0)
                {
                    mtextlist.Add(ent as MText);
                }
                
            }
        }

        private void ChooseTableLine(Line line)
        {

            //故名思议就象是说图形中两东西很靠近但是不一定是点到点对上了；这条是近似的水平或垂直线
            if (line.IsHorizontalOrVertical())
            {

                //判断直线是横向的还是纵向的
                if (line.IsParallelTo(Vector3d.XAxis))
                {

                    ylines.Add(line);
                }
                else if (line.IsParallelTo(Vector3d.YAxis))
                {
                    xlines.Add(line);
                }
            }

        }

        /// <summary>
        /// 添加表格
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="fontsize"></param>
        /// <param name="fontfactor"></param>
        /// <param name="fontstyleid"></param>
        /// <param name="tablestyleid"></param>
        public void DataTableTo(DataTable dt, double fontsize, double fontfactor, ObjectId fontstyleid, ObjectId tablestyleid)
        {
            Document acDoc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;

            Database acCurDb = acDoc.Database;
            using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
            {
                //设置表格里面的样式;设置字体；设置字体样式为样式表里面建立的样式
                using (TextStyleTable acTextStyleTbl = acTrans.GetObject(fontstyleid, OpenMode.ForRead) as TextStyleTable)
                {
                    // Both grouping passes run before the tagging loops below, which write each
                    // line's TagIndex value back with an X or Y suffix.
                    AcadLine2TableCore.LineyComplete(ylines, mistake, linemistake);
                    AcadLine2TableCore.LinexComplete(xlines, mistake, linemistake);
                    foreach (var each in xlines)
                    {
                        each.SetTag(each.TagIndex().ToString() + "X", 0);
                    }
                    foreach (var each in ylines)
                    {
                        each.SetTag(each.TagIndex().ToString() + "Y", 0);
                    }
                }
                acTrans.Commit();
            }
        }


        /// <summary>
        /// 被表格添加进通过线条问题函数
        /// </summary>
        /// <param name="ylines"></param>
        /// <param name="mistake"></param>
        /// <param name="linemistake"></param>
        public static void LineyComplete(List<Line> ylines, double mistake, double linemistake)
        {
            //coloms集合
            //横行编号
            int rdindex = 0;
            //找寻市容错范围内的行
            foreach (var rd in (from the in ylines select the.EndPoint.X).Distinct().ToList())
            {
                rdindex = rdindex + 1;
                //找寻这一列内的所有行
                foreach (var vxline in ylines.Where(the => Math.Abs(the.EndPoint.X - rd) < mistake))
                {
                    // The tag is written only when the line's current index differs from the group
                    // number.
                    if (vxline.TagIndex() != rdindex)
                    {
                        vxline.SetTag(rdindex.ToString() + "Y", 0);
                    }
                }
            }
        }

        /// <summary>
        /// 被表格添加进通过线条问题函数
        /// </summary>
        /// <param name="xlines"></param>
        /// <param name="mistake"></param>
        /// <param name="linemistake"></param>
        public static void LinexComplete(List<Line> xlines, double mistake, double linemistake)
        {
            //coloms集合
            //横行编号
            int coindex = 0;
            //找寻市容错范围内的行
            foreach (var coy in (from the in xlines select (the.EndPoint.Y)).Distinct().ToList())
            {
                // Works like LineyComplete but groups by endpoint Y and uses an X suffix.
                coindex = coindex + 1;
                //找寻这一列内的所有行
                foreach (var vyline in xlines.Where(the => Math.Abs(the.EndPoint.Y - coy) < mistake))
                {
                    if (vyline.TagIndex() != coindex)
                    {
                        vyline.SetTag(coindex.ToString() + "X", 0);
                    }
                }
            }
        }

        /// <summary>
        /// 将CAD表格转换成数据表格
        /// <returns>
        /// DataTable
        /// </returns>
        /// </summary>
        public DataTable ToDataTable()
        {

            return new AutoCADTableToDataTableCore(this).ToDataTable();
        }

        /// <summary>
        /// 设置一个单元格块ID到内存数据表中
        /// </summary>
        public BlockReference SetToCellRef(Entity ent)
        {
            //使用单元格块
            BlockReference bf = new BlockReference(new Point3d(), LocationCore.CBDI("AcDbBlockReference", "单元格", BzKind.CZST));
            //获取文本的信息
            DBText dbt = ent as DBText;
            // Attribute tagged DH2; when ent is not a DBText, it keeps default values.
            AttributeDefinition att = new AttributeDefinition();
            //添加attributes
            att.Tag = "DH2";
            //从文本对象获取值

            if (dbt != null)
            {
                att.TextString = dbt.TextString;
                att.Height = dbt.Height;
                att.WidthFactor = dbt.WidthFactor;
                att.Rotation = dbt.Rotation;
                att.Thickness = dbt.Thickness;
                att.HorizontalMode = TextHorizontalMode.TextMid;
                // Centres the attribute both horizontally and vertically while copying height,
                // width factor, rotation and thickness from the text.
                att.VerticalMode = TextVerticalMode.TextVerticalMid;
                
            }
            // The attribute goes onto the block reference, which alone is returned to the caller.
            AttributeReference ar = new AttributeReference();
            ar.SetAttributeFromBlock(att, bf.BlockTransform);
            bf.AttributeCollection.AppendAttribute(ar);
            return bf;
        }


        private Point3d MTextPosition(MText mtext)
        {

            // Bottom-centre texts use their insertion point. Any other attachment uses the centre
            // of the bounding extents, or the insertion point when no extents are available.
            if (mtext.Attachment == AttachmentPoint.BottomCenter)
                return mtext.Location;
            else
                return mtext.Bounds == null ? mtext.Location : mtext.Bounds.Value.GetCenter();
        }
    }
}

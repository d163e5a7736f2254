/*
 * Tests the core on in-memory drawings: reading a selected AutoCAD Table into a DataTable, the
 * cell block reference SetToCellRef builds, the line checks and tag helpers, the tags DataTableTo
 * writes under a tolerance, and the tolerances GMistake derives.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using com.valvotec.kdtable.Core;
using Xunit;

public class CoreTest
{
    private static Line Line(double x1, double y1, double x2, double y2)
    {
        return new Line(new Point3d(x1, y1, 0), new Point3d(x2, y2, 0));
    }

    [Fact]
    public void ToDataTableReadsTheSelectedTable()
    {
        Table table = new Table();
        table.SetSize(2, 3);
        table.SetTextString(1, 2, @"{\T;Valve}\~A");
        // The line is selected along with the table, so the table has to be found among other
        // entities; cells never set read as empty text.
        Drawing.Open(Line(0, 0, 5, 0), table);

        DataTable dt = new AcadLine2TableCore().ToDataTable();

        Assert.Equal(2, dt.Rows);
        Assert.Equal(3, dt.Cols);
        Assert.Equal("Valve A", dt.Get(1, 2).Text);
    }

    [Fact]
    public void ToDataTableIsNullWithoutTable()
    {
        Drawing.Open(Line(0, 0, 5, 0));

        Assert.Null(new AcadLine2TableCore().ToDataTable());
    }

    [Fact]
    public void SetToCellRefPointsAtTheCellBlockWithTheText()
    {
        Document doc = Drawing.Open();
        AcadLine2TableCore core = new AcadLine2TableCore();

        BlockReference first = core.SetToCellRef(new DBText { TextString = "A" });
        BlockReference second = core.SetToCellRef(new DBText { TextString = "B" });

        using (Transaction trans = doc.Database.TransactionManager.StartTransaction())
        {
            Assert.Equal("单元格", ((BlockTableRecord)trans.GetObject(first.BlockTableRecord, OpenMode.ForRead)).Name);
            AttributeReference ar = (AttributeReference)trans.GetObject(first.AttributeCollection[0], OpenMode.ForRead);
            Assert.Equal(new[] { "DH2", "A" }, new[] { ar.Tag, ar.TextString });
        }
        // ObjectId compares its target, so equal ids show both references share one block
        // definition rather than a new one per call.
        Assert.Equal(first.BlockTableRecord, second.BlockTableRecord);
    }

    [Fact]
    public void LineChecksAndTagRoundTrip()
    {
        Line horizontal = Line(0, 1, 5, 1);
        Line vertical = Line(2, 0, 2, 5);
        Assert.True(horizontal.IsHorizontalOrVertical());
        Assert.True(vertical.IsHorizontalOrVertical());
        Assert.False(Line(0, 0, 3, 4).IsHorizontalOrVertical());
        // A zero-length line has both components under the tolerance while the check needs exactly
        // one, so it is false; the 3,4 line has neither.
        Assert.False(Line(1, 1, 1, 1).IsHorizontalOrVertical());
        Assert.True(horizontal.IsParallelTo(Vector3d.XAxis));
        // Worked: (5,0,0) cross (0,1,0) is (0,0,5), of length 5, which is not below 1e-6 times 5,
        // so the line is not parallel.
        Assert.False(horizontal.IsParallelTo(Vector3d.YAxis));
        Assert.True(vertical.IsParallelTo(Vector3d.YAxis));

        Assert.Equal(0, horizontal.TagIndex());
        horizontal.SetTag("3X", 0);
        // TagIndex reads the leading digits of the first hyperlink's name: 0 before any hyperlink
        // exists, 3 after 3X.
        Assert.Equal(3, horizontal.TagIndex());
    }

    [Fact]
    public void DataTableToGroupsLinesWithinTheTolerance()
    {
        Line[] lines = { Line(0, 0, 30, 0), Line(0, 10, 30.01, 10), Line(0, 20, 45, 20), Line(0, 0, 0, 20), Line(15, 0, 15, 20.02) };
        Document doc = Drawing.Open(lines);
        AcadLine2TableCore core = new AcadLine2TableCore(0.5);

        foreach (Line line in lines)
        {
            // Passes no transaction and skips AddToDic, which TagTable calls; the tags land on the
            // line objects themselves.
            core.Addobject(line, null);
        }
        core.DataTableTo(null, 0, 1, doc.Database.TextStyleTableId, ObjectId.Null);

        // The two horizontals ending at 30 and 30.01 share 2Y, the one running to 45 gets 3Y, and
        // the verticals ending at 20 and 20.02 share 2X.
        Assert.Equal(new[] { "2Y", "2Y", "3Y", "2X", "2X" }, System.Array.ConvertAll(lines, l => l.Hyperlinks[0].Name));
    }

    [Fact]
    public void GMistakeKeepsLineToleranceAtLeastOne()
    {
        System.Collections.Generic.List<Line> xlines = null, ylines = null;
        double mistake = 0.2, mistakex = 0, mistakey = 0, linemistake = 0;
        // With mistake 0.2 the line tolerance comes out 1 while both axis tolerances copy 0.2;
        // with 3 all three come out 3.
        AcadLine2TableCore.GMistake(ref xlines, ref ylines, ref mistake, ref mistakex, ref mistakey, ref linemistake);
        Assert.Equal(new[] { 1, 0.2, 0.2 }, new[] { linemistake, mistakex, mistakey });

        mistake = 3;
        AcadLine2TableCore.GMistake(ref xlines, ref ylines, ref mistake, ref mistakex, ref mistakey, ref linemistake);
        Assert.Equal(new[] { 3.0, 3, 3 }, new[] { linemistake, mistakex, mistakey });
    }
}

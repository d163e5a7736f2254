/*
 * Runs KDTAG and KDTABLE through KdTableCommands on drawings that Drawing.Open builds from the
 * given entities, checking the tags written, the stop on a cancelled prompt, and the text written
 * to the console.
 */
using System;
using System.IO;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using com.valvotec.kdtable;
using Xunit;

public class CommandTest
{
    private static Line[] Grid()
    {
        return new[] { new Line(new Point3d(0, 0, 0), new Point3d(30, 0, 0)), new Line(new Point3d(0, 0, 0), new Point3d(0, 20, 0)) };
    }

    [Fact]
    public void TagTableTagsTheSelectedLines()
    {
        Line[] grid = Grid();
        Document doc = Drawing.Open(grid);
        doc.Editor.TypedNumbers.Enqueue(0.5);

        new KdTableCommands().TagTable();

        Assert.Equal("1Y", grid[0].Hyperlinks[0].Name);
        Assert.Equal("1X", grid[1].Hyperlinks[0].Name);
    }

    [Fact]
    public void TagTableStopsWhenAPromptIsCancelled()
    {
        Line[] grid = Grid();
        Drawing.Open(grid);

        // No number is queued, so GetDouble cancels and the line keeps no hyperlink.
        new KdTableCommands().TagTable();
        Assert.Empty(grid[0].Hyperlinks);

        // Now the tolerance is given but the drawing is empty, so GetSelection fails; passing only
        // needs TagTable to return without throwing.
        Drawing.Open().Editor.TypedNumbers.Enqueue(0.5);
        new KdTableCommands().TagTable();
    }

    [Fact]
    public void ReadTableWritesEachCellOrNoTable()
    {
        Table table = new Table();
        table.SetSize(1, 2);
        table.SetTextString(0, 1, @"{\T;Valve}\~A");
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Drawing.Open(table);
            new KdTableCommands().ReadTable();
            // The unset cell prints an empty text and the formatted one prints Valve A, each line
            // opened by the newline in the format.
            Assert.Equal("\n0,0: \n0,1: Valve A", output.ToString());

            Drawing.Open();
            new KdTableCommands().ReadTable();
            // The writer still holds the first run's output, so only its end is checked.
            Assert.EndsWith("没有找到表格 (no table found)", output.ToString());
        }
        finally
        {
            Console.SetOut(console);
        }
    }
}

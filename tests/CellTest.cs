/*
 * Checks that Cell.Content2Text strips format groups and hard spaces and rejects null, and that
 * CloneMe returns a new, initialised cell of the same runtime type carrying only the layout fields
 * and Text.
 */
using System;

using com.valvotec.kdtable.Core;
using Xunit;

public class CellTest
{
    /// <summary>
    /// A subclass, so the test can see that CloneMe keeps the runtime type.
    /// </summary>
    private class DerivedCell : Cell
    {
    }

    [Fact]
    public void Content2TextDropsFormatGroupsAndHardSpaces()
    {
        Assert.Equal("AB C", Cell.Content2Text(@"{\T;AB}\~C"));
        // Two groups and a hard space: {\TT;x} gives x, \~ gives a space, {\;y} gives y.
        Assert.Equal("x y-z", Cell.Content2Text(@"{\TT;x}\~{\;y}-z"));
        Assert.Equal("plain", Cell.Content2Text("plain"));
        Assert.Throws<ArgumentNullException>(() => Cell.Content2Text(null));
    }

    [Fact]
    public void CloneMeCopiesLayoutAndTextOnly()
    {
        Cell cell = new DerivedCell { Row = 2, Column = 3, RowSpan = 2, ColSpan = 4, Left = 1, Bottom = 5, Width = 10, Height = 8, Text = "t", Rotation = 90, Content = "c", Align = 7, IsVertical = true };
        cell.Init();

        Cell copy = cell.CloneMe();

        Assert.IsType<DerivedCell>(copy);
        Assert.NotSame(cell, copy);
        Assert.True(copy.IsInit);
        Assert.Equal(new object[] { 2, 3, 2, 4, 1.0, 5.0, 10.0, 8.0, "t", 90.0 }, new object[] { copy.Row, copy.Column, copy.RowSpan, copy.ColSpan, copy.Left, copy.Bottom, copy.Width, copy.Height, copy.Text, copy.Rotation });
        Assert.Null(copy.Content);
        Assert.Equal(0, copy.Align);
        Assert.False(copy.IsVertical);
    }
}

/*
 * Checks that the KdImage and refresh resources load as Bitmap objects; xUnit runs this assembly's
 * tests one at a time, never in parallel.
 */
using System.Drawing;

using com.valvotec.kdtable.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ResourcesTest
{
    [Fact]
    public void ImagesLoadAsBitmaps()
    {
        Assert.IsType<Bitmap>(Resources.KdImage);
        Assert.IsType<Bitmap>(Resources.refresh);
    }
}

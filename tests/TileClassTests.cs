/*
 * Checks the turn cycles of three tile types without a scene: type 3 stays at turn 0, type 4
 * alternates between 0 and 1, and type 1 steps through four angles, each 90 degrees below the
 * last.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TileClassTests
{
    [Fact]
    public void RotationRules()
    {
        TileClass cross = new TileClass(3, 0, 0);
        cross.Rotate();
        Assert.Equal(0, cross.currentRotation);

        TileClass straight = new TileClass(4, 0, 0);
        straight.Rotate();
        Assert.Equal(1, straight.currentRotation);
        straight.Rotate();
        Assert.Equal(0, straight.currentRotation);

        TileClass corner = new TileClass(1, 0, 0);
        float[] angles = { 0, 270, 180, 90, 0 };
        foreach (float angle in angles)
        {
            Assert.Equal(angle, corner.GetRotation360().z);
            corner.Rotate();
        }
    }
}

using BELTEZA.Game.RPGCore.Models.Maps;
using Xunit;

namespace BELTEZA.Game.Tests.RPG;

public class MapLayerTests
{
    [Fact]
    public void LayersRunFromLowestLowerToHighestUpperAroundTheBase()
    {
        // The map commands address layers as 0 for the base, +n for the n-th upper layer and -n
        // for the n-th lower layer below the base, so layer n is Layers[LowerLayers.Count + n].
        MapLayer lower2 = new(), lower1 = new(), upper1 = new(), upper2 = new();
        var map = new Map { LowerLayers = [lower2, lower1], UpperLayers = [upper1, upper2] };

        Assert.Equal(new[] { lower2, lower1, map.BaseLayer, upper1, upper2 }, map.Layers);
        Assert.Same(lower1, map.Layers[map.LowerLayers.Count - 1]);
        Assert.Same(upper1, map.Layers[map.LowerLayers.Count + 1]);
    }

    [Fact]
    public void GetWrappedReadsCoordinatesAroundTheLayer()
    {
        var layer = new MapLayer(3, 2);

        Assert.Same(layer.Get(0, 1), layer.GetWrapped(3, -1));
        Assert.Same(layer.Get(2, 0), layer.GetWrapped(-4, 4));
        Assert.Null(layer.Get(3, 0));
        Assert.Null(new MapLayer().GetWrapped(0, 0));
    }
}

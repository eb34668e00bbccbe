/*
 * Looks up one property of a map tile for a script and stores it in a local or global variable.
 * The property can be collision, surface height, region or shape. The X and Z values pick the grid
 * column, and each layer's tile there is compared by height against Y. LocationStrategy decides
 * whether the nearest tile below, above or at any height wins. The four property flags are
 * mutually exclusive through their setters, with region selected by default. ResultIndex and
 * ResultIsLocal choose the variable that receives the value.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Map;

[JsonTypeRegistry(typeof(MapTileGetDetailsCommand), new[] { typeof(Shared.Models.Scripts.Command) })]
public class MapTileGetDetailsCommand : MapCommand, Shared.Models.Scripts.Commands.ISystemCommand
{
    // Only one property is read per execution. These defaults start with region selected.
    private bool isCollision = false;

    private bool isHeight = false;

    private bool isRegion = true;

    private bool isShape = false;

    private TileLocationStrategy locationStrategy;

    private int resultIndex;

    private bool resultIsLocal;

    private VariableOrValue x = new();

    private VariableOrValue y = new();

    private VariableOrValue z = new();

    public bool IsCollision
    {
        get => isCollision;
        set
        {
            // The check uses value, not the field, so only a change to true clears the other
            // three. Setting the active flag to false leaves none selected, and Execute then
            // writes nothing.
            if (UpdateProperty(ref isCollision, value) && value)
            {
                IsHeight = IsRegion = IsShape = false;
            }
        }
    }

    public bool IsHeight
    {
        get => isHeight;
        set
        {
            if (UpdateProperty(ref isHeight, value) && value)
            {
                IsCollision = IsRegion = IsShape = false;
            }
        }
    }

    public bool IsRegion
    {
        get => isRegion;
        set
        {
            if (UpdateProperty(ref isRegion, value) && value)
            {
                IsCollision = IsHeight = IsShape = false;
            }
        }
    }

    public bool IsShape
    {
        get => isShape;
        set
        {
            if (UpdateProperty(ref isShape, value) && value)
            {
                IsCollision = IsHeight = IsRegion = false;
            }
        }
    }

    public int ResultIndex
    {
        get => resultIndex;
        set => UpdateProperty(ref resultIndex, value);
    }

    // This is derived from ResultIsLocal, so it is excluded from JSON to avoid a second stored
    // copy.
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public bool ResultIsGlobal
    {
        get => !ResultIsLocal;
        set => ResultIsLocal = !value;
    }

    public bool ResultIsLocal
    {
        get => resultIsLocal;
        // Both names are passed because ResultIsGlobal changes whenever this does.
        set => UpdateProperty(ref resultIsLocal, value, nameof(ResultIsLocal), nameof(ResultIsGlobal));
    }

    public TileLocationStrategy LocationStrategy
    {
        get => locationStrategy;
        set => UpdateProperty(ref locationStrategy, value);
    }

    public VariableOrValue X
    {
        get => x;
        set => UpdateProperty(ref x, value);
    }

    public VariableOrValue Y
    {
        get => y;
        set => UpdateProperty(ref y, value);
    }

    public VariableOrValue Z
    {
        get => z;
        set => UpdateProperty(ref z, value);
    }

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string HelpTopic => "Commands/Get Tile Information";

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Get Tile Information";

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => MapTileGetDetailsCommandOrder;

    public override void Execute(object parameter)
    {
        // Y is the vertical coordinate. X and Z are truncated to ints below, so 2.7 gives column 2
        // and -0.5 gives 0.
        var v = new Vector3D(X.EvaluateFloatingPoint((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables), Y.EvaluateFloatingPoint((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables), Z.EvaluateFloatingPoint((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables));
        var map = (GameAgent.SceneEngine.Current as ISceneMapRendering)?.MapRenderAgent?.Map;
        if (map is not null)
        {
            // Best-match state across layers. bestDistance starts at MaxValue so the first
            // qualifying tile is always accepted.
            Tile bestTile = null;
            var bestHeight = 0f;
            var bestDistance = float.MaxValue;
            foreach (var layer in map.Layers)
            {
                // Empty tiles and null tiles are skipped, so a layer with nothing at this column
                // never competes.
                var tile = layer.GetWrapped((int)v.X, (int)v.Z);
                if (tile is not null && !tile.IsEmpty)
                {
                    // The height is computed from the map's tileset and the layer's base height.
                    // The same value is both compared and reported when IsHeight is set.
                    var height = tile.CalculateHeight(RPGAgent.Database.Tilesets.GetValueAtIndexOrDefault(map.TilesetIndex), layer.BaseHeight);
                    switch (LocationStrategy)
                    {
                        // Down accepts only tiles strictly below Y. With Y = 3 and tile heights 1
                        // and 2.5, it picks 2.5 (distance 0.5).
                        case TileLocationStrategy.Down:
                            if (height < v.Y && v.Y - height < bestDistance)
                            {
                                bestDistance = (v.Y - height);
                                bestTile = tile;
                                bestHeight = height;
                            }
                            break;
                        // Up accepts only tiles strictly above Y. With Y = 3 and tile heights 4
                        // and 6, it picks 4 (distance 1).
                        case TileLocationStrategy.Up:
                            if (height > v.Y && height - v.Y < bestDistance)
                            {
                                bestDistance = (height - v.Y);
                                bestTile = tile;
                                bestHeight = height;
                            }
                            break;
                        // Closest accepts either side. Because the comparison is strict, the first
                        // layer in map.Layers keeps a tie, such as heights 2 and 4 around Y = 3. A
                        // strategy not listed here leaves bestTile null, so no variable is
                        // written.
                        case TileLocationStrategy.Closest:
                            if (Math.Abs(height - v.Y) < bestDistance)
                            {
                                bestDistance = Math.Abs(height - v.Y);
                                bestTile = tile;
                                bestHeight = height;
                            }
                            break;
                    }
                }
            }
            // If no tile qualifies, the result variable is left untouched rather than cleared.
            if (bestTile is not null && !bestTile.IsEmpty)
            {
                // The result goes to the script's local variables or to the global variables, at
                // ResultIndex. If GetVariable returns null, nothing is written.
                var variable = GetVariable(ResultIsLocal ? (parameter as ILocalDataSource)?.Variables : GameAgent.GlobalData.Variables, ResultIndex);
                if (variable is not null)
                {
                    if (IsCollision)
                    {
                        var tilesetDetails = RPGAgent.Database.Tilesets.GetValueAtIndexOrDefault(map.TilesetIndex);
                        var collisionValue = 0;
                        // The collision value is the maximum over the tile's four corners. A
                        // corner counts only when its source index falls inside AllSlots and that
                        // slot's CollisionTypes has an entry for the corner's value. If no corner
                        // counts, the result is 0. For example, corner collision values 0, 2, 1
                        // and a missing entry give 2.
                        if (bestTile.NorthwestSource >= 0 && bestTile.NorthwestSource < tilesetDetails.AllSlots.Count)
                        {
                            var sourceSlot = tilesetDetails.AllSlots[bestTile.NorthwestSource];
                            if (sourceSlot.CollisionTypes.ContainsKey(bestTile.Northwest))
                            {
                                collisionValue = Math.Max(collisionValue, sourceSlot.CollisionTypes[bestTile.Northwest]);
                            }
                        }
                        if (bestTile.NortheastSource >= 0 && bestTile.NortheastSource < tilesetDetails.AllSlots.Count)
                        {
                            var sourceSlot = tilesetDetails.AllSlots[bestTile.NortheastSource];
                            if (sourceSlot.CollisionTypes.ContainsKey(bestTile.Northeast))
                            {
                                collisionValue = Math.Max(collisionValue, sourceSlot.CollisionTypes[bestTile.Northeast]);
                            }
                        }
                        if (bestTile.SouthwestSource >= 0 && bestTile.SouthwestSource < tilesetDetails.AllSlots.Count)
                        {
                            var sourceSlot = tilesetDetails.AllSlots[bestTile.SouthwestSource];
                            if (sourceSlot.CollisionTypes.ContainsKey(bestTile.Southwest))
                            {
                                collisionValue = Math.Max(collisionValue, sourceSlot.CollisionTypes[bestTile.Southwest]);
                            }
                        }
                        if (bestTile.SoutheastSource >= 0 && bestTile.SoutheastSource < tilesetDetails.AllSlots.Count)
                        {
                            var sourceSlot = tilesetDetails.AllSlots[bestTile.SoutheastSource];
                            if (sourceSlot.CollisionTypes.ContainsKey(bestTile.Southeast))
                            {
                                collisionValue = Math.Max(collisionValue, sourceSlot.CollisionTypes[bestTile.Southeast]);
                            }
                        }
                        variable.Set(collisionValue);
                    }
                    else if (IsHeight)
                    {
                        variable.Set(bestHeight);
                    }
                    else if (IsRegion)
                    {
                        variable.Set(bestTile.Region);
                    }
                    else if (IsShape)
                    {
                        variable.Set(bestTile.Shape);
                    }
                }
            }
        }
    }
}

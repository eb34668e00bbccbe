/*
 * Runs a map script through the base handler each tick, and once it is no longer running invokes
 * ContinueWith and then clears it.
 */
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Models.Scripts;

namespace BELTEZA.Game.RPGCore.Models.Scripts;

public class MapScriptHandler : ScriptHandler<Map>
{
    public Action ContinueWith { get; set; }

    public MapScriptHandler(Map instance, object source) :
        base(instance, source)
    {
    }

    public override void Update(TimeSpan interval, TimeSpan total)
    {
        // The base update runs first, so IsRunning reflects this tick.
        base.Update(interval, total);

        if (!IsRunning)
        {
            ContinueWith?.Invoke();
            ContinueWith = null;
        }
    }
}

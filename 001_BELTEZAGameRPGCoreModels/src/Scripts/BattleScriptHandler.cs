/*
 * Runs battle scripts through the base handler; once an update finds no script running, it invokes
 * ContinueWith a single time and clears it so it cannot fire again.
 */
using System;
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.Shared.Models.Scripts;

namespace BELTEZA.Game.RPGCore.Models.Scripts;

public class BattleScriptHandler(IBattleManager instance, object? source) : ScriptHandler<IBattleManager>(instance, source)
{
    public Action? ContinueWith { get; set; }

    public override void Update(TimeSpan interval, TimeSpan total)
    {
        base.Update(interval, total);
        if (IsRunning is not true)
        {
            ContinueWith?.Invoke();
            ContinueWith = null;
        }
    }
}

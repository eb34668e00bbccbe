/*
 * Names an observable set of global scripts, adding nothing to ObservableDatabaseSet.
 */
using BELTEZA.Game.Shared.Models.Scripts;

namespace BELTEZA.Game.Shared.Models.Database.System;

public class ScriptDatabase : ObservableDatabaseSet<GlobalScript>
{
}

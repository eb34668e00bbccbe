/*
 * Names an observable set of functions, adding nothing to ObservableDatabaseSet.
 */
using BELTEZA.Game.Shared.Models.Scripts;

namespace BELTEZA.Game.Shared.Models.Database.System;

public class FunctionDatabase : ObservableDatabaseSet<Function>
{
}

/*
 * Declares one method returning lists of strings keyed by Type.
 */
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.Shared.Models.Natives
{
    public interface ITemplatedModel
    {
        // Object Type / Properties
        Dictionary<Type, List<string>> GetTemplatedProperties();
    }
}

using BELTEZA.Game.Shared.Attributes;

namespace BELTEZA.Game.Shared.Models.Scripts
{
    /// <summary>
    /// A script kept in the game database's script list rather than on a particular object.
    /// </summary>
    [JsonTypeRegistry(typeof(GlobalScript), typeof(Script))]
    public class GlobalScript : Script
    {
    }
}

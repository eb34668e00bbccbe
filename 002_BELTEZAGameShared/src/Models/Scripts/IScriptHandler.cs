/*
 * Exposes a ScriptHandler through a single read-only property.
 */
namespace BELTEZA.Game.Shared.Models.Scripts
{
    public interface IScriptHandler
    {
        ScriptHandler ScriptHandler { get; }
    }
}

/*
 * Common base type shared by every scene transition in this folder.
 */
namespace BELTEZA.Game.Shared.Models.Transitions.Scene;

public abstract class BaseSceneTransition : BaseTransition
{
}

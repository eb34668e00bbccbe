/*
 * Adds no members; all behaviour comes from BaseListControl.
 */
namespace BELTEZA.Game.Shared.Models.Controls;

public class SelectionListControl : BaseListControl, ISelectionListControl
{
}

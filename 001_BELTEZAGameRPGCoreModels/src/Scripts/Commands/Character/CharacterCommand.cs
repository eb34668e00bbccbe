/*
 * Base class for commands that act on one actor through Target. It fixes their category, editor
 * color and group order, and gives sort-order constants that place subclasses within the character
 * group.
 */
using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.Shared.Models.Natives;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Character;

public abstract class CharacterCommand : RPGCommand
{
	protected const int ChangeStatisticCommandOrder = 0;

	protected const int ChangeStatusCommandOrder = 1;

	protected const int RestoreCharacterCommandOrder = 2;

	protected const int ChangeClassCommandOrder = 3;

	/// <summary>
	/// New commands start out pointing at a party-member reference. Subclasses resolve it with
	/// GetActor and skip their work when the result is not an IStatisticsContainer.
	/// </summary>
	private ActorReference target = new ActorReference() { IsPartyMember = true };

	public ActorReference Target { get => target; set => UpdateProperty(ref target, value); }

	[Newtonsoft.Json.JsonIgnore]
	[JsonIgnore]
	public override string Category => CharacterGroup;

	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override Color EditorColor { get; } = new Color(179, 136, 255);

	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override int GroupOrder => CharacterGroupOrder;
}

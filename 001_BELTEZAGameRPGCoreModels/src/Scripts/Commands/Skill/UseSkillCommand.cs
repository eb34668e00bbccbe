/*
 * Uses the skill in a resolved skill slot on one resolved hero, and can record whether that
 * succeeded in a local or global switch. Both references are resolved against the parameter when
 * it is an ILocalDataSource.
 */
using Newtonsoft.Json;

using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.ModelReference;
using BELTEZA.Game.RPGCore.Models.Skills;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;

using JsonSystemIgnore = System.Text.Json.Serialization.JsonIgnoreAttribute;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Skill;

[JsonTypeRegistry(typeof(UseSkillCommand), typeof(Command))]
public class UseSkillCommand :
    SkillCommand,
    ISystemCommand
{
    #region Properties

    public SkillSlotModelReference SkillSlot
    {
        get => skillSlot;
        set => UpdateProperty(ref skillSlot, value);
    }

    public int ResultIndex
    {
        get => resultIndex;
        set => UpdateProperty(ref resultIndex, value);
    }

    [JsonIgnore]
    [JsonSystemIgnore]
    public bool ResultIsGlobal
    {
        get => !ResultIsLocal;
        set => ResultIsLocal = !value;
    }

    public bool ResultIsLocal
    {
        get => resultIsLocal;
        // Both names are raised because ResultIsGlobal is derived from the same field.
        set => UpdateProperty(ref resultIsLocal, value, nameof(ResultIsLocal), nameof(ResultIsGlobal));
    }

    public bool StoreResults
    {
        get => storeResults;
        set => UpdateProperty(ref storeResults, value);
    }

    public HeroModelReference Target
    {
        get => target;
        set => UpdateProperty(ref target, value);
    }

    #endregion Properties

    #region Fields

    private SkillSlotModelReference skillSlot = new SkillSlotModelReference();

    private int resultIndex;

    private bool resultIsLocal;

    private bool storeResults;

    private HeroModelReference target = new HeroModelReference();

    [JsonIgnore]
    [JsonSystemIgnore]
    public override string HelpTopic => "Command/Use Skill";

    [JsonIgnore]
    [JsonSystemIgnore]
    public override string Name => "Use Skill";

    [JsonIgnore]
    [JsonSystemIgnore]
    public override int SortOrder => UseSkillOrder;

    #endregion Fields


    #region Methods

    public override void Execute(object parameter)
    {
        // Target Hero
        var hero = Target?.
            Get<IHero>(parameter as ILocalDataSource);

        // Skill Slot
        var slot = SkillSlot?.
            Get<SkillSlot>(parameter as ILocalDataSource);

        // The result starts as false, so a missing hero or slot stores false instead of skipping
        // the switch write.
        var result = false;

        if (hero is not null &&
            slot is not null)
        {
            // The single hero is wrapped in a one-element array because the skill manager applies
            // the skill to a party.
            result = RPGAgent.SkillManager.
                UseOnParty(slot, new[] { hero });
        }

        // Store result in Switch
        if (StoreResults)
        {
            // Local results go to the parameter's switches, and global results go to
            // GameAgent.GlobalData.
            var container = ResultIsLocal ?
                (parameter as ILocalDataSource)?.Switches :
                GameAgent.GlobalData.Switches;

            SetSwitch(container, ResultIndex, result);
        }
    }

    #endregion Methods
}

/*
 * Holds the battle scene's configuration as observable properties: formulas stored as strings,
 * scripts, music and sounds, enter and exit transitions, user-interface IDs, action-sequence
 * values and the victory and defeat condition collections. Every setter writes through
 * Observable's UpdateProperty, directly or, for IsTurnBasedBattle, by way of IsCounterBasedBattle.
 * Reference-typed fields other than strings start as fresh instances, so reading them on a new
 * object does not hit null. The one link between properties is the battle mode: IsTurnBasedBattle
 * has no storage and is always the inverse of IsCounterBasedBattle, whose setter reports both
 * names.
 */
using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Transitions.Scene;

namespace BELTEZA.Game.RPGCore.Models.Database.System.Scenes
{
    public class SceneBattleDatabase : Observable
    {
        #region Properties

        /// <summary>
        /// Starts as an empty ActionSequenceResult rather than null, so ActionResult can be read
        /// before anything assigns it.
        /// </summary>
        private ActionSequenceResult actionResult = new();
        public ActionSequenceResult ActionResult
        {
            get => this.actionResult;
            set => UpdateProperty(ref this.actionResult, value);
        }

        /// <summary>
        /// Doodads and entities both default to visible; the two flags are separate, so hiding one
        /// leaves the other shown.
        /// </summary>
        private bool areDoodadsVisible = true;
        public bool AreDoodadsVisible
        {
            get => this.areDoodadsVisible;
            set => UpdateProperty(ref this.areDoodadsVisible, value);
        }

        private bool areEntitiesVisible = true;
        public bool AreEntitiesVisible
        {
            get => this.areEntitiesVisible;
            set => UpdateProperty(ref this.areEntitiesVisible, value);
        }

        /// <summary>
        /// Both interface IDs stay Guid.Empty until assigned; no interface is created or chosen
        /// here.
        /// </summary>
        private Guid battleCommandsUserInterfaceID;
        public Guid BattleCommandsUserInterfaceID
        {
            get => this.battleCommandsUserInterfaceID;
            set => UpdateProperty(ref this.battleCommandsUserInterfaceID, value);
        }

        private Guid battleOverlayUserInterfaceID;
        public Guid BattleOverlayUserInterfaceID
        {
            get => this.battleOverlayUserInterfaceID;
            set => UpdateProperty(ref this.battleOverlayUserInterfaceID, value);
        }

        /// <summary>
        /// Defaults to zero, so there is no camera setup time unless one is configured.
        /// </summary>
        private TimeSpan cameraSetupDuration = TimeSpan.Zero;
        public TimeSpan CameraSetupDuration
        {
            get => this.cameraSetupDuration;
            set => UpdateProperty(ref this.cameraSetupDuration, value);
        }

        /// <summary>
        /// The formula properties hold text rather than numbers and start null, except the target
        /// maximum; whatever evaluates them has to handle the unset case.
        /// </summary>
        private string coolDownFormula;
        public string CoolDownFormula
        {
            get => this.coolDownFormula;
            set => UpdateProperty(ref this.coolDownFormula, value);
        }

        private string counterBasedBattleCounterIncrementFormula;
        public string CounterBasedBattleCounterIncrementFormula
        {
            get => this.counterBasedBattleCounterIncrementFormula;
            set => UpdateProperty(ref this.counterBasedBattleCounterIncrementFormula, value);
        }

        /// <summary>
        /// Assigning a bool literal compiles only because SwitchOrValue converts implicitly from
        /// bool; both pause settings start true.
        /// </summary>
        private SwitchOrValue counterBasedBattlePauseDuringAnimation = true;
        public SwitchOrValue CounterBasedBattlePauseDuringAnimation
        {
            get => this.counterBasedBattlePauseDuringAnimation;
            set => UpdateProperty(ref this.counterBasedBattlePauseDuringAnimation, value);
        }

        private SwitchOrValue counterBasedBattlePauseDuringInput = true;
        public SwitchOrValue CounterBasedBattlePauseDuringInput
        {
            get => this.counterBasedBattlePauseDuringInput;
            set => UpdateProperty(ref this.counterBasedBattlePauseDuringInput, value);
        }

        private string counterBasedBattleTargetFormula;
        public string CounterBasedBattleTargetFormula
        {
            get => this.counterBasedBattleTargetFormula;
            set => UpdateProperty(ref this.counterBasedBattleTargetFormula, value);
        }

        /// <summary>
        /// Unlike the other formulas this one has a default, the text "100", so the counter target
        /// maximum is set even when nothing is configured.
        /// </summary>
        private string counterBasedBattleTargetMaximumFormula = "100";
        public string CounterBasedBattleTargetMaximumFormula
        {
            get => this.counterBasedBattleTargetMaximumFormula;
            set => UpdateProperty(ref this.counterBasedBattleTargetMaximumFormula, value);
        }

        /// <summary>
        /// Defeat and victory conditions each get their own empty collection, so adding a condition
        /// to one never affects the other.
        /// </summary>
        private BattleConditionCollection defeatConditions = new();
        public BattleConditionCollection DefeatConditions
        {
            get => this.defeatConditions;
            set => UpdateProperty(ref this.defeatConditions, value);
        }

        /// <summary>
        /// Each Music, Script and Sound field gets its own new instance, so defeat, victory, start
        /// and escape never share one object by default.
        /// </summary>
        private Music defeatMusic = new();
        public Music DefeatMusic
        {
            get => this.defeatMusic;
            set => UpdateProperty(ref this.defeatMusic, value);
        }

        private Script defeatScript = new();
        public Script DefeatScript
        {
            get => this.defeatScript;
            set => UpdateProperty(ref this.defeatScript, value);
        }

        private Sound encounterSoundEffect = new();
        public Sound EncounterSoundEffect
        {
            get => this.encounterSoundEffect;
            set => UpdateProperty(ref this.encounterSoundEffect, value);
        }

        /// <summary>
        /// The hero and enemy action-sequence values, including the removal ones, default to 0;
        /// VictoryActionSequence is the exception and starts at -1.
        /// </summary>
        private int enemyActionSequence;
        public int EnemyActionSequence
        {
            get => this.enemyActionSequence;
            set => UpdateProperty(ref this.enemyActionSequence, value);
        }

        private int enemyRemovalActionSequence;
        public int EnemyRemovalActionSequence
        {
            get => this.enemyRemovalActionSequence;
            set => UpdateProperty(ref this.enemyRemovalActionSequence, value);
        }

        /// <summary>
        /// Typed as BaseSceneTransition so any transition subclass can be assigned; entry defaults
        /// to a fade-in and exit to a fade-out.
        /// </summary>
        private BaseSceneTransition enterTransition = new FadeInSceneTransition();
        public BaseSceneTransition EnterTransition
        {
            get => this.enterTransition;
            set => UpdateProperty(ref this.enterTransition, value);
        }

        private Script escapeScript = new();
        public Script EscapeScript
        {
            get => this.escapeScript;
            set => UpdateProperty(ref this.escapeScript, value);
        }

        private BaseSceneTransition exitTransition = new FadeOutSceneTransition();
        public BaseSceneTransition ExitTransition
        {
            get => this.exitTransition;
            set => UpdateProperty(ref this.exitTransition, value);
        }

        /// <summary>
        /// Starts null like StatisticForCounter; no default text is supplied.
        /// </summary>
        private string failureMessage;
        public string FailureMessage
        {
            get => this.failureMessage;
            set => UpdateProperty(ref this.failureMessage, value);
        }

        private int heroActionSequence;
        public int HeroActionSequence
        {
            get => this.heroActionSequence;
            set => UpdateProperty(ref this.heroActionSequence, value);
        }

        private int heroRemovalActionSequence;
        public int HeroRemovalActionSequence
        {
            get => this.heroRemovalActionSequence;
            set => UpdateProperty(ref this.heroRemovalActionSequence, value);
        }

        private string initialFormula;
        public string InitialFormula
        {
            get => this.initialFormula;
            set => UpdateProperty(ref this.initialFormula, value);
        }

        /// <summary>
        /// Counter-based is the default mode, which makes IsTurnBasedBattle start false.
        /// </summary>
        private bool isCounterBasedBattle = true;
        public bool IsCounterBasedBattle
        {
            get => this.isCounterBasedBattle;
            // Passes both property names because IsTurnBasedBattle has no field of its own and
            // changes whenever this flag does.
            set => UpdateProperty(ref this.isCounterBasedBattle, value, nameof(IsCounterBasedBattle), nameof(IsTurnBasedBattle));
        }

        /// <summary>
        /// These three flags are independent and all start false; nothing here stops more than one
        /// of them from being true at once.
        /// </summary>
        private bool isCurrentMapBased = false;
        public bool IsCurrentMapBased
        {
            get => this.isCurrentMapBased;
            set => UpdateProperty(ref this.isCurrentMapBased, value);
        }

        private bool isExternalMapBased = false;
        public bool IsExternalMapBased
        {
            get => this.isExternalMapBased;
            set => UpdateProperty(ref this.isExternalMapBased, value);
        }

        private bool isHeroPositionUpdatedPostBattle = false;
        public bool IsHeroPositionUpdatedPostBattle
        {
            get => this.isHeroPositionUpdatedPostBattle;
            set => UpdateProperty(ref this.isHeroPositionUpdatedPostBattle, value);
        }

        private bool isRetargetingEnabled = true;
        public bool IsRetargetingEnabled
        {
            get => this.isRetargetingEnabled;
            set => UpdateProperty(ref this.isRetargetingEnabled, value);
        }

        /// <summary>
        /// Derived purely from isCounterBasedBattle: setting this to true stores false there
        /// through IsCounterBasedBattle's setter, so both names are reported from that one place
        /// and no second field can drift out of step.
        /// </summary>
        public bool IsTurnBasedBattle
        {
            get => !this.isCounterBasedBattle;
            set => this.IsCounterBasedBattle = !value;
        }

        private bool isUserInterfaceBased = false;
        public bool IsUserInterfaceBased
        {
            get => this.isUserInterfaceBased;
            set => UpdateProperty(ref this.isUserInterfaceBased, value);
        }

        private Music music = new();
        public Music Music
        {
            get => this.music;
            set => UpdateProperty(ref this.music, value);
        }

        /// <summary>
        /// RememberMusic starts true and the return fade-in at one second; nothing here ties the
        /// fade-in to whether music is remembered.
        /// </summary>
        private bool rememberMusic = true;
        public bool RememberMusic
        {
            get => this.rememberMusic;
            set => UpdateProperty(ref this.rememberMusic, value);
        }

        private TimeSpan returnMusicFadeIn = TimeSpan.FromSeconds(1);
        public TimeSpan ReturnMusicFadeIn
        {
            get => this.returnMusicFadeIn;
            set => UpdateProperty(ref this.returnMusicFadeIn, value);
        }

        private Script startScript = new();
        public Script StartScript
        {
            get => this.startScript;
            set => UpdateProperty(ref this.startScript, value);
        }

        /// <summary>
        /// Stored as text and null until set.
        /// </summary>
        private string statisticForCounter;
        public string StatisticForCounter
        {
            get => this.statisticForCounter;
            set => UpdateProperty(ref this.statisticForCounter, value);
        }

        /// <summary>
        /// The field is named selectionAnimation but exposed as TargetingAnimation, so search for
        /// both names when tracing its use.
        /// </summary>
        private int selectionAnimation;
        public int TargetingAnimation
        {
            get => this.selectionAnimation;
            set => UpdateProperty(ref this.selectionAnimation, value);
        }

        /// <summary>
        /// The turn-order formulas start null and sit alongside the counter-based ones; nothing
        /// here clears either set when the battle mode flips.
        /// </summary>
        private string turnBasedBattleOrderFormula;
        public string TurnBasedBattleOrderFormula
        {
            get => this.turnBasedBattleOrderFormula;
            set => UpdateProperty(ref this.turnBasedBattleOrderFormula, value);
        }

        private string turnBasedBattleOrderReductionFormula;
        public string TurnBasedBattleOrderReductionFormula
        {
            get => this.turnBasedBattleOrderReductionFormula;
            set => UpdateProperty(ref this.turnBasedBattleOrderReductionFormula, value);
        }

        /// <summary>
        /// Defaults to true through SwitchOrValue's implicit conversion from bool.
        /// </summary>
        private SwitchOrValue turnBasedBattleUseRounds = true;
        public SwitchOrValue TurnBasedBattleUseRounds
        {
            get => this.turnBasedBattleUseRounds;
            set => UpdateProperty(ref this.turnBasedBattleUseRounds, value);
        }

        /// <summary>
        /// Starts at -1 while the other action-sequence values start at 0, so code reading it must
        /// allow for the negative default.
        /// </summary>
        private int victoryActionSequence = -1;
        public int VictoryActionSequence
        {
            get => this.victoryActionSequence;
            set => UpdateProperty(ref this.victoryActionSequence, value);
        }

        private BattleConditionCollection victoryConditions = new();
        public BattleConditionCollection VictoryConditions
        {
            get => this.victoryConditions;
            set => UpdateProperty(ref this.victoryConditions, value);
        }

        private Music victoryMusic = new();
        public Music VictoryMusic
        {
            get => this.victoryMusic;
            set => UpdateProperty(ref this.victoryMusic, value);
        }

        private Script victoryScript = new();
        public Script VictoryScript
        {
            get => this.victoryScript;
            set => UpdateProperty(ref this.victoryScript, value);
        }

        private string warmUpFormula;
        public string WarmUpFormula
        {
            get => this.warmUpFormula;
            set => UpdateProperty(ref this.warmUpFormula, value);
        }

        #endregion Properties
    }
}

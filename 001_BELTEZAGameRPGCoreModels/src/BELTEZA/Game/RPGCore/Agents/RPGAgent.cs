/*
 * Holds the RPG layer's global services as static properties. Reset assigns every manager from the
 * composer, re-enables controls and publishes the party as the game's global data.
 * SetupCameraDefaults copies the configured parameters onto the party camera. Reset must run
 * before SetupCameraDefaults, which dereferences Party, and CoreParameters must also be assigned
 * by then.
 */
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Agents.Inventory;
using BELTEZA.Game.RPGCore.Agents.Shops;
using BELTEZA.Game.RPGCore.Agents.Skills;
using BELTEZA.Game.RPGCore.Agents.StatusEffects;
using BELTEZA.Game.RPGCore.Core;
using BELTEZA.Game.RPGCore.Models.Agents;
using BELTEZA.Game.RPGCore.Models.Statistics.Providers;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Database;

namespace BELTEZA.Game.RPGCore.Agents
{
    public static class RPGAgent
    {
        //
        // Fields: Public
        //
        public static IBattleManager BattleManager { get; private set; }
        /// <summary>
        /// The only publicly settable member; Reset does not assign it.
        /// </summary>
        public static RPGCoreParameters CoreParameters { get; set; }
        public static IInventoryManager InventoryManager { get; private set; }
        public static IParty Party { get; private set; }
        public static IShopManager ShopManager { get; private set; }
        public static ISkillManager SkillManager { get; private set; }
        public static IStatusEffectManager StatusEffectManager { get; private set; }
        //
        // Calculated Fields: Public
        //
        public static Models.Database.RPGDatabase Database => GameAgent.Database as Models.Database.RPGDatabase;
        //
        // Methods: Public
        //
        public static void Reset()
        {
            GameAgent.DisableControls = false;

            // Each manager is reassigned from CreateNew, so references taken before a Reset keep
            // pointing at the old objects.
            BattleManager = GameAgent.Composer.CreateNew<IBattleManager>();
            InventoryManager = GameAgent.Composer.CreateNew<IInventoryManager>();
            Party = GameAgent.Composer.CreateNew<IParty>();
            ShopManager = GameAgent.Composer.CreateNew<IShopManager>();
            SkillManager = GameAgent.Composer.CreateNew<ISkillManager>();
            StatusEffectManager = GameAgent.Composer.CreateNew<IStatusEffectManager>();

            // Set after Party is replaced so the global data refers to the new party.
            GameAgent.GlobalData = Party;
        }
        public static void SetupCameraDefaults()
        {
            Party.Camera.Is2DContained = CoreParameters.Use2DConstraints;
            Party.Camera.Is3D = CoreParameters.Use3D;
            Party.Camera.IsOrthographic = CoreParameters.UseOrthographicProjection;
            Party.Camera.IsFirstPersonMode = CoreParameters.IsFirstPersonMode;
            Party.Camera.Distance = CoreParameters.RelativeDistance;
            // The factor is π/180 and turns the degree defaults into radians: pitch 120 and yaw
            // 270 become about 2.094 and 4.712.
            Party.Camera.Rotation = CoreParameters.PitchYawRoll.Scale(0.017453292f);
            Party.Camera.FieldOfView = MathAgent.ConvertDegreesToRadians(CoreParameters.FieldOfViewDefault, true);
            Party.Camera.RenderDistance = CoreParameters.RenderDistanceDefault;
            Party.Camera.Scale = CoreParameters.Scale;
            Party.Camera.FogEnabled = CoreParameters.FogEnabled;
            Party.Camera.FogStart = CoreParameters.FogStart;
            Party.Camera.FogEnd = CoreParameters.FogEnd;
            Party.Camera.FogHeightFallOff = CoreParameters.FogHeightFallOff;
            Party.Camera.FogHeightStart = CoreParameters.FogHeightStart;
        }
    }
}

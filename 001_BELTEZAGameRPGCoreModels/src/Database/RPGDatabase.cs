using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.RPGCore.Models.Characters;
using BELTEZA.Game.RPGCore.Models.Database.Battles;
using BELTEZA.Game.RPGCore.Models.Database.Characters;
using BELTEZA.Game.RPGCore.Models.Database.Enemies;
using BELTEZA.Game.RPGCore.Models.Database.Items;
using BELTEZA.Game.RPGCore.Models.Database.Maps;
using BELTEZA.Game.RPGCore.Models.Database.Skills;
using BELTEZA.Game.RPGCore.Models.Database.Statistics;
using BELTEZA.Game.RPGCore.Models.Database.System;
using BELTEZA.Game.RPGCore.Models.Enemies;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Skills;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Database;
using BELTEZA.Game.Shared.Models.Database.System;
using System;

namespace BELTEZA.Game.RPGCore.Models.Database
{
    /// <summary>
    /// Defines an rpg database
    /// </summary>
    [JsonTypeRegistry(typeof(RPGDatabase), typeof(GameDatabase))]
    public class RPGDatabase : GameDatabase
    {
        /// <summary>
        /// Gets or sets the current version we're on
        /// </summary>
        public static Version CurrentVersion = new Version(1, 0, 0, 6);

        /// <summary>
        /// Gets the version
        /// </summary>
        public Version Version => CurrentVersion;

        /// <summary>
        /// Gets or sets the tile dimension
        /// </summary>
        public int TileDimension { get; set; } = 48;

        /// <summary>
        /// A parameterless constructor that adds no defaults, so a deserialized database keeps only
        /// the entries it was saved with.
        /// </summary>
        public RPGDatabase()
        {
            
        }

        /// <summary>
        /// Initializes the database
        /// </summary>
        public override void Initialize()
        {
            // Add defaults
            Characters.Items.Add(new Character());
            // Initialize adds one default character and one default tileset on top of whatever the
            // lists already hold, so calling it twice adds a second pair.
            Tilesets.Items.Add(new Tileset());

            // This replaces any key mapping already set with the default one.
            VirtualKeyMapping = VirtualKeyMappingDatabase.GetDefault();
        }

        /// <summary>
        /// Gets or sets the action sequences
        /// </summary>
        public ActionSequenceDatabase ActionSequences { get; set; } = new ActionSequenceDatabase();

        /// <summary>
        /// Gets or sets the battle backdrops
        /// </summary>
        public BattleBackdropDatabase BattleBackdrops { get; set; } = new BattleBackdropDatabase();

        /// <summary>
        /// Gets or sets the battle poses
        /// </summary>
        public BattlePoseDatabase BattlePoses { get; set; } = new BattlePoseDatabase();

        /// <summary>
        /// Gets or sets the characters
        /// </summary>
        public CharacterDatabase Characters { get; set; } = new CharacterDatabase();

        /// <summary>
        /// Gets or sets the character expressions
        /// </summary>
        public CharacterExpressionDatabase CharacterExpressions { get; set; } = new CharacterExpressionDatabase();

        /// <summary>
        /// Gets or sets the classes
        /// </summary>
        public ClassDatabase Classes { get; set; } = new ClassDatabase();

        /// <summary>
        /// Gets or sets the doodads
        /// </summary>
        public DoodadDatabase Doodads { get; set; } = new DoodadDatabase();

        /// <summary>
        /// Gets or sets the enemies
        /// </summary>
        public EnemyDatabase Enemies { get; set; } = new EnemyDatabase();

        /// <summary>
        /// Gets or sets the enemy formations
        /// </summary>
        public EnemyFormationDatabase EnemyFormations { get; set; } = new EnemyFormationDatabase();

        /// <summary>
        /// Gets or sets the entities
        /// </summary>
        public EntityDatabase Entities { get; set; } = new EntityDatabase();

        /// <summary>
        /// Gets or sets the equipment
        /// </summary>
        public EquipmentDatabase Equipment { get; set; } = new EquipmentDatabase();

        /// <summary>
        /// Gets or sets the equipment
        /// </summary>
        public EquipmentSlotDatabase EquipmentSlots { get; set; } = new EquipmentSlotDatabase();

        /// <summary>
        /// Gets or sets the items
        /// </summary>
        public ItemDatabase Items { get; set; } = new ItemDatabase();

        /// <summary>
        /// Gets or sets the item types
        /// </summary>
        public ItemTypeDatabase ItemTypes { get; set; } = new ItemTypeDatabase();

        /// <summary>
        /// Gets or sets the character expressions
        /// </summary>
        public PortraitExpressionDatabase PortraitExpressions { get; set; } = new PortraitExpressionDatabase();

        /// <summary>
        /// Gets or sets the skills
        /// </summary>
        public SkillDatabase Skills { get; set; } = new SkillDatabase();

        /// <summary>
        /// Gets or sets the skill types
        /// </summary>
        public SkillTypeDatabase SkillTypes { get; set; } = new SkillTypeDatabase();

        /// <summary>
        /// Gets or sets the statistics
        /// </summary>
        public StatisticDatabase Statistics { get; set; } = new StatisticDatabase();

        /// <summary>
        /// Gets or sets the status effects
        /// </summary>
        public StatusEffectDatabase StatusEffects { get; set; } = new StatusEffectDatabase();

        /// <summary>
        /// Gets or sets the system
        /// </summary>
        public SystemDatabase System { get; set; } = new SystemDatabase();

        /// <summary>
        /// Gets or sets the tilesets
        /// </summary>
        public TilesetDatabase Tilesets { get; set; } = new TilesetDatabase();

        /// <summary>
        /// Gets or sets the tile tags
        /// </summary>
        public TileTagDatabase TileTags { get; set; } = new TileTagDatabase();

        /// <summary>
        /// Gets or sets the weathers
        /// </summary>
        public WeatherDatabase Weather { get; set; } = new WeatherDatabase();

        /// <summary>
        /// Gets or sets the vehicles
        /// </summary>
        public VehicleDatabase Vehicles { get; set; } = new VehicleDatabase();
    }
}

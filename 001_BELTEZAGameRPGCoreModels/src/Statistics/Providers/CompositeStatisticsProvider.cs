/*
 * Presents a StatisticsContainer's current combined results as a read-only provider, so the totals
 * can be used wherever an IStatisticsProvider is expected. Every collection property reads the
 * container's Current* dictionaries on each access, and Order, Slot and IsActive come from the
 * container's core provider. All setters and modifier methods do nothing, so changes must go to
 * the underlying providers. The container's SkillsChanged and StatisticsRecalculated events are
 * raised again as this provider's SkillsChanged and ValuesChanged, with the composite as sender.
 */
using BELTEZA.Game.Shared.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Statistics.Providers
{
    public class CompositeStatisticsProvider :
        IStatisticsProvider
    {
        [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public IReadOnlyDictionary<int, int> EquipmentSlots
        {
            get => StatisticsContainer.CurrentEquipmentSlots;
            set
            { }
        }

        [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public Guid ID { get; set; } = Guid.NewGuid();
        [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public int Growth
        {
            get => 0;
            set { }
        }

        [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public string GrowthFormulaName { get; set; }

        [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public int Index
        {
            get => 0;
            set { }
        }

        [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public bool IsActive
        {
            // Falls back to true when the container or its core provider is missing, so a
            // composite without a core provider counts as active.
            get => StatisticsContainer?.CoreStatisticsProvider?.IsActive ?? true;
            set
            { }
        }

        [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public bool IsTransient
        {
            // Always true, because the values come from the container and none are stored here.
            get => true;
            set
            { }
        }

        [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public IReadOnlyDictionary<int, int> ItemTypes
        {
            get => StatisticsContainer.CurrentItemTypes;
            set { }
        }

        /// <summary>
        /// Defaults to 0 when no core provider is present.
        /// </summary>
        [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public int Order => StatisticsContainer?.CoreStatisticsProvider?.Order ?? 0;

        /// <summary>
        /// Unlike the properties around it, this one has no JsonIgnore attributes. Serializers
        /// therefore write out the container's current physics properties, while any value read
        /// back is dropped by the empty setter.
        /// </summary>
        public IReadOnlyDictionary<string, float> PhysicsPropertiesModifiers
        {
            get => StatisticsContainer.CurrentPhysicsProperties;
            set { }
        }

        [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public int Rank
        {
            get => 0;
            set { }
        }

        [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public string RankFormulaName { get; set; }

        [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public IReadOnlyDictionary<string, float> ScaleModifiers
        {
            get => StatisticsContainer.CurrentScales;
            set { }
        }

        [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public IReadOnlyDictionary<int, int> SkillTypes
        {
            get => StatisticsContainer.CurrentSkillTypes;
            set { }
        }

        [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public IReadOnlyDictionary<int, int> TileTags
        {
            get => StatisticsContainer.CurrentTileTags;
            set { }
        }
        [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public string Slot => StatisticsContainer?.CoreStatisticsProvider?.Slot;

        [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        public IReadOnlyDictionary<string, int> ValueModifiers
        {
            get => StatisticsContainer.CurrentValues;
            set { }
        }
        /// <summary>
        /// Set only in the constructor. The collection getters use it without a null check.
        /// </summary>
        [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
        protected StatisticsContainer StatisticsContainer { get; }
        public event EventHandler<SkillChangedEventArgs> SkillsChanged;
        public event EventHandler ValuesChanged;
        /// <summary>
        /// The statistics argument must not be null, because the event subscriptions use it
        /// immediately and would throw NullReferenceException.
        /// </summary>
        public CompositeStatisticsProvider(StatisticsContainer statistics)
        {
            StatisticsContainer = statistics;
            StatisticsContainer.SkillsChanged += OnSkillsChanged;
            StatisticsContainer.StatisticsRecalculated += OnStatisticsRecalculated;
        }

        /// <summary>
        /// Ignored, since the composite holds no modifiers of its own.
        /// </summary>
        public void AddToValueModifier(string formulaName, int value)
        {
        }

        public void SetScalarModifier(string formulaName, float value)
        {
        }

        public void SetValueModifier(string formulaName, int value)
        {
        }

        private void OnSkillsChanged(object sender, SkillChangedEventArgs e)
        {
            SkillsChanged?.Invoke(this, e);
        }

        /// <summary>
        /// A recalculation of the container is reported as ValuesChanged on the composite. Unlike
        /// BaseStatisticsProvider.RaiseValuesChanged, this does not check IsActive.
        /// </summary>
        private void OnStatisticsRecalculated(object sender, EventArgs e)
        {
            ValuesChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

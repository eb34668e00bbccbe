/*
 * Stores virtual key mappings, each a command ID with a cooldown and a set of source-and-key
 * bindings, and turns them into lookup tables. GetInputGameCommandMapping groups bindings by input
 * source and key, giving for each key the command IDs it triggers and an optional global variable
 * index. GetGameCommandCooldownMapping maps each command ID to its cooldown. GetDefault builds a
 * keyboard-only starting set.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.Database.Configuration
{
    public class VirtualKeyMappingDatabase : ObservableDatabaseSet<VirtualKeyMapping>
    {
        private bool enableMouseControls = false;
        /// <summary>
        /// Only stored here; neither mapping method in this class reads it.
        /// </summary>
        public bool EnableMouseControls { get => enableMouseControls; set => UpdateProperty(ref enableMouseControls, value); }

        /// <summary>
        /// The result nests source type, then key, then a set of (command ID, global variable index
        /// or null) pairs. The index is kept only when the binding has
        /// StoreAxisChangeInGlobalVariable set.
        /// </summary>
        public Dictionary<InputSourceType, Dictionary<int, HashSet<Tuple<int, int?>>>> GetInputGameCommandMapping()
        {
            Dictionary<InputSourceType, Dictionary<int, HashSet<Tuple<int, int?>>>> dict = new Dictionary<InputSourceType, Dictionary<int, HashSet<Tuple<int, int?>>>>();
            // The first pass collects each distinct source type, so the second pass builds one
            // inner dictionary per source. A source whose bindings all lack a key still gets an
            // empty dictionary.
            HashSet<InputSourceType> sourceTypes = new HashSet<InputSourceType>();
            foreach (VirtualKeyMapping vkm in Items)
            {
                foreach (SourceAndKeyMapping skm in vkm.Mapping)
                {
                    if (!sourceTypes.Contains(skm.SourceType))
                    {
                        sourceTypes.Add(skm.SourceType);
                    }
                }
            }

            foreach (InputSourceType sourceType in sourceTypes)
            {
                Dictionary<int, HashSet<Tuple<int, int?>>> nd = new Dictionary<int, HashSet<Tuple<int, int?>>>();
                foreach (VirtualKeyMapping vkm in Items)
                {
                    foreach (SourceAndKeyMapping skm in vkm.Mapping)
                    {
                        if (skm.SourceType == sourceType)
                        {
                            // Bindings with no key are skipped entirely.
                            if (skm.Key.HasValue)
                            {
                                if (!nd.ContainsKey(skm.Key.Value))
                                {
                                    nd.Add(skm.Key.Value, new HashSet<Tuple<int, int?>> { new Tuple<int, int?>(vkm.ID, skm.StoreAxisChangeInGlobalVariable ? skm.GlobalVariableIndex : (int?)null) });
                                }
                                else
                                {
                                    // Tuple equality compares both items, so the HashSet alone
                                    // would keep (5, null) and (5, 2) as separate entries; this ID
                                    // check keeps one pair per command under a key, and the first
                                    // binding seen wins. Example: in the default set, key 27 ends
                                    // up with (-1, null) and (-7, null), because two commands
                                    // share it.
                                    bool found = false;
                                    foreach (Tuple<int, int?> v in nd[skm.Key.Value])
                                    {
                                        if (v.Item1 == vkm.ID)
                                        {
                                            found = true;
                                            break;
                                        }
                                    }
                                    if (!found)
                                    {
                                        nd[skm.Key.Value].Add(new Tuple<int, int?>(vkm.ID, skm.StoreAxisChangeInGlobalVariable ? skm.GlobalVariableIndex : (int?)null));
                                    }
                                }
                            }
                        }
                    }
                }
                dict.Add(sourceType, nd);
            }

            return dict;
        }

        public Dictionary<int, int?> GetGameCommandCooldownMapping()
        {
            // For duplicate IDs, the cooldown of the first mapping is kept, and a null cooldown is
            // stored as null. Example: the default set yields -6 → 125 and -2 → 500.
            Dictionary<int, int?> dict = new Dictionary<int, int?>();

            foreach (VirtualKeyMapping vkm in Items)
            {
                if (!dict.ContainsKey(vkm.ID))
                {
                    dict.Add(vkm.ID, vkm.Cooldown);
                }
            }
            return dict;
        }
        /// <summary>
        /// Builds seven keyboard commands with IDs -1 to -7. Left, Up, Right, Down and Confirm each
        /// have two keys, while Cancel and Menu share a single key, so that key triggers both
        /// commands. EnableMouseControls keeps its false default.
        /// </summary>
        public static VirtualKeyMappingDatabase GetDefault()
        {
            VirtualKeyMappingDatabase database = new VirtualKeyMappingDatabase()
            {
                Items = new BulkObservableCollection<VirtualKeyMapping>()
                {
                    new VirtualKeyMapping() { Cooldown = 125, ID = -6, Name = "Left", Mapping = new System.Collections.ObjectModel.ObservableCollection<SourceAndKeyMapping> { new SourceAndKeyMapping { SourceType = InputSourceType.Keyboard, Key = 37 }, new SourceAndKeyMapping { SourceType = InputSourceType.Keyboard, Key = 100 }  } },
                    new VirtualKeyMapping() { Cooldown = 125, ID = -5, Name = "Up", Mapping = new System.Collections.ObjectModel.ObservableCollection<SourceAndKeyMapping> { new SourceAndKeyMapping { SourceType = InputSourceType.Keyboard, Key = 38 }, new SourceAndKeyMapping { SourceType = InputSourceType.Keyboard, Key = 104 }  } },
                    new VirtualKeyMapping() { Cooldown = 125, ID = -4, Name = "Right", Mapping = new System.Collections.ObjectModel.ObservableCollection<SourceAndKeyMapping> { new SourceAndKeyMapping { SourceType = InputSourceType.Keyboard, Key = 39 }, new SourceAndKeyMapping { SourceType = InputSourceType.Keyboard, Key = 102 }  } },
                    new VirtualKeyMapping() { Cooldown = 125, ID = -3, Name = "Down", Mapping = new System.Collections.ObjectModel.ObservableCollection<SourceAndKeyMapping> { new SourceAndKeyMapping { SourceType = InputSourceType.Keyboard, Key = 40 }, new SourceAndKeyMapping { SourceType = InputSourceType.Keyboard, Key = 98 }  } },
                    new VirtualKeyMapping() { Cooldown = 500, ID = -2, Name = "Confirm", Mapping = new System.Collections.ObjectModel.ObservableCollection<SourceAndKeyMapping> { new SourceAndKeyMapping { SourceType = InputSourceType.Keyboard, Key = 13 }, new SourceAndKeyMapping { SourceType = InputSourceType.Keyboard, Key = 32 }  } },
                    new VirtualKeyMapping() { Cooldown = 500, ID = -1, Name = "Cancel", Mapping = new System.Collections.ObjectModel.ObservableCollection<SourceAndKeyMapping> { new SourceAndKeyMapping { SourceType = InputSourceType.Keyboard, Key = 27 } } },
                    new VirtualKeyMapping() { Cooldown = 500, ID = -7, Name = "Menu", Mapping = new System.Collections.ObjectModel.ObservableCollection<SourceAndKeyMapping> { new SourceAndKeyMapping { SourceType = InputSourceType.Keyboard, Key = 27 } } }
                }
            };
            return database;
        }
    }
}

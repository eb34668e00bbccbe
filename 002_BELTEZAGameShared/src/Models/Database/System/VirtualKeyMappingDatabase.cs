/*
 * Stores the game's virtual key mappings, where each entry is a command with an ID, a cooldown and
 * a list of source and key bindings. It turns these entries into lookup tables a caller can query
 * directly: input source, then key code, then command IDs, plus a separate table from command ID
 * to cooldown. Both tables are rebuilt from Items on every call and are not cached. GetDefault
 * supplies a starting set that uses only the keyboard.
 */
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELTEZA.Game.Shared.Models.Database.System;


public class VirtualKeyMappingDatabase : ObservableDatabaseSet<VirtualKeyMapping>
{
    /// <summary>
    /// Mouse controls start disabled, and the setter goes through the base UpdateProperty. No code
    /// in this class reads the flag.
    /// </summary>
    private bool enableMouseControls = false;
    public bool EnableMouseControls { get => enableMouseControls; set { UpdateProperty(ref enableMouseControls, value); } }

    public VirtualKeyMappingDatabase() { }


    /// <returns>Dict((SourceType, (Key, (GameCommand, GlobalVariableId))))</returns>
    public Dictionary<InputSourceType, Dictionary<int, HashSet<Tuple<int, int?>>>> GetInputGameCommandMapping()
    {
        // A source type gets an entry once any binding uses it. If none of that source's bindings
        // has a key, its inner dictionary stays empty.
        Dictionary<InputSourceType, Dictionary<int, HashSet<Tuple<int, int?>>>> mapping = [];
        // The first pass only collects the distinct source types, so each one gets exactly one
        // inner dictionary in the second pass.
        HashSet<InputSourceType> inputSourceTypes = [];
        foreach (VirtualKeyMapping virtualKeyMapping in Items)
        {
            foreach (SourceAndKeyMapping scm in virtualKeyMapping.Mapping)
            {
                if (!inputSourceTypes.Contains(scm.SourceType))
                    inputSourceTypes.Add(scm.SourceType);
            }
        }
        // All items are scanned again for each source type, so the work grows with the number of
        // source types times the number of bindings.
        foreach (InputSourceType sourceType in inputSourceTypes)
        {
            Dictionary<int, HashSet<Tuple<int, int?>>> keyToGameCommandDict = [];
            foreach (VirtualKeyMapping virtualKeyMapping in Items)
            {
                foreach (SourceAndKeyMapping scm in virtualKeyMapping.Mapping)
                {
                    if (scm.SourceType != sourceType)
                        continue;
                    // Bindings with a null key add nothing to the key table.
                    if (scm.Key != null)
                    {
                        if (!keyToGameCommandDict.ContainsKey(scm.Key.Value))
                        {
                            // The global variable index is kept only when
                            // StoreAxisChangeInGlobalVariable is true. Otherwise the tuple holds
                            // null, even if an index is set.
                            keyToGameCommandDict.Add(scm.Key.Value, [new Tuple<int, int?>(virtualKeyMapping.ID, scm.StoreAxisChangeInGlobalVariable ? scm.GlobalVariableIndex : null)]);
                        }
                        else
                        {
                            // Duplicates are matched on the command ID alone. If one command binds
                            // the same key twice with different variable indexes, the first tuple
                            // stays. With the defaults, key 27 ends up holding (-7, null) from
                            // Menu and (-1, null) from Cancel.
                            bool found = false;
                            foreach (Tuple<int, int?> t in keyToGameCommandDict[scm.Key.Value])
                            {
                                if (t.Item1 == virtualKeyMapping.ID)
                                {
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                                keyToGameCommandDict[scm.Key.Value].Add(new Tuple<int, int?>(virtualKeyMapping.ID, scm.StoreAxisChangeInGlobalVariable ? scm.GlobalVariableIndex : null));
                        }
                    }
                }
            }
            mapping.Add(sourceType, keyToGameCommandDict);
        }
        return mapping;
    }

    /// <summary>
    /// Maps each command ID to its cooldown, and a null cooldown stays null. If two items share an
    /// ID, the first item's cooldown wins.
    /// </summary>
    public Dictionary<int, int?> GetGameCommandCooldownMapping()
    {
        Dictionary<int, int?> mapping = [];
        foreach (VirtualKeyMapping virtualKeyMapping in Items)
        {
            if (!mapping.ContainsKey(virtualKeyMapping.ID))
                mapping.Add(virtualKeyMapping.ID, virtualKeyMapping.Cooldown);
        }
        return mapping;
    }

    /// <summary>
    /// Every call builds a new instance. All bindings use the keyboard and none stores axis
    /// changes, so the input mapping has a single Keyboard entry and every variable index is null.
    /// </summary>
    public static VirtualKeyMappingDatabase GetDefault()
    {
        return new VirtualKeyMappingDatabase()
        {
            Items = [
                new()
            {
                // Menu, Confirm and Cancel use a cooldown of 500, and the four directions use 125.
                Cooldown = 500,
                ID = -7,
                Name = "Menu",
                Mapping = [
                        new SourceAndKeyMapping() {
                             SourceType = InputSourceType.Keyboard,
                             Key = 27  //VK_ESCAPE
                        }
                    ]
            },
            new()
            {
                Cooldown = 125,
                ID = -6,
                Name = "Left",
                Mapping = [
                        new SourceAndKeyMapping() {
                             // Each direction binds two key codes, so both codes point to the same
                             // command ID in the input mapping.
                             SourceType = InputSourceType.Keyboard,
                             Key = 37  //VK_LEFT
                        },
                        new SourceAndKeyMapping() {
                             SourceType = InputSourceType.Keyboard,
                             Key = 100  //VK_LEFT (on Numpad)
                        },
                    ]
            },
            new()
            {
                Cooldown = 125,
                ID = -5,
                Name = "Up",
                Mapping= [
                        new SourceAndKeyMapping() {
                             SourceType = InputSourceType.Keyboard,
                             Key = 38  //VK_UP
                        },
                        new SourceAndKeyMapping() {
                             SourceType = InputSourceType.Keyboard,
                             Key = 104  //VK_UP (on Numpad)
                        }
                    ]
            },
            new()
            {
                Cooldown = 125,
                ID = -4,
                Name = "Right",
                Mapping = [
                        new SourceAndKeyMapping() {
                             SourceType = InputSourceType.Keyboard,
                             Key = 39  //VK_RIGHT
                        },
                        new SourceAndKeyMapping() {
                             SourceType = InputSourceType.Keyboard,
                             Key = 102  //VK_RIGHT (on Numpad)
                        }
                    ]
            },
            new()
            {
                Cooldown = 125,
                ID = -3,
                Name = "Down",
                Mapping= [
                        new SourceAndKeyMapping() {
                             SourceType = InputSourceType.Keyboard,
                             Key = 40  //VK_DOWN
                        },
                        new SourceAndKeyMapping() {
                             SourceType = InputSourceType.Keyboard,
                             Key = 98  //VK_DOWN (on Numpad)
                        }
                    ]
            },
            new()
            {
                Cooldown = 500,
                ID = -2,
                Name = "Confirm",
                Mapping = [
                        new SourceAndKeyMapping() {
                             // Confirm binds two separate key codes, so each gets its own key
                             // entry that holds (-2, null).
                             SourceType = InputSourceType.Keyboard,
                             Key = 13  //VK_ENTER
                        },
                        new SourceAndKeyMapping() {
                             SourceType = InputSourceType.Keyboard,
                             Key = 32  //VK_SPACE
                        },
                    ]
            },
            new()
            {
                Cooldown = 500,
                ID = -1,
                Name = "Cancel",
                Mapping = [
                        new SourceAndKeyMapping() {
                             // Cancel uses the same key code as Menu, so pressing that key finds
                             // both commands under one key.
                             SourceType = InputSourceType.Keyboard,
                             Key = 27  //VK_ESCAPE
                        }
                    ]
            }]
        };
    }
}

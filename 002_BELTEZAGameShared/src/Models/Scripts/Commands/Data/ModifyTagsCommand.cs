/*
 * Edits the tags of an object chosen at run time. The UniqueID setting is evaluated against local
 * and global variables, parsed as a GUID, and handed with the parameter to the context provider,
 * which returns the tag container and its tags. Changed tags are then written in, removed tags are
 * deleted, and the result is passed back to the provider. Without a provider or a parsable GUID
 * nothing happens.
 */
#nullable enable

using System;
using System.Collections.Generic;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.TagContextProviders;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Data
{
    [JsonTypeRegistry(typeof(ModifyTagsCommand), typeof(Command))]
    public class ModifyTagsCommand : DataCommand, ISystemCommand
    {
        #region Fields

        TagContextProvider? contextProvider;

        Tags changedTags = new();
        BulkObservableCollection<string> removedTags = new();
        VariableOrValue uniqueID = new();

        #endregion

        #region Properties

        public Tags ChangedTags { get => changedTags; set => UpdateProperty(ref changedTags, value); }

        public TagContextProvider? ContextProvider { get => contextProvider; set => UpdateProperty(ref contextProvider, value); }

        public BulkObservableCollection<string> RemovedTags { get => removedTags; set => UpdateProperty(ref removedTags, value); }

        public VariableOrValue UniqueID { get => uniqueID; set => UpdateProperty(ref uniqueID, value); }

        #endregion

        #region Overriden properties

        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Modify Tags";

        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Modify Tags";

        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => ModifyTagsOrder;

        #endregion

        #region Overriden methods

        public override void Execute(object? parameter)
        {
            if (contextProvider != null)
            {
                string? uniqueIDText = UniqueID?.EvaluateString((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables);

                // Text that is empty or not a GUID ends the command silently.
                if (!string.IsNullOrEmpty(uniqueIDText) && Guid.TryParse(uniqueIDText, out Guid uniqueID))
                {
                    (ITagsContainer tagContainer, Tags tags) = contextProvider.GetTags(uniqueID, parameter);

                    // Parse runs on a copy and resolves it against the local data source, while
                    // ChangedTags itself keeps its configured form.
                    var changedTags = ChangedTags.Clone();
                    changedTags!.Parse(parameter as ILocalDataSource);

                    // Changes overwrite or add by key before removals run, so a key that is both
                    // changed and removed ends up removed.
                    foreach (var pair in changedTags)
                    {
                        tags[pair.Key] = pair.Value;
                    }

                    foreach (var removedTag in removedTags)
                    {
                        tags.Remove(removedTag);
                    }

                    // Writing back is left to the provider after all edits, so it receives the
                    // combined result once.
                    contextProvider.UpdateTagContext(tagContainer, tags);
                }
            }
        }
        #endregion
    }
}

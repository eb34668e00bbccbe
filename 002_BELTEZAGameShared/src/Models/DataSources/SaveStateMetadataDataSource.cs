/*
 * Script data source that copies one property of a save state's metadata into a variable.
 * SetVariable takes the variable at SourceIndex from the local or global set and parses its value
 * as a Guid. It then finds matching metadata through GetByUniqueID and writes the property chosen
 * by SaveStateMetadataProperty as text.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.DataManagement;
using BELTEZA.Game.Shared.Models.Inventories;
using BELTEZA.Game.Shared.Models.Scripts;
using System;

namespace BELTEZA.Game.Shared.Models.DataSources
{
    public class SaveStateMetadataDataSource : UniqueIDDataSource
    {
        private SaveStateMetadataProperty saveStateMetadataProperty;
        public SaveStateMetadataProperty SaveStateMetadataProperty { get => saveStateMetadataProperty; set => UpdateProperty(ref saveStateMetadataProperty, value); }
        public override string Name => "Save State Metadata";

        /// <summary>
        /// Scans GameAgent.DataManagement.Metadata in order and returns the first entry whose
        /// UniqueID matches, or null when none does. Because UniqueID is generated on construction,
        /// a stored ID only matches metadata objects created in the same run.
        /// </summary>
        public override object GetByUniqueID(Guid uniqueID)
        {
            foreach (SaveStateMetadata savestateMeta in GameAgent.DataManagement.Metadata)
            {
                if (savestateMeta.UniqueID == uniqueID)
                {
                    return savestateMeta;
                }
            }

            return null;
        }

        /// <summary>
        /// Only the variable form has a description; the non-variable form returns null.
        /// </summary>
        public override string GetProperty(bool isVariable = true)
        {
            if (isVariable)
            {
                return SaveStateMetadataProperty.GetDescription();
            }
            return null;
        }

        public override void SetVariable(Variable variable, ILocalDataSource localDataSource = null)
        {
            // For a local source with no localDataSource, the set is null and the lookup is passed
            // a null array.
            Variable[] set = IsLocal ? localDataSource?.Variables : GameAgent.GlobalData.Variables;
            Variable variableID = GetVariable(set, SourceIndex);
            if (variableID != null)
            {
                // A value that is not a Guid, an ID with no matching metadata, or a property
                // outside the four cases leaves the target variable unchanged.
                if (Guid.TryParse(variableID.Value, out Guid savestateUniqueID))
                {
                    object data = GetByUniqueID(savestateUniqueID);
                    if (data is SaveStateMetadata ssmd)
                    {
                        switch (SaveStateMetadataProperty)
                        {
                            case SaveStateMetadataProperty.Title:
                                variable.Set(ssmd.Title);
                                break;
                            case SaveStateMetadataProperty.Description:
                                variable.Set(ssmd.Description);
                                break;
                            case SaveStateMetadataProperty.Created:
                                // DateTime.ToString() with no format follows the current culture,
                                // so the resulting text can differ between machines.
                                variable.Set(ssmd.Created.ToString());
                                break;
                            case SaveStateMetadataProperty.Updated:
                                variable.Set(ssmd.Updated.ToString());
                                break;
                        }
                    }
                }
            }
        }
    }
}

/*
 * Declares the overlay interface type. Its only additions are its display name and a sort order of
 * 0, the lowest of the four shared constants.
 */
using BELTEZA.Game.Shared.Attributes;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.UserInterfaces.Types
{
    [JsonTypeRegistry(typeof(OverlayType), typeof(UserInterfaceType))]
    public class OverlayType : ContextualUserInterfaceType
    {
        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public override string Name => UserInterfaceTypeConstants.Overlay;

        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public override int SortOrder => UserInterfaceTypeConstants.OverlaySortOrder;
    }
}

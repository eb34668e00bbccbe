/*
 * Hero model reference that resolves through HeroModelReferenceProvider.Instance and keeps that
 * provider out of both Newtonsoft and System.Text.Json serialization.
 */
using BELTEZA.Game.RPGCore.Models.ModelReference.Providers;
using BELTEZA.Game.Shared.Models.ModelReference;

namespace BELTEZA.Game.RPGCore.Models.ModelReference
{
    public class HeroModelReference : BELTEZA.Game.Shared.Models.ModelReference.ModelReference
    {
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override ModelReferenceProvider Provider => HeroModelReferenceProvider.Instance;
    }
}

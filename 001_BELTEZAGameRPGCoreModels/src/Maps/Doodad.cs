using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Models.Maps
{
    /// <summary>
    /// A decorative object of the doodad database, drawn through its visual or its model.
    /// </summary>
    public class Doodad : Observable
    {
        private CharacterModel model = new CharacterModel();
        private CharacterModel visual = new CharacterModel();

        /// <summary>
        /// Gets or sets the model, used when the visual has no name.
        /// </summary>
        public CharacterModel Model
        {
            get => model;
            set => UpdateProperty(ref model, value);
        }

        /// <summary>
        /// Gets or sets the visual, which wins over the model when it has a name.
        /// </summary>
        public CharacterModel Visual
        {
            get => visual;
            set => UpdateProperty(ref visual, value);
        }
    }
}

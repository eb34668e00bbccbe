/*
 * Describes a skill category as an observable name, description, optional icon and two display
 * flags, with every setter going through UpdateProperty.
 */
using BELTEZA.Game.Shared.Models;

namespace BELTEZA.Game.RPGCore.Models.Skills
{
    public class SkillType : Observable
    {
        public string Description
        {
            get => description;
            // Like the other properties, changing the description raises a change notification.
            set => UpdateProperty(ref description, value);
        }

        public bool HideWhenUnusable
        {
            get => hideWhenUnusable;
            set => UpdateProperty(ref hideWhenUnusable, value);
        }

        public int? Icon
        {
            get => icon;
            set => UpdateProperty(ref icon, value);
        }

        public string Name
        {
            get => name;
            set => UpdateProperty(ref name, value);
        }

        public bool UseGrouping
        {
            get => useGrouping;
            set => UpdateProperty(ref useGrouping, value);
        }

        private string description;
        private bool hideWhenUnusable = false;
        private int? icon;
        private string name;
        private bool useGrouping;

        /// <summary>
        /// Leaves every field at its default, so name, description and icon start null and both
        /// flags start false.
        /// </summary>
        public SkillType()
        { }
    }
}

using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Controls;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.UserInterfaces.Elements
{
    /// <summary>
    /// One entry of a list menu, holding its text, optional sprite, margins and the scripts run on
    /// focus, unfocus and execute. Changes raise property notifications through Observable.
    /// </summary>
    public class ListItem : Observable
    {
        private Color colorMask = Color.White;
        private bool overrideStyles;
        private CharacterModel sprite;
        private Alignment spriteHorizontalAlignment;
        private Alignment spriteVerticalAlignment;
        private Margin spriteMargin;
        private string text;
        private Margin textMargin;
        private bool useSpaceIfHidden;
        private bool useSpriteOnly;

        /// <summary>
        /// Starts switched off, so a new item shows no disabled effect until one is turned on.
        /// </summary>
        private ElementEffect disabledEffect = new ElementEffect { IsEnabled = false };

        /// <summary>
        /// Each script starts as an empty Script rather than null, so callers can read it without a
        /// null check.
        /// </summary>
        private Script executeScript = new Script();

        private Script focusScript = new Script();

        private Script unfocusScript = new Script();

        /// <summary>
        /// Assigning through the properties, not the fields, is what hooks OnMarginValueChanged to
        /// each new margin. Setting the fields directly would leave edits inside a margin
        /// unreported.
        /// </summary>
        public ListItem()
        {
            SpriteMargin = new Margin();
            TextMargin = new Margin();
        }

        #region Public Properties
        public Color ColorMask { get => colorMask; set => UpdateProperty(ref colorMask, value); }

        /// <summary>
        /// Gets or sets the effect applied when the item is disabled.
        /// </summary>
        public ElementEffect DisabledEffect
        {
            get => disabledEffect;
            set => UpdateProperty(ref disabledEffect, value);
        }

        /// <summary>
        /// Gets or sets the execute script for the item.
        /// </summary>
        public Script ExecuteScript
        {
            get => executeScript;
            set => UpdateProperty(ref executeScript, value);
        }

        /// <summary>
        /// Gets or sets the focus script for the item.
        /// </summary>
        public Script FocusScript
        {
            get => focusScript;
            set => UpdateProperty(ref focusScript, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use the selector's settings or the element's overriden properties.
        /// </summary>
        public bool OverrideStyles { get => overrideStyles; set => UpdateProperty(ref overrideStyles, value); }

        /// <summary>
        /// Gets or sets the optional sprite of the item.
        /// </summary>
        public CharacterModel Sprite { get => sprite; set => UpdateProperty(ref sprite, value); }

        /// <summary>
        /// Gets or sets the margin for the item's sprite.
        /// </summary>
        public Margin SpriteMargin { get => spriteMargin; set { var previousMargin = SpriteMargin; if (UpdateProperty(ref spriteMargin, value)) { if (previousMargin != null) { previousMargin.ValueChanged -= OnMarginValueChanged; } if (SpriteMargin != null) { SpriteMargin.ValueChanged += OnMarginValueChanged; } } } }

        /// <summary>
        /// Horizontal placement of the sprite within the item.
        /// </summary>
        public Alignment SpriteHorizontalAlignment { get => spriteHorizontalAlignment; set => UpdateProperty(ref spriteHorizontalAlignment, value); }

        public Alignment SpriteVerticalAlignment { get => spriteVerticalAlignment; set => UpdateProperty(ref spriteVerticalAlignment, value); }

        /// <summary>
        /// Gets or sets the text of the item.
        /// </summary>
        public string Text { get => text; set => UpdateProperty(ref text, value); }

        /// <summary>
        /// Gets or sets the margin for the item's text.
        /// </summary>
        public Margin TextMargin { get => textMargin; set { var previousMargin = TextMargin; if (UpdateProperty(ref textMargin, value)) { if (previousMargin != null) { previousMargin.ValueChanged -= OnMarginValueChanged; } if (TextMargin != null) { TextMargin.ValueChanged += OnMarginValueChanged; } } } }

        /// <summary>
        /// Gets or sets the unfocus script for the item.
        /// </summary>
        public Script UnfocusScript
        {
            get => unfocusScript;
            set => UpdateProperty(ref unfocusScript, value);
        }

        /// <summary>
        /// Gets or sets a flag indicating whether to use the dimensions of the list item even if it's not visible.
        /// </summary>
        public bool UseSpaceIfHidden { get => useSpaceIfHidden; set => UpdateProperty(ref useSpaceIfHidden, value); }

        /// <summary>
        /// When set, the item is drawn from its sprite without its text.
        /// </summary>
        public bool UseSpriteOnly { get => useSpriteOnly; set => UpdateProperty(ref useSpriteOnly, value); }
        #endregion

        #region Private Methods

        /// <summary>
        /// Both margins share this one handler, and sender is never checked, so any inner margin
        /// edit reports both margin properties. It also raises a generic Margin change for
        /// listeners that watch either one.
        /// </summary>
        private void OnMarginValueChanged(object sender, System.EventArgs e)
        {
            OnPropertyChanged(nameof(SpriteMargin));
            OnPropertyChanged(nameof(TextMargin));
            RaisePropertyChanged(nameof(Margin));
        }
        #endregion
    }
}

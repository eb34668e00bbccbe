namespace BELTEZA.Game.Shared.Models.Controls
{
    using BELTEZA.Game.Shared.Agents;
    using BELTEZA.Game.Shared.Models.Natives;
    using System;
    using System.Linq;

    /// <summary>
    /// Provides an implementation of <see cref="IBaseListControl"/> based on a compass style layout.
    /// </summary>
    /// <remarks>The first item determines the cardinal directiion. Each item proceeds the previous on by one cardinal direction.</remarks>
    public class CompassListControl : BaseListControl, ICompassListControl
    {
        /// <summary>
        /// Gets or sets a value indicating whether or not the key must be held to maintain selection.
        /// </summary>
        /// <value><c>true</c> if the key must be held to maintain selection; otherwise, <c>false</c>.</value>
        /// <remarks>When true, held key input will not be necessary to maintain selection.</remarks>
        public bool RequireKeyHoldToMaintainSelection
        {
            get;
            set;
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override void Refresh()
        {
            // Items are rebuilt before the index is checked, so a fresh list with no selection
            // starts on item 0, the centre slot of the compass.
            GenerateItems();
            if (SelectedItemIndex < 0)
            {
                SelectedItemIndex = 0;
            }
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        protected override bool IsItemVisible(ISelectableItem item) => item != null;

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        protected override bool ResolveMovement()
        {
            // Deltas are in grid steps on a 3x3 grid numbered 1 to 9 row by row, so one row up or
            // down is a change of 3.
            int gridXDelta = 0;
            int gridYDelta = 0;

            //Depending on the x-axis delta, we need to update the index
            if (GameAgent.Input.IsInputtingLeft)
            {
                gridXDelta = -1;
            }
            else if (GameAgent.Input.IsInputtingRight)
            {
                gridXDelta = 1;
            }

            //Also, depending on the y-axis delta, update the index
            if (GameAgent.Input.IsInputtingUp)
            {
                gridYDelta = -1;
            }
            else if (GameAgent.Input.IsInputtingDown)
            {
                gridYDelta = 1;
            }
            // With no directional input, a list that requires a held key drops back to the centre
            // item 0; otherwise the current selection stays.
            if (gridYDelta == 0 && gridXDelta == 0)
            {
                if (SelectedItemIndex != 0 && RequireKeyHoldToMaintainSelection)
                {
                    SelectedItemIndex = 0;
                    return true;
                }
                return false;
            }

            // Item 0 and any index outside the eight directions map to grid cell 5, the centre.
            int currentGridIndex = GetItemIndexAsGridIndex(SelectedItemIndex);

            //If the new index exceeds a logical bound, we need to update the grid delta
            if ((gridXDelta > 0 && currentGridIndex % 3 == 0) || (gridXDelta < 0 && currentGridIndex % 3 == 1))
            {
                gridXDelta = 0;
            }
            // With MaximumItems of 9, cells above 6 are the bottom row and cells below 4 the top
            // row; for example moving down from 8 is cancelled rather than reaching 11.
            if ((gridYDelta > 0 && currentGridIndex > ICompassListControl.MaximumItems - 3) || (gridYDelta < 0 && currentGridIndex < 4))
            {
                gridYDelta = 0;
            }

            //Update the index by the delta after converting the checked index from UI-Grid to Item-Grid
            int newGridIndex = GetGridIndexAsItemIndex(currentGridIndex + gridXDelta + 3 * gridYDelta);

            //Do nothing, if nothing happens...
            if (SelectedItemIndex == newGridIndex)
            {
                return false;
            }

            // A target that is out of range or holds only an empty text control is skipped, yet
            // the method still reports movement and registers the cooldown.
            if (IsIndexValid(newGridIndex))
            {
                SelectedItemIndex = newGridIndex;
            }

            //Input cooldown to debounce is only allowed when not requiring key hold
            if (!RequireKeyHoldToMaintainSelection)
            {
                if (gridXDelta > 0)
                {
                    GameAgent.Input.RegisterInputCooldown(IInputAgent.RightGameCommand);
                }
                else if (gridXDelta < 0)
                {
                    GameAgent.Input.RegisterInputCooldown(IInputAgent.LeftGameCommand);
                }
                if (gridYDelta > 0)
                {
                    GameAgent.Input.RegisterInputCooldown(IInputAgent.DownGameCommand);
                }
                else if (gridYDelta < 0)
                {
                    GameAgent.Input.RegisterInputCooldown(IInputAgent.UpGameCommand);
                }
            }

            //I mean... movement is movement, right?
            return true;
        }

        /// <summary>
        /// Determines whether or not the provided item index is valid.
        /// </summary>
        /// <param name="index">The index of the item to check.</param>
        /// <returns><c>true</c> if the indexed item is valid; otherwise, <c>false</c>.</returns>
        private bool IsIndexValid(int index)
        {
            //Check the bounds, and the directions a list of fewer than nine items leaves empty
            if (index < 0 || index >= Items.Count || Items[index] == null)
            {
                return false;
            }

            //Here's the thing. If the item has content, there are conditions we need to check and provide support for it...
            ISelectableItem indexItem = Items[index];
            // An item whose only control is a text control with no text counts as an empty slot
            // that cannot be selected.
            if (indexItem.Content.Controls.Count == 1 && indexItem.Content.Controls[0] is ITextControl textControl && string.IsNullOrEmpty(textControl.Text))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the item index as a grid index.
        /// </summary>
        /// <param name="itemIndex">The index of the item to convert into grid index.</param>
        /// <returns>The value of <paramref name="itemIndex"/> as a grid index.</returns>
        private int GetItemIndexAsGridIndex(int itemIndex)
        {            
            // Item 0 is the centre, so item indices are shifted down by one to line up with
            // CardinalDirection values before mapping to the grid.
            return (itemIndex - 1/*Index*/) switch
            {
                (int)CardinalDirection.Northwest => 1,
                (int)CardinalDirection.North => 2,
                (int)CardinalDirection.Northeast => 3,
                (int)CardinalDirection.West => 4,
                (int)CardinalDirection.East => 6,
                (int)CardinalDirection.Southwest => 7,
                (int)CardinalDirection.South => 8,
                (int)CardinalDirection.Southeast => 9,
                _ => 5,
            };
        }

        /// <summary>
        /// Returns the grid index as an item index.
        /// </summary>
        /// <param name="gridIndex">The index of the grid to convert into item index.</param>
        /// <returns>The value of <paramref name="gridIndex"/> as an item index.</returns>
        private int GetGridIndexAsItemIndex(int gridIndex)
        {
            // Grid cell 5 and any out-of-range cell map back to item 0, the centre.
            return gridIndex switch
            {
                1 => (int)CardinalDirection.Northwest + 1,
                2 => (int)CardinalDirection.North + 1,
                3 => (int)CardinalDirection.Northeast + 1,
                4 => (int)CardinalDirection.West + 1,
                6 => (int)CardinalDirection.East + 1,
                7 => (int)CardinalDirection.Southwest + 1,
                8 => (int)CardinalDirection.South + 1,
                9 => (int)CardinalDirection.Southeast + 1,
                _ => 0,
            };
        }
    }
}

/*
 * Runs a generated sequence of movement step instances for one actor, one step at a time in list
 * order. The caller drives it by calling Update each frame. Reset rewinds to the first step and
 * resets every step, and Dispose passes disposal on to each step. Elements starts as null, so it
 * must be assigned before IsFinished, Update, Reset or Dispose are used.
 */
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Movement.MovementElements;
using BELTEZA.Game.Shared.Extensions;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Movement
{
    public class MovementCollectionInstance : IDisposable
    {
        public IActor Actor { get; }
        public int CurrentIndex { get; private set; } = 0;
        public IReadOnlyList<MovementElementInstance> Elements { get; set; } = null;
        /// <summary>
        /// True for an empty list or once the index has run past the end; with three elements,
        /// CurrentIndex 3 reports finished.
        /// </summary>
        public bool IsFinished => Elements.Count <= 0 || !(CurrentIndex < Elements.Count);
        public bool IsPaused { get; set; } = false;
        public bool IsRecycling { get; set; } = false;

        public MovementCollectionInstance(IActor actor)
        {
            Actor = actor;
        }

        public virtual void Dispose()
        {
            Elements.ForEach(i => i.Dispose());
        }

        public void Reset()
        {
            CurrentIndex = 0;
            Elements.ForEach(i => i.Reset());
        }

        public virtual void Update(TimeSpan interval, TimeSpan total)
        {
            if (IsPaused)
                return;

            if (Elements.Count > 0 && CurrentIndex < Elements.Count)
            {
                Elements[CurrentIndex].Update(interval, total);
                // A step that finishes during its Update hands over at once, so several instant
                // steps, such as facing or color changes, can all run within one frame.
                while (Elements[CurrentIndex].IsFinished)
                {
                    CurrentIndex++;

                    if (!(CurrentIndex < Elements.Count))
                    {
                        if (IsRecycling)
                        {
                            // Rewinding here puts CurrentIndex back to 0 so the sequence never
                            // reports finished; the break below still ends this frame, so a list
                            // of only instant steps does not loop forever inside one Update.
                            Reset();
                        }

                        break;
                    }
                    else
                    {
                        // The next step receives the same interval and total as the step that just
                        // finished.
                        Elements[CurrentIndex].Update(interval, total);
                    }
                }
            }
        }
    }
}

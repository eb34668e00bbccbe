/*
 * Keeps one movement target, an optional waypoint path and a cooldown for an object that moves.
 * FollowPath loads the waypoints and sets the first target. UpdatePathTarget, given true, moves on
 * to the next waypoint or calls Reset once the path runs out. Reset clears the target and path,
 * starts the cooldown from Delay and runs a one-shot ResetAction. Update counts the cooldown down,
 * and SetTarget cancels it.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.Shared;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Natives
{
    public class MovementTracker : Observable
    {
        public TimeSpan Cooldown { get; private set; }
        public TimeSpan Delay { get; set; } = TimeSpan.FromSeconds(0);
        public Vector3D? Destination { get; private set; } = null;
        public Action ResetAction { get; set; } = null;

        /// <summary>
        /// Cooldown is set from Delay by Reset and cleared by SetTarget, so this stays true only
        /// between a reset and the moment Update has counted the delay away.
        /// </summary>
        public bool IsCoolingDown => Cooldown.TotalSeconds > 0.0;
        public bool IsFollowingPath => Path != null;
        public bool IsMoving => Destination != null;
        public bool IsSealed => false;

        protected Stack<Vector3D> Path { get; private set; } = null;

        public void Reset()
        {
            // The action runs before the state is cleared and is then dropped, so each assigned
            // ResetAction runs at most once.
            ResetAction?.Invoke();
            Destination = null;
            Path?.Clear();
            Path = null;
            Cooldown = Delay;
            ResetAction = null;
        }

        public void FollowPath(List<Vector3D> path)
        {
            // A stack built from a list pops the last list item first, so for path A, B, C the
            // first target is C.
            Path = new(path);
            UpdatePathTarget();
        }

        public void SetTarget(Vector3D? destination)
        {
            Destination = destination;
            Cooldown = TimeSpan.FromSeconds(0);
        }

        /// <summary>
        /// Counts down by the frame interval and clamps at zero; with 0.5 seconds left and a 0.7
        /// second interval it ends at 0, not -0.2.
        /// </summary>
        public void Update(TimeSpan interval, TimeSpan total)
        {
            if (Cooldown.TotalSeconds > 0.0)
            {
                Cooldown = Cooldown.Subtract(interval);

                if (Cooldown.TotalSeconds < 0.0)
                {
                    Cooldown = TimeSpan.FromSeconds(0);
                }
            }
        }

        /// <summary>
        /// Path must be non-null when success is true; a false result leaves the target and path
        /// untouched. After the final waypoint, Reset clears Destination, so IsMoving turns false.
        /// </summary>
        public void UpdatePathTarget(bool success = true)
        {
            if (success)
            {
                if (Path.Count > 0)
                {
                    SetTarget(Path.Pop());
                }
                else
                {
                    Reset();
                }
            }
        }
    }
}

/*
 * Defines a disposable transition with a fixed duration and a finished flag. It has start and
 * completion hooks, settable initialization and completion actions, and per-frame Update and
 * Render calls.
 */
using System.Diagnostics.CodeAnalysis;
using System;

namespace BELTEZA.Game.Shared.Models.Transitions
{
    public interface ITransition : IDisposable
    {
        #region Instance Properties
        Action CompletionAction { get; set; }
        TimeSpan Duration { get; }
        bool IsFinished { get; }
        Action InitializationAction { get; set; }
        #endregion

        #region Instance Methods
        void OnComplete();
        void OnStart();
        void Render();
        void Update(TimeSpan interval, TimeSpan total);
        #endregion
    }
}

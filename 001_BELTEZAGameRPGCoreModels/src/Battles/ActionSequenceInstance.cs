/*
 * Plays a generated action sequence over time, one Update call per frame. Each call admits
 * elements whose StartingTime has been reached, hands pending battle results to running elements,
 * then advances running elements and results and drops the finished ones. Elements enter
 * ExecutingElements strictly in list order through LastElementIndex. An unfinished blocking
 * element holds back later admissions and the updating of elements behind it. Once every element
 * has been admitted and both running lists are empty, IsFinished is set and CompletionAction runs
 * once.
 */
using BELTEZA.Game.RPGCore.Models.Battles.ActionSequenceElements;
using BELTEZA.Game.Shared.Models.Animations.Elements;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELTEZA.Game.RPGCore.Models.Battles
{
    public class ActionSequenceInstance : IDisposable
    {
        private List<ActionSequenceElementInstance> elements = new List<ActionSequenceElementInstance>();
        private List<ActionSequenceResultInstance> results = new List<ActionSequenceResultInstance>();

        public Action CompletionAction { get; set; }
        public TimeSpan Elapsed { get; private set; }

        public IReadOnlyList<ActionSequenceElementInstance> Elements
        {
            get
            {
                return elements;
            }
            set
            {
                // The setter copies the given items into the internal list, so later changes to
                // the caller's list are not seen; null just leaves it empty.
                elements.Clear();
                if (value != null)
                {
                    elements.AddRange(value);
                }
            }
        }

        public bool IsFinished { get; private set; } = false;
        public bool IsInDesignMode { get; set; } = false;

        public IReadOnlyList<ActionSequenceResultInstance> Results
        {
            get
            {
                // This is the live pending list: PumpResults removes each result from it as that
                // result starts running, so it shrinks during playback.
                return results;
            }
            set
            {
                results.Clear();
                if (value != null)
                {
                    results.AddRange(value);
                }
            }
        }

        /// <summary>
        /// Index of the last element moved into ExecutingElements. -1 means none yet, and reaching
        /// Elements.Count means all have been admitted, which Update requires before finishing.
        /// </summary>
        private int LastElementIndex { get; set; } = -1;
        private List<ActionSequenceElementInstance> ExecutingElements { get; } = [];
        private List<ActionSequenceResultInstance> ExecutingResults { get; } = [];

        public virtual void Dispose()
        {
            elements.ForEach(i => i.Dispose());
            elements.Clear();
        }

        public void Render()
        {
            foreach (ActionSequenceElementInstance element in ExecutingElements)
            {
                element.Render();
            }
        }

        public void SetDesignMode()
        {
            for (int i = 0; i < Elements?.Count; i++)
            {
                Elements[i].IsInDesignMode = true;
            }
        }

        public void Update(TimeSpan interval, TimeSpan total)
        {
            if (IsFinished)
            {
                return;
            }
            PumpElements();
            PumpResults(interval);

            // Elapsed grows after pumping, so an element is admitted on the first Update where the
            // previous total reaches its StartingTime. With 16 ms frames, an element at 20 ms is
            // admitted on the third call, when Elapsed is 32 ms.
            Elapsed += interval;

            if (ExecutingElements.Count > 0)
            {
                for (int i = 0; i < ExecutingElements.Count; i++)
                {
                    ExecutingElements[i].Update(interval, total);
                    // An unfinished blocking element stops the pass, so elements after it in the
                    // running list are not updated this frame.
                    if (!ExecutingElements[i].IsFinished && ExecutingElements[i].IsBlocking)
                    {
                        break;
                    }
                    if (ExecutingElements[i].IsFinished)
                    {
                        if (ExecutingElements[i] is ResultActionSequenceElementInstance result)
                        {
                            // When a finished blocking result element owns a result, that result
                            // is pulled from ExecutingResults before the result loop below, so it
                            // stops updating together with its element.
                            if (result.IsBlocking && result.IsFinished && ExecutingResults.Contains(result.Result))
                            {
                                ExecutingResults.Remove(result.Result);
                            }
                        }
                        ExecutingElements.RemoveAt(i);
                        // Step back after RemoveAt so the element that slid into slot i is not
                        // skipped.
                        i--;
                    }
                }
            }

            if (ExecutingResults.Count > 0)
            {
                for (int i = 0; i < ExecutingResults.Count; i++)
                {
                    ExecutingResults[i].Update(interval, total);
                    if (ExecutingResults[i].IsFinished)
                    {
                        ExecutingResults.RemoveAt(i);
                        i--;
                    }
                }
            }

            // With no elements, the first Update pumps LastElementIndex from -1 to 0, which equals
            // Count, so the sequence finishes and calls CompletionAction at once.
            if (ExecutingElements.Count <= 0 && ExecutingResults.Count <= 0 && LastElementIndex >= Elements.Count)
            {
                IsFinished = true;

                CompletionAction?.Invoke();
            }
        }

        private void PumpElements()
        {
            while (LastElementIndex < Elements.Count)
            {
                var hasBlocking = false;
                for (int i = 0; i < ExecutingElements.Count; i++)
                {
                    var executingElement = ExecutingElements[i];
                    if (executingElement.IsBlocking && !executingElement.IsFinished)
                    {
                        hasBlocking = true;
                        break;
                    }
                }

                if (LastElementIndex >= 0 && ExecutingElements.Count > 0 && hasBlocking)
                {
                    break;
                }

                // The StartingTime check applies only while a next element exists. Past the last
                // element the index still advances to Elements.Count, which marks everything as
                // admitted.
                if (LastElementIndex < Elements.Count - 1)
                {
                    if (Elements[LastElementIndex + 1].StartingTime > Elapsed)
                    {
                        break;
                    }
                }

                LastElementIndex++;

                if (LastElementIndex < Elements.Count)
                {
                    ExecutingElements.Add(Elements[LastElementIndex]);
                }
            }
        }

        private void PumpResults(TimeSpan interval)
        {
            // Results are only dispatched while some element is running; otherwise they stay
            // pending.
            if (ExecutingElements.Count > 0 && Results.Count > 0)
            {
                var resultElements = new List<ResultActionSequenceElementInstance>();
                for (int i = 0; i < ExecutingElements.Count; i++)
                {
                    var element = ExecutingElements[i];
                    if (element is ResultActionSequenceElementInstance resultElement)
                    {
                        resultElements.Add(resultElement);
                    }
                }
                if (resultElements.Count > 0)
                {
                    foreach (var resultElement in resultElements)
                    {
                        for (int i = 0; i < Results.Count; i++)
                        {
                            ActionSequenceResultInstance result = Results[i];
                            // Every pending result whose IsTarget matches the element's
                            // IsTargetResult moves to ExecutingResults and is assigned to Result
                            // in turn, so Result ends up holding the last one moved. The i-- keeps
                            // the scan on the next item after the removal.
                            if (result.IsTarget == resultElement.IsTargetResult)
                            {
                                resultElement.Result = result;
                                ExecutingResults.Add(result);
                                results.Remove(result);
                                i--;
                                if (Results.Count == 0)
                                {
                                    break;
                                }
                            }
                        }
                        if (Results.Count <= 0)
                        {
                            break;
                        }
                    }
                }
                // Results not claimed by result elements can be released by animation elements.
                // Each effect frame that GetActionResultFrames returns for this interval releases
                // at most one pending result with a matching IsTarget flag.
                if (Results.Count > 0)
                {
                    var animationElements = new List<AnimationActionSequenceElementInstance>();
                    for (int i = 0; i < ExecutingElements.Count; i++)
                    {
                        var element = ExecutingElements[i];
                        if (element is AnimationActionSequenceElementInstance animationElement)
                        {
                            animationElements.Add(animationElement);
                        }
                    }

                    if (animationElements.Count > 0)
                    {
                        var frames = new List<EffectFrameAnimationElementInstance>();
                        for (int i = 0; i < animationElements.Count; i++)
                        {
                            var animation = animationElements[i];
                            frames.AddRange(animation.GetActionResultFrames(interval));
                        }
                        if (frames.Count > 0)
                        {
                            foreach (EffectFrameAnimationElementInstance frame in frames)
                            {
                                for (int i = 0; i < Results.Count; i++)
                                {
                                    ActionSequenceResultInstance result = Results[i];
                                    if (result.IsTarget == frame.IsTargetResult)
                                    {
                                        // Results released this way are not tied to an element, so
                                        // they leave ExecutingResults only when they finish on
                                        // their own.
                                        ExecutingResults.Add(result);
                                        results.Remove(result);
                                        i--;
                                        break;
                                    }
                                }
                                if (Results.Count <= 0)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}

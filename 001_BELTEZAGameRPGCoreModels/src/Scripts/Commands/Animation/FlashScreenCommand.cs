/*
 * Flashes the whole screen with one colour for a set time and can hold the script until that time
 * has passed. Execute resolves the duration from a variable or a literal, adds a single-keyframe
 * screen animation to the current scene, and resets the elapsed time. Each Update then adds the
 * frame interval to Elapsed, and Blocking compares Elapsed with the resolved duration.
 */
using System;
using System.Collections.ObjectModel;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Animations;
using BELTEZA.Game.Shared.Models.Animations.Elements;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;
using Color = BELTEZA.Game.Shared.Models.Natives.Color;
using JsonIgnore = Newtonsoft.Json.JsonIgnoreAttribute;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Animation;

[JsonTypeRegistry(typeof(FlashScreenCommand), typeof(Command))]
public class FlashScreenCommand : AnimationCommand, ISystemCommand
{
    #region Property(s)

    public Color FlashColor
    {
        get => flashColor;
        set => UpdateProperty(ref flashColor, value);
    }

    /// <summary>
    /// The default is white, so a command that is never configured flashes white.
    /// </summary>
    private Color flashColor = Color.White;

    public VariableOrValue FlashDuration
    {
        get => flashDuration;
        set => UpdateProperty(ref flashDuration, value);
    }

    /// <summary>
    /// The value is read as milliseconds, so this default is a one-second flash.
    /// </summary>
    private VariableOrValue flashDuration = 1000;

    /// <summary>
    /// Set again on each Execute, so a change to a variable between runs takes effect on the next
    /// run.
    /// </summary>
    private TimeSpan ActualDuration { get; set; }

    private TimeSpan Elapsed { get; set; }

    public bool IsAsynchronousOperation
    {
        get => isAsynchronousOperation;
        set => UpdateProperty(ref isAsynchronousOperation, value);
    }

    private bool isAsynchronousOperation;

    public SwitchOrValue IsBlocking
    {
        get => isBlocking;
        set => UpdateProperty(ref isBlocking, value);
    }

    private SwitchOrValue isBlocking = false;

    private ILocalDataSource LocalDataSource { get; set; }

    #endregion

    #region Constructor

    public FlashScreenCommand()
    {
    }

    #endregion

    #region Method(s)

    public override void Execute(object parameter)
    {
        // The parameter may not be an ILocalDataSource; it is then null and only the global
        // variables and switches are consulted.
        LocalDataSource = parameter as ILocalDataSource;
        Elapsed = TimeSpan.Zero;
        ActualDuration = TimeSpan.FromMilliseconds(FlashDuration.EvaluateInteger(LocalDataSource?.Variables, GameAgent.GlobalData.Variables));
        var isDurationGreaterThanZero = ActualDuration > TimeSpan.Zero;
        // A zero or negative duration adds no animation at all.
        if (isDurationGreaterThanZero)
        {
            // The one keyframe lasts the whole duration, so the colour mask stays on screen for
            // that time.
            var animation = new Shared.Models.Animations.Animation { KeyFrameInterval = ActualDuration };
            animation.KeyFrames.Add(new KeyFrame
            {
                Elements = new ObservableCollection<AnimationElement>(new[]
                {
                    new TargetEffectAnimationElement { ColorMask = FlashColor, IsScreen = true }
                })
            });
            // The camera is passed as a callback, so the effect reads the camera each time it asks
            // for it rather than once here.
            GameAgent.SceneEngine.Current.Animations.Add(animation.GetInstance(() => GameAgent.SceneEngine.Current.Camera));
            // Runs the base update once at the start, while adding nothing to Elapsed.
            Update(TimeSpan.Zero, TimeSpan.Zero);
        }
    }

    public override void Update(TimeSpan interval, TimeSpan total)
    {
        base.Update(interval, total);
        Elapsed = Elapsed.Add(interval);
    }

    #endregion

    #region Json Ignore

    [@JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override bool Blocking => IsBlocking.Evaluate(LocalDataSource?.Switches, GameAgent.GlobalData.Switches) && Elapsed <= ActualDuration;

    [@JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string HelpTopic => "Commands/Flash Screen";

    [@JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override bool IsAsynchronous => IsAsynchronousOperation;

    [@JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Flash Screen";

    [@JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => 20;

    [@JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string SubCategory => "Screen";

    #endregion
}

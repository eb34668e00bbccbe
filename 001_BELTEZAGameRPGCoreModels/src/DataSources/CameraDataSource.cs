/*
 * Exposes the current scene camera from GameAgent.SceneEngine to scripts. SetVariable writes one
 * numeric camera value chosen by CameraProperty, and SetSwitch writes one boolean chosen by
 * CameraFlag. The camera is read again on every call, and nothing is cached. GetProperty describes
 * the property for variables and the flag otherwise, and GetByUniqueID always returns null.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.DataSources;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.DataSources;

#region CameraFlag

/// <summary>
/// Boolean camera states for SetSwitch. Perspective is read as the negation of IsOrthographic, so
/// these two always disagree.
/// </summary>
public enum CameraFlagEnumerator
{
    [Enumerator("Camera Is Orthographic")] CameraIsOrthographic,
    [Enumerator("Camera Is Perspective")] CameraIsPerspective,
    [Enumerator("Camera Is First Person")] CameraIsFirstPerson,
}
#endregion CameraFlag
#region CameraProperty

/// <summary>
/// Numeric camera values. Each rotation and the field of view is offered both in radians and,
/// through MathAgent, in degrees.
/// </summary>
public enum CameraPropertyEnumerator
{
    [Enumerator("Camera Off Set X", 0)] CameraOffsetX,
    [Enumerator("Camera Off Set Y", 0)] CameraOffsetY,
    [Enumerator("Camera Off Set Z", 0)] CameraOffsetZ,
    [Enumerator("Camera Pitch Radians", 0)] CameraPitchRadians,
    [Enumerator("Camera Pitch Degrees", 0)] CameraPitchDegrees,
    [Enumerator("Camera Yaw Radians", 0)] CameraYawRadians,
    [Enumerator("Camera Yaw Degrees", 0)] CameraYawDegrees,
    [Enumerator("Camera Roll Radians", 0)] CameraRollRadians,
    [Enumerator("Camera Roll Degrees", 0)] CameraRollDegrees,
    [Enumerator("Camera Distance", 0)] CameraDistance,
    [Enumerator("Camera Render Distance", 0)] CameraRenderDistance,
    [Enumerator("Camera Field Of View Radians", 0)] CameraFieldOfViewRadians,
    [Enumerator("Camera Field Of View Degrees", 0)] CameraFieldOfViewDegrees,
    [Enumerator("Camera Scale", 0)] CameraScale
}
#endregion CameraProperty
#region CameraDataSource
[JsonTypeRegistry(typeof(CameraDataSource), typeof(DataSource))]
public class CameraDataSource : DataSource
{
    private CameraFlag cameraFlag;
    public CameraFlag CameraFlag { get => cameraFlag; set => UpdateProperty(ref cameraFlag, value, nameof(CameraFlag)); }
    private CameraProperty cameraProperty;
    public CameraProperty CameraProperty { get => cameraProperty; set => UpdateProperty(ref cameraProperty, value, nameof(CameraProperty)); }
    [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Camera";
    public override object GetByUniqueID(System.Guid uniqueID) => null;
    /// <summary>
    /// Unlike the battle summary source, the non-variable form returns the flag description because
    /// this source supports switches.
    /// </summary>
    public override string GetProperty(bool isVariable = true)
        => isVariable ? cameraProperty.GetDescription() : cameraFlag.GetDescription();
    public override void SetVariable(Variable variable, ILocalDataSource localDataSource = null)
    {
        // An enum value with no case leaves the variable unchanged.
        switch (CameraProperty)
        {
            case CameraProperty.CameraOffsetX:
                variable.Set(GameAgent.SceneEngine.Current.Camera.Offset.X);
                break;
            case CameraProperty.CameraOffsetY:
                variable.Set(GameAgent.SceneEngine.Current.Camera.Offset.Y);
                break;
            case CameraProperty.CameraOffsetZ:
                variable.Set(GameAgent.SceneEngine.Current.Camera.Offset.Z);
                break;
            case CameraProperty.CameraPitchRadians:
                // Pitch, yaw and roll map to the X, Y and Z components of CurrentRotation, which
                // holds radians. The degree cases convert the same components.
                variable.Set(GameAgent.SceneEngine.Current.Camera.CurrentRotation.X);
                break;
            case CameraProperty.CameraPitchDegrees:
                // The same X component as CameraPitchRadians, passed through
                // MathAgent.ConvertRadiansToDegrees.
                variable.Set(MathAgent.ConvertRadiansToDegrees(GameAgent.SceneEngine.Current.Camera.CurrentRotation.X));
                break;
            case CameraProperty.CameraYawRadians:
                variable.Set(GameAgent.SceneEngine.Current.Camera.CurrentRotation.Y);
                break;
            case CameraProperty.CameraYawDegrees:
                variable.Set(MathAgent.ConvertRadiansToDegrees(GameAgent.SceneEngine.Current.Camera.CurrentRotation.Y));
                break;
            case CameraProperty.CameraRollRadians:
                variable.Set(GameAgent.SceneEngine.Current.Camera.CurrentRotation.Z);
                break;
            case CameraProperty.CameraRollDegrees:
                variable.Set(MathAgent.ConvertRadiansToDegrees(GameAgent.SceneEngine.Current.Camera.CurrentRotation.Z));
                break;
            case CameraProperty.CameraDistance:
                variable.Set(GameAgent.SceneEngine.Current.Camera.Distance);
                break;
            case CameraProperty.CameraRenderDistance:
                variable.Set(GameAgent.SceneEngine.Current.Camera.RenderDistance);
                break;
            case CameraProperty.CameraFieldOfViewRadians:
                // FieldOfView is stored in radians. CameraFieldOfViewDegrees converts it the same
                // way as the rotation cases.
                variable.Set(GameAgent.SceneEngine.Current.Camera.FieldOfView);
                break;
            case CameraProperty.CameraFieldOfViewDegrees:
                variable.Set(MathAgent.ConvertRadiansToDegrees(GameAgent.SceneEngine.Current.Camera.FieldOfView));
                break;
            case CameraProperty.CameraScale:
                variable.Set(GameAgent.SceneEngine.Current.Camera.Scale);
                break;
        }
    }

    public override void SetSwitch(ref bool @switch, ILocalDataSource localDataSource = null)
    {
        switch (CameraFlag)
        {
            case CameraFlag.CameraIsOrthographic:
                @switch = GameAgent.SceneEngine.Current.Camera.IsOrthographic;
                break;
            case CameraFlag.CameraIsPerspective:
                // No separate perspective state is read; any camera that is not orthographic
                // counts as perspective.
                @switch = !GameAgent.SceneEngine.Current.Camera.IsOrthographic;
                break;
            case CameraFlag.CameraIsFirstPerson:
                @switch = GameAgent.SceneEngine.Current.Camera.IsFirstPersonMode;
                break;
        }
    }
}
#endregion CameraDataSource

/*
 * Sets the party camera to 2D or 3D, or resets the current scene's camera, when a script runs this
 * command. The property setters keep the editor flags consistent: Is3D is always the inverse of
 * Is2D, and turning any one of IsFirstPerson, IsOrthographic or IsPerspective on turns the other
 * two off. Execute reads the flags only at run time. IsReset overrides every other flag. Otherwise
 * 2D or 3D is applied, and in 3D the first-person and orthographic flags are copied onto the
 * camera.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Map;

[JsonTypeRegistry(typeof(MapCameraTypeCommand), new[] { typeof(Shared.Models.Scripts.Command) })]
public class MapCameraTypeCommand : MapCommand, Shared.Models.Scripts.Commands.ISystemCommand
{
    private bool is2D = false;

    private bool isFirstPerson;

    private bool isOrthographic = true;

    private bool isPerspective;

    private bool isReset;

    public bool Is2D
    {
        get => is2D;
        // Both names are passed because Is3D has no field of its own and changes whenever is2D
        // does.
        set => UpdateProperty(ref is2D, value, nameof(Is2D), nameof(Is3D));
    }

    public bool Is3D
    {
        get => !Is2D;
        set => Is2D = !value;
    }

    public bool IsFirstPerson
    {
        get => isFirstPerson;
        set
        {
            // Only a change to true clears the other two. The nested setters receive false, so
            // they do not cascade back here. Setting this to false leaves the others as they are,
            // so all three can end up false.
            if (UpdateProperty(ref isFirstPerson, value) && isFirstPerson)
            {
                IsOrthographic = IsPerspective = false;
            }
        }
    }


    public bool IsOrthographic
    {
        get => isOrthographic;
        set
        {
            if (UpdateProperty(ref isOrthographic, value) && isOrthographic)
            {
                IsFirstPerson = IsPerspective = false;
            }
        }
    }

    public bool IsPerspective
    {
        get => isPerspective;
        set
        {
            if (UpdateProperty(ref isPerspective, value) && isPerspective)
            {
                IsFirstPerson = IsOrthographic = false;
            }
        }
    }

    public bool IsReset
    {
        get => isReset;
        set => UpdateProperty(ref isReset, value);
    }

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string HelpTopic => "Commands/Set Camera Type";

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Set Camera Type";

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => CameraTypeCommandOrder;

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string SubCategory => "Camera";

    public override void Execute(object parameter)
    {
        if (IsReset)
        {
            // A reset ignores the 2D/3D and projection flags entirely.
            GameAgent.SceneEngine.Current.ResetCamera();
        }
        else
        {
            if (Is2D)
            {
                RPGAgent.Party.Camera.Is2D = true;
            }
            else
            {
                RPGAgent.Party.Camera.Is3D = true;
                RPGAgent.Party.Camera.IsFirstPersonMode = IsFirstPerson;
                // IsPerspective is never sent to the camera. Choosing perspective reaches it only
                // as IsOrthographic being false.
                RPGAgent.Party.Camera.IsOrthographic = IsOrthographic;
            }
        }
    }
}

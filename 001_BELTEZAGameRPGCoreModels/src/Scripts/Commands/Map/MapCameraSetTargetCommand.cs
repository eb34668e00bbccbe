namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Map;

using Newtonsoft.Json;
using System.Xml.Serialization;
using Actors;
using BELTEZA.Game.RPGCore.Agents;
using Natives;
using Shared.Agents;
using Shared.Models.Natives;
using Shared.Models.Scripts;
using Shared.Models.Scripts.Commands;

/// <summary>
/// Points the party camera at a fixed world position, back at the first active party member, or at
/// a referenced actor.
/// </summary>
[Shared.Attributes.JsonTypeRegistry(typeof(Map.MapCameraSetTargetCommand), typeof(Shared.Models.Scripts.Command))]
public class MapCameraSetTargetCommand : MapCommand, ISystemCommand
{
	#region Instance Variables

	private bool isFixedPositionTarget = false;
	private bool isResetTarget = false;
	/// <summary>
	/// Actor targeting is on by default. The fixed-position and reset flags take precedence over it
	/// in Execute.
	/// </summary>
	private bool isTargetingActorReference = true;
	private ActorReference target = new ActorReference();
	private VariableOrValue x = (VariableOrValue)0;
	private VariableOrValue y = (VariableOrValue)0;
	private VariableOrValue z = (VariableOrValue)0;

	#endregion

	#region Properties

	/// <summary>Gets or sets whether to target a fixed position rather than an actor.</summary>
	public bool IsFixedPositionTarget
	{
		get => this.isFixedPositionTarget;
		set => this.UpdateProperty(ref this.isFixedPositionTarget, value);
	}

	/// <summary>Gets or sets whether to reset the camera target to the lead party member via the default zero offset.</summary>
	public bool IsResetTarget
	{
		get => this.isResetTarget;
		set => this.UpdateProperty(ref this.isResetTarget, value);
	}

	/// <summary>Gets or sets whether to target an actor via an Actor Reference.</summary>
	public bool IsTargetingActorReference
	{
		get => this.isTargetingActorReference;
		set => this.UpdateProperty(ref this.isTargetingActorReference, value);
	}

	[JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	public override string HelpTopic => "Commands/Set Camera Target";
	[JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	public override string Name => "Set Camera Target";

	/// <summary>Gets or sets the camera target to another actor via a reference, if enabled.</summary>
	public ActorReference Target
	{
		get => this.target;
		set => this.UpdateProperty(ref this.target, value);
	}

	[JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	public override int SortOrder => CameraSetTargetCommandOrder;
	[JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	public override string SubCategory => "Camera";

	/// <summary>Gets or sets the fixed X position of the target, if enabled.</summary>
	public VariableOrValue X
	{
		get => this.x;
		set => this.UpdateProperty(ref this.x, value);
	}

	/// <summary>Gets or sets the fixed Y position of the target, if enabled.</summary>
	public VariableOrValue Y
	{
		get => this.y;
		set => this.UpdateProperty(ref this.y, value);
	}

	/// <summary>Gets or sets the fixed Z position of the target, if enabled.</summary>
	public VariableOrValue Z
	{
		get => this.z;
		set => this.UpdateProperty(ref this.z, value);
	}

	#endregion
    
	#region Methods
    
	/// <summary>
	/// Checked in order: fixed position, reset, actor reference. Only the first flag that is set
	/// acts, and with none set the camera is left unchanged.
	/// </summary>
	public override void Execute(object parameter)
	{
		// Check for fixed position target type
		if(this.IsFixedPositionTarget)
		{
			// Clear following and camera offset (actual world positions)
			RPGAgent.Party.Following = null;
			RPGAgent.Party.Camera.Offset = new Vector3D(this.X.EvaluateFloatingPoint((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables), 
				this.Y.EvaluateFloatingPoint((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables),
				this.Z.EvaluateFloatingPoint((parameter as ILocalDataSource)?.Variables, GameAgent.GlobalData.Variables));
		}
		// Reset following and camera offset (which would be zero by default, anyway)
		else if(this.IsResetTarget)
		{
			// An empty active party leaves nothing to follow, so Following becomes null.
			RPGAgent.Party.Following = RPGAgent.Party.ActiveMembers.Count > 0 ? RPGAgent.Party.ActiveMembers[0] : null;
			RPGAgent.Party.Camera.Offset = Vector3D.Zero;
		}
		// Check for targeting an actor
		else if(this.IsTargetingActorReference)
		{
			// Resolve actor reference and update party if found
			var actor = this.Target.GetActor(parameter);
			// An unresolved reference leaves both Following and the offset unchanged.
			if(actor != null)
			{
				// The offset is zeroed so that a position left by a fixed target does not carry
				// over to the actor.
				RPGAgent.Party.Following = actor;
				RPGAgent.Party.Camera.Offset = Vector3D.Zero;
			}
		}
	}
	
	#endregion
}

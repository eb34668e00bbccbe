#region Usings

using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;

using System.Text.Json.Serialization;

#endregion
namespace BELTEZA.Game.Shared.Models.ModelReference;

/// <summary>
/// A class implementing <see cref="Observable"/> that encapsulates a reference to a model within a given model provider.
/// </summary>
public abstract class ModelReference : Observable
{
	#region Properties

	/// <summary>
	/// Returns or sets a variable or value specifying an identifier.
	/// </summary>
	public VariableOrValue Identifier
	{
		// Starts as a new instance, so a new reference never holds a null identifier.
		get => this.identifier;
		set => this.UpdateProperty(ref this.identifier, value);
	}

	/// <summary>
	/// Returns or sets a switch value specifying if the value in <see cref="Identifier"/> is an instance index.
	/// </summary>
	public bool IsInstanceIndex
	{
		// The three flags are not mutually exclusive here; when more than one is set, the provider
		// reads them in the order instance index, reference index, unique ID, and only the first
		// one it supports is used.
		get => this.isInstanceIndex;
		set => this.UpdateProperty(ref this.isInstanceIndex, value);
	}

	/// <summary>
	/// Returns or sets a switch value specifying if the value in <see cref="Identifier"/> is a reference index.
	/// </summary>
	public bool IsReferenceIndex
	{
		get => this.isReferenceIndex;
		set => this.UpdateProperty(ref this.isReferenceIndex, value);
	}

	/// <summary>
	/// Returns or sets a switch value specifying if the value in <see cref="Identifier"/> is a unique identifier.
	/// </summary>
	public bool IsUniqueID
	{
		get => this.isUniqueID;
		set => this.UpdateProperty(ref this.isUniqueID, value);
	}

	/// <summary>
	/// Returns the provider the model reference is resolved within.
	/// </summary>
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public abstract ModelReferenceProvider? Provider {  get; }
	#endregion

	#region Methods

	/// <summary>
	/// Gets the model within the given provider identified by the current state of the <see cref="ModelReference"/> instance.
	/// </summary>
	/// <param name="localDataSource">The local data source the evaluation shall be performed within.</param>
	/// <param name="parameters">Optional parameters to pass to the provider during the operation, if any.</param>
	/// <returns>The model within the given provider identified by the current state of the <see cref="ModelReference"/> instance.</returns>
	public object? Get(ILocalDataSource? localDataSource = null, params object[] parameters) => this.Provider?.Get(this, localDataSource, parameters);

	/// <summary>
	/// Generically gets the model within the given provider identified by the current state of the <see cref="ModelReference"/> instance.
	/// </summary>
	/// <typeparam name="T">The type of model to return.</typeparam>
	/// <param name="localDataSource">The local data source the evaluation shall be performed within.</param>
	/// <param name="parameters">Optional parameters to pass to the provider during the operation, if any.</param>
	/// <returns>The model within the given provider identified by the current state of the <see cref="ModelReference"/> instance.</returns>
	public T? Get<T>(ILocalDataSource? localDataSource = null, params object[] parameters) where T : class => (T?)this.Provider?.Get(this, localDataSource, parameters);

	#endregion

	#region Fields

	/// <summary>
	/// Initialized so Identifier is usable without setup; the boolean flags default to false, which
	/// makes Get return null until one is set.
	/// </summary>
	private VariableOrValue identifier = new();
	private bool isInstanceIndex;
	private bool isReferenceIndex;
	private bool isUniqueID;
	#endregion
}

#region Usings

using BELTEZA.Game.Shared.Models.Scripts;

using System.Text.Json.Serialization;

#endregion
namespace BELTEZA.Game.Shared.Models.ModelReference;

/// <summary>
/// An abstract class encapsulating a model reference lookup mechanism within a given model provider.
/// </summary>
public abstract class ModelReferenceProvider
{
	#region Methods

	/// <summary>
	/// Gets the name of the provider.
	/// </summary>
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public abstract string Name { get; }

	/// <summary>
	/// Gets the name of an instance.
	/// </summary>
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public virtual string InstanceName => "By Instance";

	/// <summary>
	/// Returns if instancing is supported.
	/// </summary>
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public virtual bool IsInstanceIndexSupported => true;

	/// <summary>
	/// Returns if reference indexing is supported.
	/// </summary>
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public virtual bool IsReferenceIndexSupported => true;

	/// <summary>
	/// Returns if unique identification is supported.
	/// </summary>

	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public virtual bool IsUniqueIDSupported => true;

	/// <summary>
	/// Gets the name of a reference.
	/// </summary>
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public virtual string ReferenceName => "By Reference";

	/// <summary>
	/// Gets the name of a unique identifier.
	/// </summary>
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public virtual string UniqueIDName => "By Unique ID";

	/// <summary>
	/// Gets the requested <see cref="ModelReference"/> from the provider.
	/// </summary>
	/// <param name="modelReference">The reference to get by.</param>
	/// <param name="localDataSource">The local data source the evaluation shall be performed within.</param>
	/// <param name="parameters">Optional parameters to pass to the provider during the operation, if any.</param>
	/// <returns>The requested element, if found; otherwise, returns <see langword="null"/>.</returns>
	public object? Get(ModelReference modelReference, ILocalDataSource? localDataSource = null, params object[] parameters)
	{
		// A null reference returns null instead of throwing.
		if (modelReference is not null)
		{
			// A flag only counts if the provider also supports that mode; otherwise the check
			// falls through to the next flag. For example, with IsInstanceIndex and IsUniqueID
			// both set on a provider that lacks instance support, the unique ID lookup runs.
			if (modelReference.IsInstanceIndex && this.IsInstanceIndexSupported)
			{
				return this.GetByInstanceIndex(modelReference, localDataSource, parameters);
			}
			else if (modelReference.IsReferenceIndex && this.IsReferenceIndexSupported)
			{
				return this.GetByReferenceIndex(modelReference, localDataSource, parameters);
			}
			else if (modelReference.IsUniqueID && this.IsUniqueIDSupported)
			{
				return this.GetByUniqueID(modelReference, localDataSource, parameters);
			}
		}

		// Reached when no flag is set, or when none of the set flags is supported by this
		// provider.
		return null;
	}

	/// <summary>
	/// Performs the actual lookup based on an instance index specified by the given model reference.
	/// </summary>
	/// <param name="modelReference">The model reference specifying the lookup index.</param>
	/// <param name="localDataSource">The local data source the evaluation shall be performed within.</param>
	/// <param name="parameters">Optional parameters to pass to the provider during the operation, if any.</param>
	/// <returns>The object the lookup yielded, if any; otherwise, returns <see langword="null"/>.</returns>
	protected virtual object? GetByInstanceIndex(ModelReference modelReference, ILocalDataSource? localDataSource, params object[] parameters) => null;

	/// <summary>
	/// Performs the actual lookup based on a reference index specified by the given model reference.
	/// </summary>
	/// <param name="modelReference">The model reference specifying the lookup index.</param>
	/// <param name="localDataSource">The local data source the evaluation shall be performed within.</param>
	/// <param name="parameters">Optional parameters to pass to the provider during the operation, if any.</param>
	/// <returns>The object the lookup yielded, if any; otherwise, returns <see langword="null"/>.</returns>
	protected virtual object? GetByReferenceIndex(ModelReference modelReference, ILocalDataSource? localDataSource, params object[] parameters) => null;

	/// <summary>
	/// Performs the actual lookup based on an unique identifier specified by the given model reference.
	/// </summary>
	/// <param name="modelReference">The model reference specifying the lookup index.</param>
	/// <param name="localDataSource">The local data source the evaluation shall be performed within.</param>
	/// <param name="parameters">Optional parameters to pass to the provider during the operation, if any.</param>
	/// <returns>The object the lookup yielded, if any; otherwise, returns <see langword="null"/>.</returns>
	protected virtual object? GetByUniqueID(ModelReference modelReference, ILocalDataSource? localDataSource, params object[] parameters) => null;

	#endregion
}

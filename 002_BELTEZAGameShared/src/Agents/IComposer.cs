using System;
using System.Collections.Generic;
using BELTEZA.Game.Shared.Core;

namespace BELTEZA.Game.Shared.Agents
{
	/// <summary>
	/// A container for the class used to solve the expression problem in <c>BELTEZA</c>.
	/// </summary>
	public interface IComposer
	{
		/// <summary>
		/// Gets the current core instances from the agent.
		/// </summary>
		IReadOnlyList<ICore> Cores { get; }

		/// <summary>
		/// Gets the source of the cores and their content.
		/// </summary>
		ContentSource Source { get; }

		/// <summary>
		/// Constructs a dynamic (non-singleton) BELTEZA type based on a given type, which may not have be BELTEZA type.
		/// </summary>
		/// <param name="type">The interface type to fulfill.</param>
		/// <returns>An instance of the type <paramref name="type"/> represents, otherwise <c>null</c> if the type could not be discovered, composed, or constructed.</returns>
		object? CreateNew(Type type);

		/// <summary>
		/// Constructs a new dynamic (non-singleton) BELTEZA type based on a given type.
		/// </summary>
		/// <typeparam name="T">The BELTEZA interface type to construct.</typeparam>
		/// <returns>An instance of the type <typeparamref name="T"/> represents, otherwise <c>null</c> if the type could not be discovered, composed, or constructed.</returns>
		T? CreateNew<T>() where T : class;

		/// <summary>
		/// Retrieves a singleton, if available, of a BELTEZA type.
		/// </summary>
		/// <typeparam name="T">The BELTEZA interface type to construct.</typeparam>
		/// <returns>The singleton instance of the requested type, otherwise <c>null</c> if the type could not be discovered, composed, or constructed.</returns>
		T? GetSingleton<T>() where T : class;

		/// <summary>
		/// A utility service for assembly loading.
		/// </summary>
		void LoadAssemblies();

		/// <summary>
		/// Sets the cores.
		/// </summary>
		/// <param name="cores">The cores to set.</param>
		void SetCores(string[] cores);
	}
}

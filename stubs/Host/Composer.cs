// Stand-in for the host program's composer (its plug-in loader and object container). It builds
// each requested type from the classes of the loaded assemblies, so the engine needs no
// registration list.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Extensions;

namespace BELTEZA.Game.Host
{
	/// <summary>
	/// Creates engine objects from the concrete classes in the loaded assemblies.
	/// </summary>
	/// <remarks>
	/// The class built for a type T is the concrete class (not abstract, not an open generic, with a
	/// public parameterless constructor) that implements or derives from T. When there are several:
	/// the one named as T without its leading 'I' (IHero → Hero, ICompositeControl →
	/// CompositeControl); else the one that all the others derive from (IBattler → BattleActor, if
	/// it gains subclasses); else T is ambiguous and an <see cref="InvalidOperationException"/>
	/// names T and the classes. When there is none, the result is <c>null</c>.
	/// </remarks>
	public class Composer : IComposer
	{
		#region Fields

		private List<ICore> cores = new List<ICore>();

		private readonly Dictionary<Type, Type> implementations = new Dictionary<Type, Type>();

		private readonly Dictionary<Type, object> singletons = new Dictionary<Type, object>();

		#endregion

		#region Properties

		/// <summary>
		/// Gets the cores set by <see cref="SetCores"/>.
		/// </summary>
		public IReadOnlyList<ICore> Cores => cores;

		/// <summary>
		/// Gets the source of the cores and their content: the disk, beside the program.
		/// </summary>
		public ContentSource Source => ContentSource.Disk;

		#endregion

		#region Methods

		/// <summary>
		/// Creates a new instance of the class that implements <paramref name="type"/>.
		/// </summary>
		/// <param name="type">The interface or base type.</param>
		/// <returns>The new instance, or <c>null</c> when no class implements <paramref name="type"/>.</returns>
		/// <exception cref="InvalidOperationException">Several classes implement <paramref name="type"/> and none is chosen by the rule above.</exception>
		public object CreateNew(Type type)
		{
			Type implementation = FindImplementation(type);
			return implementation == null ? null : Activator.CreateInstance(implementation);
		}

		/// <summary>
		/// Creates a new instance of the class that implements <typeparamref name="T"/>.
		/// </summary>
		/// <typeparam name="T">The interface or base type.</typeparam>
		/// <returns>The new instance, or <c>null</c> when no class implements <typeparamref name="T"/>.</returns>
		public T CreateNew<T>() where T : class => (T)CreateNew(typeof(T));

		/// <summary>
		/// Gets the one shared instance for <typeparamref name="T"/>, creating it on first use.
		/// </summary>
		/// <typeparam name="T">The interface or base type.</typeparam>
		/// <returns>The shared instance, or <c>null</c> when no class implements <typeparamref name="T"/>.</returns>
		public T GetSingleton<T>() where T : class
		{
			if (!singletons.TryGetValue(typeof(T), out object instance))
			{
				instance = CreateNew(typeof(T));
				if (instance != null)
				{
					singletons[typeof(T)] = instance;
				}
			}

			return (T)instance;
		}

		/// <summary>
		/// Loads the assemblies (*.dll) beside the program that are not loaded yet, so that their
		/// classes can be created.
		/// </summary>
		public void LoadAssemblies()
		{
			HashSet<string> loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(assembly => assembly.GetName().Name));
			string entryDirectory = Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location);
			foreach (string directory in new[] { AppContext.BaseDirectory, entryDirectory }.Where(d => !string.IsNullOrEmpty(d)).Distinct())
			{
				foreach (string path in Directory.GetFiles(directory, "*.dll"))
				{
					try
					{
						AssemblyName name = AssemblyName.GetAssemblyName(path);
						if (loaded.Add(name.Name))
						{
							Assembly.LoadFrom(path);
						}
					}
					catch (BadImageFormatException)
					{
						// A native library, not an assembly.
					}
				}
			}

			implementations.Clear();
		}

		/// <summary>
		/// Creates the cores whose class names are given, in that order.
		/// </summary>
		/// <param name="cores">The core class names, short (<c>RPGCore</c>) or full.</param>
		/// <exception cref="InvalidOperationException">No single core class has one of the names.</exception>
		public void SetCores(string[] cores)
		{
			List<Type> coreTypes = GetCandidates(typeof(ICore));
			this.cores = cores.Select(name =>
			{
				List<Type> named = coreTypes.Where(type => type.Name == name || type.FullName == name).ToList();
				if (named.Count != 1)
				{
					throw new InvalidOperationException(named.Count == 0
						? $"No core class is named '{name}'."
						: $"Several core classes are named '{name}': {string.Join(", ", named.Select(type => type.FullName))}.");
				}

				return (ICore)Activator.CreateInstance(named[0]);
			}).ToList();
		}

		/// <summary>
		/// Gets the concrete, creatable classes in the loaded assemblies that implement or derive
		/// from <paramref name="type"/>.
		/// </summary>
		private static List<Type> GetCandidates(Type type)
		{
			return AppDomain.CurrentDomain.GetAssemblies()
				.SelectMany(assembly => assembly.GetLoadableTypes())
				.Where(candidate => candidate.IsClass && !candidate.IsAbstract && !candidate.ContainsGenericParameters && type.IsAssignableFrom(candidate) && candidate.GetConstructor(Type.EmptyTypes) != null)
				.ToList();
		}

		/// <summary>
		/// Finds the class to create for <paramref name="type"/> by the rule in the class remarks.
		/// </summary>
		private Type FindImplementation(Type type)
		{
			if (implementations.TryGetValue(type, out Type implementation))
			{
				return implementation;
			}

			List<Type> candidates = GetCandidates(type);
			if (candidates.Count == 0)
			{
				return null;
			}

			string name = type.IsInterface && type.Name.StartsWith('I') ? type.Name.Substring(1) : type.Name;
			List<Type> named = candidates.Where(candidate => candidate.Name == name).ToList();
			List<Type> bases = candidates.Where(candidate => candidates.All(other => candidate.IsAssignableFrom(other))).ToList();
			implementation = candidates.Count == 1 ? candidates[0]
				: named.Count == 1 ? named[0]
				: bases.Count == 1 ? bases[0]
				: throw new InvalidOperationException($"{type.FullName} is implemented by several classes and none is named {name} or is the base of the others: {string.Join(", ", candidates.Select(candidate => candidate.FullName))}.");

			implementations[type] = implementation;
			return implementation;
		}

		#endregion
	}
}

using BELTEZA.Game.Shared.Extensions;
using System;

namespace BELTEZA.Game.Shared.Attributes
{
    /// <summary>
    /// When applied to a type, defines it as a registered JSON type for the provided base types.
    /// </summary>
    /// <remarks>
    /// The provided types are registered when this attribute is constructed.
    /// </remarks>
    public class JsonTypeRegistryAttribute : Attribute
    {
        /// <summary>
        /// Gets the provided base types.
        /// </summary>
        public Type[] BaseTypes { get; }

        /// <summary>
        /// Gets the decorated registered type.
        /// </summary>
        public Type RegisteredType { get; }

        /// <summary>
        /// Defines the type as a registered JSON type for the provided base types.
        /// </summary>
        /// <param name="type">The type to register.</param>
        /// <param name="baseTypes">The base types to register the type with.</param>
        public JsonTypeRegistryAttribute(Type type, params Type[] baseTypes)
        {
            // Registration runs inside the constructor, so it happens whenever the runtime
            // instantiates this attribute, for example when attributes are read through
            // reflection, and not at type load.
            RegisteredType = type;
            BaseTypes = baseTypes;
            Register();
        }

        /// <summary>
        /// Attemps to register the registered type with the base types.
        /// </summary>
        public void Register()
        {
            // A call with no base types leaves BaseTypes as an empty array, so nothing is
            // registered.
            foreach (var baseType in BaseTypes)
            {
                RegisteredType.RegisterType(baseType);
            }
        }
    }
}

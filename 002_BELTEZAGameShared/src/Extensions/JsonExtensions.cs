/*
 * Sets up System.Text.Json for the game around one shared options instance. The static constructor
 * builds it and ResetSerializationBehavior rebuilds it, and every serialize, deserialize, copy and
 * populate call here uses it. Custom converters write colors, points, rectangles, vectors and
 * types as compact comma-separated strings, and booleans as 1 or 0. DerivedTypeInfoResolver adds
 * polymorphism: base types mapped to derived types through RegisterType get a "$" discriminator
 * holding the derived type's simple name. Populate walks a JSON object member by member and fills
 * existing nested instances instead of replacing them. PrepareTypes scans only assemblies already
 * loaded into the app domain.
 */
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace BELTEZA.Game.Shared.Extensions;

public static class JsonExtensions {
  # region Static Properties

  /// <summary>
  /// Finds every loadable type carrying JsonTypeRegistryAttribute, inherited attributes included,
  /// and calls Register on the first such attribute of each.
  /// </summary>
  public static void PrepareTypes()
  {
    var assemblies = AppDomain.CurrentDomain.GetAssemblies();

    var types = new List<Type>();

    foreach (var assembly in assemblies)
    {
      types.AddRange(assembly.GetLoadableTypes());
    }

    foreach (var type in types)
    {
      if (type.GetCustomAttributes(typeof(Attributes.JsonTypeRegistryAttribute), true) is var attributes && attributes != null && attributes.Length > 0 && attributes[0] is Attributes.JsonTypeRegistryAttribute jsonAttribute)
      {
        jsonAttribute.Register();
      }
    }
  }

  /// <summary>
  /// Nesting limit shared by DocumentOptions and the serializer options, so Parse, Populate and
  /// Deserialize all reject input nested deeper than 512 levels.
  /// </summary>
  private static int MaximumDepth { get; }

  private static JsonDocumentOptions DocumentOptions { get; }

  /// <summary>
  /// Swapped for a new instance on each reset; System.Text.Json locks an options instance after its
  /// first use, so its settings can't be edited in place.
  /// </summary>
  private static JsonSerializerOptions SerializationSettings { get; set; }

  static JsonExtensions() {
    // Must be assigned first because DocumentOptions and ResetSerializationBehavior both read it;
    // left at 0, the options would fall back to the library default of 64.
    MaximumDepth = 512;

    DocumentOptions = new JsonDocumentOptions {
      AllowTrailingCommas = true,
      CommentHandling = JsonCommentHandling.Skip,
      MaxDepth = MaximumDepth
    };

    ResetSerializationBehavior();
  }

  # endregion

  # region Static Methods

  public static T Deserialize<T>(this string json) => (T)Deserialize(json, typeof(T));

  public static object Deserialize(this string json, Type type) => JsonSerializer.Deserialize(json, type, SerializationSettings);

  /// <summary>
  /// Deep copy by serializing with the runtime type and reading the result back as T. A null source
  /// yields default(T). Read-only fields are ignored by the settings, so they are not copied.
  /// </summary>
  public static T Duplicate<T>(this T source) where T: new() => source is null ? default(T) : Deserialize<T>(Serialize(source));

  /// <summary>
  /// Reads back as the source's runtime type, so a derived instance held through a base-typed
  /// reference is copied as the derived type.
  /// </summary>
  public static object Duplicate(this object source) => Deserialize(Serialize(source), source.GetType());

  public static JsonNode Parse(this string json) => JsonNode.Parse(json, documentOptions: DocumentOptions);

  public static void Populate(this object source, string json) => PopulateObject(source, json);

  /// <summary>Sets serialization options to their default values.</summary>
  public static void ResetSerializationBehavior(bool indent = false) {
    // WhenWritingNull drops null properties from the output. Reusing the single resolver instance
    // keeps derived-type registrations across resets.
    SerializationSettings = new JsonSerializerOptions {
      AllowTrailingCommas = true,
      ReadCommentHandling = JsonCommentHandling.Skip,
      DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,

      IgnoreReadOnlyFields = true,
      MaxDepth = MaximumDepth,

      TypeInfoResolver = DerivedTypeInfoResolver.Instance,
      WriteIndented = indent
    };

    SerializationSettings.Converters.Add(new ColorJsonConverter());
    // With this converter every bool is written as 1 or 0 and read only from JSON numbers.
    SerializationSettings.Converters.Add(new NumericBooleanJsonConverter());
    SerializationSettings.Converters.Add(new Point2DJsonConverter());
    SerializationSettings.Converters.Add(new Rectangle2DJsonConverter());
    SerializationSettings.Converters.Add(new TypeConverter());
    SerializationSettings.Converters.Add(new Vector2DJsonConverter());
    SerializationSettings.Converters.Add(new Vector3DJsonConverter());

    // Registering again clears each base type's IsRegistered mark. The resolver then attaches the
    // discriminator and derived types when the new options instance first asks for that base
    // type's metadata.
    foreach (var registration in DerivedTypeInfoResolver.Converters)
    {
      foreach (var derivedType in registration.Value)
      {
        RegisterType(derivedType, registration.Key);
      }
    }
  }

  public static void RegisterType(this Type type, Type baseType) => DerivedTypeInfoResolver.Instance.RegisterType(type, baseType);

  /// <summary>
  /// Uses the runtime type rather than the static one, so all properties of a derived object are
  /// written.
  /// </summary>
  public static string Serialize(this object source) => JsonSerializer.Serialize(source, source.GetType(), SerializationSettings);

  private static void PopulateObject<T>(T target, string jsonSource) where T: class => PopulateObject(target, jsonSource, target.GetType());

  /// <summary>
  /// The root must be a JSON object. Each of its members is applied in document order to the
  /// property of the same name on type.
  /// </summary>
  private static void PopulateObject(object target, string jsonSource, Type type) {
    var document = JsonDocument.Parse(jsonSource, DocumentOptions);

    foreach (var property in document.RootElement.EnumerateObject())
    {
      OverwriteProperty(target, property, type);
    }
  }

  private static void OverwriteProperty(object target, JsonProperty updatedProperty, Type type) {
    // Lookup is by exact, case-sensitive public property name, and JSON members with no matching
    // property are skipped.
    var name = updatedProperty.Name.Replace("\"", "");

    var targetProperty = type.GetProperty(name);

    if (targetProperty == null)
    {
      return;
    }

    var targetPropertyType = targetProperty.PropertyType;

    object value;

    // Value types, strings, non-object JSON values and null current values are replaced outright.
    // Other types are filled in place through their current instance, recursively, and then
    // assigned back.
    if (targetPropertyType.IsValueType || targetPropertyType == typeof(string) || updatedProperty.Value.ValueKind != JsonValueKind.Object || targetProperty.GetValue(target) == null)
    {
      value = JsonSerializer.Deserialize(updatedProperty.Value.GetRawText(), targetPropertyType, SerializationSettings);
    }
    else
    {
      // Example: with target.Options already set and JSON {"Options":{"Volume":3}}, only
      // Options.Volume changes, and Options' other properties keep their values.
      value = targetProperty.GetValue(target);

      PopulateObject(value, updatedProperty.Value.GetRawText(), targetPropertyType);
    }

    targetProperty.SetValue(target, value);
  }

  # endregion

  # region Private Classes

  /// <summary>
  /// Color is written as "red,green,blue,alpha" invariant-culture floats, e.g. "1,0.5,0,1". Any
  /// other number of parts reads as Color.TransparentWhite.
  /// </summary>
  internal class ColorJsonConverter: JsonConverter<Color> {
    # region Read Methods

    public override Color Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) {
      var source = reader.GetString();

      var values = source.Split(",");

      return values.Length == 4
        ? new Color(float.Parse(values[0], CultureInfo.InvariantCulture), float.Parse(values[1], CultureInfo.InvariantCulture), float.Parse(values[2], CultureInfo.InvariantCulture), float.Parse(values[3], CultureInfo.InvariantCulture))
        : Color.TransparentWhite;
    }

    # endregion

    # region Write Methods

    public override void Write(Utf8JsonWriter writer, Color value, JsonSerializerOptions options) => writer.WriteStringValue($"{value.Red.ToString(CultureInfo.InvariantCulture)},{value.Green.ToString(CultureInfo.InvariantCulture)},{value.Blue.ToString(CultureInfo.InvariantCulture)},{value.Alpha.ToString(CultureInfo.InvariantCulture)}");

    # endregion
  }

  internal class NumericBooleanJsonConverter: JsonConverter<bool> {
    # region Read Methods

    /// <summary>
    /// Expects a JSON number, and any value above 0 is true: 2 reads as true and 0 as false. The
    /// JSON literals true and false are not accepted here.
    /// </summary>
    public override bool Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) => reader.GetUInt16() > 0;

    # endregion

    # region Write Methods

    public override void Write(Utf8JsonWriter writer, bool value, JsonSerializerOptions options) => writer.WriteNumberValue(value ? 1 : 0);

    # endregion
  }

  /// <summary>
  /// Point2D is written as "x,y" integers. It also works as a dictionary key such as "3,4". A
  /// string without exactly two parts reads as Point2D.Zero.
  /// </summary>
  internal class Point2DJsonConverter: JsonConverter<Point2D> {
    # region Read Methods

    public override Point2D Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) {
      var source = reader.GetString();

      var values = source.Split(",");

      return values.Length == 2
        ? new Point2D(int.Parse(values[0]), int.Parse(values[1]))
        : Point2D.Zero;
    }

    # endregion

    # region Write Methods

    public override void Write(Utf8JsonWriter writer, Point2D value, JsonSerializerOptions options) => writer.WriteStringValue(value.X.ToString(CultureInfo.InvariantCulture) + "," + value.Y.ToString(CultureInfo.InvariantCulture));

    public override Point2D ReadAsPropertyName(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) => Read(ref reader, typeToConvert, options);

    public override void WriteAsPropertyName(Utf8JsonWriter writer, Point2D value, JsonSerializerOptions options) => writer.WritePropertyName(value.X.ToString(CultureInfo.InvariantCulture) + "," + value.Y.ToString(CultureInfo.InvariantCulture));

    # endregion
  }

  /// <summary>
  /// Rectangle2D is written as "x,y,width,height" integers. Any other part count reads as
  /// Rectangle2D.Null.
  /// </summary>
  internal class Rectangle2DJsonConverter: JsonConverter<Rectangle2D> {
    # region Read Methods

    public override Rectangle2D Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) {
      var source = reader.GetString();

      var values = source.Split(",");

      return values.Length == 4
        ? new Rectangle2D(int.Parse(values[0]), int.Parse(values[1]), int.Parse(values[2]), int.Parse(values[3]))
        : Rectangle2D.Null;
    }

    # endregion

    # region Write Methods

    public override void Write(Utf8JsonWriter writer, Rectangle2D value, JsonSerializerOptions options) => writer.WriteStringValue($"{value.X.ToString(CultureInfo.InvariantCulture)},{value.Y.ToString(CultureInfo.InvariantCulture)},{value.Width.ToString(CultureInfo.InvariantCulture)},{value.Height.ToString(CultureInfo.InvariantCulture)}");

    # endregion
  }

  /// <summary>
  /// A Type is written as "Namespace,Name", e.g. "System,String". Reading scans every loadable type
  /// in every loaded assembly and returns the first whose namespace and simple name match. It
  /// returns null when nothing matches or the text doesn't split into exactly two parts.
  /// </summary>
  internal class TypeConverter: JsonConverter<Type> {
    # region Read Methods

    public override Type Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) {
      var source = reader.GetString();

      var values = source.Split(",");

      if (values.Length == 2)
      {
        var assemblies = AppDomain.CurrentDomain.GetAssemblies();

        var types = new List<Type>();

        foreach (var assembly in assemblies)
        {
          types.AddRange(assembly.GetLoadableTypes());
        }

        foreach (var type in types)
        {
          if (values[0] == type.Namespace && values[1] == type.Name)
          {
            return type;
          }
        }
      }

      return null;
    }

    # endregion

    # region Write Methods

    public override void Write(Utf8JsonWriter writer, Type value, JsonSerializerOptions options) => writer.WriteStringValue(value.Namespace + "," + value.Name);

    # endregion
  }

  /// <summary>
  /// Vector2D is written as "x,y" invariant floats; a wrong part count reads as Vector2D.Zero.
  /// </summary>
  internal class Vector2DJsonConverter: JsonConverter<Vector2D> {
    # region Read Methods

    public override Vector2D Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) {
      var source = reader.GetString();

      var values = source.Split(",");

      return values.Length == 2
        ? new Vector2D(float.Parse(values[0], CultureInfo.InvariantCulture), float.Parse(values[1], CultureInfo.InvariantCulture))
        : Vector2D.Zero;
    }

    # endregion

    # region Write Methods

    public override void Write(Utf8JsonWriter writer, Vector2D value, JsonSerializerOptions options) => writer.WriteStringValue(value.X.ToString(CultureInfo.InvariantCulture) + "," + value.Y.ToString(CultureInfo.InvariantCulture));

    # endregion
  }

  /// <summary>
  /// Vector3D is written as "x,y,z" invariant floats; a wrong part count reads as Vector3D.Zero.
  /// </summary>
  internal class Vector3DJsonConverter: JsonConverter<Vector3D> {
    # region Read Methods

    public override Vector3D Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) {
      var source = reader.GetString();

      var values = source.Split(",");

      return values.Length == 3 ?
        new Vector3D(float.Parse(values[0], CultureInfo.InvariantCulture), float.Parse(values[1], CultureInfo.InvariantCulture), float.Parse(values[2], CultureInfo.InvariantCulture))
        : Vector3D.Zero;
    }

    # endregion

    # region Write Methods

    public override void Write(Utf8JsonWriter writer, Vector3D value, JsonSerializerOptions options) => writer.WriteStringValue($"{value.X.ToString(CultureInfo.InvariantCulture)},{value.Y.ToString(CultureInfo.InvariantCulture)},{value.Z.ToString(CultureInfo.InvariantCulture)}");

    # endregion
  }
  /// <summary>
  /// Converters maps each base type to its registered derived types. IsRegistered marks base types
  /// whose discriminator setup has been applied, and RegisterType clears that mark each time it is
  /// called for the base.
  /// </summary>
  internal class DerivedTypeInfoResolver : DefaultJsonTypeInfoResolver
  {
    # region Static Properties

    public static Dictionary<Type, HashSet<Type>> Converters { get; } = new Dictionary<Type, HashSet<Type>>();

    internal static DerivedTypeInfoResolver Instance { get; } = new DerivedTypeInfoResolver();

    private static HashSet<Type> IsRegistered { get; } = new HashSet<Type>();

    # endregion

    # region Public Methods

    public override JsonTypeInfo GetTypeInfo(Type type, JsonSerializerOptions options)
    {
      var jsonTypeInfo = base.GetTypeInfo(type, options);

      // Only non-sealed, object-kind types other than object itself get polymorphism options.
      // Collections, primitives and sealed classes pass through unchanged.
      if (jsonTypeInfo.Type != typeof(object)
        && jsonTypeInfo.Kind != JsonTypeInfoKind.None
        && jsonTypeInfo.Kind == JsonTypeInfoKind.Object
        && !jsonTypeInfo.Type.IsSealed
        )
      {
        // Example: with B registered under A, an A-typed property holding a B is written as
        // {"$":"B",...}, and a subclass of A that isn't registered is written as its nearest
        // registered ancestor.
        if (Converters.TryGetValue(jsonTypeInfo.Type, out var derived) && !IsRegistered.TryGetValue(jsonTypeInfo.Type, out _))
        {
          jsonTypeInfo.PolymorphismOptions = new JsonPolymorphismOptions
          {
            TypeDiscriminatorPropertyName = "$",
            UnknownDerivedTypeHandling = JsonUnknownDerivedTypeHandling.FallBackToNearestAncestor
          };

          foreach (var derivedType in derived)
          {
            jsonTypeInfo.PolymorphismOptions.DerivedTypes.Add(new JsonDerivedType(derivedType, derivedType.Name));
          }

          IsRegistered.Add(jsonTypeInfo.Type);
        }

        // An unregistered open type gets options listing only itself, with no discriminator, so a
        // subclass instance held in such a property is written with this type's properties only.
        if (jsonTypeInfo.PolymorphismOptions == null)
        {
          jsonTypeInfo.PolymorphismOptions = new JsonPolymorphismOptions()
          {
            DerivedTypes = { new JsonDerivedType(jsonTypeInfo.Type) },
            UnknownDerivedTypeHandling = JsonUnknownDerivedTypeHandling.FallBackToNearestAncestor
          };
        }
      }

      return jsonTypeInfo;
    }

    /// <summary>
    /// Adding the same pair twice keeps one entry, but the IsRegistered mark is still cleared each
    /// time.
    /// </summary>
    internal void RegisterType(Type type, Type baseType)
    {
      if (!Converters.ContainsKey(baseType))
      {
        Converters.Add(baseType, new HashSet<Type>());
      }

      if (!Converters[baseType].Contains(type))
      {
        Converters[baseType].Add(type);
      }

      IsRegistered.Remove(baseType);
    }

    # endregion
  }

  # endregion
}

/*
 * Turns text parameters into delegates that fetch live booleans, integers and strings, and
 * resolves character models together with their sprite patterns. The bool, integer and text
 * resolvers lowercase the parameter and first try a global[n] or local[n] switch or variable:
 * local ones come from the ILocalDataSource, global ones from GameAgent.GlobalData. Next they try
 * a public property whose lowercased name matches. The integer and text resolvers then go on to
 * extension callbacks found by scanning loaded assemblies, and finally to the property named by
 * the part before '['. The callback lists are built once, lazily, under SyncObject, and the
 * returned delegates re-read their source on every call.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace BELTEZA.Game.Shared.Extensions
{
    /// <summary>
    /// All of the extension methods survey for a localdatasource referential, which exposes the current script way of internal mechanics
    /// </summary>
    public static class ControlExtensions
    {
        /// <summary>
        /// Guards the lazy creation of both callback lists, so concurrent first reads build each
        /// list only once.
        /// </summary>
        private static readonly object SyncObject = new();

        /// <summary>
        /// Integer resolvers found by the assembly scan. It stays null until IntegerCallbacks is
        /// first read and is then kept, so assemblies loaded afterwards are not scanned.
        /// </summary>
        private static List<Func<object, string, Func<int>>> integerCallbacks;
        private static List<Func<object, string, Func<int>>> IntegerCallbacks
        {
            get
            {
                lock (SyncObject)
                {
                    if (integerCallbacks == null)
                    {
                        integerCallbacks = GetLoadedControlExtensionCallbacks<Func<int>, int>();
                    }
                    return integerCallbacks;
                }
            }
        }

        private static List<Func<object, string, Func<string>>> stringCallbacks;

        /// <summary>
        /// Collects every static extension method, public or not, whose signature is exactly
        /// (object, string) returning TFuncCallback, and wraps each one in a delegate that calls it
        /// through reflection. Static classes are sealed, which is how ControlExtensionExtensions
        /// qualifies. The list keeps assembly and type enumeration order, and callers take the
        /// first non-null result, so that order decides which resolver wins when several accept a
        /// parameter. An exception inside a wrapped method comes out of Invoke and is caught by the
        /// calling resolver.
        /// </summary>
        private static List<Func<object, string, TFuncCallback>> GetLoadedControlExtensionCallbacks<TFuncCallback, TNativeType>() where TFuncCallback : class
        {
            List<Func<object, string, TFuncCallback>> callbacks = new();

            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly assembly in assemblies)
            {
                // Types that fail to load are left out, and the ones that did load are used.
                Type[] types = assembly.GetLoadableTypes();
                foreach (Type type in types)
                {
                    // Types are sealed without a nested type, and not the same type as this(excluding possible recursiviness)
                    if (type.IsSealed && !type.IsGenericType && !type.IsNested && type != typeof(ControlExtensions))
                    {
                        MethodInfo[] methods = type.GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);
                        foreach (MethodInfo methodInfo in methods)
                        {
                            if (methodInfo.IsDefined(typeof(ExtensionAttribute), inherit: false))
                            {
                                if (methodInfo.ReturnType == typeof(TFuncCallback))
                                {
                                    ParameterInfo[] parameters = methodInfo.GetParameters();
                                    if (parameters.Length == 2) // Two parameters : object and string
                                    {
                                        if (parameters[0].ParameterType == typeof(object) && parameters[1].ParameterType == typeof(string))
                                        {
                                            // methodInfo is a fresh foreach variable on each
                                            // iteration, so each wrapper calls its own method.
                                            callbacks.Add((s, p) => (TFuncCallback)methodInfo.Invoke(null, new object[] { s, p }));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return callbacks;
        }

        private static List<Func<object, string, Func<string>>> StringCallbacks
        {
            get
            {
                lock (SyncObject)
                {
                    if (stringCallbacks == null)
                    {
                        stringCallbacks = GetLoadedControlExtensionCallbacks<Func<string>, string>();
                    }
                    return stringCallbacks;
                }
            }
        }

        /// <summary>
        /// Deals with boolean aken callbacks and retrieves native bindings(DataSource)
        /// </summary>
        public static Func<bool> GetBoolCallback(this object source, string parameter, bool invert, ILocalDataSource localDataSource)
        {
            try
            {
                // Lowercasing makes both the switch syntax and the property match
                // case-insensitive. A null parameter throws into the outer catch and yields the
                // false delegate.
                parameter = parameter.ToLower();

                // SWITCH
                Func<bool> switchResult = GetSwitchFromParameter(parameter, localDataSource);
                if (switchResult != null)
                {
                    // invert wraps the switch read, so the delegate reports the opposite of the
                    // stored switch each time it runs.
                    return invert
                        ? (() => !switchResult.Invoke())
                        : switchResult;
                }

                // PROPERTY
                if (source != null)
                {
                    PropertyInfo[] properties = source.GetType().GetProperties();
                    foreach (PropertyInfo property in properties)
                    {
                        if (property.Name.ToLower() == parameter)
                        {
                            // The delegate is created only after a property with that name is
                            // found. When called, it reads the value, and a property that is not
                            // bool fails the cast and gives false rather than throwing.
                            return () =>
                            {
                                try
                                {
                                    Type sourceType = source.GetType();
                                    PropertyInfo[] properties = sourceType.GetProperties();
                                    foreach (PropertyInfo currentProperty in properties)
                                    {
                                        if (currentProperty.Name.ToLower() == parameter)
                                        {
                                            _ = (bool)currentProperty.GetValue(source);
                                            bool propertyValue = (bool)property.GetValue(source);
                                            return invert ? !propertyValue : propertyValue;
                                        }
                                    }

                                    return false;
                                }
                                catch (Exception)
                                {
                                    return false;
                                }
                            };
                        }
                    }
                }
            }
            catch (Exception) { }
            // No match, a null source and any failure all end here, and invert is not applied, so
            // an unresolved inverted parameter still reads false.
            return () => { return false; };
        }

        /// <summary>
        /// Returns null when nothing matches, unlike GetTextCallback, so callers must check the
        /// result. For example, "global[2]" reads global variable 2, while "stats[hp]" on a source
        /// with a Tags property named Stats is answered by the extension callbacks with tag hp.
        /// </summary>
        public static Func<int> GetIntegerCallback(this object source, string parameter, ILocalDataSource localDataSource)
        {
            try
            {
                parameter = parameter.ToLower();

                // VARIABLE
                Variable variableResult = GetVariableFromParameter(parameter, localDataSource);
                if (variableResult != null)
                {
                    // IsFloatingPoint is checked once, when the delegate is made, while the same
                    // Variable object is read on every call. A floating value is truncated toward
                    // zero by the cast, so 2.9 reads as 2.
                    return variableResult.IsFloatingPoint
                        ? (() => { return (int)variableResult.AsFloatingPoint; })
                        : (() => { return variableResult.AsInteger; });
                }

                if (source != null)
                {
                    PropertyInfo[] properties = source.GetType().GetProperties();
                    foreach (PropertyInfo property in properties)
                    {
                        if (property.Name.ToLower() == parameter)
                        {
                            return source.GetIntegerCallback(property);
                        }
                    }

                    // EXTENSIONS
                    foreach (Func<object, string, Func<int>> extensionWayCallback in IntegerCallbacks)
                    {
                        // Resolvers return null for parameters they do not handle, so the loop
                        // goes on; the first non-null delegate is used.
                        Func<int> func = extensionWayCallback(source, parameter);
                        if (func != null)
                        {
                            return func;
                        }
                    }

                    // Last resort: a bracket suffix no extension took is ignored, and the property
                    // before '[' is read as a plain integer, so "gold[n0]" reads Gold.
                    int indexOfStart = parameter.IndexOf('[');
                    if (indexOfStart > 0)
                    {
                        string nameWithoutInternalParameters = parameter.Substring(0, indexOfStart).ToLower();
                        properties = source.GetType().GetProperties();
                        foreach (PropertyInfo property in properties)
                        {
                            if (property.Name.ToLower() == nameWithoutInternalParameters)
                            {
                                return source.GetIntegerCallback(property);
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// Follows the same order as GetIntegerCallback, but a bracket suffix on a numeric property
        /// is passed on as a format string, and the result is never null.
        /// </summary>
        public static Func<string> GetTextCallback(this object source, string parameter, ILocalDataSource localDataSource)
        {
            try
            {
                parameter = parameter.ToLower();

                // VARIABLE
                Variable variableResult = GetVariableFromParameter(parameter, localDataSource);
                if (variableResult != null)
                {
                    // Value is read from the variable object on each call, so later assignments to
                    // that variable show in the text.
                    return () => { return variableResult.Value; };
                }

                // PROPERTY
                if (source != null)
                {
                    PropertyInfo[] properties = source.GetType().GetProperties();
                    foreach (PropertyInfo property in properties)
                    {
                        if (property.Name.ToLower() == parameter)
                        {
                            return source.GetStringCallback(property);
                        }
                    }

                    // EXTENSIONS
                    foreach (Func<object, string, Func<string>> extensionWayCallback in StringCallbacks)
                    {
                        Func<string> func = extensionWayCallback(source, parameter);
                        if (func != null)
                        {
                            return func;
                        }
                    }

                    int indexOfStart = parameter.IndexOf('[');
                    if (indexOfStart > 0)
                    {
                        string nameWithoutInternalParameters = parameter.Substring(0, indexOfStart).ToLower();
                        properties = source.GetType().GetProperties();
                        foreach (PropertyInfo property in properties)
                        {
                            if (property.Name.ToLower() == nameWithoutInternalParameters)
                            {
                                // For "gold[n0]", '[' is at 4, so Gold is matched and Substring(5,
                                // 8 - 4 - 2) gives "n0". The format reaches string.Format
                                // lowercased, because the whole parameter was lowercased above.
                                string propertyParameters = parameter.Substring(indexOfStart + 1, parameter.Length - indexOfStart - 2);
                                return source.GetStringCallback(property, propertyParameters);
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
            return () => { return string.Empty; };
        }

        /// <summary>
        /// When the name starts with "statistics" in any case and has '[' after its first
        /// character, returns the bracket text; any other name, including null or empty, comes back
        /// unchanged. For "Statistics[Gold]", '[' is at 10 and the length is 16, so Substring(11,
        /// 4) gives "Gold".
        /// </summary>
        public static string GetTextInDesignMode(this string templateName)
        {
            if (!string.IsNullOrEmpty(templateName))
            {
                int indexOfStart = templateName.IndexOf('[');
                if (indexOfStart > 0)
                {
                    string nameWithoutInternalParameters = templateName.ToLower();
                    if (nameWithoutInternalParameters.StartsWith("statistics"))
                    {
                        return templateName.Substring(indexOfStart + 1, templateName.Length - indexOfStart - 2);
                    }
                }
            }
            return templateName;
        }

        /// <summary>
        /// Returns the value of a matching property after Duplicate, paired with its generated
        /// sprite pattern for an exact name, or with a pattern parsed from the bracket text for
        /// name[...]. A property that is not a CharacterModel, no match, and any exception all give
        /// (null, null).
        /// </summary>
        public static (CharacterModel, SpritePattern) ParseCharacterModel(this object source, string parameter)
        {
            try
            {
                parameter = parameter.ToLower();

                if (source != null)
                {
                    PropertyInfo[] properties = source.GetType().GetProperties();
                    foreach (PropertyInfo property in properties)
                    {
                        if (property.Name.ToLower() == parameter)
                        {
                            CharacterModel model = (property.GetValue(source) as CharacterModel)?.Duplicate();
                            return (model, model?.GenerateSpritePattern());
                        }
                    }

                    int startIndex = parameter.IndexOf("[");
                    if (startIndex > 0)
                    {
                        string supposedPropertyName = parameter.Substring(0, startIndex).ToLower();

                        properties = source.GetType().GetProperties();
                        foreach (PropertyInfo p in properties)
                        {
                            if (p.Name.ToLower() == supposedPropertyName)
                            {
                                CharacterModel model = (p.GetValue(source) as CharacterModel)?.Duplicate();
                                // For "hero[1,2,3,4,50]" this passes "1,2,3,4,50" to
                                // ParseSpritePattern.
                                string pattern = parameter.Substring(startIndex + 1, parameter.Length - startIndex - 2);
                                return (model, ParseSpritePattern(model, pattern));
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
            return default;
        }

        /// <summary>
        /// Reads comma-separated numbers as x,y pairs, and each pair becomes a frame with the
        /// model's frame width and height. A lone final value, left over when the count is odd, is
        /// the interval in milliseconds; otherwise the interval is 30. For example, "1,2,3,4,50"
        /// gives frames (1,2) and (3,4) at 50 ms. A non-numeric entry, an empty string or a null
        /// model throws, and the code falls back to the model's generated pattern, or to null when
        /// the model is null.
        /// </summary>
        public static SpritePattern ParseSpritePattern(CharacterModel model, string parameters)
        {
            try
            {
                string[] stringValues = parameters.Split(',');
                int width = model.SpriteFrameWidth;
                int height = model.SpriteFrameHeight;

                List<Rectangle2D> frames = new();
                int interval = 30;

                // Pairs consume two values per pass, and only at the last index can i + 1 fail the
                // bound, so only a trailing odd value becomes the interval.
                for (int i = 0; i < stringValues.Length; i++)
                {
                    if (i + 1 < stringValues.Length) // Sample: {SpritePattern[20,21,20,22]: Will be played at the default 30m/s interval cycling between the tuples}
                    {
                        frames.Add(new Rectangle2D(Convert.ToInt32(stringValues[i]), Convert.ToInt32(stringValues[i + 1]), width, height));
                        i++;
                    }
                    else // Sample: {SpritePattern[20,21,30]: Will be played at every 30m/s[Also considered as frame rate interval] once cycling between the tuples}
                    {
                        interval = Convert.ToInt32(stringValues[i]);
                    }
                }

                return new SpritePattern
                {
                    FrameCount = frames.Count,
                    Frames = frames,
                    Interval = TimeSpan.FromMilliseconds(interval)
                };
            }
            catch (Exception)
            { }
            return model?.GenerateSpritePattern();
        }

        /// <summary>
        /// Chooses a conversion from the property's declared type once. The returned delegate reads
        /// the property on each call and yields 0 instead of throwing.
        /// </summary>
        private static Func<int> GetIntegerCallback(this object source, PropertyInfo property)
        {
            try
            {
                // int.Parse turns "12" into 12, while "abc" or null gives 0.
                if (property.PropertyType == typeof(string))
                {
                    return () => { try { return int.Parse((string)property.GetValue(source)); } catch (Exception) { return 0; } };
                }
                else if (property.PropertyType == typeof(int) || property.PropertyType == typeof(int?)
                   || property.PropertyType == typeof(float) || property.PropertyType == typeof(float?)
                   || property.PropertyType == typeof(double) || property.PropertyType == typeof(double?)
                   || property.PropertyType == typeof(byte) || property.PropertyType == typeof(byte?)
                   || property.PropertyType == typeof(short) || property.PropertyType == typeof(short?)
                   || property.PropertyType == typeof(long) || property.PropertyType == typeof(long?))
                {
                    // Convert.ToInt32 rounds floating values to the nearest integer, ties to even,
                    // so 2.5 gives 2 and 3.5 gives 4, unlike the truncating variable path. A null
                    // nullable becomes 0, and a long outside the int range overflows and gives 0.
                    return () => { try { return Convert.ToInt32(property.GetValue(source) ?? 0); } catch (Exception) { return 0; } };
                }
                // Any other property type, bool and enums included, reads as a constant 0.
                return () => { return 0; };
            }
            catch (Exception)
            { }
            return () => { return 0; };
        }

        /// <summary>
        /// Chooses the conversion once, like the integer overload. When parameter is given, it
        /// becomes the format of the item: "0.00" with a float 3.14159 gives 3.14 with the current
        /// culture's decimal separator. Every read failure gives string.Empty.
        /// </summary>
        private static Func<string> GetStringCallback(this object source, PropertyInfo property, string parameter = null)
        {
            try
            {
                if (property.PropertyType == typeof(string))
                {
                    return () => { try { return (string)property.GetValue(source); } catch (Exception) { return string.Empty; } };
                }
                else if (property.PropertyType == typeof(int) || property.PropertyType == typeof(int?))
                {
                    if (parameter != null)
                    {
                        // The format is spliced into "{0:...}", so format text containing a brace
                        // makes string.Format throw and the delegate return string.Empty.
                        return () => { try { return string.Format("{0:" + parameter + "}", (int)(property.GetValue(source))); } catch (Exception) { return string.Empty; } };
                    }
                    // A null int? reads as "-1" here. For the other nullable types, a null value
                    // fails the unboxing cast and gives string.Empty.
                    return () => { try { int value = (int)(property.GetValue(source) ?? -1); return value.ToString(); } catch (Exception) { return string.Empty; } };
                }
                else if (property.PropertyType == typeof(float) || property.PropertyType == typeof(float?))
                {
                    if (parameter != null)
                    {
                        return () => { try { return string.Format("{0:" + parameter + "}", (float)property.GetValue(source)); } catch (Exception) { return string.Empty; } };
                    }
                    return () => { try { float value = (float)(property.GetValue(source)); return value.ToString(); } catch (Exception) { return string.Empty; } };
                }
                else if (property.PropertyType == typeof(double) || property.PropertyType == typeof(double?))
                {
                    if (parameter != null)
                    {
                        return () => { try { return string.Format("{0:" + parameter + "}", (double)property.GetValue(source)); } catch (Exception) { return string.Empty; } };
                    }
                    return () => { try { double value = (double)(property.GetValue(source)); return value.ToString(); } catch (Exception) { return string.Empty; } };
                }
                else if (property.PropertyType == typeof(byte) || property.PropertyType == typeof(byte?))
                {
                    if (parameter != null)
                    {
                        return () => { try { return string.Format("{0:" + parameter + "}", (byte)property.GetValue(source)); } catch (Exception) { return string.Empty; } };
                    }
                    return () => { try { byte value = (byte)(property.GetValue(source)); return value.ToString(); } catch (Exception) { return string.Empty; } };
                }
                else if (property.PropertyType == typeof(short) || property.PropertyType == typeof(short?))
                {
                    if (parameter != null)
                    {
                        return () => { try { return string.Format("{0:" + parameter + "}", (short)property.GetValue(source)); } catch (Exception) { return string.Empty; } };
                    }
                    return () => { try { short value = (short)(property.GetValue(source)); return value.ToString(); } catch (Exception) { return string.Empty; } };
                }
                else if (property.PropertyType == typeof(long) || property.PropertyType == typeof(long?))
                {
                    if (parameter != null)
                    {
                        return () => { try { return string.Format("{0:" + parameter + "}", (long)property.GetValue(source)); } catch (Exception) { return string.Empty; } };
                    }
                    return () => { try { long value = (long)(property.GetValue(source)); return value.ToString(); } catch (Exception) { return string.Empty; } };
                }
                return () => { return string.Empty; };
            }
            catch (Exception)
            { }
            return () => { return string.Empty; };
        }

        /// <summary>
        /// Parses "global[n]" or "local[n]" into a reader of switch n. It returns null when the
        /// text has another form, when n is not a non-negative integer, or when n is outside the
        /// switch array, which lets GetBoolCallback try properties instead. For "local[4]", '[' is
        /// at 5 and ']' at 7, so Substring(6, 1) gives "4".
        /// </summary>
        private static Func<bool> GetSwitchFromParameter(string parameter, ILocalDataSource localDataSource)
        {
            parameter = parameter.ToLower();

            if (parameter.StartsWith("global[") || parameter.StartsWith("local["))
            {
                int indexOfVariableValue = parameter.IndexOf('[');
                if (indexOfVariableValue > 0)
                {
                    string variableTypeName = parameter.Substring(0, indexOfVariableValue).ToLower();
                    int indexOfStart = parameter.IndexOf(']');
                    if (indexOfStart > 0)
                    {
                        // Text after the first ']' is ignored, so "local[4]abc" still reads switch
                        // 4.
                        string variableIndex = parameter.Substring(indexOfVariableValue + 1, indexOfStart - (indexOfVariableValue + 1));
                        if (int.TryParse(variableIndex, out int switchIndex))
                        {
                            if (switchIndex >= 0)
                            {
                                // Local switches need a data source with a switch array, and the
                                // index bound is checked when the delegate is made.
                                if (variableTypeName.StartsWith("local") && localDataSource != null
                                    && localDataSource.Switches != null && localDataSource.Switches.Length > switchIndex)
                                {
                                    return () => { return localDataSource.Switches[switchIndex]; };
                                }
                                else if (variableTypeName.StartsWith("global") && GameAgent.GlobalData.Switches.Length > switchIndex)
                                {
                                    return () => { return GameAgent.GlobalData.Switches[switchIndex]; };
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same parsing as GetSwitchFromParameter but returns the Variable object itself
        /// from the local or global array, so callers' delegates read its current value each time.
        /// Null means the parameter is not a variable reference.
        /// </summary>
        private static Variable GetVariableFromParameter(string parameter, ILocalDataSource localDataSource)
        {
            parameter = parameter.ToLower();

            if (parameter.StartsWith("global[") || parameter.StartsWith("local["))
            {
                int indexOfVariableValue = parameter.IndexOf('[');
                if (indexOfVariableValue > 0)
                {
                    string variableTypeName = parameter.Substring(0, indexOfVariableValue).ToLower();
                    int indexOfStart = parameter.IndexOf(']');
                    if (indexOfStart > 0)
                    {
                        string variableIndex = parameter.Substring(indexOfVariableValue + 1, indexOfStart - (indexOfVariableValue + 1));
                        if (int.TryParse(variableIndex, out int variableIndexValue))
                        {
                            if (variableIndexValue >= 0)
                            {
                                if (variableTypeName.StartsWith("local") && localDataSource != null
                                    && localDataSource.Variables != null && localDataSource.Variables.Length > variableIndexValue)
                                {
                                    return localDataSource.Variables[variableIndexValue];
                                }
                                else if (variableTypeName.StartsWith("global") && GameAgent.GlobalData.Variables.Length > variableIndexValue)
                                {
                                    return GameAgent.GlobalData.Variables[variableIndexValue];
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }
    }
}

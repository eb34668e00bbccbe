/*
 * Reads the bytes of an embedded resource in the entry assembly, using the first manifest name
 * that ends with the given file name; returns null when none matches.
 */
using System;
using System.IO;
using System.Reflection;

namespace BELTEZA.Game.Shared.Extensions
{
    public static class EmbeddedResourceExtensions
    {
        public static byte[] GetEmbeddedResource(string filename)
        {
            string[] resourceNames = Assembly.GetEntryAssembly().GetManifestResourceNames();
            foreach (string name in resourceNames)
            {
                // Matching is by suffix, so "a.png" also matches a name ending in "data.png".
                if (name.EndsWith(filename))
                {
                    using (Stream stream = Assembly.GetEntryAssembly().GetManifestResourceStream(name))
                    {
                        byte[] value = new byte[stream.Length];
                        stream.Read(value, 0, value.Length);
                        return value;
                    }
                }
            }
            return null;
        }
    }
}

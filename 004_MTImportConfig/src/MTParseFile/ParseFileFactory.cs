/*
 * Loads an assembly by name and constructs a named class as an IParseFile, passing one constructor
 * argument; any failure gives null rather than an exception.
 */
using System;
using System.Reflection;
using MTAutoImportManager;

namespace MTParseFile
{
    public class ParseFileFactory
    {
        public static IParseFile CreateInstance(string assemblyName, string className, string code)
        {
            try
            {
                Assembly assembly = Assembly.Load(assemblyName);
                // Class-name matching is case-sensitive, and the single-element array selects a
                // constructor taking one string.
                return (IParseFile)assembly.CreateInstance(className, false, BindingFlags.CreateInstance, null, new object[] { code }, null, null);
            }
            catch (Exception)
            {
                // Covers load errors, constructor exceptions and a type that does not implement
                // IParseFile.
                return null;
            }
        }

        public static IParseFile CreateInstance(string assemblyName, string className, MTAutoImportParams param)
        {
            try
            {
                Assembly assembly = Assembly.Load(assemblyName);
                // Here the constructor must accept an MTAutoImportParams.
                return (IParseFile)assembly.CreateInstance(className, false, BindingFlags.CreateInstance, null, new object[] { param }, null, null);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}

/*
 * Collects one instance of each concrete TypeConverter subclass that has a public parameterless
 * constructor, taken from the .dll files beside the executing assembly and keyed by the
 * converter's full type name. The constructor resets the static map and runs LoadAssemblies, which
 * loads each file and passes it to GetConvertersFrom. GetConverter then looks ids up in that map.
 * Because the map is static, building a second instance discards and rebuilds the map that every
 * instance reads.
 */
#region Using directives

using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Forms;

using System.ComponentModel;

using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Exceptions;

#endregion //End of Using directives

namespace GALMETRA.V3D.Backbone.Services
{
    [Service]
    public class ConverterService
    {   

        static Dictionary<string, TypeConverter> m_converters;
        
        public ConverterService()
        {
            m_converters = new Dictionary<string, TypeConverter>();
            LoadAssemblies();
        }

        public TypeConverter GetConverter(string typeId) 
            {
            // The key is the converter class's own full name, such as "MyNamespace.MyConverter",
            // not the name of the type it converts; an unknown id yields null instead of an
            // exception.
            if(m_converters.ContainsKey(typeId))
                return m_converters[typeId];
              
              return null;
            }

        public string[] GetAssemblyList()
        {
            string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            return Directory.GetFiles(dir, "*.dll");
        }

        // Load all DLLs and find those that have a TypeCoverter for 
        // the object we want to do the transformation for
        public void LoadAssemblies()
        {
            string[] assemblies = GetAssemblyList();

            int curIdx = 0;
            foreach(string assembly_name in assemblies)
            {
                curIdx++;

                Assembly a = null;
                try
                {
                    // Work-around for released Geologic objects problem.
                    // This code skip loading of ESRI.MapObjects.dll
                    // otherwise the exception stops while loading assembly.
                    if (assembly_name.Contains("ESRI.MapObjects2"))
                    {
                        continue;
                    }
                    a = Assembly.LoadFile(assembly_name);
                }
                catch (ArgumentException e)
                {
                    Console.WriteLine(e.Message);
                }
                catch (ApplicationException e)
                {
                    Console.WriteLine(e.Message);
                }
                catch (BadImageFormatException e)
                {
                    Console.WriteLine(e.Message);
                    // Files that are not .NET assemblies are skipped here; the other two caught
                    // exceptions fall through to the scan below.
                    continue;
                }
                // After an ArgumentException or ApplicationException, a is still null; the scan's
                // general catch then prints the resulting message, and the loop goes on with the
                // next file.
                GetConvertersFrom(a);
            }
        }

        // Find all implementations of a converter
        void GetConvertersFrom(Assembly a)
        {
            try
            {
                Type[] types = a.GetTypes();
                
                foreach(Type t in types)
                {
                    if (t.IsSubclassOf(typeof(TypeConverter)) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                        {
                            // CreateInstance needs a public parameterless constructor; abstract
                            // converters and converters without one are skipped above.
                            object conv = Activator.CreateInstance(t);
                            // When two assemblies define a converter with the same full name, the
                            // first one loaded is kept. An exception from any constructor ends the
                            // scan of this assembly, but converters already added stay.
                            if (!m_converters.ContainsKey(t.FullName))
                                m_converters[t.FullName] = (TypeConverter)conv;
                        }
                }
            }
            catch (ReflectionTypeLoadException e)
            {
                Console.WriteLine(e.LoaderExceptions);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
        
      }

}//End of namespace

using System;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.ApplicationServices
{
    internal sealed partial class ExtensionLoader
    {
        /// <summary>
        /// Builds the holder of an assembly that references this one: initializes its extension
        /// applications, then registers its commands and LISP functions. The classes named by
        /// [assembly: CommandClass] are the only ones searched when there are any; a class with
        /// instance command methods gets one instance per document.
        /// </summary>
        public static void ProcessAssembly(Assembly assembly)
        {
            if (m_extensions.ContainsKey(assembly) || assembly.IsDynamic || !HasReferenceTo(assembly, typeof(ExtensionLoader).Assembly))
                return;

            AutoCADApplicationHolder holder = new AutoCADApplicationHolder();
            m_extensions.Add(assembly, holder);

            Type[] types = LoadableTypes(assembly);
            foreach (Type type in types)
            {
                if (type.IsClass && !type.IsAbstract && typeof(IExtensionApplication).IsAssignableFrom(type))
                    ((IExtensionApplication)Activator.CreateInstance(type)).Initialize();
            }

            List<Type> commandTypes = new List<Type>();
            foreach (CommandClassAttribute attribute in assembly.GetCustomAttributes(typeof(CommandClassAttribute), false))
                commandTypes.Add(attribute.Type);
            if (commandTypes.Count == 0)
                commandTypes.AddRange(types);

            foreach (Type type in commandTypes)
            {
                List<KeyValuePair<ICommandLineCallable, MethodInfo>> commands = new List<KeyValuePair<ICommandLineCallable, MethodInfo>>();
                bool perDocument = false;
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    foreach (object attribute in method.GetCustomAttributes(false))
                    {
                        ICommandLineCallable callable = attribute as ICommandLineCallable;
                        if (callable == null)
                            continue;
                        commands.Add(new KeyValuePair<ICommandLineCallable, MethodInfo>(callable, method));
                        perDocument |= !method.IsStatic;
                    }
                }
                if (commands.Count == 0)
                    continue;

                CommandClass commandClass = perDocument ? new PerDocumentCommandClass() : new CommandClass();
                foreach (KeyValuePair<ICommandLineCallable, MethodInfo> command in commands)
                    commandClass.AddCommand(command.Key, command.Value);
                holder.AddCommandClass(commandClass);
            }
        }

        /// <summary>
        /// The types that this runtime can load: those that derive from a framework it lacks are
        /// passed over.
        /// </summary>
        private static Type[] LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return Array.FindAll(ex.Types, t => t != null);
            }
        }
    }

    internal partial class AutoCADApplicationHolder
    {
        internal void AddCommandClass(CommandClass commandClass)
        {
            m_commandClasses.Add(commandClass);
        }
    }
}

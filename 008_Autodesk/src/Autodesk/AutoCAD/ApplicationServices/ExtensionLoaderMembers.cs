using System;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.ApplicationServices
{
    internal sealed partial class ExtensionLoader
    {
        private const BindingFlags AllMethods = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly;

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
                {
                    IExtensionApplication application = (IExtensionApplication)Activator.CreateInstance(type);
                    application.Initialize();
                    holder.AddApplication(application);
                }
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
                foreach (MethodInfo method in type.GetMethods(AllMethods))
                {
                    foreach (object attribute in Attributes(method))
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
        /// A method's attributes; none for a method whose signature names a framework that this
        /// runtime lacks (it could not be called anyway).
        /// </summary>
        private static object[] Attributes(MethodInfo method)
        {
            try
            {
                return method.GetCustomAttributes(false);
            }
            catch (System.IO.FileNotFoundException)
            {
                return new object[0];
            }
            catch (TypeLoadException)
            {
                return new object[0];
            }
        }

        /// <summary>
        /// The types that this runtime can load: those that derive from a framework it lacks, or
        /// hold its types, are passed over.
        /// </summary>
        private static Type[] LoadableTypes(Assembly assembly)
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                types = ex.Types;
            }
            return Array.FindAll(types, t =>
            {
                if (t == null)
                    return false;
                try
                {
                    t.GetMethods(AllMethods);
                    typeof(IExtensionApplication).IsAssignableFrom(t);
                    return true;
                }
                catch (TypeLoadException)
                {
                    return false;
                }
                catch (System.IO.FileNotFoundException)
                {
                    return false;
                }
            });
        }
    }

    internal partial class AutoCADApplicationHolder
    {
        private readonly List<IExtensionApplication> m_applications = new List<IExtensionApplication>();

        internal void AddCommandClass(CommandClass commandClass)
        {
            m_commandClasses.Add(commandClass);
        }

        internal void AddApplication(IExtensionApplication application)
        {
            m_applications.Add(application);
        }

        /// <summary>
        /// Ends the assembly's extension applications, in the order they were initialized.
        /// </summary>
        private void TerminateApplications()
        {
            foreach (IExtensionApplication application in m_applications)
                application.Terminate();
        }
    }
}

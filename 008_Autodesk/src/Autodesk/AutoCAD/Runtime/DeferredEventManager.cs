/*
 * Holds event connections that depend on a module until the dynamic linker reports that module
 * loaded, then loads and connects them. Pending connections are grouped in a map keyed by module
 * file name, filled by AddConnection and drained by the ModuleLoaded handler. Connections whose
 * module is already loaded are connected at once instead of being stored. RemoveConnection either
 * drops a pending entry or disconnects and unloads a live one. One shared instance is created
 * lazily and stays subscribed to ModuleLoaded until disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Autodesk.AutoCAD.Runtime
{
    internal class DeferredEventManager : IDisposable
    {
        /// <summary>
        /// Pending connections per module name; a key exists only while at least one connection for
        /// it is waiting.
        /// </summary>
        private IDictionary<string, IList<DeferredEventConnection>> _moduleToEventMap;
        private IDictionary<string, IList<DeferredEventConnection>> ModuleToEvent
        {
            get { return _moduleToEventMap; }
            set { _moduleToEventMap = value; }
        }
        /// <summary>
        /// Backing field for the lazily created shared instance returned by EventsManager.
        /// </summary>
        private static DeferredEventManager _deferredEvents;
        private static DeferredEventManager SingletonInstance
        {
            get { return _deferredEvents; }
            set { _deferredEvents = value; }
        }

        /// <summary>
        /// Runs on every module load; connects each waiting connection for that module and then
        /// removes the key so a later reload does not connect them again.
        /// </summary>
        private void OnModuleLoad(object sender, DynamicLinkerEventArgs e)
        {
            // The directory is stripped, so a loaded path such as dir\mod.dll is looked up as
            // mod.dll.
            string moduleName = Path.GetFileName(e.FileName);
            if (_moduleToEventMap.ContainsKey(moduleName))
            {
                IList<DeferredEventConnection> events = _moduleToEventMap[moduleName];
                if (null != events)
                {
                    foreach (DeferredEventConnection ev in events)
                    {
                        if (null != ev)
                        {
                            // The module is loaded again before each connection, so a list of
                            // three connections calls LoadModule three times.
                            SystemObjects.DynamicLinker.LoadModule(moduleName, false, false);
                            ev.ConnectToEventSource();
                        }
                    }
                    _moduleToEventMap.Remove(moduleName);
                }
            }
        }
        /// <summary>
        /// Subscribes to ModuleLoaded at construction; without a matching unsubscribe the linker
        /// keeps this instance reachable.
        /// </summary>
        protected DeferredEventManager()
        {
            _moduleToEventMap = new Dictionary<string, IList<DeferredEventConnection>>();
            SystemObjects.DynamicLinker.ModuleLoaded += new ModuleLoadedEventHandler(OnModuleLoad);
        }

        private void RemoveModuleLoadedHandler()
        {
            SystemObjects.DynamicLinker.ModuleLoaded -= new ModuleLoadedEventHandler(OnModuleLoad);
        }

        //--------------------------------------------------------------------------
        public static DeferredEventManager EventsManager
        {
            // Creates the instance on first access and returns the same one afterwards.
            get
            {
                if (null == _deferredEvents)
                {
                    _deferredEvents = new DeferredEventManager();
                }
                return _deferredEvents;
            }
        }

        //--------------------------------------------------------------------------
        public void AddConnection(DeferredEventConnection deferredEvent)
        {
            if (null == deferredEvent)
            {
                throw new System.ArgumentNullException();
            }
            if (SystemObjects.DynamicLinker.IsModuleLoaded(deferredEvent.ModuleName))
            {
                SystemObjects.DynamicLinker.LoadModule(deferredEvent.ModuleName, false, false);
                deferredEvent.ConnectToEventSource();
            }
            else
            {
                IList<DeferredEventConnection> currentConnections;
                if (!_moduleToEventMap.ContainsKey(deferredEvent.ModuleName))
                {
                    currentConnections = new List<DeferredEventConnection>();
                    _moduleToEventMap.Add(deferredEvent.ModuleName, currentConnections);
                }
                else
                {
                    currentConnections = _moduleToEventMap[deferredEvent.ModuleName];
                }
                currentConnections.Add(deferredEvent);
            }
        }

        //--------------------------------------------------------------------------
        public void RemoveConnection(DeferredEventConnection deferredEvent)
        {
            if (null == deferredEvent)
            {
                throw new System.ArgumentNullException();
            }
            if (_moduleToEventMap.ContainsKey(deferredEvent.ModuleName))
            {
                IList<DeferredEventConnection> currentConnections = _moduleToEventMap[deferredEvent.ModuleName];
                if (null == currentConnections)
                {
                    throw new System.NullReferenceException();
                }
                if (!currentConnections.Contains(deferredEvent))
                {
                    throw new System.ArgumentException();
                }
                currentConnections.Remove(deferredEvent);
                if (currentConnections.Count == 0)
                {
                    _moduleToEventMap.Remove(deferredEvent.ModuleName);
                }
            }
            else
            {
                deferredEvent.DisconnectFromEventSource();
                SystemObjects.DynamicLinker.UnloadModule(deferredEvent.ModuleName, false);
            }
        }

        /// <summary>
        /// Only the managed path unsubscribes from ModuleLoaded; called with false it does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                SystemObjects.DynamicLinker.ModuleLoaded -= new ModuleLoadedEventHandler(OnModuleLoad);
            }
        }

        /// <summary>
        /// Unsubscribes through Dispose(true) and tells the garbage collector not to run a
        /// finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

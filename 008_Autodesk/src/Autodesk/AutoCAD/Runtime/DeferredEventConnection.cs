/*
 * Serves as the base for event connections that are registered with a central deferred-event
 * manager instead of being hooked up immediately. A subclass names its module, implements the
 * connect and disconnect steps, and calls `Init` to register or `Term` to unregister. The shown
 * code leaves it to the manager to decide when to call the connect and disconnect steps.
 */
using Autodesk.AutoCAD.ApplicationServices;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>
    /// DeferredEventConnection
    /// </summary>
    internal abstract class DeferredEventConnection : IEventSourceConnection
    {
        private string m_moduleName;

        /// <summary>
        /// Left to subclasses; this class never calls `ConnectToEventSource` or
        /// `DisconnectFromEventSource` itself.
        /// </summary>
        public abstract void ConnectToEventSource();
        public abstract void DisconnectFromEventSource();

        protected DeferredEventConnection(string moduleName)
        {
            // Goes through the virtual property, so a subclass override of `ModuleName` runs
            // before that subclass's own constructor body.
            this.ModuleName = moduleName;
        }

        /// <summary>
        /// Private, so every subclass must supply a module name through the protected constructor.
        /// </summary>
        private DeferredEventConnection()
        {
        }

        /// <summary>
        /// Init
        /// </summary>
        public virtual void Init()
        {
            // Registers this instance with the shared manager; `Term` removes the same instance.
            DeferredEventManager.EventsManager.AddConnection(this);
        }

        /// <summary>
        /// Term
        /// </summary>
        public virtual void Term()
        {
            DeferredEventManager.EventsManager.RemoveConnection(this);
        }

        /// <summary>
        /// ModuleName
        /// </summary>
        public virtual string ModuleName
        {
            get
            {
                return this.m_moduleName;
            }
            set
            {
                this.m_moduleName = value;
            }
        }
    }
}

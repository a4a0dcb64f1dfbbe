/*
 * Declares three delegate signatures: a parameterless object getter, an object setter, and a
 * dispatcher-plus-thread setter.
 */
using System.Threading;
using System.Windows.Threading;

internal delegate object GetPrivateStaticFieldDelegate();

internal delegate void SetDispatcherAndThreadDelegate(Dispatcher disp, Thread thread);

internal delegate void SetPrivateStaticFieldDelegate(object value);

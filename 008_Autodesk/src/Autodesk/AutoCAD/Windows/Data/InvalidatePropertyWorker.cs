/*
 * Records pending property invalidations as pairs of a weak reference to the target and a property
 * name, so recording a target does not keep it alive.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Windows.Data
{
    /// <summary>
    /// Our worker that determines what DataItems are invalid and need to be updated
    /// </summary>
    internal partial class InvalidatePropertyWorker
    {
        HashSet<KeyValuePair<WeakReference, string>> mInvalidatingProperties;

        public InvalidatePropertyWorker()
        {
            mInvalidatingProperties = null;
            mInvalidatingProperties = new HashSet<KeyValuePair<WeakReference, string>>();
        }

        public void InvalidateProperty(IInvalidateProperty target, string propertyName)
        {
            if (target != null)
                mInvalidatingProperties.Add(new KeyValuePair<WeakReference, string>(new WeakReference(target), propertyName));

            GC.KeepAlive(this);
        }
    }
}

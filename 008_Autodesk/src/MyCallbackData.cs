/*
 * Bundles an application-context callback with caller-supplied data, so both can be passed as one
 * object.
 */
using System;

internal class MyCallbackData
{
    public Autodesk.AutoCAD.ApplicationServices.ExecuteInApplicationContextCallback @delegate;
    public Object userData;

    public MyCallbackData(Autodesk.AutoCAD.ApplicationServices.ExecuteInApplicationContextCallback callback, Object data)
    {
        @delegate = callback;
        userData = data;
    }
}

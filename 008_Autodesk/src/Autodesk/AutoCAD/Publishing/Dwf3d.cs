/*
 * Wraps a native Ac3dDwfNavTreeNode as an RXObject and exposes its children through a collection
 * object. That collection holds only a reference to the node it was built from, and each read of
 * Children creates a new collection instead of reusing one.
 */
using System;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Publishing
{

    public sealed class Dwf3dNavigationTreeNodeCollection
    {
        Dwf3dNavigationTreeNode m_node;
        internal Dwf3dNavigationTreeNodeCollection(Dwf3dNavigationTreeNode node)
        {
            m_node = node;
        }
    }

    [Autodesk.AutoCAD.Runtime.WrapperAttribute("Ac3dDwfNavTreeNode")]
    public sealed class Dwf3dNavigationTreeNode : RXObject
    {
        internal unsafe Ac3dDwfNavTreeNode* GetImpObj()
        {
            return (Ac3dDwfNavTreeNode*)UnmanagedObject.ToPointer();
        }

        internal Dwf3dNavigationTreeNode(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }

        public Dwf3dNavigationTreeNodeCollection Children
        {
            get { return new Dwf3dNavigationTreeNodeCollection(this); }
        }
    }
}

/*
 * Three SubEntity subtypes that only forward the parent type to the base constructor; the class
 * itself marks each one as an edge, vertex or face.
 */
using System;

class EdgeSubEntity : Autodesk.AutoCAD.Windows.Data.SubEntity
{
    public EdgeSubEntity(System.Type parentType) : base(parentType) 
    {}
}

class VertexSubEntity : Autodesk.AutoCAD.Windows.Data.SubEntity
{
    public VertexSubEntity(System.Type parentType) : base(parentType) 
    {}
}

class FaceSubEntity : Autodesk.AutoCAD.Windows.Data.SubEntity
{
    public FaceSubEntity(System.Type parentType) : base(parentType) 
    {}
}

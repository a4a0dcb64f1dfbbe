/*
 * Exposes a wrapped PropertyDescriptor to component-model consumers. It forwards the component
 * type, attributes, equality and hash code, reports ObjectId-typed properties as DataItem, and
 * declares every property writable, non-resettable and always serialized.
 */
using System;
using System.ComponentModel;
using System.Collections;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.Windows.Data
{
	internal partial class DataItemPropertyDescriptor: PropertyDescriptor
	{
		private PropertyDescriptor mPropertyDescriptor = null;
		public PropertyDescriptor PropertyDesc {get{return mPropertyDescriptor;}}

		public override bool IsReadOnly
		{
			get { return false;}
		}

		public override Type ComponentType
		{
			get
			{
				Type retType_ = PropertyDesc.ComponentType;
				GC.KeepAlive(this);
				return retType_;
			}
		}

		public override Type PropertyType
        {
            get {
				Type retType_ = PropertyDesc.PropertyType; 

				// An ObjectId property is advertised as DataItem, matching the DataItem wrappers
				// that DataItemCache keys by ObjectId; every other type passes through unchanged.
				if(retType_ == typeof(ObjectId))
				{
					Type retType = typeof(DataItem); 
					GC.KeepAlive(this);
					return retType;
				}
				GC.KeepAlive(this);
				return retType_;
			}
		}

		public override bool Equals(object obj)
		{
            bool retVal = false; 

            // Equality depends only on the wrapped descriptors, so two wrappers around equal inner
            // descriptors compare equal, consistent with GetHashCode; any other object type gives
            // false.
            DataItemPropertyDescriptor propDesc = obj as DataItemPropertyDescriptor;
            if(propDesc != null)
                if(propDesc.PropertyDesc.Equals(PropertyDesc))
                    retVal = true;

			GC.KeepAlive(this);
            return retVal;
		}

		public override int GetHashCode()
		{
			int retHash = PropertyDesc.GetHashCode();
			GC.KeepAlive(this);
			return retHash;
		}

		public override void ResetValue(object component)
		{
		}
		 
		public override bool CanResetValue(object component)
		{
			return false; 
		}
		 
		public override bool ShouldSerializeValue(object component)
		{
			return true; 
		}

		protected override void FillAttributes(IList attributeList)
		{
			AttributeCollection attributes = PropertyDesc.Attributes; 
			for(int i=0; i < attributes.Count; ++i)
				attributeList.Add(attributes[i]); 

			GC.KeepAlive(this);
			return;
		}
	}
}

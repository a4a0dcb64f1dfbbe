using System;

using Autodesk.AutoCAD.DatabaseServices;

using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Publishing
{
	/// <summary>
	/// EventArgs for the publishing PublishEntity event
	/// </summary>
	public class PublishEntityEventArgs : EventArgs
	{
		private Entity m_entity;
		private PlotLogger m_plotlogger;
		private bool m_iscancelled;
		private string m_uniqueentityid;
		private ObjectId m_effectiveblocklayerid;
		private IntPtr m_pDMMEntityReactorInfo;
		/// <summary>
		/// The cancel flag is a snapshot taken when the args are built; it does not follow later
		/// changes.
		/// </summary>
		internal PublishEntityEventArgs(IntPtr dmmEntityReactorInfo, Entity entity, PlotLogger plotlogger, bool iscancelled, string uniqueentityid, ObjectId effectiveblocklayerid)
		{
			m_entity = entity;
			m_plotlogger = plotlogger;
			m_iscancelled = iscancelled;
			m_uniqueentityid = uniqueentityid;
			m_effectiveblocklayerid = effectiveblocklayerid;
			// The native entity info is held without being owned.
			m_pDMMEntityReactorInfo = dmmEntityReactorInfo;
		}

		/// <summary>
		/// Entity and logger are null, and the layer id is ObjectId.Null, for args built this way.
		/// </summary>
		internal PublishEntityEventArgs()
		{
		}


		/// <summary>
		/// PlotLogger object associated with the publishing job
		/// </summary>
		public PlotLogger PlotLogger
		{
			get { return m_plotlogger; }
		}

		/// <summary>
		/// Establish whether the current layout to be published is being cancelled
		/// </summary>
		public bool IsCancelled
		{
			get { return m_iscancelled; }
		}

		/// <summary>
		/// Every PublishEntity Event that fires is associated with a unique Id.  This allows subscriptions listening
		/// for this event to be able to join the entity.html (.xml) created by AutoCAD with other supporting parameter metadata
		/// that they may supply.
		/// </summary>
		public string UniqueEntityId
		{
			get { return m_uniqueentityid; }
		}

		/// <summary>
		/// Entity object that is being published
		/// </summary>
		public Entity Entity
		{
			get { return m_entity; }
		}

		/// <summary>
		/// Layer id associated with the object being published.  This is the computed layer
		/// of the entity.  This is usually layer 0 except when the object is within a block
		/// reference.  In this case the blockReference layer id is returned
		/// </summary>
		public ObjectId EffectiveBlockLayerId
		{
			// The layer id is whatever the caller passed in; this class computes nothing.
			get { return m_effectiveblocklayerid; }
		}

		/// <summary>
		/// Adds the bag's properties to the entity being published, under its unique id.
		/// </summary>
		public unsafe void AddPropertyBag(EPlotPropertyBag bag)
		{
			PlottingServices.Interop.AcDMMReactorInfo_AddProperties(GetImpObj(), m_uniqueentityid, bag.Properties);
		}

		private unsafe AcDMMEntityReactorInfo* GetImpObj()
		{
			return (AcDMMEntityReactorInfo*)((IntPtr)m_pDMMEntityReactorInfo).ToPointer();
		}
	}
}

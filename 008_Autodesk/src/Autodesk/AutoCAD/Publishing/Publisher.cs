/*
 * Exposes native publishing, publish-dialog and DWF metadata notifications as thirteen .NET
 * events. Each event keeps its own delegate field and uses custom add and remove accessors: the
 * first handler attached registers that event's flag through the matching native registration
 * call, and detaching the last one unregisters it. Three registration families are used, one each
 * for publish, publish UI and DWF metadata manager flags, matching the three reactor pointers the
 * constructor sets to null. The public Fire methods raise an event synchronously with this
 * publisher as sender and do nothing when no handler is attached.
 */
namespace Autodesk.AutoCAD.Publishing
{
	using Autodesk.AutoCAD.Runtime;
	using System;

    using Autodesk.AutoCAD.DatabaseServices;


	/// <summary>
	///  This class represents the object for custom 
	/// publishing support, and it simply receives notifications 
	/// from the underlying native engine.  By handling the event 
	/// notifications provided by the methods of this class, a developer 
	/// may introduce their own logic into the publishing process.
	/// </summary>

	public sealed partial class Publisher : MarshalByRefObject 
	{
		/// <summary>
		/// Native reactors for the three notification families, all null at construction.
		/// </summary>
		unsafe private MgPublishReactor*		m_publishReactor;
		unsafe private MgPublishUIReactor*		m_publishUIReactor;
		unsafe private MgDwfMetadataManagerReactor*	m_dwfMetadataManagerReactor;

		/// <summary>
		/// One multicast delegate per event; null means no subscriber, and the add and remove
		/// accessors use that null state to decide when to register or unregister the native flag.
		/// </summary>
		private AboutToBeginBackgroundPublishingEventHandler	m_pAboutToBeginBackgroundPublishingEvent;
		private AboutToBeginPublishingEventHandler				m_pAboutToBeginPublishingEvent;
		private BeginPublishingSheetEventHandler				m_pBeginPublishingSheetEvent;
		private BeginAggregationEventHandler					m_pBeginAggregationEvent;
		private AboutToEndPublishingEventHandler				m_pAboutToEndPublishingEvent;
		private AboutToMoveFileEventHandler						m_pAboutToMoveFileEvent;
		private EndPublishEventHandler							m_pEndPublishEvent;
		private CancelledOrFailedPublishingEventHandler			m_pCancelledOrFailedPublishingEvent;
		private InitPublishOptionsDialogEventHandler			m_pInitPublishOptionsDialogEvent;
		private BeginSheetEventHandler							m_pBeginSheetEvent;
		private BeginEntityEventHandler							m_pBeginEntityEvent;
		private EndEntityEventHandler							m_pEndEntityEvent;
		private EndSheetEventHandler							m_pEndSheetEvent;

		/// <summary>
		/// Internal, so only code in this assembly creates publishers.
		/// </summary>
		internal unsafe Publisher()
		{
			m_publishReactor			= null;
			m_publishUIReactor			= null;
			m_dwfMetadataManagerReactor = null;
		}

		/// <summary>
		/// Registers in the publish family under its own flag.
		/// </summary>
		public event AboutToBeginBackgroundPublishingEventHandler AboutToBeginBackgroundPublishing
		{
			add
			{
				// The null test comes before += so the flag is added once, on the change from zero
				// to one handler; a second handler leaves registration alone. Adding a null
				// handler while empty still calls addPublishEvent but leaves the field null.
				if (m_pAboutToBeginBackgroundPublishingEvent == null)
					addPublishEvent(MG_PublisherEventsFlag.ePublish_AboutToBeginBackgroundPublishing);

				m_pAboutToBeginBackgroundPublishingEvent += value;
			}
			remove
			{
				// Removal runs before the null test so the flag is dropped only once the last
				// handler is gone; removing a handler never attached while the field is null still
				// calls removePublishEvent.
				m_pAboutToBeginBackgroundPublishingEvent -= value;

				if (m_pAboutToBeginBackgroundPublishingEvent == null)
					removePublishEvent(MG_PublisherEventsFlag.ePublish_AboutToBeginBackgroundPublishing);
			}
		}
		/// <summary>
		/// Same register-on-first, unregister-on-last pattern, with the AboutToBeginPublishing
		/// flag.
		/// </summary>
		public event AboutToBeginPublishingEventHandler AboutToBeginPublishing
		{
			add
			{
				if (m_pAboutToBeginPublishingEvent == null)
					addPublishEvent(MG_PublisherEventsFlag.ePublish_AboutToBeginPublishing);

				m_pAboutToBeginPublishingEvent += value;
			}
			remove
			{
				m_pAboutToBeginPublishingEvent -= value;

				if (m_pAboutToBeginPublishingEvent == null)
					removePublishEvent(MG_PublisherEventsFlag.ePublish_AboutToBeginPublishing);
			}
		}
		public event BeginPublishingSheetEventHandler BeginPublishingSheet
		{
			add
			{
				if (m_pBeginPublishingSheetEvent == null)
					addPublishEvent(MG_PublisherEventsFlag.ePublish_BeginPublishingSheet);

				m_pBeginPublishingSheetEvent += value;
			}
			remove
			{
				m_pBeginPublishingSheetEvent -= value;

				if (m_pBeginPublishingSheetEvent == null)
					removePublishEvent(MG_PublisherEventsFlag.ePublish_BeginPublishingSheet);
			}
		}
		public event BeginAggregationEventHandler BeginAggregation
		{
			add
			{
				if (m_pBeginAggregationEvent == null)
					addPublishEvent(MG_PublisherEventsFlag.ePublish_BeginAggregation);

				m_pBeginAggregationEvent += value;
			}
			remove
			{
				m_pBeginAggregationEvent -= value;

				if (m_pBeginAggregationEvent == null)
					removePublishEvent(MG_PublisherEventsFlag.ePublish_BeginAggregation);
			}
		}
		public event AboutToEndPublishingEventHandler AboutToEndPublishing
		{
			add
			{
				if (m_pAboutToEndPublishingEvent == null)
					addPublishEvent(MG_PublisherEventsFlag.ePublish_AboutToEndPublishing);

				m_pAboutToEndPublishingEvent += value;
			}
			remove
			{
				m_pAboutToEndPublishingEvent -= value;

				if (m_pAboutToEndPublishingEvent == null)
					removePublishEvent(MG_PublisherEventsFlag.ePublish_AboutToEndPublishing);
			}
		}
		public event AboutToMoveFileEventHandler AboutToMoveFile
		{
			add
			{
				if (m_pAboutToMoveFileEvent == null)
					addPublishEvent(MG_PublisherEventsFlag.ePublish_AboutToMoveFile);

				m_pAboutToMoveFileEvent += value;
			}
			remove
			{
				m_pAboutToMoveFileEvent -= value;

				if (m_pAboutToMoveFileEvent == null)
					removePublishEvent(MG_PublisherEventsFlag.ePublish_AboutToMoveFile);
			}
		}
		public event EndPublishEventHandler EndPublish
		{
			add
			{
				if (m_pEndPublishEvent == null)
					addPublishEvent(MG_PublisherEventsFlag.ePublish_EndPublish);

				m_pEndPublishEvent += value;
			}
			remove
			{
				m_pEndPublishEvent -= value;

				if (m_pEndPublishEvent == null)
					removePublishEvent(MG_PublisherEventsFlag.ePublish_EndPublish);
			}
		}
		/// <summary>
		/// The last of eight events routed through addPublishEvent and removePublishEvent.
		/// </summary>
		public event CancelledOrFailedPublishingEventHandler CancelledOrFailedPublishing
		{
			add
			{
				if (m_pCancelledOrFailedPublishingEvent == null)
					addPublishEvent(MG_PublisherEventsFlag.ePublish_CancelledOrFailedPublishing);

				m_pCancelledOrFailedPublishingEvent += value;
			}
			remove
			{
				m_pCancelledOrFailedPublishingEvent -= value;

				if (m_pCancelledOrFailedPublishingEvent == null)
					removePublishEvent(MG_PublisherEventsFlag.ePublish_CancelledOrFailedPublishing);
			}
		}
		/// <summary>
		/// The only event registered through the publish UI calls rather than the publish calls.
		/// </summary>
		public event InitPublishOptionsDialogEventHandler InitPublishOptionsDialog
		{
			add
			{
				if (m_pInitPublishOptionsDialogEvent == null)
					addPublishUIEvent(MG_PublisherUIEventsFlag.ePublishUI_InitPublishOptionsDialog);

				m_pInitPublishOptionsDialogEvent += value;
			}
			remove
			{
				m_pInitPublishOptionsDialogEvent -= value;

				if (m_pInitPublishOptionsDialogEvent == null)
					removePublishUIEvent(MG_PublisherUIEventsFlag.ePublishUI_InitPublishOptionsDialog);

			}
		}
		/// <summary>
		/// BeginSheet, BeginEntity, EndEntity and EndSheet form the DWF metadata manager family;
		/// each toggles its own flag, so subscribing to one does not register the others.
		/// </summary>
		public event BeginSheetEventHandler BeginSheet
		{
			add
			{
				if (m_pBeginSheetEvent == null)
					addDwfMetadataManagerReactorEvent(MG_DwfMetadataManagerEventsFlag.eDwfMetadataManager_BeginSheet);

				m_pBeginSheetEvent += value;
			}
			remove
			{
				m_pBeginSheetEvent -= value;

				if (m_pBeginSheetEvent == null)
					removeDwfMetadataManagerReactorEvent(MG_DwfMetadataManagerEventsFlag.eDwfMetadataManager_BeginSheet);
			}
		}
		public event BeginEntityEventHandler BeginEntity
		{
			add
			{
				if (m_pBeginEntityEvent == null)
					addDwfMetadataManagerReactorEvent(MG_DwfMetadataManagerEventsFlag.eDwfMetadataManager_BeginEntity);

				m_pBeginEntityEvent += value;
			}
			remove
			{
				m_pBeginEntityEvent -= value;

				if (m_pBeginEntityEvent == null)
					removeDwfMetadataManagerReactorEvent(MG_DwfMetadataManagerEventsFlag.eDwfMetadataManager_BeginEntity);
			}
		}
		public event EndEntityEventHandler EndEntity
		{
			add
			{
				if (m_pEndEntityEvent == null)
					addDwfMetadataManagerReactorEvent(MG_DwfMetadataManagerEventsFlag.eDwfMetadataManager_EndEntity);

				m_pEndEntityEvent += value;
			}
			remove
			{
				m_pEndEntityEvent -= value;

				if (m_pEndEntityEvent == null)
					removeDwfMetadataManagerReactorEvent(MG_DwfMetadataManagerEventsFlag.eDwfMetadataManager_EndEntity);
			}
		}
		public event EndSheetEventHandler EndSheet
		{
			add
			{
				if (m_pEndSheetEvent == null)
					addDwfMetadataManagerReactorEvent(MG_DwfMetadataManagerEventsFlag.eDwfMetadataManager_EndSheet);

				m_pEndSheetEvent += value;
			}
			remove
			{
				m_pEndSheetEvent -= value;

				if (m_pEndSheetEvent == null)
					removeDwfMetadataManagerReactorEvent(MG_DwfMetadataManagerEventsFlag.eDwfMetadataManager_EndSheet);
			}
		}

		// fire
		public void FireAboutToBeginBackgroundPublishing(AboutToBeginBackgroundPublishingEventArgs e)
		{
			// Invokes every attached handler in the order they were added, with this publisher as
			// sender; an exception from one handler stops the later ones and propagates to the
			// caller.
			if (m_pAboutToBeginBackgroundPublishingEvent != null)
				m_pAboutToBeginBackgroundPublishingEvent(this, e);
		}
		public void FireAboutToBeginPublishing(AboutToBeginPublishingEventArgs e)
		{
			if (m_pAboutToBeginPublishingEvent != null)
				m_pAboutToBeginPublishingEvent(this, e);
		}
		public void FireBeginPublishingSheet(BeginPublishingSheetEventArgs e)
		{
			if (m_pBeginPublishingSheetEvent != null)
				m_pBeginPublishingSheetEvent(this, e);
		}
		public void FireBeginAggregation(BeginAggregationEventArgs e)
		{
			if (m_pBeginAggregationEvent != null)
				m_pBeginAggregationEvent(this, e);
		}
		/// <summary>
		/// AboutToEndPublishing, AboutToMoveFile, EndPublish and CancelledOrFailedPublishing all
		/// take the general PublishEventArgs type.
		/// </summary>
		public void FireAboutToEndPublishing(PublishEventArgs e)
		{
			if (m_pAboutToEndPublishingEvent != null)
				m_pAboutToEndPublishingEvent(this, e);
		}
		public void FireAboutToMoveFile(PublishEventArgs e)
		{
			if (m_pAboutToMoveFileEvent != null)
				m_pAboutToMoveFileEvent(this, e);
		}
		public void FireEndPublish(PublishEventArgs e)
		{
			if (m_pEndPublishEvent != null)
				m_pEndPublishEvent(this, e);
		}
		public void FireCancelledOrFailedPublishing(PublishEventArgs e)
		{
			if (m_pCancelledOrFailedPublishingEvent != null)
				m_pCancelledOrFailedPublishingEvent(this, e);
		}
		/// <summary>
		/// Raises the dialog event with PublishUIEventArgs.
		/// </summary>
		public void FireInitPublishOptionsDialog(PublishUIEventArgs e)
		{
			if (m_pInitPublishOptionsDialogEvent != null)
				m_pInitPublishOptionsDialogEvent(this, e);
		}
		/// <summary>
		/// The two sheet events take PublishSheetEventArgs and the two entity events take
		/// PublishEntityEventArgs.
		/// </summary>
		public void FireBeginSheet(PublishSheetEventArgs e)
		{
			if (m_pBeginSheetEvent != null)
				m_pBeginSheetEvent(this, e);
		}
		public void FireBeginEntity(PublishEntityEventArgs e)
		{
			if (m_pBeginEntityEvent != null)
				m_pBeginEntityEvent(this, e);
		}
		public void FireEndEntity(PublishEntityEventArgs e)
		{
			if (m_pEndEntityEvent != null)
				m_pEndEntityEvent(this, e);
		}
		public void FireEndSheet(PublishSheetEventArgs e)
		{
			if (m_pEndSheetEvent != null)
				m_pEndSheetEvent(this, e);
		}
	}
}

/*
 * Holds the state gathered for one exported viewport: the source viewport and its clip object, the
 * boundary made for it in the target, and view data such as the transform, scales, view direction
 * and twist. Every property is a plain field accessor except IsPaperspace, which is fixed at
 * construction and has no setter. Two id collections list source objects, split into those to
 * clone and those to draw. Dispose releases whichever of the two collections is held at that
 * moment.
 */
using System;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.ExportLayout
{
	internal sealed class ExportedViewportData : IDisposable
	{
		private ObjectId _sourceViewportId;
		private ObjectId _sourceVpNonRectClipObjId;
		private ObjectId _targetVpBoundaryId;
		private bool     _boundaryIsInvisible;
		private ObjectId _clonedVpNonRectClipObjId;
		private bool     _targetVpBoundaryIsTemporary;

		private bool     _viewportIsPaperspace;
        private Matrix3d _viewportTransform;
		private double   _viewportCustomScale;
		private double   _viewportAnnotationScale;

        private Vector3d _viewDirection;
		private double _viewTwistAngle;

        private ObjectIdCollection _sourceObjectIdsForClone;
        private ObjectIdCollection _sourceObjectIdsForDraw;

        /// <summary>
        /// Defaults are null ids, the identity transform, custom and annotation scales of 1.0, view
        /// direction +Z (0,0,1) and zero twist. The clone list starts empty, while the draw list
        /// stays null until it is assigned.
        /// </summary>
        internal ExportedViewportData(bool isPs)
		{
            _sourceViewportId = ObjectId.Null;
            _sourceVpNonRectClipObjId = ObjectId.Null;
            _targetVpBoundaryId = ObjectId.Null;
            _targetVpBoundaryIsTemporary = false;
            _viewportIsPaperspace = isPs;
            _viewportTransform = Matrix3d.Identity;
            _viewportCustomScale = 1.0;
            _sourceObjectIdsForClone = new ObjectIdCollection ();

			_boundaryIsInvisible = false;
			_clonedVpNonRectClipObjId = ObjectId.Null;
			_viewportAnnotationScale = 1.0;
            _viewDirection = new Vector3d (0.0, 0.0, 1.0);
			_viewTwistAngle = 0.0;
        }

		internal ObjectId SourceViewportId
		{ 
			get
			{
				return _sourceViewportId;
			}
			set
			{
				_sourceViewportId = value;
			}
		}

		internal ObjectId SourceVpClipObjectId
		{ 
			get
			{
				return _sourceVpNonRectClipObjId;
			}
			set
			{
				_sourceVpNonRectClipObjId = value;
			}
		}

		internal ObjectId TargetVpBoundaryId
		{
			get
			{
				return _targetVpBoundaryId;
			}
			set
			{
				_targetVpBoundaryId = value;
			}
		}

		internal bool IsBoundaryInvisible
		{
			get
			{
				return _boundaryIsInvisible;
			}
			set
			{
				_boundaryIsInvisible = value;
			}
		}

		internal ObjectId ClonedVpNonRectClipObjId
		{
			get
			{
				return _clonedVpNonRectClipObjId;
			}
			set
			{
				_clonedVpNonRectClipObjId = value;
			}
		}

		internal bool TargetVpBoundaryIsTemporary
		{
			get
			{
				return _targetVpBoundaryIsTemporary;
			}
			set
			{
				_targetVpBoundaryIsTemporary = value;
			}
		}

		internal bool IsPaperspace
		{
			get
			{
				return _viewportIsPaperspace;
			}
		}

		internal Matrix3d ViewportTransform
		{ 
			get
			{
				return _viewportTransform;
			}
			set
			{
				_viewportTransform = value;
			}
		}

		internal double SourceViewportCustomScale
        { 
			get
			{
				return _viewportCustomScale;
			}
			set
			{
				_viewportCustomScale = value;
			}
		}

		internal double SourceViewportAnnotationScale
		{ 
			get
			{
				return _viewportAnnotationScale;
			}
			set
			{
				_viewportAnnotationScale = value;
			}
		}

		internal Vector3d SourceViewDirection
        { 
			get
			{
				return _viewDirection;
			}
			set
			{
				_viewDirection = value;
			}
		}

		internal double SourceViewTwistAngle
		{
			get
			{
				return _viewTwistAngle;
			}
			set
			{
				_viewTwistAngle = value;
			}
		}

        /// <summary>
        /// Setting replaces the held collection without disposing the old one; the new collection
        /// is the one Dispose later releases.
        /// </summary>
        internal ObjectIdCollection SourceObjectIdsForClone
        {
            get
            {
                return _sourceObjectIdsForClone;
            }
            set
            {
                _sourceObjectIdsForClone = value;
            }
        }

        /// <summary>
        /// Same handover rule as the clone list; the getter returns null until a collection has
        /// been set.
        /// </summary>
        internal ObjectIdCollection SourceObjectIdsForDraw
        {
            get
            {
                return _sourceObjectIdsForDraw;
            }
            set
            {
                _sourceObjectIdsForDraw = value;
            }
        }

		/// <summary>
		/// The draw list may never have been assigned, hence the null checks. A collection handed
		/// to either setter is disposed here, so it should not be used after Dispose.
		/// </summary>
		public void Dispose()
        {
			if (_sourceObjectIdsForClone != null)
			{
				_sourceObjectIdsForClone.Dispose();
			}
			if (_sourceObjectIdsForDraw != null)
			{
				_sourceObjectIdsForDraw.Dispose();
			}
        }
	}
}

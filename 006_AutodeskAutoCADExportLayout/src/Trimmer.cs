/*
 * Classifies an entity against a boundary by bounding boxes and keeps the verdict for the caller
 * to read. CheckContainment resets the state and asks CheckBoundingBoxContainment for a box-level
 * answer. Fully inside or fully outside is taken as final and sets HasAccurateResults. Any other
 * answer leaves the entity marked OnBoundary, with HasAccurateResults false. The three Entity
 * properties read that one stored verdict. Dispose releases the result collection and every object
 * in it.
 */
using System;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.ExportLayout
{
    public sealed partial class Trimmer : IDisposable
    {
        enum Containment : int
        {
            InsideBoundary = 0,
            OnBoundary = 1,
            OutsideBoundary = 2
        }
        /// <summary>
        /// True only when the box test alone settled the containment.
        /// </summary>
        private bool _trimSucceeded;
        private DBObjectCollection _trimmedResults;
        private Containment _containment;

        /// <summary>
        /// A fresh instance reports EntityCompletelyInside until CheckContainment is called.
        /// </summary>
        public Trimmer()
        {
            this._trimSucceeded = false;
            this._containment = Containment.InsideBoundary;
            this._trimmedResults = new DBObjectCollection();
        }

        public void CheckContainment(Entity ent, Entity boundary)
        {
            // Results and verdict from any earlier call are cleared, so a reused Trimmer reports
            // only this check.
            this._trimmedResults.Clear();
            this._trimSucceeded = false;
            // OnBoundary is the default verdict, which stands when the box test is neither inside
            // nor outside.
            this._containment = Containment.OnBoundary;
            Containment boxCont = CheckBoundingBoxContainment(ent, boundary);
            if (boxCont == Containment.OutsideBoundary)
            {
                // This should never be possible, as the caller should filter entities to
                // the bounding boxes or clip box...
                this._trimSucceeded = true;
                this._containment = Containment.OutsideBoundary;
            }
            else if (boxCont == Containment.InsideBoundary)
            {
                // Possibly an improvement to get to the same results w/o actually performing the
                // entity trim...
                this._trimSucceeded = true;
                this._containment = Containment.InsideBoundary;
            }
        }

        public DBObjectCollection TrimResultObjects
        {
            get
            {
                return this._trimmedResults;
            }
        }

        public bool HasAccurateResults
        {
            get
            {
                return this._trimSucceeded;
            }
        }

        public bool EntityCompletelyInside
        {
            get
            {
                return (this._containment == Containment.InsideBoundary);
            }
        }

        public bool EntityOnBoundary
        {
            get
            {
                return (this._containment == Containment.OnBoundary);
            }
        }

        public bool EntityCompletelyOutside
        {
            get
            {
                return (this._containment == Containment.OutsideBoundary);
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Passing false does nothing; only the explicit Dispose path releases the results.
        /// </summary>
        protected void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                this.DisposeTrimmedResults();
            }
        }

        /// <summary>
        /// Disposes each non-null entry, then the collection, then nulls the field. A second call
        /// therefore does nothing, and TrimResultObjects returns null afterwards.
        /// </summary>
        private void DisposeTrimmedResults()
        {
            if (this._trimmedResults != null)
            {
                int idx = 0;
                if (0 < this._trimmedResults.Count)
                {
                    while (idx < this._trimmedResults.Count)
                    {
                        DBObject trimmedObject = this._trimmedResults[idx];
                        if (trimmedObject != null)
                        {
                            trimmedObject.Dispose();
                        }
                        idx++;
                    }
                }
                IDisposable thingy = this._trimmedResults as IDisposable;
                if (thingy != null)
                {
                    thingy.Dispose();
                }
                this._trimmedResults = null;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}

/*
 * Tracks selection sets alongside disposable wrappers and disposes the wrappers when their sets
 * are collected, when a set is removed, or when everything is cleared. Each entry pairs a weak
 * reference to a set with an IDisposable created for it in AddSelectionSet. RemoveResources drops
 * only the entries whose sets were collected, while CleanUp drops all of them.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.ApplicationServices
{
	public class UnmanagedResources
	{
		List<KeyValuePair<WeakReference, IDisposable>> m_resPairs;
		public UnmanagedResources()
		{
			m_resPairs = new List<KeyValuePair<WeakReference, IDisposable>>();
		}

		public void RemoveResources()
		{
			// Walks backwards so that RemoveAt does not shift entries that have not been visited
			// yet.
			for (int i = (m_resPairs.Count - 1); i >= 0; i--)
			{
				if (!m_resPairs[i].Key.IsAlive)
				{
					IDisposable toDispose = m_resPairs[i].Value;
					if (toDispose != null)
						toDispose.Dispose();
					m_resPairs.RemoveAt(i);

				}
			}
		}
		public void CleanUp()
		{
			for (int i = (m_resPairs.Count - 1); i >= 0; i--)
			{
				IDisposable toDispose = m_resPairs[i].Value;
				if (toDispose != null)
					toDispose.Dispose();
			}
			m_resPairs.Clear();
		}
		public void AddSelectionSet(SelectionSetDelayMarshalled selectionSet)
		{
			if (NativeMethods.acedSSResourceTooLow())
			{
				// Collecting first lets dead sets fail IsAlive, so the sweep below can dispose of
				// them.
				GC.Collect();
				RemoveResources();
			}
			KeyValuePair<WeakReference, IDisposable> res = new KeyValuePair<WeakReference, IDisposable>(new WeakReference(selectionSet), new Autodesk.AutoCAD.EditorInput.DisposableSelectionSet(selectionSet));
			m_resPairs.Add(res);
		}

		public void RemoveSelectionSet(SelectionSetDelayMarshalled selectionSet)
		{
			for (int i = (m_resPairs.Count - 1); i >= 0; i--)
			{
				// Compares by reference; only the first match is disposed of and removed.
				if (m_resPairs[i].Key.Target == (object)selectionSet)
				{
					IDisposable toDispose = m_resPairs[i].Value;
					if (toDispose != null)
						toDispose.Dispose();
					m_resPairs.RemoveAt(i);
					break;
				}
			}
		}
		void Add(KeyValuePair<WeakReference, IDisposable> res)
		{
			m_resPairs.Add(res);
		}
	}
}

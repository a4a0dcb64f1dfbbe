/*
 * Enumerates a SelectionSet by index, with m_i starting at -1, before the first item.
 */
using System;
using System.Collections;

class SelectedObjectEnumerator : IEnumerator
{
	Autodesk.AutoCAD.EditorInput.SelectionSet m_col;
	int m_i;
	public SelectedObjectEnumerator(Autodesk.AutoCAD.EditorInput.SelectionSet selSet)
	{
		m_col = selSet;
		m_i= -1;
	}

	public virtual object Current
	{
		get	
		{
			// Before MoveNext is called, or once it has passed the end, Current throws instead of
			// returning a value.
			if (m_i >=0 )
			{
				int pos = m_i;
				if (pos < m_col.Count)
				{
					return m_col[pos];
				}
			}
			throw new InvalidOperationException();
		}
	}

	public virtual bool MoveNext()
	{
		m_i ++;
		return (m_i < m_col.Count) ? true : false;
	}

	public virtual void Reset()
	{
		m_i = -1;
	}
}

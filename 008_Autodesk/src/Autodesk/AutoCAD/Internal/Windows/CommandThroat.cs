/*
 * raise_InputCharactersQueued passes InputCharactersQueuedEventArgs to every handler of the static
 * InputCharactersQueued event. The args copy a native character buffer into a managed string.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Internal.Windows;

public class InputCharactersQueuedEventArgs : EventArgs
{
	private string m_chars;

	internal unsafe InputCharactersQueuedEventArgs(char* chars)
	{
		// new string(char*) reads up to the first null character, so the buffer must be
		// null-terminated. The managed copy no longer depends on the buffer.
		m_chars = new string(chars);
	}

	public string Characters => m_chars;
}

public class CommandThroat
{
	private static unsafe MyCmdThroatReactor* m_pReactor;

	private static InputCharactersQueuedEventHandler m_inputCharactersQueued;

	public static unsafe event InputCharactersQueuedEventHandler InputCharactersQueued
	{
		add
		{
			// Adding only records the handler; unlike removal, no native call is made.
			m_inputCharactersQueued = (InputCharactersQueuedEventHandler)Delegate.Combine(m_inputCharactersQueued, value);
		}
		remove
		{
			// Until a reactor exists, the handler is removed without notifying the native side.
			if (m_pReactor != null)
				global::Module1.ljp(m_pReactor);
			m_inputCharactersQueued = (InputCharactersQueuedEventHandler)Delegate.Remove(m_inputCharactersQueued, value);
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static void raise_InputCharactersQueued(object sender, InputCharactersQueuedEventArgs e)
	{
		// Raising the event with no subscribers does nothing; sender is passed through unchanged.
		if (m_inputCharactersQueued != null)
		{
			m_inputCharactersQueued(sender, e);
		}
	}
}

using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.EditorInput
{
	/// <summary>
	/// One keyword of a prompt: the global name returned to the code, the local name the user
	/// types and the display name shown in the prompt's [A/B/C] list.
	/// </summary>
	public sealed class PromptKeyword
	{
		internal PromptKeyword(string globalName, string localName, string displayName, bool visible, bool enabled)
		{
			GlobalName = globalName;
			LocalName = localName;
			DisplayName = displayName;
			Visible = visible;
			Enabled = enabled;
		}

		public string GlobalName { get; }
		public string LocalName { get; }
		public string DisplayName { get; }
		public bool Visible { get; set; }
		public bool Enabled { get; set; }

		public override string ToString()
		{
			return DisplayName;
		}
	}

	/// <summary>
	/// The keywords of a prompt, and the default keyword taken on an empty answer.
	/// </summary>
	public sealed class KeywordCollection : IEnumerable
	{
		private readonly List<PromptKeyword> m_keywords = new List<PromptKeyword>();

		public KeywordCollection()
		{
		}

		/// <summary>
		/// Reads a native keyword list: local names separated by spaces, then "_" and the global
		/// names in the same order; without "_" each name is both.
		/// </summary>
		internal unsafe KeywordCollection(char* pKeywords)
		{
			string[] names = new string(pKeywords).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			int split = Array.IndexOf(names, "_");
			int count = split < 0 ? names.Length : split;
			for (int i = 0; i < count; i++)
			{
				string global = split >= 0 && split + 1 + i < names.Length ? names[split + 1 + i] : names[i];
				Add(global, names[i]);
			}
		}

		/// <summary>The global name of the keyword an empty answer gives, or null.</summary>
		public string Default { get; set; }

		public int Count
		{
			get { return m_keywords.Count; }
		}

		public PromptKeyword this[int index]
		{
			get { return m_keywords[index]; }
		}

		public void Add(string globalName, string localName, string displayName, bool visible, bool enabled)
		{
			m_keywords.Add(new PromptKeyword(globalName, localName, displayName, visible, enabled));
		}

		public void Add(string globalName, string localName, string displayName)
		{
			Add(globalName, localName, displayName, true, true);
		}

		public void Add(string globalName, string localName)
		{
			Add(globalName, localName, localName, true, true);
		}

		public void Add(string globalName)
		{
			Add(globalName, globalName, globalName, true, true);
		}

		public void Clear()
		{
			m_keywords.Clear();
			Default = null;
		}

		public IEnumerator GetEnumerator()
		{
			return m_keywords.GetEnumerator();
		}

		/// <summary>
		/// "[A/B/C]" of the visible keywords, followed by " &lt;Default&gt;" when a default keyword is
		/// set and the prompt shows no default value of its own; null when no keyword is visible.
		/// </summary>
		public string GetDisplayString(bool hasDefaultValue)
		{
			List<string> shown = m_keywords.FindAll(k => k.Visible).ConvertAll(k => k.DisplayName);
			if (shown.Count == 0)
				return null;
			string text = "[" + string.Join("/", shown) + "]";
			PromptKeyword def = Default == null || hasDefaultValue ? null : m_keywords.Find(k => string.Equals(k.GlobalName, Default, StringComparison.OrdinalIgnoreCase));
			return def == null ? text : text + " <" + def.DisplayName + ">";
		}

		/// <summary>
		/// The enabled keyword a typed answer names: "_Global" by its global name, otherwise its
		/// local or global name in any case, otherwise the only local name it begins.
		/// </summary>
		internal PromptKeyword Match(string input)
		{
			List<PromptKeyword> enabled = m_keywords.FindAll(k => k.Enabled);
			if (input.StartsWith("_"))
				return enabled.Find(k => string.Equals(k.GlobalName, input.Substring(1), StringComparison.OrdinalIgnoreCase));
			PromptKeyword exact = enabled.Find(k => string.Equals(k.LocalName, input, StringComparison.OrdinalIgnoreCase)
				|| string.Equals(k.GlobalName, input, StringComparison.OrdinalIgnoreCase));
			if (exact != null || input.Length == 0)
				return exact;
			List<PromptKeyword> begun = enabled.FindAll(k => k.LocalName.StartsWith(input, StringComparison.OrdinalIgnoreCase));
			return begun.Count == 1 ? begun[0] : null;
		}
	}

	/// <summary>
	/// Splits "Message [Local1/Local2] rest" with global keywords "GLOBAL1 GLOBAL2" into the message
	/// and its keywords; without brackets the global keywords are the local ones too.
	/// </summary>
	internal sealed class PromptParser
	{
		public string Prompt { get; private set; }
		public KeywordCollection Keywords { get; private set; }

		public void Parse(string messageAndKeywords, string globalKeywords)
		{
			string message = messageAndKeywords ?? "";
			string[] globals = (globalKeywords ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			string[] locals = globals;
			int open = message.LastIndexOf('['), close = message.LastIndexOf(']');
			if (open >= 0 && close > open)
			{
				locals = message.Substring(open + 1, close - open - 1).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
				message = message.Substring(0, open).TrimEnd(' ') + message.Substring(close + 1);
			}
			Prompt = message;
			Keywords = new KeywordCollection();
			for (int i = 0; i < locals.Length; i++)
				Keywords.Add(i < globals.Length ? globals[i] : locals[i].Trim(), locals[i].Trim());
		}
	}
}

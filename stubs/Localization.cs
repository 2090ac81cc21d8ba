// Stand-in for the NGUI-style Localization API: a small working replacement, not the real library.
// The table is the text resource "Localization" (CSV: a KEY column, then one column per language
// named in the first line; values may be quoted, with "" for a quote), loaded on first use.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization {
	static Dictionary<string, string[]> table;
	static List<string> languages;
	static string current = "english";

	/// <summary>Setting it sends OnLocalize to every active object.</summary>
	public static string language {
		get { return current; }
		set {
			current = value;
			foreach (Transform t in Object.FindObjectsOfType<Transform>())
				t.gameObject.SendMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>The text for key in the current language, or the key itself when there is none.</summary>
	public static string Get(string key) {
		if (key == null || !Load()) return key;
		string[] row;
		int col = current == null ? -1 : languages.IndexOf(current.ToLowerInvariant());
		if (col < 0 || !table.TryGetValue(key, out row) || col >= row.Length || row[col].Length == 0) return key;
		return row[col];
	}

	// A missing resource is tried again on the next call.
	static bool Load() {
		if (table != null) return true;
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset == null) return false;
		List<List<string>> rows = ParseCsv(asset.text);
		if (rows.Count == 0) return false;
		languages = new List<string>();
		for (int i = 1; i < rows[0].Count; i++) languages.Add(rows[0][i].Trim().ToLowerInvariant());
		table = new Dictionary<string, string[]>();
		for (int r = 1; r < rows.Count; r++)
			if (rows[r].Count > 1 && rows[r][0].Length > 0) table[rows[r][0]] = rows[r].GetRange(1, rows[r].Count - 1).ToArray();
		return true;
	}

	static List<List<string>> ParseCsv(string text) {
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; i++) {
			char c = text[i];
			if (quoted) {
				if (c != '"') cell.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
				else quoted = false;
			} else if (c == '"') quoted = true;
			else if (c == ',') { row.Add(cell.ToString()); cell.Clear(); }
			else if (c == '\n' || c == '\r') {
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
				row.Add(cell.ToString());
				cell.Clear();
				rows.Add(row);
				row = new List<string>();
			} else cell.Append(c);
		}
		if (cell.Length > 0 || row.Count > 0) { row.Add(cell.ToString()); rows.Add(row); }
		return rows;
	}
}

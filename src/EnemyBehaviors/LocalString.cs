/*
 * Loads the text table on the first call and keeps it for every later lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EnemyBehaviors
{
	/// <summary>
	/// The game's texts by id, read once from GameResource/CSV/localstring (lines "id,text").
	/// </summary>
	class LocalString
	{
		static Dictionary<int, string> texts;

		public static string GetString(int id)
		{
			if (texts == null)
			{
				texts = new Dictionary<int, string>();
				foreach (string line in Resources.Load("GameResource/CSV/localstring").ToString().Split(new[] { GameResource.NewLine }, StringSplitOptions.RemoveEmptyEntries))
				{
					// Splitting only at the first comma keeps any commas inside a text. Lines with
					// no numeric id are skipped, and a repeated id keeps its last text.
					string[] values = line.Split(new[] { ',' }, 2);
					int key;
					if (values.Length == 2 && int.TryParse(values[0], out key))
						texts[key] = values[1];
				}
			}
			string text;
			return texts.TryGetValue(id, out text) ? text : string.Empty;
		}
	}
}

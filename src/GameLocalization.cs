/*
 * Loads a tab-separated localization table on Awake and returns text for GameData's current
 * language. Rows are matched by position, and the CN column holds the lookup keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameLocalization : MonoBehaviour
{
	static List<string>[] strArray = new List<string>[Game.Launguage.MAX];

	public static string GetText(string key)
	
	{
		// Keys are looked up in the CN column, so a CN request returns the key itself. The lists
		// must first be filled by readCSV.
		int keyIndex = strArray [Game.Launguage.CN].IndexOf (key);
		string str = "key dummy " + key;

		switch (GameData.LaunguangeType) {
		case Game.Launguage.CN:
			if (keyIndex == -1)
				return str;
		    return key;

		case Game.Launguage.EN:
			if (keyIndex == -1)
				return str;
			return strArray [Game.Launguage.EN] [keyIndex];

		case Game.Launguage.KR:
			if (keyIndex == -1)
				return str;
			return strArray [Game.Launguage.KR] [keyIndex];

		case Game.Launguage.JP:
			if (keyIndex == -1)
				return str;
			return strArray [Game.Launguage.JP] [keyIndex];
		}

		return key+" dummy";
	}

	void Awake()
	{
		readCSV ();
	}

	void readCSV()
	{
		TextAsset binAsset = Resources.Load("Data/localization", typeof(TextAsset)) as TextAsset;
		string txt  = binAsset.text;

		// After LF is stripped, rows are split on CR. The loop skips the final segment, and each
		// row needs at least four tab-separated columns.
		txt = txt.Replace ("\n", string.Empty);
		string[] tableLine = txt.Split(char.Parse("\r"));

		for (int i = 0; i < Game.Launguage.MAX; i++) {
			strArray [i] = new List<string> ();
		}

		string[] lineString = new string[4];

		for (int i = 0; i < tableLine.Length-1; i++) {
			lineString = tableLine[i].Split(char.Parse("\t"));
			strArray[0].Insert (i, lineString [0]);
			strArray[1].Insert (i, lineString [1]);
			strArray[2].Insert (i, lineString [2]);
			strArray[3].Insert (i, lineString [3]);
		}
	}
}

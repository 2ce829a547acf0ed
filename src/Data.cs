using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Design tables read from Resources/CSV (ResPath.CSV): Level.csv and Ninja.csv, plain CSV with a
/// header line. Level rows: scene,level,score1,score2,score3,challenge1,challenge2,challenge3
/// (scene and level zero-based). Ninja rows: id,name,cost,weapon,gender.
/// </summary>
public static class Data {

	private static Level[,] _levels;
	private static List<Ninja> _ninjas;

	public static List<Ninja> NinjaList {
		get {
			if (_ninjas == null) {
				Init();
			}
			return _ninjas;
		}
	}

	public static void Init() {
		_levels = new Level[PrefsManager.MAX_STAGE, PrefsManager.MAX_LEVEL];
		foreach (string[] row in LoadTable("Level")) {
			Level lvl = new Level();
			lvl.scene = Tools.ParseInt(row[0]);
			lvl.level = Tools.ParseInt(row[1]);
			lvl.score1 = Tools.ParseInt(row[2]);
			lvl.score2 = Tools.ParseInt(row[3]);
			lvl.score3 = Tools.ParseInt(row[4]);
			lvl.challenge1 = row.Length > 5 ? row[5] : string.Empty;
			lvl.challenge2 = row.Length > 6 ? row[6] : string.Empty;
			lvl.challenge3 = row.Length > 7 ? row[7] : string.Empty;
			_levels[lvl.scene, lvl.level] = lvl;
		}
		_ninjas = new List<Ninja>();
		foreach (string[] row in LoadTable("Ninja")) {
			Ninja ninja = new Ninja();
			ninja.id = Tools.ParseInt(row[0]);
			ninja.name = row[1];
			ninja.cost = Tools.ParseInt(row[2]);
			ninja.weapon = Tools.ParseInt(row[3]);
			ninja.gender = Tools.ParseInt(row[4]);
			_ninjas.Add(ninja);
		}
	}

	public static Level GetLevel(int scene, int level) {
		if (_levels == null) {
			Init();
		}
		return _levels[scene, level];
	}

	// Rows of a CSV table under Resources/CSV, header line and blank lines skipped.
	private static List<string[]> LoadTable(string name) {
		List<string[]> rows = new List<string[]>();
		string[] lines = Resources.Load<TextAsset>(ResPath.CSV + name).text.Split('\n');
		for (int i = 1; i < lines.Length; i++) {
			string line = lines[i].Trim();
			if (line.Length > 0) {
				rows.Add(line.Split(','));
			}
		}
		return rows;
	}
}

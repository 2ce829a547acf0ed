/*
 * Holds one level's saved progress: the unlock flag, the best score and three special flags.
 * ToString and ConstructFromString turn it into a five-field comma-separated string and back,
 * which is the form PrefsManager stores for each level.
 */
using UnityEngine;

public class LevelInfo {

	// 是否已经解锁，如果没有证明还不能玩
	public bool hasUnlocked { get; private set; }
	// 一般的最高分
	public int maxScore { get; private set; }
	// 一般的三个特殊条件
	public bool special1 { get; private set; }
	public bool special2 { get; private set; }
	public bool special3 { get; private set; }

	public void SetUnlock(bool unlock) {
		hasUnlocked = unlock;
	}

	public void SetMaxScore(int max) {
		maxScore = max;
	}

	/// <summary>
	/// Indexes 0 to 2 pick a flag; any other index is ignored.
	/// </summary>
	public void SetSpecial(int i, bool flag = true) {
		switch (i) {
			case 0:
				special1 = flag;
				break;
			case 1:
				special2 = flag;
				break;
			case 2:
				special3 = flag;
				break;
		}
	}

	public bool GetSpecial(int i) {
		switch (i) {
			case 0:
				return special1;
			case 1:
				return special2;
			case 2:
				return special3;
			default:
				return false;
		}
	}

	/// <summary>
	/// Field order here must match the indices read in ConstructFromString.
	/// </summary>
	public override string ToString() {
		return string.Format("{0},{1},{2},{3},{4}", hasUnlocked.ToInt(), maxScore, special1.ToInt(), special2.ToInt(), special3.ToInt());
	}

	// 通过特殊格式生成存档信息
	public static LevelInfo ConstructFromString(string str) {
		LevelInfo info = new LevelInfo();
		// A null or empty string, or one with fewer than five fields, gives a locked entry with
		// score 0. Fields past the fifth are ignored.
		if (string.IsNullOrEmpty(str)) {
			return info;
		}
		string[] strs = str.Split(new char[] {','});
		if (strs.Length < 5) {
			return info;
		}
		info.hasUnlocked = strs[0].ParseBool();
		info.maxScore = strs[1].ParseInt();
		info.special1 = strs[2].ParseBool();
		info.special2 = strs[3].ParseBool();
		info.special3 = strs[4].ParseBool();
		return info;
	}
}

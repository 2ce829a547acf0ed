/*
 * Holds one level's design data: three score thresholds and three challenge texts, each read by an
 * index.
 */
using UnityEngine;

public class Level {

	public int scene;
	public int level;
	public int score1;
	public int score2;
	public int score3;
	public string challenge1;
	public string challenge2;
	public string challenge3;
	
	public int GetScore(int i) {
		switch (i) {
			case 0:
				return score1;
			case 1:
				return score2;
			case 2:
				return score3;
			default:
				return 0;
		}
	}

	public string GetChallenge(int i) {
		switch (i) {
			case 0:
				return challenge1;
			case 1:
				return challenge2;
			case 2:
				return challenge3;
			default:
				return string.Empty;
		}
	}

	public string GetText(int i) {
		switch (i) {
			// GetText uses indexes 0 to 2 for score text and 3 to 5 for challenge text; any other
			// index gives an empty string.
			case 3:
				return challenge1;
			case 4:
				return challenge2;
			case 5:
				return challenge3;
			case 0:
				return score1.ToString();
			case 1:
				return score2.ToString();
			case 2:
				return score3.ToString();
			default:
				return string.Empty;
		}
	}

	/// <summary>
	/// Checks from the top threshold down. With thresholds 100, 200 and 300, a score of 250 returns
	/// 2 and a score of 50 returns 0.
	/// </summary>
	public int GetLevel(int score) {
		if (score >= score3) {
			return 3;
		}
		if (score >= score2) {
			return 2;
		}
		if (score >= score1) {
			return 1;
		}
		return 0;
	}
}

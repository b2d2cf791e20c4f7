/*
 * Holds only scene references: comic buttons, stat objects, and score and quest texts for a level
 * and its boss.
 */
using UnityEngine;

public class UIMapPage : MonoBehaviour {
	public UIButton buttonComicLevel;
	public UIButton buttonComicBoss;

	public GameObject levelStats;
	public GameObject bossStats;

	public TextMesh levelHighscore;
	public TextMesh levelQuest;

	public TextMesh bossHighscore;
	public TextMesh bossQuest;
}

/*
 * Keeps two static countdowns, in seconds, for free coin and gem offers; Start loads them from
 * save data, Update ticks them down once per accumulated second, and the static methods restart or
 * read them.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoOfferwallTimer : MonoBehaviour 
{
	private static int freeCoinTimer;
	private static int freeGemTimer;

	private float deltaTimer;

	// Use this for initialization
	void Start () 
	{
		freeCoinTimer = GameManager.myGameSaveData.GetOfferwallTimerCoins();
		freeGemTimer = GameManager.myGameSaveData.GetOfferwallTimerGems();
	}
	
	// Update is called once per frame
	void Update () 
	{
		deltaTimer += Time.deltaTime;
		if (deltaTimer >= 1) 
		{
			deltaTimer = 0;
			// The check runs before the decrement, so an idle timer settles at -1 rather than 0.
			if (freeCoinTimer >= 0)
			{
				freeCoinTimer--;
			}
			if (freeGemTimer >= 0)
			{
				freeGemTimer--;
			}
		}
	}
	
	public static void StartFreeCoinCountdown()
	{
		freeCoinTimer = GameConstants.OFFERWALL_TIMER_TRESHOLD;
	}
	
	public static void StartFreeGemCountdown()
	{
		freeGemTimer = GameConstants.OFFERWALL_TIMER_TRESHOLD;
	}
	
	public static int GetFreeCoinTimer()
	{
		return freeCoinTimer;
	}
	
	public static int GetFreeGemTimer()
	{
		return freeGemTimer;
	}
}

/*
 * Runs the end-of-round panel as a per-frame state machine in Update. Initialize resets the
 * counters and labels, and Activate starts APPEAR. From there the panel sets its title, counts the
 * displayed score up to GameManager.Score, then fills stars by GameManager.runningScore thresholds
 * and settles in WAIT_GAME_MANAGER. Only Show moves it on to IDLE. In IDLE the buttons appear, and
 * the pressed one is recorded in Value for the owner to read.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowGameOver : MonoBehaviour
{
	public	enum Message
	{
		NONE,
		RETRY,
		LEADERBOARD,
		MAP,
		FACEBOOK_SHARE
	};
	/// <summary>
	/// Value is set in IDLE and cleared only by Initialize, so the owner must act on it or reset
	/// it.
	/// </summary>
	public Message Value { get; set; }

	public bool IsSuccessful { get; set; }

	public	UIButton		retryButton;
	public	UIButton		nextButton;
	public	UIButton		leaderboardsButton;
	public	UIButton		facebookShareButton;
	public	UIButton		mapButton;
	public	Text			gameOverText;
	public	Text			scoreText;
	public	Text			highscoreText;
	public	Animator		Star1;
	public	Animator		Star2;
	public	Animator		Star3;
	public	Animator		animScoreText;
	/// <summary>
	/// The first score tick waits 0.5 s so it can sync with the panel animation. After that each
	/// point waits 0.010 s, but at most one point advances per frame. At 60 fps, 50 points take
	/// about 0.83 s after the first delay.
	/// </summary>
	float					scoreTextDelayStart;
	float					scoreTextDelayInterval;
	/// <summary>
	/// The score currently shown while counting, separate from GameManager.Score.
	/// </summary>
	long					score;
	AnimatorStateInfo		aInfoScoreText;

	public	enum State
	{
		INVISIBLE,
		APPEAR,
		COUNT_SCORE,
		COUNT_STARS,
		WAIT_GAME_MANAGER,
		IDLE
	};

	public	State	myState;

	bool				playOnce;
	bool				showButtons;
	bool				playStarSfx1;
	bool				playStarSfx2;
	bool				playStarSfx3;

	/// <summary>
	/// A finished round always earns at least one star; the count is mirrored into
	/// GameManager.questStarsCount.
	/// </summary>
	public int starsCount = 1;
	/// <summary>
	/// Must run before Activate. Otherwise score, the star sound flags and playOnce keep their
	/// values from the last round.
	/// </summary>
	public void Initialize()
	{
		myState					= State.INVISIBLE;
		Value					= Message.NONE;
		scoreTextDelayStart 	= Time.time;
		score					= 0;
		scoreTextDelayInterval 	= 0.5f;
		playOnce				= true;
		playStarSfx1			= true;
		playStarSfx2			= true;
		playStarSfx3			= true;
		IsSuccessful			= false;
		starsCount				= 1;
		GameManager.questStarsCount = 1;
		scoreText.text			= "0";
		highscoreText.text		= "0";
	}

	/// <summary>
	/// Every button is hidden here; only the IDLE case shows them again.
	/// </summary>
	public void Activate()
	{
		myState 					= State.APPEAR;
		transform.localScale		= new Vector3(1, 1, 1);
		SoundManager.PlaySfx(SoundManager.SfxIndex.DRUMROLL);
		nextButton.SetActive(false);
		retryButton.SetActive(false);
		leaderboardsButton.SetActive(false);
		facebookShareButton.SetActive(false);
		mapButton.SetActive(false);
		gameObject.SetActive(true);
	}

	public void Deactivate()
	{
		Hide();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Only the scale drops to zero, so Update keeps running, but INVISIBLE does nothing.
	/// </summary>
	public void Hide()
	{
		myState	 					= State.INVISIBLE;
		transform.localScale		= new Vector3(0, 0, 0);
	}

	public void Show(bool showButtons)
	{
		myState	 				= State.IDLE;
		this.showButtons		= showButtons;
		transform.localScale	= new Vector3(1, 1, 1);
	}

	void Update()
	{
		// Read every frame, but only used in WAIT_GAME_MANAGER to avoid refiring the highlight
		// trigger.
		aInfoScoreText = animScoreText.GetCurrentAnimatorStateInfo(0);

		switch ( myState )
		{
		case State.INVISIBLE:
			break;

		// APPEAR lasts exactly one frame; it sets the labels and moves to COUNT_SCORE.
		case State.APPEAR:
			scoreTextDelayStart = Time.time;
			myState = State.COUNT_SCORE;
			highscoreText.text = GameManager.HighScore.ToString();
			gameOverText.text = StringTable.StringById(StringTable.STRING_ID.TXT_GAME_OVER);

			// An empty result from the string table falls back to a literal title.
			if(gameOverText.text.Length == 0)
			{
				gameOverText.text = "Game Over";
			}

			if(IsSuccessful)
			{
				gameOverText.text = StringTable.StringById(StringTable.STRING_ID.TXT_CONGRATULATIONS);
				if(gameOverText.text.Length == 0)
				{
					gameOverText.text = "Congratulations";
				}
			}
			break;

		case State.COUNT_SCORE:
            if ( Time.time - scoreTextDelayStart > scoreTextDelayInterval  ) // to sync with animation
			{
				scoreTextDelayStart 	= Time.time;
				scoreTextDelayInterval	= 0.010f;
				// The text shows the value before the increment. With Score 3, the ticks show 0,
				// 1, 2 and 3, and the tick that shows 3 moves on to COUNT_STARS.
				scoreText.text 			= score.ToString();
				if(score < GameManager.Score)
				{
					score++;
					SoundManager.PlaySfx(SoundManager.SfxIndex.BEEP1);

					// Once the count passes the stored high score, the high-score label follows
					// it.
					if(score > GameManager.HighScore)
					{
						highscoreText.text = score.ToString();
					}
				}
				else
				{
					myState = State.COUNT_STARS;
				}
			}
			break;

		// Each star's FULL tag gates the next star, and these checks run every frame. The sound
		// flags stop a star's sound from repeating while its animator is still in EMPTY. For
		// example, a runningScore between SCORE_STAR2 and SCORE_STAR3 fills two stars, then stops
		// at Star2's FULL check.
		case State.COUNT_STARS:
			if(Star1.GetCurrentAnimatorStateInfo(0).IsTag(GameConstants.ANIM_STRING_REWARDSTAR_EMPTY))
			{
				Star1.SetTrigger(GameConstants.ANIM_STRING_REWARDSTAR_ENTRY);
				if(playStarSfx1)
				{
					playStarSfx1 = false;
					SoundManager.PlaySfx(SoundManager.SfxIndex.STAR1);
				}
			}
			if(Star1.GetCurrentAnimatorStateInfo(0).IsTag(GameConstants.ANIM_STRING_REWARDSTAR_FULL))
			{
				// This branch repeats every frame while Star1 is full. Star2 stops matching EMPTY
				// once its entry plays, so the trigger is not fired again.
				if(GameManager.runningScore >= GameConstants.SCORE_STAR2)
				{
					starsCount = 2;
					GameManager.questStarsCount = 2;
					if(Star2.GetCurrentAnimatorStateInfo(0).IsTag(GameConstants.ANIM_STRING_REWARDSTAR_EMPTY))
					{
						Star2.SetTrigger(GameConstants.ANIM_STRING_REWARDSTAR_ENTRY);
						if(playStarSfx2)
						{
							playStarSfx2 = false;
							SoundManager.PlaySfx(SoundManager.SfxIndex.STAR2);
						}
					}
				}
				else
				{
					myState = State.WAIT_GAME_MANAGER;
				}
			}
			if(Star2.GetCurrentAnimatorStateInfo(0).IsTag(GameConstants.ANIM_STRING_REWARDSTAR_FULL))
			{
				if(GameManager.runningScore >= GameConstants.SCORE_STAR3)
				{
					starsCount = 3;
					GameManager.questStarsCount = 3;
					if(Star3.GetCurrentAnimatorStateInfo(0).IsTag(GameConstants.ANIM_STRING_REWARDSTAR_EMPTY))
					{
						Star3.SetTrigger(GameConstants.ANIM_STRING_REWARDSTAR_ENTRY);
						if(playStarSfx3)
						{
							playStarSfx3 = false;
							SoundManager.PlaySfx(SoundManager.SfxIndex.STAR3);
							SoundManager.PlaySfx(SoundManager.SfxIndex.CHEER);
						}
					}
				}
				else
				{
					myState = State.WAIT_GAME_MANAGER;
				}
			}
			if(Star3.GetCurrentAnimatorStateInfo(0).IsTag(GameConstants.ANIM_STRING_REWARDSTAR_FULL))
			{
				myState = State.WAIT_GAME_MANAGER;
			}
			break;

		case State.WAIT_GAME_MANAGER:
			// Reaching or equalling the high score plays the cheer once and keeps the score text
			// in its highlight animation.
			if( score >= GameManager.HighScore )
			{
				if( playOnce )
				{
					SoundManager.PlaySfx(SoundManager.SfxIndex.CHEER);
					playOnce = false;
				}

				if( !aInfoScoreText.IsTag(GameConstants.ANIM_STRING_HIGHSCORETEXT_HIGHLIGHT))
				{
					animScoreText.SetTrigger(GameConstants.ANIM_STRING_HIGHSCORETEXT_HIGHLIGHT);

				}
			}
			break;

		// The button layout is reapplied every frame. A success shows Next in place of Retry.
		// Leaderboards and Share appear only when SocialPlatform.CheckInternet is true.
		case State.IDLE:
			if(showButtons == false)
			{
				retryButton.SetActive(false);
				leaderboardsButton.SetActive(false);
				facebookShareButton.SetActive(false);
				nextButton.SetActive(false);
				mapButton.SetActive(false);
			}
			else
			{
				mapButton.SetActive(true);
				if(IsSuccessful)
				{
					retryButton.SetActive(false);
					nextButton.SetActive(true);
				}
				else
				{
					retryButton.SetActive(true);
				}
			

				if(SocialPlatform.CheckInternet() == true)
				{
					leaderboardsButton.SetActive(true);
					facebookShareButton.SetActive(true);
				}

				// The else-if order sets priority when several buttons report at once, so only one
				// message is recorded per frame. Retry and Next both give RETRY.
				if( retryButton.GetStatus(true) || nextButton.GetStatus(true))
				{
					Value = Message.RETRY;
				}
				else if( leaderboardsButton.GetStatus(true) )
				{
					Value = Message.LEADERBOARD;
				}
				else if( facebookShareButton.GetStatus(true) )
				{
					Value = Message.FACEBOOK_SHARE;
				}
				else if( mapButton.GetStatus(true) )
				{
					Value = Message.MAP;
				}
			}
			break;
		}
	}
}

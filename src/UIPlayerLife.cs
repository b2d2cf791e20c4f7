/*
 * Mirrors the player's life with heart icons and can convert the remaining hearts to score. In
 * IDLE it hides one heart whenever life drops. LifeToScore makes it consume hearts from the
 * highest remaining one down, each worth 10 points and a sound, until it reaches FINISHED.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIPlayerLife : MonoBehaviour {

	public enum State
	{
		IDLE,
		CONSUME,
		WAIT_CONSUMPTION,
		FINISHED
	};

	public Heart[] hearts;
	public PlayerCharacter player;

	float consumeWaitTimer;

	public State myState;

	int lifeRemembered;
	int consumeIndex;

	void Start () {
		lifeRemembered = GameConstants.PLAYER_MAX_LIFE;
		myState = State.IDLE;
	}

	void Update () {
	
		switch (myState)
		{
		case State.IDLE:
			// Heart i stands for the (i+1)-th point of life, so a drop from 3 to 2 hides
			// hearts[2].
			if (lifeRemembered != player.life && player.life != GameConstants.PLAYER_MAX_LIFE){
				lifeRemembered = player.life;
				hearts[lifeRemembered].SetState(Heart.State.DISAPPEAR);

				if (lifeRemembered <= 0){
					myState = State.FINISHED;
				}
			}
			consumeIndex = lifeRemembered - 1;
			break;
		case State.CONSUME:
			if (consumeIndex >= 0){
				hearts[consumeIndex].SetState(Heart.State.DISAPPEAR);
				myState = State.WAIT_CONSUMPTION;
				consumeWaitTimer = Time.time;
			} else {
				myState = State.FINISHED;
			}
			break;
		case State.WAIT_CONSUMPTION:
				// Waits until the heart deactivates itself or 2.5 seconds pass, whichever comes
				// first.
				if (!hearts[consumeIndex].gameObject.activeSelf
				    || (Time.time - consumeWaitTimer >= 2.5f)){
					hearts[consumeIndex].gameObject.SetActive(false);
						GameManager.IncrementScore(10);
					SoundManager.PlaySfx(SoundManager.SfxIndex.COLLECTIBLE1);
					consumeIndex--;
					myState = State.CONSUME;
				}
			break;

		}
	}

	public void LifeToScore() {
		myState = State.CONSUME;
	}

	public void RestoreLife(){

		player.life = GameConstants.PLAYER_MAX_LIFE;
		for (int i = 0; i < GameConstants.PLAYER_MAX_LIFE; i++){
			hearts[i].gameObject.SetActive(true);
		 	hearts[i].SetState(Heart.State.APPEAR);
	 	}

		lifeRemembered = player.life;
		consumeIndex = player.life - 1;
		myState = State.IDLE;
	}
}

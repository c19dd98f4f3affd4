using System.Collections;
using UnityEngine;

/// <summary>
/// Sends the saved name and high score to the Geosophic leaderboard and replies to the game-over
/// screen.
/// </summary>
[System.Serializable]
public class GameOverTellGeosophic : MonoBehaviour
{
	public GameObject gameOver;

	public virtual void SendScore()
	{
		bool done = GeosophicSDK.PostScore(PlayerPrefs.GetString("Playername", "Nobody"), PlayerPrefs.GetInt("Highscore", 0));
		this.gameOver.SendMessage("ScoreReceiver", done);
	}

	public virtual void SetNickname(string nickname)
	{
		this.StartCoroutine(this.AskNickname(nickname));
	}

	public virtual IEnumerator AskNickname(string nickname)
	{
		// The reply comes in a later frame, as the service's does, so the game-over screen is done
		// with the keyboard that asked before a reply opens another.
		yield return null;
		// The service gives back the nickname when granted, another proposal when it is taken, and
		// null when it can't be reached.
		string granted = GeosophicSDK.SetNickname(nickname);
		if (granted == null)
		{
			this.gameOver.SendMessage("NicknameReceiverError");
		}
		else if (granted != nickname)
		{
			this.gameOver.SendMessage("NicknameReceiver", granted);
		}
		else
		{
			this.SendScore();
		}
	}
}

/*
 * Runs the game-over screen and the high-score flow. SetScore shows the menu, computes the final
 * score, records stats, and picks either the local high-score path or an online score send. A new
 * high score is announced after 0.5 seconds, and a second later a touch keyboard asks for a name,
 * which Update polls until it is done. Update then saves the name and sends it, or the score,
 * through SendMessage to the object named GameOverTellGeosophic. The Receiver methods update the
 * wisdom text with the results.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class GameOver : MonoBehaviour
{
	public GameObject gameOverMenu;

	public TextMesh scoreGUI;

	public TextMesh totalScoreGUI;

	public TextMesh wisdomGUI;

	private int score;

	private int prisoners;

	private int final_score;

	private int game_time;

	/// <summary>
	/// Closing lines, one of which is picked in Awake and shown under the score.
	/// </summary>
	private UnityScript.Lang.Array end_sentences;

	private string game_over_text;

	private float leaderboard_notified;

	public GameObject arcadeKeyBoardPrefab;

	private TouchScreenKeyboard keyboard;

	private string keyboard_state;

	private bool keyboard_just_closed;

	private string keyboard_text;

	/// <summary>
	/// The Playername stored before this screen, with "Nobody" when none is saved.
	/// </summary>
	private string previous_username;

	/// <summary>
	/// Found by name in SetScore and may be null, so every SendMessage on it is guarded.
	/// </summary>
	private GameObject tell_geosophic;

	private bool use_online_scores;

	private bool thatsAHighScore;
	
	public virtual void Awake()
	{
		// Online scores are on unless the preference is explicitly something other than 1.
		this.use_online_scores = PlayerPrefs.GetInt("onlineScores", 1) == 1;
		this.score = 0;
		this.prisoners = 0;
		this.leaderboard_notified = 0;
		this.keyboard_just_closed = false;
		this.keyboard_text = string.Empty;
		this.thatsAHighScore = false;
		this.end_sentences = new UnityScript.Lang.Array();
		this.end_sentences.Push("You are one among many,\nbut unique.");
		this.end_sentences.Push("Do not trust the Smog.");
		this.end_sentences.Push("The Smog must not\nleave the island!");
		this.end_sentences.Push("What? Who am I?\nMaybe one day I shall know.\nMaybe not...");
		this.end_sentences.Push("Once in a while,\na rebel upsets the System.");
		this.end_sentences.Push("Oddy Smog is an anomaly:\nit defies the Smog.");
		this.end_sentences.Push("Fight your fate,\nflee from the Smog.");
		this.end_sentences.Push("Gravity is not strong enough:\nclimb free!");
		this.end_sentences.Push("Trying is as important as succeeding.");
		this.end_sentences.Push("Break free, defy the System,\ndefeat the Smog.");
		this.end_sentences.Push("Climb the system's entrails\ntowards a new life.");
		this.end_sentences.Push("You may fail, but your cries\nmay awake others from their slumber.");
		this.end_sentences.Push("Even if you fail,\nothers may be inspired.");
		this.end_sentences.Push("Awake from your slumber:\nrebel against the Smog!");
		this.end_sentences.Push("Is there a way out?\nIf you don´t look for it,\nyou will never know.");
		this.end_sentences.Push("No. Try not. Do... or do not.\nThere is no try (Yoda)");
		this.end_sentences.Push("Oddy Smog is the occasional glimmer of lucidity\nthat questions the established.");
		this.end_sentences.Push("Your destiny lies far above, Oddy.");
		this.end_sentences.Push("Some say there is white Smog up there.");
		this.end_sentences.Push("Climb high enough\nand rain may wash the Smog away.");
		this.end_sentences.Push("Is that you, Oddy?\nYou will do it for me, will you? Will you...");
		this.end_sentences.Push("I'll be waiting for you Oddy.\nUp there, where there's no darkness.");
		this.end_sentences.Push("We are all in the gutter, \nbut some of us are looking\n at the stars (Oscar Wilde)");
		this.end_sentences.Push("You will grow wiser after each failure.");
		this.end_sentences.Push("Extra! Extra!\nAn unexpected hero defies the Smog!");
		this.end_sentences.Push("Nothing will ever be the same in Smokestack...");
		this.end_sentences.Push("Rise high above the Smog\nand bring a ray of light to our dark lives!");
		this.end_sentences.Push("Take care... \nthe System will retaliate with force.");
		// The int Random.Range excludes length, so any sentence can be chosen; Coerce converts the
		// untyped element to string.
		object sentence = this.end_sentences[UnityEngine.Random.Range(0, this.end_sentences.length)];
		if (!(sentence is string))
		{
			sentence = RuntimeServices.Coerce(sentence, typeof(string));
		}
		this.game_over_text = (string) sentence;
	}

	public virtual void SetScore(int score, int prisoners, float t)
	{
		this.gameOverMenu.SetActive(true);
		this.score = score;
		this.prisoners = prisoners;
		this.game_time = (int) t;
		// The height is scaled by 100 and multiplied by prisoners when there are any: 37 m and 3
		// prisoners give 11100, and 0 prisoners gives 3700.
		this.final_score = score * 100;
		if (prisoners != 0)
		{
			this.final_score *= prisoners;
		}
		StatsManager.instance.Time(t);
		StatsManager.instance.Games();
		StatsManager.instance.Height(score);
		StatsManager.instance.StoreStats();
		if (prisoners != 0)
		{
			this.scoreGUI.text = score.ToString() + " m. x " + prisoners.ToString() + " prisoners";
		}
		else
		{
			this.scoreGUI.text = score.ToString() + " m.";
		}
		this.totalScoreGUI.text = "Total: " + this.final_score.ToString() + " points!";
		this.wisdomGUI.text = this.game_over_text;
		this.tell_geosophic = GameObject.Find("GameOverTellGeosophic");
		this.previous_username = PlayerPrefs.GetString("Playername", "Nobody");
		// A new high score is saved and announced after a delay. Otherwise the score is sent
		// online only if online scores are on and a nickname other than the default "Nobody" exists.
		if (this.final_score > PlayerPrefs.GetInt("Highscore", 0))
		{
			PlayerPrefs.SetInt("Highscore", this.final_score);
			this.Invoke("NewHighScore", 0.5f);
		}
		else if (this.use_online_scores && this.tell_geosophic && this.previous_username != "Nobody")
		{
			this.tell_geosophic.SendMessage("SendScore");
		}
		if (this.final_score > PlayerPrefs.GetInt("Highscore", 0))
		{
			PlayerPrefs.SetInt("Highscore", this.final_score);
			this.Invoke("NewHighScore", 0.5f);
		}
	}
	
	public virtual void NewHighScore()
	{
		this.thatsAHighScore = true;
		this.wisdomGUI.text = "That's a HIGHSCORE!";
		// Needs FXManager.instance to be set.
		FXManager.instance.play("HIGHSCORE");
		// The keyboard opens 1 second after the announcement, 1.5 seconds after SetScore.
		this.Invoke("InputName", 1f);
	}
	
	public virtual void InputName()
	{
		// Prefills with the saved name, falling back to the name captured in SetScore.
		this.keyboard = TouchScreenKeyboard.Open(PlayerPrefs.GetString("Playername", this.previous_username), TouchScreenKeyboardType.Default, false, false, false, false, string.Empty);
		this.keyboard_state = "HIGHSCORE";
	}
	
	public virtual void Update()
	{
		// Polled every frame; clearing keyboard below makes each finished entry handled once.
		if (this.keyboard != null && this.keyboard.done)
		{
			if (this.keyboard_state == "HIGHSCORE")
			{
				// A changed name is saved and sent as a nickname, while an unchanged name resends
				// the score instead.
				if (this.keyboard.text != this.previous_username)
				{
					PlayerPrefs.SetString("Playername", this.keyboard.text);
					if (this.use_online_scores)
					{
						this.wisdomGUI.text = "Updating nickname...";
						if (this.tell_geosophic)
						{
							this.tell_geosophic.SendMessage("SetNickname", this.keyboard.text);
						}
					}
				}
				else if (this.use_online_scores && this.tell_geosophic)
				{
					this.wisdomGUI.text = "Updating highscore...";
					this.tell_geosophic.SendMessage("SendScore");
				}
			}
			this.keyboard = null;
		}
	}
	
	/// <summary>
	/// On a nickname clash, stores the proposed alternative and reopens the keyboard, which
	/// prefills it because InputName reads Playername.
	/// </summary>
	public virtual void NicknameReceiver(string proposed_nickname)
	{
		this.wisdomGUI.text = "Nickname already in use!\nPlease choose a different one...";
		PlayerPrefs.SetString("Playername", proposed_nickname);
		this.InputName();
	}
	
	public virtual void NicknameReceiverError()
	{
		this.wisdomGUI.text = "Sorry, can't update nickname online now,\nwill try again later!";
	}
	
	/// <summary>
	/// Reports only when this game set a high score; ordinary score sends stay silent.
	/// </summary>
	public virtual void ScoreReceiver(bool done)
	{
		if (!this.thatsAHighScore)
		{
			return;
		}
		if (done)
		{
			this.wisdomGUI.text = "Well done!";
		}
		else
		{
			this.wisdomGUI.text = "Sorry, can't send the score now,\nwill try again later!";
		}
	}

	public virtual void Main()
	{
	}

}

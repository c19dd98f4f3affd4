using UnityEngine;

/// <summary>
/// Fades the screen to black, then loads the level it was sent.
/// </summary>
[System.Serializable]
public class ScreenFader : MonoBehaviour
{
	public Texture2D blackpanel;
	public float fade_time = 1f;

	private string next_level;
	private float alpha;

	public virtual void FadeOutAndChangeScene(string level)
	{
		this.next_level = level;
		this.alpha = 0;
	}

	public virtual void OnGUI()
	{
		if (this.next_level == null)
		{
			return;
		}
		// Alpha rises from 0 to 1 over fade_time seconds; the level loads once it is fully black.
		this.alpha += Time.deltaTime / this.fade_time;
		GUI.color = new Color(0f, 0f, 0f, Mathf.Min(1f, this.alpha));
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), this.blackpanel);
		if (this.alpha >= 1)
		{
			Application.LoadLevel(this.next_level);
		}
	}
}

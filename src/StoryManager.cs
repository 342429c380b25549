/*
 * Plays a two-image story: ShowStory shows the first image, and Update counts frames, swaps to the
 * second image at 40 and at 80 records the story as shown and calls SplashScreen.GoToMainScene.
 * The timing is counted in frames, so its length depends on frame rate.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryManager : MonoBehaviour
{
	public static StoryManager instance = null;

	public Image story1;
	public Image story2;

	private int counter;
	private bool showCounter;

	[HideInInspector]
	public bool isStoryShown;

	void Start()
	{
		instance = this;
	}

	public void ShowStory()
	{
		if (!showCounter)
		{
			story1.gameObject.SetActive(true);
			story2.gameObject.SetActive(false);
			counter = 0;
			showCounter = true;
		}
	}

	void Update()
    {
		if (showCounter)
		{
			counter +=1;
			if (counter == 40)
			{
				story1.gameObject.SetActive(false);
				story2.gameObject.SetActive(true);
			}
			if (counter >= 80)
			{
				showCounter = false;
				PlayerPrefs.SetInt("IS_STORY_SHOWN",1);
				SplashScreen.instance.GoToMainScene();
			}
		}
	}
}

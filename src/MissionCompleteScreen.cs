/*
 * Shows the end-of-mission result. Show counts the earned stars, lights that many star widgets in
 * order and hides the reward counter; a coroutine reveals the counter two seconds later and
 * animates it up to the reward.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Will show the mission complete and star scoring screen
/// </summary>
public class MissionCompleteScreen : UIScreen 
{
	[SerializeField]
	private AnimatedNumericalText _reward;

	[SerializeField]
	private UIWidget _star1;

	[SerializeField]
	private UIWidget _star2;

	[SerializeField]
	private UIWidget _star3;

	public Action EventContinue;

	public void Show(bool star1, bool star2, bool star3, int reward)
	{
		Show();

		// Only the count matters, not which flags are set. With zero stars no case matches, and
		// the star widgets keep their previous state.
		int starNumber = (star1 ? 1 : 0) + (star2 ? 1 : 0) + (star3 ? 1 : 0);

		switch (starNumber)
		{
		case 1:
			_star1.gameObject.SetActive(true);
			_star2.gameObject.SetActive(false);
			_star3.gameObject.SetActive(false);
			break;
		case 2:
			_star1.gameObject.SetActive(true);
			_star2.gameObject.SetActive(true);
			_star3.gameObject.SetActive(false);
			break;
		case 3:
			_star1.gameObject.SetActive(true);
			_star2.gameObject.SetActive(true);
			_star3.gameObject.SetActive(true);
			break;
		}

		_reward.SetNonAnimatedValue(0);
		_reward.gameObject.SetActive(false);

		StartCoroutine(Animate(reward));

	}

	IEnumerator Animate(int reward)
	{
		yield return new WaitForSeconds(2f);
		_reward.gameObject.SetActive(true);
		_reward.SetValue(reward, 1f);
	}

	public void Continue()
	{
		if (EventContinue != null)
			EventContinue();
	}
}

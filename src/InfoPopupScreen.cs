/*
 * Shows a popup with a title, a description and either one middle button or a left and right pair,
 * depending on which Setup overload ran last. ButtonPressed and CancelPressed raise their events
 * when someone is subscribed and then hide the screen. A plain click on the screen hides it
 * without raising either event.
 */
using UnityEngine;

public class InfoPopupScreen : UIScreen
{
	/// <summary>
	/// Button captions for the Setup overloads; the one-button overload uses PopupButtonOK when no
	/// caption is given.
	/// </summary>
	public const string PopupButtonOK 			= "OK";
	public const string PopupButtonCancel 		= "Cancel";
	public const string PopupButtonYes 			= "Yes";
	public const string PopupButtonQuit 		= "Quit";
	public const string PopupButtonReturn 		= "Return";
	public const string PopupButtonNo 			= "No";
	public const string PopupButtonGetIt 		= "Get It";
	public const string PopupButtonGetCoins 	= "Get Coins";
	public const string PopupButtonGotIt 		= "Got It";
	public const string PopupButtonStay 		= "Stay";
	public const string PopupButtonLeave 		= "Leave";

	[SerializeField] UILabel _title;
	[SerializeField] UILabel _description;
	[SerializeField] GameObject _buttonMiddle;
	[SerializeField] GameObject _buttonLeft;
	[SerializeField] GameObject _buttonRight;
	[SerializeField] UILabel _middleButtonLabel;
	[SerializeField] UILabel _leftButtonLabel;
	[SerializeField] UILabel _rightButtonLabel;
	
	public System.Action EventButtonPressed;
	public System.Action EventCancelPressed;
	
	public void Setup(string title, string description, string buttonText = PopupButtonOK)
	{
		_title.text = title;
		_description.text = description;
		_buttonMiddle.SetActive(true);
		_buttonLeft.SetActive(false);
		_buttonRight.SetActive(false);
		_middleButtonLabel.text = buttonText;
	}
	
	/// <summary>
	/// Two-button form: the middle button is hidden, so only the left and right captions show.
	/// </summary>
	public void Setup(string title, string description, string leftButtonText, string rightButtonText)
	{
		_title.text = title;
		_description.text = description;
		_buttonMiddle.SetActive(false);
		_buttonLeft.SetActive(true);
		_buttonRight.SetActive(true);
		_leftButtonLabel.text = leftButtonText;
		_rightButtonLabel.text = rightButtonText;
	}
	
	void OnClick()
	{
		Hide();
	}
	
	/// <summary>
	/// The event fires before Hide, and the popup still hides when nobody is subscribed.
	/// </summary>
	public void ButtonPressed()
	{
		if(EventButtonPressed != null)
			EventButtonPressed();
		
		Hide();
	}
	
	public void CancelPressed()
	{
		if(EventCancelPressed != null)
			EventCancelPressed();
		
		Hide();
	}
}

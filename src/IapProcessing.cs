/*
 * Switches a purchase overlay between a processing view (animation and label) and a message view,
 * and hides the overlay's object when closed. Store calls ShowProcessing, then ShowIapMessage,
 * then CloseMessage.
 */
using System;

using UnityEngine;

public class IapProcessing : MonoBehaviour
{
    [SerializeField]
    private UILabel _purchaseMessage;

    [SerializeField]
    private UILabel _processingLabel;

    [SerializeField]
    private GameObject _processAnimation;

    public void ShowProcessing()
    {
        // The root is activated here because CloseMessage deactivates it. ShowIapMessage does not
        // activate it, so it only shows after an earlier ShowProcessing.
        gameObject.SetActive(true);
        _processAnimation.SetActive(true);
        _processingLabel.gameObject.SetActive(true);
        _purchaseMessage.gameObject.SetActive(false);
    }

    public void ShowIapMessage(string message)
    {
        _processAnimation.SetActive(false);
        _processingLabel.gameObject.SetActive(false);
        _purchaseMessage.gameObject.SetActive(true);
        // The message is shown in upper case, so "Purchase Canceled" appears as "PURCHASE
        // CANCELED".
        _purchaseMessage.text = message.ToUpper();
    }

    public void CloseMessage()
    {
        gameObject.SetActive(false);
    }
}

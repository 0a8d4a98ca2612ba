/*
 * Reports a receipt check by calling the callback with true before returning, for any transaction.
 */
using System;
using UnityEngine;

public class ReceiptValidator : MonoBehaviour 
{
	public void ValidateReceipt(Iap.Transaction transaction, Action<bool> result)
	{
		result(true);
	}
}

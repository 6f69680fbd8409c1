// Store stand-in: the app store can't be had here. A buy button's purchase always answers unpaid;
// only a test's own call to AnswerPaid makes it answer paid. No start, command or setting does.
using System;
using UnityEngine;

public class StoreButton : MonoBehaviour
{
	static bool paid;

	public string productId;
	public Action onPurchaseComplete;
	public Action onPurchaseFailed;

	public static void AnswerPaid (bool answer)
	{
		paid = answer;
	}

	public void Purchase ()
	{
		Debug.Log ("Store stand-in: " + productId + (paid ? " paid" : " unpaid"));
		(paid ? onPurchaseComplete : onPurchaseFailed) ();
	}
}

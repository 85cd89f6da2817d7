// Stand-in of the in-app billing service (an outside service, not rebuilt): every purchase answers
// unpaid. Only a test's own call to AnswerPaid makes it answer paid.
using UnityEngine;

public static class InAppBilling
{
	static bool _paid;

	public static bool Purchase(string productId)
	{
		Debug.Log("InAppBilling " + productId + (_paid ? ": paid" : ": not paid"));
		return _paid;
	}

	public static void AnswerPaid(bool paid) { _paid = paid; }
}

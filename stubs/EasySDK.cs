// Stand-in for EasySDK, the billing, share and feedback service. It logs each request; a purchase is
// answered unpaid, so nothing is granted (the store's paid answer would be a PaySuccess message with the
// pay code sent to the ShopManager's object).
using UnityEngine;

public static class EasySDK
{
	public static void CallPurchases(string payCode) { Debug.Log("EasySDK purchase " + payCode + ": unpaid"); }
	public static void CallShare(string text) { Debug.Log("EasySDK share: " + text); }
	public static void CallFeedBack() { Debug.Log("EasySDK feedback"); }
}

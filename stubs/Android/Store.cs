// Stand-in for the phone's in-app store (billing) behind NativeManager.Purchase.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Android
{
	public static class Store
	{
		// Every purchase answers unpaid unless a test's own call sets this.
		public static bool Pays = false;

		static int mOrders;

		public static void Purchase(string sku, string objectName)
		{
			if (!Pays)
			{
				NativePlugin.UnitySendMessage(objectName, "OnPurchaseFailed", "Purchase not paid: " + sku);
				return;
			}
			string order = "GPA.0000-" + (++mOrders).ToString("D4") + "-" + DateTime.UtcNow.Ticks;
			string signedData = "{\"orderId\":\"" + order + "\",\"productId\":\"" + sku + "\",\"purchaseState\":0}";
			NativePlugin.UnitySendMessage(objectName, "OnPurchaseSuccess", order + "!@#$^^!@#$" + signedData + "!@#$^^!@#$" + Sign(signedData));
		}

		// The store's signature of a receipt, which the server stand-in checks.
		public static string Sign(string signedData)
		{
			return Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(signedData)));
		}
	}
}

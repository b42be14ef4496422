// Stand-in for the app store (real-money purchases and the store's rating page). No payment can
// be made here: every purchase answers unpaid. Only a test's own call to SetPaid marks a product
// paid. There is no store page to open for a rating.
using System;
using System.Collections.Generic;

namespace Services
{
    public class AppStore
    {
        private static AppStore mInstance = null;

        private readonly HashSet<string> mPaidProducts = new HashSet<string>();

        public static AppStore instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new AppStore();
                }
                return mInstance;
            }
        }

        /// <summary>
        /// Starts a purchase of the product. The answer is unpaid unless a test set it paid.
        /// </summary>
        public void Purchase(string productId, Action<string, bool> callBack)
        {
            bool paid = IsPurchased(productId);
            if (callBack != null)
            {
                callBack(productId, paid);
            }
        }

        /// <summary>
        /// Whether the product was ever paid for.
        /// </summary>
        public bool IsPurchased(string productId)
        {
            return productId != null && mPaidProducts.Contains(productId);
        }

        /// <summary>
        /// For tests only: marks a product paid (or unpaid again).
        /// </summary>
        public void SetPaid(string productId, bool paid)
        {
            if (paid)
            {
                mPaidProducts.Add(productId);
            }
            else
            {
                mPaidProducts.Remove(productId);
            }
        }

        public void OpenRatingPage()
        {
            // No store here: the page is not shown.
        }
    }
}

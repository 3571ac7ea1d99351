// Stands in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security) as the game calls it.
// There are no store keys here (GooglePlayTangle/AppleTangle give empty data), so CrossPlatformValidator checks
// the receipt's form only: a GooglePlay-style JSON receipt for this app is read into a GooglePlayReceipt;
// anything it cannot read, or a receipt for another app, throws IAPSecurityException.
using System;
using System.Globalization;
using System.Text.Json;

namespace UnityEngine.Purchasing.Security
{
    /// <summary>
    /// 收据无效
    /// </summary>
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// 收据属于其他应用
    /// </summary>
    public class InvalidBundleIdException : IAPSecurityException
    {
        public InvalidBundleIdException(string message) : base(message)
        {
        }
    }

    public interface IPurchaseReceipt
    {
        string transactionID { get; }
        string productID { get; }
        DateTime purchaseDate { get; }
    }

    /// <summary>
    /// Google Play 收据
    /// </summary>
    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string productID { get; private set; }
        public string transactionID { get; private set; }
        public DateTime purchaseDate { get; private set; }

        public GooglePlayReceipt(string productID, string orderID, DateTime purchaseTime)
        {
            this.productID = productID;
            this.transactionID = orderID;
            this.purchaseDate = purchaseTime;
        }
    }

    /// <summary>
    /// Google Play 公钥（替身里没有）
    /// </summary>
    public static class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    /// <summary>
    /// Apple 根证书（替身里没有）
    /// </summary>
    public static class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    /// <summary>
    /// 收据校验
    /// </summary>
    public class CrossPlatformValidator
    {
        private readonly string _mAppIdentifier;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            _mAppIdentifier = appBundleId;
        }

        /// <summary>
        /// 读出收据中的购买记录；读不出或不属于本应用时抛 IAPSecurityException
        /// </summary>
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            if (string.IsNullOrEmpty(unityIAPReceipt))
            {
                throw new IAPSecurityException("empty receipt");
            }
            try
            {
                using (JsonDocument receipt = JsonDocument.Parse(unityIAPReceipt))
                {
                    string store = receipt.RootElement.GetProperty("Store").GetString();
                    if (store != "GooglePlay")
                    {
                        throw new IAPSecurityException("store not supported: " + store);
                    }
                    using (JsonDocument payload = JsonDocument.Parse(receipt.RootElement.GetProperty("Payload").GetString()))
                    using (JsonDocument purchase = JsonDocument.Parse(payload.RootElement.GetProperty("json").GetString()))
                    {
                        JsonElement p = purchase.RootElement;
                        string packageName = p.GetProperty("packageName").GetString();
                        if (_mAppIdentifier != null && packageName != _mAppIdentifier)
                        {
                            throw new InvalidBundleIdException("receipt for " + packageName + ", not " + _mAppIdentifier);
                        }
                        DateTime time = DateTimeOffset.FromUnixTimeMilliseconds(p.GetProperty("purchaseTime").GetInt64()).UtcDateTime;
                        return new IPurchaseReceipt[]
                        {
                            new GooglePlayReceipt(p.GetProperty("productId").GetString(), p.GetProperty("orderId").GetString(), time)
                        };
                    }
                }
            }
            catch (IAPSecurityException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new IAPSecurityException("cannot read receipt: " + e.Message);
            }
        }
    }
}

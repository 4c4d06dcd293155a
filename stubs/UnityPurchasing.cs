// Stand-in for Unity IAP (UnityEngine.Purchasing): the types AdsManager names; the store itself is
// VoodooSauce's, whose stand-in answers every purchase unpaid.
namespace UnityEngine.Purchasing
{
    public interface IStoreController { }

    public interface IExtensionProvider { }

    public enum InitializationFailureReason { PurchasingUnavailable }

    public enum PurchaseFailureReason { PaymentDeclined }
}

/*
 * Holds the constant string that names the delivery service instance.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Delivery
{
	public class DeliveryServiceConst
	{
		public const string DeliveryServiceInstance = "Intuit.Dalvevik.Quaroria.Service.Delivery.IDeliveryServiceInstance";
	}
}

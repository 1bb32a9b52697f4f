// Stand-in for Unity IAP's product catalogue types (UnityEngine.Purchasing), headless.
using System.Linq;

namespace UnityEngine.Purchasing
{
    public class PayoutDefinition
    {
        public double quantity { get; private set; }

        public PayoutDefinition(double quantity)
        {
            this.quantity = quantity;
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public PayoutDefinition payout { get; private set; }

        public ProductDefinition(string id, PayoutDefinition payout)
        {
            this.id = id;
            this.payout = payout;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }
        public string localizedTitle { get; private set; }
        public string localizedDescription { get; private set; }

        public ProductMetadata(string localizedPriceString, string localizedTitle, string localizedDescription)
        {
            this.localizedPriceString = localizedPriceString;
            this.localizedTitle = localizedTitle;
            this.localizedDescription = localizedDescription;
        }

        public override string ToString()
        {
            return localizedTitle + " " + localizedPriceString;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }

        /// <summary>Stand-in catalogue entry: what the store would report for this product.</summary>
        public Product(string id, string localizedPriceString, string localizedTitle, double payoutQuantity)
        {
            definition = new ProductDefinition(id, new PayoutDefinition(payoutQuantity));
            // The description is always empty here; Unity IAP fills it from the store's product
            // data.
            metadata = new ProductMetadata(localizedPriceString, localizedTitle, "");
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; private set; }

        public ProductCollection(Product[] all)
        {
            this.all = all;
        }

        /// <summary>The product with this id, or null.</summary>
        public Product WithID(string id)
        {
            return all.FirstOrDefault(p => p.definition.id == id);
        }
    }
}

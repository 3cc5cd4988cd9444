public class StoreKitProduct
{
}

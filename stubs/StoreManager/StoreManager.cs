// Stand-in for the billing plug-in's StoreManager: only declared, as Work.storeManager's type;
// nothing calls it.
public class StoreManager
{
}

/*
 * Lists store items: a pack bundle, five packs and two skip sizes, plus None.
 */
namespace Monetization
{
	public enum PurchaseOptions
	{
		None,
		LevelPackBundle,
		SeasonsPack,
		SerenityPack,
		ReflectionsPack,
		NaturePack,
		ClassicPack,
		SkipsSmall,
		SkipsLarge
	}
}

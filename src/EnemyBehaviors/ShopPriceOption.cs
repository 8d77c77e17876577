/*
 * Pairs a shop item name with its coin price, as built in ShopMenu.Awake.
 */
namespace EnemyBehaviors
{
	class ShopPriceOption
	{
		public string Name { get; set; }
		public int value { get; set; }
	}
}

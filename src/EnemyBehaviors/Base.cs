namespace EnemyBehaviors
{
	class Base
	{
		/// <summary>
		/// Unity Ads placement of the rewarded ad.
		/// </summary>
		public const string CONST_AD_SECTION = "rewardedVideo";
		/// <summary>
		/// PlayerPrefs key, 1 once the first stage has been cleared.
		/// </summary>
		public const string CONST_USER_VALID = "USER_VALID";
		public const string CONST_TRUE = "1";
		public const string CONST_FALSE = "0";
	}
}

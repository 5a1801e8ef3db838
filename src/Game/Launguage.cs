/*
 * Integer language ids; MAX sets the number of localization tables, one per id.
 */
namespace Game
{
	public class Launguage
	{
		public const int EN = 0;
		public const int CN = 1;
		public const int KR = 2;
		public const int JP = 3;
		public const int MAX = 4;
	}
}

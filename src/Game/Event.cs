/*
 * Names of game events, used as string keys with EventDispatcher. A sender and its listeners must
 * use the same field for a message to connect. GameData.Save raises BestLayerChanged when a new
 * best layer is reached.
 */
using UnityEngine;

namespace Game
{
	public class Event
	{
		public static string BallCollisionFloor = "BallCollisionFloor";
		public static string BallCollisionBlockBall = "BallCollisionBlockBall";
        public static string BallCollisionBlockCoin = "BallCollisionBlockCoin";

		public static string BlockCollisionFloor = "BlockCollisionFloor";
		public static string BlockBallMoveComplete = "BlockBallMoveComplete";
		public static string GameOver = "GameOver";

		public static string ColorChanged = "ColorChanged";
		public static string LaunguageChanged = "LaunguageChanged";
		public static string ToggleSkinChanged = "ToggleSkinChanged";
		public static string ToggleBallChanged = "ToggleBallChanged";

		public static string LayerChanged = "LayerChanged";
		public static string BestLayerChanged = "BestLayerChanged";
		public static string CoinChanged = "CoinChanged";
	}
}

/*
 * Shared tuning values: UI animation durations, the six gameplay colours that GetLerpColor blends
 * between, and the UI colour choices indexed by GameData.uiColorIndex.
 */
using UnityEngine;

namespace Game
{
	public class Const
	{
		public const float UIMoveTime = 0.75f;
		public const float UIMoveTimeFast = 0.5f;

		/// <summary>
		/// GetLerpColor moves to the next entry every 10 units of value and wraps after the last
		/// one, so adding entries makes the cycle longer.
		/// </summary>
		public static Color32[] Colors = new Color32[] {
			new Color32(2, 218, 111, 255),
			new Color32(245, 206, 7, 255),
			new Color32(255, 148, 6, 255),
			new Color32(242, 29, 31, 255),
			new Color32(166, 67, 184, 255),
			new Color32(8, 112, 223, 255),
		};

		public static Color32 UIColorBlue = new Color32(0x00, 0x88, 0xD7, 0xff);
		public static Color32 UIColorPink = new Color32(0xD7, 0x00, 0x88, 0xff);
		public static Color32 UIColorPurple = new Color32(0x88, 0x00, 0xD7, 0xff);

		public static Color32 UIColorGreen = new Color32(0, 255, 0, 255);
		public static Color32 UIColorRed = new Color32(255, 0, 0, 255);
		public static Color32 UIColorOrange = new Color32(255, 84, 0, 255);
		public static Color32 UIColorYello = new Color32(255, 255, 0, 255);

        /// <summary>
        /// Order matters here, because saved uiColorIndex values index into this array.
        /// </summary>
        public static Color32[] UIColors = new Color32[] {
			UIColorBlue ,//blue
			UIColorPurple ,//purple
			UIColorPink ,//pink
			UIColorGreen,
			UIColorRed,
			UIColorOrange,
			UIColorYello
		};
	}
}

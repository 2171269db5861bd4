namespace MtNxHelper.Utils.Data.Compare
{
	public enum LocationTypeEnum
	{
		/// <summary>
		/// Zero means no position, so a default-initialized value reads as none.
		/// </summary>
		none = 0,
		LeftTop = 1,        // 左上
		LeftBottom = 2,     // 左下
		RightTop = 3,       // 右上
		RightBottom = 4,    // 右下
		Top = 5,            // 上
		Bottom = 6,         // 下
		Left = 7,           // 左
		Right = 8,          // 右
		up = 9,
		down = 10,
	}
}

/*
 * Lists the XY and Z reference options for setting up a workpiece, and each member carries four
 * short display labels through MultilingualAttribute.
 */
using MtImsLibrary;

namespace MtNxHelper.Entity
{
	/// <summary>
	/// 工件设置 XY类型
	/// </summary>
	public enum WorkpieceSettingXYTypeEnum
	{
		[MultilingualAttribute("Auto", "自动", "Auto", "自動")]
		Auto,
		[MultilingualAttribute("SYM", "分中", "SYM", "対称性")]
		Symmetry,
		[MultilingualAttribute("REF", "参考", "REF", "参考")]
		Reference,
		[MultilingualAttribute("OFFSET", "偏置", "OFFSET", "オフセット")]
		Offset,
		[MultilingualAttribute("UNI", "单边", "UNI", "片側")]
		Unilateral
	}

	/// <summary>
	/// 工件设置 Z类型
	/// </summary>
	public enum WorkpieceSettingZTypeEnum
	{
		/// <summary>
		/// Both Z members reuse one label in three slots and differ only in the second.
		/// </summary>
		[MultilingualAttribute("TOP", "顶面", "TOP", "TOP")]
		Top,
		[MultilingualAttribute("BOT", "底面", "BOT", "BOT")]
		Bottom,
	}
}

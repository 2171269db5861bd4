using System.Xml.Serialization;

namespace MtNxHelper.Utils.Data
{
	/// <summary>
	/// Values are explicit and non-contiguous, apparently matching NX face type codes; do not
	/// renumber them.
	/// </summary>
	public enum FaceTypeEnum
	{
		/// <summary>
		/// 柱面
		/// </summary>
		Cylinder = 16,
		/// <summary>
		/// 圆锥面
		/// </summary>
		Cone = 17,
		/// <summary>
		/// 球面
		/// </summary>
		Sphere = 18,
		///扭面
		Revolved_Toroidal = 19,
		///拉伸面
		Extruded = 20,
		/// <summary>
		/// 平面
		/// </summary>
		BoundedPlane =22,
		/// <summary>
		/// 倒角面
		/// </summary>
		Fillet_Blend = 23,
		/// <summary>
		/// B面
		/// </summary>
		B_Surface = 43,
		/// <summary>
		/// 偏置面
		/// </summary>
		OffsetSurface = 65,
		/// <summary>
		/// 外形面
		/// </summary>
		ForeignSurface = 66
	}
}

namespace MtNxHelper.Export.DataExportTools
{
	/// <summary>
	/// Unnumbered members take values by declaration order, so reordering them changes any stored
	/// integer values.
	/// </summary>
	public enum DataTypeEnum
	{
		/// <summary>
		/// 零件
		/// </summary>
		Part,
		/// <summary>
		/// 部件
		/// </summary>
		Component,
		/// <summary>
		/// 钣金
		/// </summary>
		Sheet,
	}
	/// <summary>
	/// 导出类型
	/// </summary>
	public enum ExportTypeEnum
	{
		/// <summary>
		/// DWG
		/// </summary>
		Dwg,
		/// <summary>
		/// DXF
		/// </summary>
		Dxf,
		/// <summary>
		/// PDF
		/// </summary>
		PDF,

		/// <summary>
		/// 打印
		/// </summary>
		Print,
		/// <summary>
		/// These formats have no summary; their labels come only from the member names.
		/// </summary>
		Stp,
		Catia,
		Igs,
		X_T,
	}

}

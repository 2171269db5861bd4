using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;

namespace MtNxHelper.Utils
{
	/// <summary>
	/// Dictionary keys are control names, so one saved layout can cover several lists or grids in a
	/// form.
	/// </summary>
	public interface IFormCustomizeData
	{
		/// <summary>
		/// 窗体大小
		/// </summary>
		Size FormSize { get; set; }

		/// <summary>
		/// 窗体位置
		/// </summary>
		Point FormLocation { get; set; }

		/// <summary>
		/// listview配置数据
		/// </summary>
		Dictionary<string, ListViewCustomizeData> ListViewSettings { get; set; }

		/// <summary>
		/// DataGridView配置数据
		/// </summary>
		Dictionary<string, DataGridViewCustomizeData> DataGridViewSettings { get; set; }
	}
}

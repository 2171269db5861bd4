/*
 * Saves and restores a WinForms form's size and location, plus the column widths, order and
 * visibility of every ListView and DataGridView nested anywhere in it. The settings are stored
 * under one key through CustomerData. CustomizeData loads once on first use and keeps the object.
 * LoadFormSettings applies that object to the form, and SaveFormSettings overwrites it from the
 * live controls and writes it back. Controls are matched to saved entries by Name, and columns by
 * position. Both directions walk the control tree at call time, so only controls existing at that
 * moment are covered. Load and save failures are swallowed, leaving defaults or the unsaved state.
 */
using MtImsLibrary.Customer;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MtNxHelper.Utils;

/// <summary>
/// 窗体客户个性化设置数据管理器
/// </summary>
/// <typeparam name="T">个性化数据类型</typeparam>
public class FormCustomizeDataManager<T> where T : class, IFormCustomizeData, new()
{
    private readonly Form _form;
    private readonly string _customizeKey;
    /// <summary>
    /// Stays null until CustomizeData is first read; after that, loading and saving share this one
    /// instance.
    /// </summary>
    private T _customizeData;

    public T CustomizeData
    {
        get
        {
            if (_customizeData == null)
            {
                // Loading runs only once: a failure or a stored object of another type yields a
                // fresh T, and later reads reuse it without going back to storage.
                _customizeData = LoadCustomizeData() ?? new T();
            }
            return _customizeData;
        }
    }

    public FormCustomizeDataManager(Form form, string customizeKey)
    {
        // A null form or key throws here rather than failing later inside load or save.
        _form = form ?? throw new ArgumentNullException(nameof(form));
        _customizeKey = customizeKey ?? throw new ArgumentNullException(nameof(customizeKey));
    }

    /// <summary>
    /// 从存储中加载窗体设置
    /// </summary>
    public void LoadFormSettings()
    {
        // Reading the property triggers the lazy load the first time.
        var data = CustomizeData;
        
        // 设置窗体大小和位置
        RestoreFormSize(data.FormSize, data.FormLocation);
        
        // 恢复ListView设置
        RestoreListViewSettings(data.ListViewSettings);
        
        // 恢复DataGridView设置
        RestoreDataGridViewSettings(data.DataGridViewSettings);
    }

    /// <summary>
    /// 保存窗体设置到存储中
    /// </summary>
    public void SaveFormSettings()
    {
        // The cached instance is modified in place, so CustomizeData reflects the captured values
        // even if the save below fails.
        var data = CustomizeData;
        
        // 保存窗体大小和位置
        data.FormSize = _form.Size;
        data.FormLocation = _form.Location;
        
        // 保存ListView设置
        data.ListViewSettings = GetListViewSettings();
        
        // 保存DataGridView设置
        data.DataGridViewSettings = GetDataGridViewSettings();
        
        // 保存到存储
        SaveCustomizeData(data);
    }

    /// <summary>
    /// 恢复窗体大小和位置
    /// </summary>
    private void RestoreFormSize(Size formSize, Point formLocation)
    {
        // Sizes up to 200 in either dimension are ignored, so the default Size(0,0) of a fresh T
        // keeps the designer size; Size(150,600) is skipped whole.
        if (formSize.Width > 200 && formSize.Height > 200)
        {
            _form.Size = formSize;
        }
        // The same guard for position: a stored (-1200,100) is skipped and the current location
        // stays.
        if (formLocation.X > -1000 && formLocation.Y > -1000)
        {
            _form.Location = formLocation;
        }
    }

    /// <summary>
    /// 恢复ListView设置
    /// </summary>
    private void RestoreListViewSettings(Dictionary<string, ListViewCustomizeData>? listViewSettings)
    {
        // A missing dictionary restores nothing.
        if (listViewSettings == null) return;

        // 递归查找窗体中的所有ListView控件
        var listViews = GetAllControls(_form).OfType<ListView>();
        
        foreach (var listView in listViews)
        {
            // A ListView with no entry under its Name keeps its current layout.
            if (listViewSettings.TryGetValue(listView.Name, out var setting))
            {
                RestoreListViewColumns(listView, setting);
            }
        }
    }

    /// <summary>
    /// 恢复ListView列设置
    /// </summary>
    private void RestoreListViewColumns(ListView listView, ListViewCustomizeData settings)
    {
        // Both lists must be present, even though only the widths are needed for the first step.
        if (settings.ColumnWidths == null || settings.ColumnOrder == null) return;

        // 恢复列宽
        for (int i = 0; i < Math.Min(listView.Columns.Count, settings.ColumnWidths.Count); i++)
        {
            // Widths of 30 or less are not applied: saved [120, 20, 80] sets columns 0 and 2 and
            // leaves column 1. Extra saved widths or extra columns are ignored through the Min
            // bound.
            if (settings.ColumnWidths[i] > 30)
            {
                listView.Columns[i].Width = settings.ColumnWidths[i];
            }
        }
        
        // 恢复列顺序
        if (settings.ColumnOrder.Count == listView.Columns.Count)
        {
            // Order is restored only when the saved count matches the column count; an invalid
            // DisplayIndex throws, and the remaining columns are skipped while earlier assignments
            // stay.
            try
            {
                for (int i = 0; i < settings.ColumnOrder.Count; i++)
                {
                    listView.Columns[i].DisplayIndex = settings.ColumnOrder[i];
                }
            }
            catch
            {
                // 忽略恢复顺序失败的情况
            }
        }
    }

    /// <summary>
    /// 获取ListView设置
    /// </summary>
    private Dictionary<string, ListViewCustomizeData> GetListViewSettings()
    {
        var settings = new Dictionary<string, ListViewCustomizeData>();
        
        // 递归查找窗体中的所有ListView控件
        var listViews = GetAllControls(_form).OfType<ListView>();
        
        foreach (var listView in listViews)
        {
            // Both lists are indexed by column position, matching how the restore methods read
            // them back.
            var listViewSetting = new ListViewCustomizeData
            {
                ColumnWidths = listView.Columns.Cast<ColumnHeader>().Select(c => c.Width).ToList(),
                ColumnOrder = listView.Columns.Cast<ColumnHeader>().Select(c => c.DisplayIndex).ToList()
            };
            // Keyed by Name, so controls sharing a name overwrite each other and the last one
            // visited wins.
            settings[listView.Name] = listViewSetting;
        }
        
        return settings;
    }

    /// <summary>
    /// 恢复DataGridView设置
    /// </summary>
    private void RestoreDataGridViewSettings(Dictionary<string, DataGridViewCustomizeData> dataGridViewSettings)
    {
        // A missing dictionary restores nothing.
        if (dataGridViewSettings == null) return;

        // 递归查找窗体中的所有DataGridView控件
        var dataGridViews = GetAllControls(_form).OfType<DataGridView>();
        
        foreach (var dataGridView in dataGridViews)
        {
            if (dataGridViewSettings.TryGetValue(dataGridView.Name, out var setting))
            {
                RestoreDataGridViewColumns(dataGridView, setting);
            }
        }
    }

    /// <summary>
    /// 恢复DataGridView列设置
    /// </summary>
    private void RestoreDataGridViewColumns(DataGridView dataGridView, DataGridViewCustomizeData settings)
    {
        if (settings.ColumnWidths == null || settings.ColumnOrder == null) return;

        // Any exception stops the rest of this grid's restore without notice; steps already
        // applied stay.
        try
        {
            // 恢复列宽
            for (int i = 0; i < Math.Min(dataGridView.Columns.Count, settings.ColumnWidths.Count); i++)
            {
                if (settings.ColumnWidths[i] > 30)
                {
                    dataGridView.Columns[i].Width = settings.ColumnWidths[i];
                }
            }
            
            // 恢复列可见性
            if (settings.ColumnVisible != null)
            {
                // Visibility is applied by position with no threshold, up to the shorter of the
                // two lists.
                for (int i = 0; i < Math.Min(dataGridView.Columns.Count, settings.ColumnVisible.Count); i++)
                {
                    dataGridView.Columns[i].Visible = settings.ColumnVisible[i];
                }
            }
            
            // 恢复列顺序
            if (settings.ColumnOrder.Count == dataGridView.Columns.Count)
            {
                // Runs only when the saved count matches the column count; indexes outside 0 to
                // count-1 are skipped rather than assigned.
                for (int i = 0; i < settings.ColumnOrder.Count; i++)
                {
                    if (settings.ColumnOrder[i] >= 0 && settings.ColumnOrder[i] < dataGridView.Columns.Count)
                    {
                        dataGridView.Columns[i].DisplayIndex = settings.ColumnOrder[i];
                    }
                }
            }
        }
        catch
        {
            // 忽略恢复设置失败的情况
        }
    }

    /// <summary>
    /// 获取DataGridView设置
    /// </summary>
    private Dictionary<string, DataGridViewCustomizeData> GetDataGridViewSettings()
    {
        var settings = new Dictionary<string, DataGridViewCustomizeData>();
        
        // 递归查找窗体中的所有DataGridView控件
        var dataGridViews = GetAllControls(_form).OfType<DataGridView>();
        
        foreach (var dataGridView in dataGridViews)
        {
            // Width, DisplayIndex and Visible are captured per column position in one snapshot.
            var dataGridViewSetting = new DataGridViewCustomizeData
            {
                ColumnWidths = dataGridView.Columns.Cast<DataGridViewColumn>().Select(c => c.Width).ToList(),
                ColumnOrder = dataGridView.Columns.Cast<DataGridViewColumn>().Select(c => c.DisplayIndex).ToList(),
                ColumnVisible = dataGridView.Columns.Cast<DataGridViewColumn>().Select(c => c.Visible).ToList()
            };
            settings[dataGridView.Name] = dataGridViewSetting;
        }
        
        return settings;
    }

    /// <summary>
    /// 递归获取窗体中的所有控件
    /// </summary>
    private static IEnumerable<Control> GetAllControls(Control container)
    {
        // Depth-first, each control followed by its own descendants: a form holding a Panel that
        // holds a ListView yields the Panel then the ListView. The container itself is not
        // included.
        var controls = new List<Control>();
        
        foreach (Control control in container.Controls)
        {
            controls.Add(control);
            controls.AddRange(GetAllControls(control));
        }
        
        return controls;
    }

    private T? LoadCustomizeData()
    {
        try
        {
            // The cast with as turns a stored object of another type into null, which makes
            // CustomizeData fall back to a new T.
            var result = CustomerData.GetCustomerData(_customizeKey);
            return result as T;
        }
        catch
        {
            return null;
        }
    }

    private void SaveCustomizeData(T data)
    {
        try
        {
            // Failures are swallowed, so callers cannot tell whether the settings were stored.
            CustomerData.SaveCustomerData(_customizeKey, data);
        }
        catch
        {
            // 忽略保存失败的情况
        }
    }
}

/// <summary>
/// ListView控件个性化设置数据
/// </summary>
[System.Runtime.Serialization.DataContract]
public class ListViewCustomizeData
{
    /// <summary>
    /// Widths by column position; the DataContract and DataMember attributes mark these properties
    /// for data-contract serialization.
    /// </summary>
    [System.Runtime.Serialization.DataMember]
    public List<int> ColumnWidths { get; set; }

    /// <summary>
    /// The DisplayIndex of each column by position; restore applies it only when the count matches
    /// the current columns.
    /// </summary>
    [System.Runtime.Serialization.DataMember]
    public List<int> ColumnOrder { get; set; }
}

/// <summary>
/// DataGridView控件个性化设置数据
/// </summary>
[System.Runtime.Serialization.DataContract]
public class DataGridViewCustomizeData
{
    [System.Runtime.Serialization.DataMember]
    public List<int> ColumnWidths { get; set; }

    [System.Runtime.Serialization.DataMember]
    public List<int> ColumnOrder { get; set; }

    /// <summary>
    /// One flag per column position; it may be null, in which case visibility is left alone on
    /// restore.
    /// </summary>
    [System.Runtime.Serialization.DataMember]
    public List<bool> ColumnVisible { get; set; }
}

/// <summary>
/// 窗体客户个性化设置基类数据
/// </summary>
[System.Runtime.Serialization.DataContract]
public class BaseFormCustomizeData : IFormCustomizeData
{
    /// <summary>
    /// A default Size and Point of (0,0) fail the restore size threshold, so an unsaved instance
    /// does not shrink the form.
    /// </summary>
    [System.Runtime.Serialization.DataMember]
    public Size FormSize { get; set; }

    [System.Runtime.Serialization.DataMember]
    public Point FormLocation { get; set; }

    [System.Runtime.Serialization.DataMember]
    public Dictionary<string, ListViewCustomizeData>? ListViewSettings { get; set; }

    [System.Runtime.Serialization.DataMember]
    public Dictionary<string, DataGridViewCustomizeData>? DataGridViewSettings { get; set; }

    public BaseFormCustomizeData()
    {
        // Empty dictionaries let a fresh instance restore nothing without hitting the null checks.
        ListViewSettings = new Dictionary<string, ListViewCustomizeData>();
        DataGridViewSettings = new Dictionary<string, DataGridViewCustomizeData>();
    }
}

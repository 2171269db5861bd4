/*
 * Loads and saves a list of column settings under a caller-supplied key through the customer data
 * store, and holds the default column width used when columns are built. A failed load falls back
 * to an empty list, and a failed save is shown in an NX message box instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MtImsLibrary.Customer;
using NXOpen;

namespace MtNxHelper.Base
{
    public static class ColumnConstants
    {
        public const int DefaultColumnWidth = 120;

        public static List<ColumnInfo> LoadColumnSettings(string customizeKey)
        {
            try
            {
                // The as cast turns a stored object of any other type into null, which the next
                // line maps to an empty list.
                var result = MtImsLibrary.Customer.CustomerData.GetCustomerData(customizeKey) as ColumnSetupData;
                return result?.ColumnInfos ?? new List<ColumnInfo>();
            }
            catch
            {
                return new List<ColumnInfo>();
            }
        }

        public static void SaveColumnSettings(string customizeKey, List<ColumnInfo> columnInfos)
        {
            try
            {
                var columnSetupData = new ColumnSetupData
                {
                    ColumnInfos = columnInfos?.ToList() ?? new List<ColumnInfo>()
                };
        MtImsLibrary.Customer.CustomerData.SaveCustomerData(customizeKey, columnSetupData);
            }
            catch (Exception ex )
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Save Column Settings", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
    }
}

/*
 * Base class for Block Styler dialogs that carry their dlx layout as embedded bytes. The
 * constructor writes the layout to disk, replacing quoted label keys with localised text, then
 * creates the NX dialog from that file and wires each callback to an overridable method.
 * Subclasses supply the layout and label resources and implement initialize_cb, apply_cb,
 * update_cb and dialogShown_cb. Show runs the dialog and Dispose releases it.
 */
using MtDialog;
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Text;
using NXOpen;
using NXOpen.BlockStyler;

namespace MtNxHelper.Base
{
    public abstract class DialogBase : IDisposable
    {
        // class members
        protected static Session theSession;
        /// <summary>
        /// Session and UI are static: every dialog instance shares them, and each constructor
        /// refreshes them.
        /// </summary>
        protected static UI theUI;

        protected string theDlxFileName;
        /// <summary>
        /// Created in the constructor and set to null by Dispose.
        /// </summary>
        protected NXOpen.BlockStyler.BlockDialog theDialog;

        /// <summary>
        /// 对话框资源文件
        /// </summary>
        protected abstract byte[] DlxResource { get; }
        /// <summary>
        /// When this is null, the layout is written unchanged.
        /// </summary>
        protected abstract ResourceManager DlxLableResource { get;  }
#region ======================= DlxFileName,属性:获取dlx文件名 =======================
        /// <summary>
        /// The name comes from the runtime type, for example ColumnSetupDialog.dlx.
        /// </summary>
        public string DlxFileName { get => GetType().Name + ".dlx"; }
#endregion

        #region  Constructor
        //------------------------------------------------------------------------------
        //Constructor
        //------------------------------------------------------------------------------
        public DialogBase()
        {
            try
            {
                theSession = Session.GetSession();
                theUI = UI.GetUI();

                // Must run before CreateDialog, which reads the file written here. It calls the
                // subclass's abstract properties before the subclass constructor body has run, so
                // those properties must not depend on instance fields.
                UpdataLabelText();

                theDlxFileName = DlxFileName;
                theDialog = theUI.CreateDialog(theDlxFileName);

                // Each callback is routed to a virtual or abstract method, so subclasses override
                // methods instead of registering handlers.
                theDialog.AddApplyHandler(new NXOpen.BlockStyler.BlockDialog.Apply(this.apply_cb));
                theDialog.AddOkHandler(new NXOpen.BlockStyler.BlockDialog.Ok(this.ok_cb));
                theDialog.AddUpdateHandler(new NXOpen.BlockStyler.BlockDialog.Update(this.update_cb));
                theDialog.AddCloseHandler(new NXOpen.BlockStyler.BlockDialog.Close(this.close_cb));
                theDialog.AddInitializeHandler(new NXOpen.BlockStyler.BlockDialog.Initialize(this.initialize_cb));
                theDialog.AddDialogShownHandler(new NXOpen.BlockStyler.BlockDialog.DialogShown(this.dialogShown_cb));
                theDialog.AddFilterHandler(new NXOpen.BlockStyler.BlockDialog.Filter(this.filter_cb));
                theDialog.AddCancelHandler(new NXOpen.BlockStyler.BlockDialog.Cancel(this.Cancel_cb));
            }
            catch (Exception ex)
            {

                // Failures propagate to the caller, so a failed construction yields no dialog.
                throw ex;
            }
        }
        #endregion
        #region  Methods
        /// <summary>
        /// 初始化回调
        /// </summary>
        public abstract void initialize_cb();

        public abstract int apply_cb();

        public abstract int update_cb(NXOpen.BlockStyler.UIBlock block);

        /// <summary>
        /// 对话框显示回调
        /// </summary>
        public abstract void dialogShown_cb();

        /// <summary>
        /// 显示对话框
        /// </summary>
        /// <param name="DialogMode"></param>
        /// <returns></returns>
        public NXOpen.Selection.Response Show(BlockDialog.DialogMode? DialogMode = null)
        {
            NXOpen.Selection.Response dialogResponse;
            try
            {
                // Without a mode, the dialog's default Show overload is used.
                if (DialogMode != null)
                {
                    dialogResponse = theDialog.Show((BlockDialog.DialogMode)DialogMode);
                }
                else
                {
                    dialogResponse = theDialog.Show();
                }


            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.Message);
                // A failure to show is reported and treated as Cancel.
                dialogResponse = Selection.Response.Cancel;
            }

            return dialogResponse;
        }
        /// <summary>
        /// 关闭对话框
        /// </summary>
        public void Dispose()
        {
            // Clearing the field makes a second Dispose call do nothing.
            if (theDialog != null)
            {
                theDialog.Dispose();
                theDialog = null;
            }
        }
        #endregion
        #region  Callback Methods
        #region ======================= ok_cb =======================
        /// <summary>
        /// 对话框确定回调
        /// </summary>
        /// <returns></returns>
        public virtual int ok_cb()
        {
            int errorCode = 0;
            try
            {
                // OK does the same work as Apply; an exception here turns into 1.
                errorCode = apply_cb();
            }
            catch (Exception ex)
            {
                errorCode = 1;
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return errorCode;
        }
        #endregion

        /// <summary>
        /// 捕获输入焦点回调
        /// </summary>
        /// <param name="block"></param>
        /// <param name="focus"></param>
        public virtual void focusNotify_cb(UIBlock block, bool focus)
        {
        }
        /// <summary>
        /// 关闭回调
        /// </summary>
        /// <returns></returns>
        public virtual int close_cb()
        {
            return 0;
        }

        /// <summary>
        /// 取消回调
        /// </summary>
        /// <returns></returns>
        public virtual int Cancel_cb()
        {
            return 0;
        }


        /// <summary>
        /// 枚举筛选回调
        /// </summary>
        /// <param name="block"></param>
        /// <param name="selectedObject"></param>
        /// <returns></returns>
        public virtual int filter_cb(UIBlock block, TaggedObject selectedObject)
        {
            // Returns 1 for every block and object.
            return 1;
        }
        #endregion


        /// <summary>
        /// 将dlx资源文件写入文件夹中，通常用于修改对话框的后Label文本
        /// </summary>
        protected void UpdataLabelText()
        {
            // The dlx goes into the application path under the type-derived name and is rewritten
            // on every construction.
            string dlxPath = Tools.GetApplicationPath(string.Empty) + DlxFileName;

            if (DlxLableResource == null)
            {
                File.WriteAllBytes(dlxPath, DlxResource);
            }
            else
            {
                // The layout is read as UTF-8 text so labels can be replaced as strings.
                string content = Encoding.UTF8.GetString(DlxResource);
                // Resources for the current UI culture, falling back to parent cultures.
                ResourceSet results = DlxLableResource.GetResourceSet(CultureInfo.CurrentUICulture, true, true);
                CultureInfo culture = CultureInfo.CurrentCulture;

                if (results != null)
                {
                    foreach (DictionaryEntry? row in results)
                    {
                        // Only whole quoted keys are replaced. For key ColumnSetting,
                        // "ColumnSetting" becomes the quoted, escaped resource value, and other
                        // occurrences of the word are left alone.
                        string key = "\"" + row.Value.Key.ToString() + "\"";
                        // Escaping keeps characters such as & or < in a translated label from
                        // breaking the layout markup.
                        string value = "\"" + System.Security.SecurityElement.Escape(row.Value.Value.ToString()) + "\"";
                        content = content.Replace(key, value);
                    }

                    // FileMode.Create truncates any existing file. When no resource set is found,
                    // nothing is written and the file already at the path is left as it is.
                    FileStream fs = new FileStream(dlxPath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);

                    byte[] bytes = Encoding.UTF8.GetBytes(content);
                    
                    fs.Write(bytes, 0, bytes.Length);
                    fs.Close();
                    
                    fs.Dispose();
                }
            }
        }
    }
}

/*
 * Sets one string attribute, with the same title and value, on a group of NX objects in the
 * current work part through an AttributePropertiesBuilder, and reports any failure in an NX error
 * box.
 */
using NXOpen;
using NXOpen.UF;
using System;
using System.Security;

namespace MtNxHelper.Utils
{
    public static class NxAttribute
    {

        /// <summary>
        /// 为一个NX模型体设置属性
        /// </summary>
        /// <param name="obj">当前NX模型体</param>
        /// <param name="title">属性名称</param>
        /// <param name="value">属性值</param>
        public static void SetAttributes(NXObject[] obj, string title, string value)
        {
            try
            {
                Session session = Session.GetSession();
                NXOpen.Part workPart = session.Parts.Work;
                //获取AttributeManage类调用其中的方法拿到Builder
                NXOpen.AttributePropertiesBuilder attributePropertiesBuilder1 = session.AttributeManager.CreateAttributePropertiesBuilder(workPart, obj, NXOpen.AttributePropertiesBuilder.OperationType.None);
                attributePropertiesBuilder1.Title = title;
                attributePropertiesBuilder1.StringValue = value;
                // Commit writes the title and value to every object in obj, and Destroy then frees
                // the builder.
                attributePropertiesBuilder1.Commit();
                attributePropertiesBuilder1.Destroy();

            }
            catch (Exception ex)
            {
                // Errors are shown to the user and swallowed, so the caller gets no sign that the
                // attribute was not set.
                UI.GetUI().NXMessageBox.Show("错误", NXMessageBox.DialogType.Error, ex.Message);
            }
        }
    }
}

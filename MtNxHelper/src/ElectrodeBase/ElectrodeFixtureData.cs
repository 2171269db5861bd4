/*
 * Keeps the state of the fixture, extension rod and EDM head chosen for an electrode. This covers
 * the templates looked up by name in the configured fixture template, the tags of drawn bodies,
 * the points they were placed at, their translucencies and their change flags. The Select methods
 * swap a template and raise the matching change flag when the choice differs. The Del methods
 * delete a drawn body, reset its tag and raise its flag. ElectrodeFixtureGraphic reads these flags
 * to choose between reloading a part and moving it, and clears a flag once it has placed a new
 * part.
 */
using MtEntity.Config;
using MtNxHelper.Utils;
using NXOpen;
using System.Linq;
using System.Collections.Generic;
using System;
using MtNxHelper.Utils.Data;
using DocumentFormat.OpenXml.Spreadsheet;
using NXOpen.UF;
using System.Windows.Documents;
using Tag = NXOpen.Tag;
using NXOpen.Features;
using Face = NXOpen.Face;
using BodyTools = MtNxHelper.Utils.BodyTools;

namespace MtNxHelper.ElectrodeBase
{
    /// <summary>
    /// 电极模架数据
    /// </summary>
    public class ElectrodeFixtureData
    {
        #region 界面参数
         

        /// <summary>
        /// 是否修改模架中心点
        /// </summary>
        public bool IsModifyFixtureCenterPoint
        {
            get; set;
        }

        /// <summary>
        /// 是否生成模架
        /// </summary>
        public bool IsFixtureGenerate
        {
            get; set;
        }

        /// <summary>
        /// 是否预览模架
        /// </summary>
        public bool IsFixturePreview
        {
            get; set;
        }

        /// <summary>
        /// 模架透明度
        /// </summary>
        public int FixtureTranslucency
        {
            get; set;
        }

        /// <summary>
        /// 加长杆透明度
        /// </summary>
        public int LongPoleTranslucency
        {
            get; set;
        }

        /// <summary>
        /// EDM头透明度
        /// </summary>
        public int EDMHeadTranslucency
        {
            get; set;
        }

        /// <summary>
        /// 加长杆发生改表则更新
        /// </summary>
        public bool IsChangeLongPole
        {
            // Raised by SelectLongPole and DelLongPoleTag; cleared once a newly imported extension
            // rod body has been found.
            get; set;
        } = false;

        /// <summary>
        /// EDM头发生改变则更新
        /// </summary>
        public bool IsChangeEDM_Head
        {
            // Raised by SelectEDMHead and DelEDMHeadtag; cleared once a newly imported EDM head
            // body has been found.
            get; set;
        } = false;
        /// <summary>
        /// 电极夹体
        /// </summary>
        public Tag FixtureTag
        {
            get; set;
        }
        /// <summary>
        /// 扩展延长Tag
        /// </summary>
        public Tag LongPoleTag
        {
            get; set;
        }
        /// <summary>
        /// EDM头Tag
        /// </summary>
        public Tag EDMHeadTag
        {
            get; set;
        }

        /// <summary>
        /// 模架是否改变
        /// </summary>
        public bool IsChangeFixture
        {
            // Starts true so the first draw builds the fixture instead of trying to move one that
            // does not exist.
            get; set;
        } = true;

        /// <summary>
        /// 模架的定位点
        /// </summary>
        public double[] FixturePoint
        {
            // Point the fixture was last placed at; ElectrodeFixtureGraphic moves the body from
            // here to a new center point.
            get; set;
        }

        /// <summary>
        /// 加长杆的定位点
        /// </summary>
        public double[] LongPolePoint
        {
            get; set;
        }

        /// <summary>
        /// EDM头的定位点
        /// </summary>
        public double[] EDMHeadPoint
        {
            get; set;
        }

        /// <summary>
        /// 模架规格
        /// </summary>
        public double Length { get; set; } = 51;

        /// <summary>
        /// 模架规格
        /// </summary>
        public double Width { get; set; } = 51;

        /// <summary>
        /// 模架规格
        /// </summary>
        public double Height { get; set; } = 42;

        /// <summary>
        /// 当前选择的模架名称
        /// </summary>
        public string SelectedFixtureName { get; set; } = string.Empty;
        /// <summary>
        /// 当前选择的加长杆名称
        /// </summary>
        public string SelectedLongPoleName { get; set; } = string.Empty;
        #endregion

        #region 模板
        /// <summary>
        /// 电极夹默认类型
        /// </summary>
        private ElectrodeFixtureTypeTemplate _ElectrodeFixture;
        /// <summary>
        /// 加长杆默认类型
        /// </summary>
        private LongPoleTypeTemplate _LongPole;
        /// <summary>
        /// EDM头默认类型
        /// </summary>
        private EDMHeadTypeTemplate _EDM_Head;
        /// <summary>
        /// 电极夹类型
        /// </summary>
        public ElectrodeFixtureTypeTemplate ElectrodeFixture
        {
            get { return _ElectrodeFixture; }
        }
        /// <summary>
        /// 加长杆类型
        /// </summary>
        public LongPoleTypeTemplate LongPole
        {
            get { return _LongPole; }
        }
        /// <summary>
        /// EDM头
        /// </summary>
        public EDMHeadTypeTemplate EDM_Head
        {
            get { return _EDM_Head; }
        }

        /// <summary>
        /// 从模板配置中读取型号配置
        /// </summary>
        private FixtureTemplate FixCinfog => ConfigData.Config.DefaultElectrodeBaseConfig.DefaultFixtureTemplate;
        #endregion

        /// <summary>
        /// 是否为平板模架
        /// </summary>
        public bool IsFlatFixture
        {
            get; set;
        }
        /// <summary>
        /// UF会话
        /// </summary>
        NXOpen.UF.UFSession ufs = NXOpen.UF.UFSession.GetUFSession();

        #region 方法
        /// <summary>
        /// 获取当前配置所使用的模架名称
        /// </summary>
        /// <returns></returns>
        public string GetSelectedFixtureName()
        {
            // Names are joined with "/", so fixture "F1" with rod "R2" gives "F1/R2". A rod
            // without a fixture is left out and gives an empty string.
            List<string> items = new List<string>();
            if (_ElectrodeFixture != null)
            {
                items.Add(_ElectrodeFixture.Name);
            }
            if (_ElectrodeFixture != null && _LongPole != null)
            {
                items.Add(_LongPole.Name);
            }
            if (items.Count > 0)
            {
                return string.Join("/", items);
            }
            else return string.Empty;
        }

        /// <summary>
        /// 选择模架型号更新模架模板与电极基类
        /// </summary>
        /// <param name="FixtureName"></param>
        public void SelectFixture(string FixtureName)
        {
            // The flag is raised when the name matches nothing or the found template is not the
            // same object as the stored one; it is never cleared here.
            ElectrodeFixtureTypeTemplate selectFixture = FixCinfog.ElectrodeFixtures.Where(f => f.Name == FixtureName).FirstOrDefault();
            if (selectFixture == null || _ElectrodeFixture != selectFixture)
            {
                IsChangeFixture = true;
            }
            if (selectFixture != null)
            {
                // Dimensions are taken from the template so CreateFixtureBlock can still size a
                // box when the template part file cannot be imported.
                IsFlatFixture = selectFixture.IsFlat;
                Length = selectFixture.Length;
                Width = selectFixture.Width;
                Height = selectFixture.Height;
                _ElectrodeFixture = selectFixture.Clone() as ElectrodeFixtureTypeTemplate;
                SelectedFixtureName = _ElectrodeFixture.Name;
            }
            else
            {
                // With no match the fixture reverts to the default size and no template, which
                // makes the next draw create a plain box.
                IsFlatFixture = false;
                Length = 51;
                Width = 51;
                Height = 42;
                _ElectrodeFixture = null;
                SelectedFixtureName = string.Empty;
            }
        }
        /// <summary>
        /// 选择加长杆型号更新模架模板与电极基类
        /// </summary>
        /// <param name="LongPoleName"></param>
        public void SelectLongPole(string LongPoleName)
        {

            // An unknown name clears the rod and raises the flag, so the next draw deletes the
            // current rod and loads none.
            LongPoleTypeTemplate selectLongPole = FixCinfog.LongPoles.Where(f => f.Name == LongPoleName).FirstOrDefault();
            if (selectLongPole == null || _LongPole != selectLongPole)
                IsChangeLongPole = true;
            if (selectLongPole != null)
            {
                SelectedLongPoleName = selectLongPole.Name;
            }
            else
            {
                SelectedLongPoleName = string.Empty;
            }
            _LongPole = selectLongPole;

        }
        /// <summary>
        /// 选择EDM头型号更新模架模板与电极基类
        /// </summary>
        /// <param name="EDMHeadName"></param>
        public void SelectEDMHead(string EDMHeadName)
        {

            EDMHeadTypeTemplate selectEDM_Head = FixCinfog.EDM_Heads.Where(f => f.Name == EDMHeadName).FirstOrDefault();
            if (selectEDM_Head == null || _EDM_Head != selectEDM_Head)
                IsChangeEDM_Head = true;
            // Only the template is stored; no selected head name is kept, unlike the fixture and
            // extension rod.
            _EDM_Head = selectEDM_Head;

        }
        /// <summary>
        /// 删除模架图形
        /// </summary> 
        public void DelFixtureTag()
        {
            // The finally block resets the tag even when deletion throws, and the raised flag
            // makes the next draw rebuild the fixture.
            if (FixtureTag != Tag.Null)
            {
                try
                {
                    ufs.Obj.DeleteObject(FixtureTag);
                }
                catch (Exception ex)
                {
                }
                finally { FixtureTag = Tag.Null; }
                IsChangeFixture = true;
            }
        }

        /// <summary>
        /// 删除加长杆
        /// </summary>
        public void DelLongPoleTag()
        {
            if (LongPoleTag != Tag.Null)
            {
                try
                {
                    ufs.Obj.DeleteObject(LongPoleTag);

                    // The tag is reset only after a successful delete. If deletion throws, the old
                    // tag is kept while the flag is still raised.
                    LongPoleTag = Tag.Null;
                }
                catch (Exception ex)
                {
                }
                IsChangeLongPole = true;
            }
        }

        /// <summary>
        ///  删除EDM头
        /// </summary> 
        public void DelEDMHeadtag()
        {
            if (EDMHeadTag != Tag.Null)
            {
                try
                {
                    ufs.Obj.DeleteObject(EDMHeadTag);
                    // Same handling as DelLongPoleTag: the tag stays if deletion throws, and the
                    // flag is raised either way.
                    EDMHeadTag = Tag.Null;
                }
                catch (Exception ex)
                {
                }
                IsChangeEDM_Head = true;
            }
        }

        /// <summary>
        /// 清除绘制
        /// </summary>
        public void ClearAllTags()
        {
            // Parts whose tags are already Tag.Null are skipped, so their change flags stay as
            // they were.
            DelFixtureTag();
            DelLongPoleTag();
            DelEDMHeadtag();
        }

        #endregion
    }
}

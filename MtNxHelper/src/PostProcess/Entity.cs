/*
 * Turns the CAM program tree of an NX part into post-processing bills. PostPart first maps every
 * operation to the orient geometry (MCS) that owns it. It then finds the root program groups and
 * decides whether the part is an electrode. Next it walks each root group's subgroups and
 * operations into PostBill → GroupPostNXObject → PostNXObject rows, starting a new bill when the
 * MCS changes or a new root group begins. For electrodes it finally merges all bills into the
 * first one. ViewData is a separate holder for a drawing view's matrix, scale, hidden objects,
 * layers and annotations.
 */
using MtImsLibrary;
using MtImsLibrary.Config;
using MtNxHelper.ElectrodeDrawing;
using MtNxHelper.Entity;
using MtNxHelper.PostProcess.Entitys;
using MtNxHelper.Utils;
using MtNxHelper.Utils.Data;
using NXOpen;
using NXOpen.CAM;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MtNxHelper.PostProcess
{
    public class PostNXObject : NxSheetTableRowData
    {
        /// <summary>
        /// 是否完成计算
        /// </summary>
        public bool Updateed { set; get; } = false;

        /// <summary>
        /// 是否含有打孔动作：计算工件单元的最小使用直径时使用。
        /// </summary>
        public bool HoleWorking { set; get; } = false;
        /// <summary>
        /// 相同的UGOpertaion分组
        /// </summary>
        public List<CAMObject> NXObjects { set; get; } = new List<CAMObject>();
        /// <summary>
        /// NXOPen 的Group对象
        /// </summary>
        public CAMObject NXNcGroup { set; get; }

        /// <summary>
        /// 上级信息
        /// </summary>
        public PostBill Owner { set; get; }

        /// <summary>
        /// 本地缓存路径
        /// </summary>
        public List<string> LocalNcFiles { set; get; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="owner"></param>
        public PostNXObject(PostBill owner)
        {
            Owner = owner;
            NXObjects = new List<CAMObject>();
            // NXObjects already has an initializer, but LocalNcFiles has none, so this constructor
            // is what keeps it from being null.
            LocalNcFiles = new List<string>();
        }
    }

    /// <summary>
    /// 所有操作归类：一类 机床清单的每一行操作列表
    /// </summary>
    public class GroupPostNXObject : NxSheetTableRowData
    {
        /// <summary>
        /// 是否完成计算
        /// </summary>
        public bool Updateed { set; get; } = false;

        /// <summary>
        /// 清单类型
        /// </summary>
        public PostBillTypeEnum PostBillType { set; get; }
        /// <summary>
        /// 相同的UGOpertaion分组
        /// </summary>
        public List<PostNXObject> PostNXObjects { set; get; }

        /// <summary>
        /// NXOPen 的Group对象
        /// </summary>
        public CAMObject NXNcGroup { set; get; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public GroupPostNXObject()
        {
            // The row's NXNcGroup stays null until OrganizePartData assigns the root group it was
            // built from.
            PostNXObjects = new List<PostNXObject>();
        }
    }

    /// <summary>
    /// 解析部件
    /// </summary>
    public class PostPart
    {
        /// <summary>
        /// 部件配置信息
        /// </summary>
        private MtEntity.Config.SystemConfig Config = MtEntity.Config.ConfigData.Config;

        /// <summary>
        /// 归属的多少操作：MCS 为键
        /// </summary>
        private Dictionary<OrientGeometry, List<Operation>> Operations;

        /// <summary>
        /// 根程序节点
        /// </summary>
        private List<NCGroup> BillRootGroups;

        /// <summary>
        /// 所属部件
        /// </summary>
        public Part OwnerPart { set; get; }
        /// <summary>
        /// 该部件下的程序清单
        /// </summary>
        public List<PostBill> PostBills { set; get; }

        /// <summary>
        /// 是否是电极
        /// </summary>
        public bool IsElectorde { set; get; }

        /// <summary>
        /// 电极型号
        /// </summary>
        public string ResId { set; get; }

        /// <summary>
        /// 电极属性内容
        /// </summary>
        public ProgramBillAttribute ProgramAttribute { get; set; }

        /// <summary>
        /// 构造函数:传入对应的部件
        /// </summary>
        /// <param name="ownerPart">部件号</param>
        public PostPart(Part ownerPart)
        {
            // The attribute is read first because both ResId and every PostBill created later
            // depend on it.
            ProgramAttribute = ownerPart.GetProperty<ProgramBillAttribute>();

            OwnerPart = ownerPart;
            // The direct cast throws InvalidCastException unless the stored attribute is an
            // ElectrodeAttribute, so every part must carry one.
            ResId = ((ElectrodeAttribute)ProgramAttribute).Electorde_ID;
            if (string.IsNullOrEmpty(ResId))
            {
                // With no electrode ID, the part's journal identifier becomes the name compared
                // against root-group parents and used for electrode bill names.
                ResId = ownerPart.JournalIdentifier;
            }
            // The MCS map is built before the tree walk because GetOrientGeometry searches it for
            // every operation.
            PostBills = new List<PostBill>();
            //解析部件下的操作数量
            Operations = GetOperationsByOrientGeomtry(OwnerPart);
            //获取根分组
            BillRootGroups = GetBillRoot(ownerPart);
            //解析部件
            if (BillRootGroups.Count > 0)
            {
                //检查是否是电极
                IsElectorde = CheckIsElectrode(BillRootGroups);

                //创建工件清单
                OrganizePartData(BillRootGroups);

                //如果是电极清单后续其它调整
                if (IsElectorde)
                {
                    OrganizeElectrodeData();
                }
            }

        }
        /// <summary>
        /// 整理电极数据：合并电极清单的方式
        /// </summary>
        private void OrganizeElectrodeData()
        {
            // The first bill survives and collects the group rows of all later bills. For example,
            // bills A, B, C become a single A holding the groups of all three.
            PostBill bill = null;
            List<PostBill> deleteds = new List<PostBill>();
            foreach (PostBill pbill in PostBills)
            {
                if (bill == null)
                {
                    bill = pbill;
                }
                else
                {//合并数据：机床清单
                    bill.GroupPostNXObjects.AddRange(pbill.GroupPostNXObjects);
                    deleteds.Add(pbill);
                }
            }
            //删掉无效数据
            foreach (PostBill del in deleteds)
            {
                // Removal is done after the loop because changing PostBills inside its own foreach
                // would throw InvalidOperationException.
                PostBills.Remove(del);
            }
        }

        /// <summary>
        /// 通过操作节点,获取 机床类型的清单。
        /// 左侧根节点 为 工件清单
        /// 右侧 一定是 |- 操作节点　| NC | NC | NC | 至少4层，表层分别是部件，工件，机床类型，操作节点
        /// </summary>
        /// <param name="ncGroups"></param>
        private void OrganizePartData(List<NCGroup> ncGroups)
        {
            // Serial numbers of PostNXObject rows keep counting across all root groups and bills
            // of the part, for example 1, 2, 3, and are never reset per bill.
            int CountSection = 1;
            // postBill and orientGeometry carry over from one operation to the next, which is how
            // consecutive operations under the same MCS stay in one bill.
            PostBill postBill = null;
            OrientGeometry orientGeometry = null;
            foreach (NCGroup ncgroup in ncGroups)
            {
                string typeName = ncgroup.Name;
                //机床序列
                GroupPostNXObject groupPostNXObject = GetNewGroupPost(typeName);
                groupPostNXObject.NXNcGroup = ncgroup;
                //查询所有数据
                foreach (NCGroup groupSub in ncgroup.GetMembers())
                {
                    PostNXObject postObject = null;

                    foreach (CAMObject ncObject in groupSub.GetMembers())
                    {
                        //获取操作数对应的MCS
                        OrientGeometry ogeo = GetOrientGeometry((Operation)ncObject);
                        //解析不到MCS 跳过该操作
                        if (ogeo == null)
                        {
                            // Operations that belong to no orient geometry are dropped and appear
                            // in no row.
                            continue;
                        }
                        //不存在相同的方向Naxis
                        bool nMCSized = orientGeometry == ogeo || IsElectorde;
                        //方向MCS 不是上一个
                        if (!nMCSized || orientGeometry == null)
                        {
                            //重建机床清单
                            orientGeometry = ogeo;
                            // Clearing the row forces the next step to open a fresh PostNXObject
                            // under the new bill, even in the middle of a subgroup.
                            postObject = null;
                            postBill = new PostBill(ProgramAttribute, IsElectorde);

                            var bname = ncgroup.GetParent().Name;
                            // The comparison ignores case by upper-casing both sides. A bill is
                            // preselected only when the root group's parent is named like ResId.
                            if (bname.ToUpper() == this.ResId.ToUpper())
                            {
                                postBill.Selected = true;

                            }

                            // Workpiece setting types are read from the root group and apply to
                            // the whole bill.
                            ReadWorkpieceRemark(ncgroup, postBill);
                            //查询机床设置MCS
                            SetMCS(orientGeometry, postBill);

                            PostBills.Add(postBill);

                            if (IsElectorde)
                            {
                                // Electrode root groups sitting directly under NC_PROGRAM take
                                // ResId as their bill name; deeper ones take their parent's name.
                                // Non-electrode bills use the root group's own name.
                                if (ncgroup.GetParent().Name == "NC_PROGRAM")
                                {
                                    postBill.BillName = this.ResId;
                                }
                                else
                                {
                                    postBill.BillName = ncgroup.GetParent().Name;
                                }

                            }
                            else
                            {
                                postBill.BillName = ncgroup.Name;
                            }
                            //加工类型;这里numer是添加到数据编排机床容器里面的顺序
                            groupPostNXObject.SerialNumber = 0;
                            // Each new bill overwrites the shared group row's Selected flag, so
                            // the last bill started for this root group decides it.
                            groupPostNXObject.Selected = postBill.Selected;
                            postBill.GroupPostNXObjects.Add(groupPostNXObject);
                        }

                        //机床功能序列
                        if (postObject == null)
                        {
                            postObject = new PostNXObject(postBill);
                            postObject.SerialNumber = CountSection;
                            postObject.ProgramGroupName = groupSub.Name;
                            postObject.NXNcGroup = (NCGroup)groupSub;

                            postObject.Selected = postBill.Selected;
                            // The as-cast yields null when the Remarks attribute is missing or not
                            // a string.
                            postObject.Remarks = groupSub.GetAttribute("Remarks") as string;

                            //如果是电极操作组，最底层的NC_Group一定是NC_R或者NC_F或者NC_S
                            if (IsElectorde)
                            {
                                // The program type is the last character of the root group name,
                                // for example "NC_R" gives "R".
                                postObject.ProgramType = typeName.Substring(typeName.Length - 1, 1);
                            }
                            else
                            {
                                postObject.ProgramType = "Steel";
                            }

                            groupPostNXObject.PostNXObjects.Add(postObject);
                            CountSection++;
                        }

                        //添加物料单元数据
                        postObject.NXObjects.Add(ncObject);

                    }
                    // Reset so that every subgroup starts its own PostNXObject row.
                    postObject = null;
                }
                // Reset so that the next root group always opens a new bill, even if its first MCS
                // equals the previous one.
                orientGeometry = null;
            }
            System.Diagnostics.Debug.WriteLine("当前加工累计节点数");
        }


        /// <summary>
        /// 创建一个新的物料对象:设置操作类型
        /// </summary>
        /// <param name="TypeName"></param>
        /// <returns></returns>
        private GroupPostNXObject GetNewGroupPost(string TypeName)
        {
            // For non-electrode parts PostBillType is left at the enum's default value and the
            // name stays the full group name.
            GroupPostNXObject postRowData = new GroupPostNXObject();
            postRowData.ProgramGroupName = TypeName;

            //如果是电极操作组，最底层的NC_Group一定是NC_R或者NC_F或者NC_S
            if (IsElectorde)
            {
                // For electrodes the row is named by the last character of the group name. The
                // type defaults to CU and switches to GR when CheckElectrodeGR accepts the
                // material for that stage.
                string programType = TypeName.Substring(TypeName.Length - 1, 1);
                postRowData.ProgramGroupName = programType;
                postRowData.PostBillType = PostBillTypeEnum.CU;
                switch (programType)
                {
                    case "R":
                        if (ElectrodeBase.CreateElectrodeBase.CheckElectrodeGR(((ElectrodeAttribute)ProgramAttribute).Rough_Materials))
                        {
                            postRowData.PostBillType = PostBillTypeEnum.GR;
                        }

                        break;
                    case "S":
                        if (ElectrodeBase.CreateElectrodeBase.CheckElectrodeGR(((ElectrodeAttribute)ProgramAttribute).Semi_Finish_Materials))
                        {
                            postRowData.PostBillType = PostBillTypeEnum.GR;
                        }

                        break;
                    case "F":
                        if (ElectrodeBase.CreateElectrodeBase.CheckElectrodeGR(((ElectrodeAttribute)ProgramAttribute).Fine_Materials))
                        {
                            postRowData.PostBillType = PostBillTypeEnum.GR;
                        }
                        break;
                    // Any other last character leaves the type as CU.
                    default:
                        break;
                }

            }
            return postRowData;
        }

        /// <summary>
        /// 检查是否是电极
        /// </summary>
        /// <param name="ncGroups"></param>
        /// <returns></returns>
        private bool CheckIsElectrode(List<NCGroup> ncGroups)
        {
            // A blank or whitespace-only suffix setting means no part is ever treated as an
            // electrode.
            if (string.IsNullOrEmpty(Config.DefaultProgramBillTemplate.ElectrodeProgramNameSuffix.Trim()))
            {
                return false;
            }
            //检查程序组名称中是否包含R ，S，F触底组
            string[] selectedPostEnds = Config.DefaultProgramBillTemplate.ElectrodeProgramNameSuffix.Split(new string[] { ",", ";" },
                StringSplitOptions.RemoveEmptyEntries);

            // s counts matching name/suffix pairs. With suffixes "R,F" and groups "A_R", "A_F", s
            // reaches 2 and equals the group count, so the part is an electrode; one non-matching
            // group makes the result false.
            int s = 0;
            foreach (NCGroup ncGroup in ncGroups)
            {
                foreach (string postEnd in selectedPostEnds)
                {
                    if (ncGroup.Name.Length < postEnd.Length)
                    {
                        continue;
                    }
                    string tempString = ncGroup.Name.Substring(ncGroup.Name.Length - postEnd.Length, postEnd.Length);
                    if (tempString == postEnd)
                    {
                        s++;
                    }
                }
            }

            return ncGroups.Count == s;
        }

        /// <summary>
        /// 获取所有电极根分组
        /// </summary>
        /// <param name="part">传入一个部件</param>
        /// <returns></returns>
        private List<NCGroup> GetBillRoot(Part part)
        {
            //返回结果
            List<NCGroup> nCGroups = new List<NCGroup>();
            // Every CAM group is visited, but only those whose parent is NC_PROGRAM are used as
            // starting points for the search.
            foreach (NCGroup @group in part.CAMSetup.CAMGroupCollection.ToArray())
            {
                //是一个分组
                if (@group.GetParent() != null && @group.GetParent().Name == "NC_PROGRAM")
                {
                    bool rootFound = false;
                    foreach (CAMObject item in @group.GetMembers())
                    {
                        if (item is NCGroup)
                        {
                            NCGroup subGrop = (NCGroup)item;
                            bool subFound = false;
                            bool deepFound = false;
                            foreach (CAMObject oper in subGrop.GetMembers())
                            {
                                // Operations at depth three, as in NC_PROGRAM/W/M/op, make the
                                // NC_PROGRAM child W the root; rootFound then stops scanning W.
                                if (oper is Operation op)
                                {
                                    System.Diagnostics.Debug.Write("");
                                    nCGroups.Add(@group);
                                    rootFound = true;
                                    break;
                                }
                                else if (oper is NCGroup)
                                {
                                    NCGroup oper1 = (NCGroup)oper;
                                    foreach (CAMObject op1 in oper1.GetMembers())
                                    {
                                        if (op1 is Operation op2)
                                        {
                                            if (!deepFound)
                                            {
                                                // Operations one level deeper, as in
                                                // NC_PROGRAM/P/W/M/op, make W the root. In each case
                                                // the root is the group whose grandchildren are
                                                // operations, which is the layout OrganizePartData
                                                // walks.
                                                nCGroups.Add(subGrop);
                                                subFound = true;
                                            }
                                            break;
                                        }
                                        else if (op1 is NCGroup)
                                        {
                                            NCGroup oper2 = (NCGroup)op1;
                                            bool leafFound = false;
                                            foreach (CAMObject op3 in oper2.GetMembers())
                                            {
                                                if (op3 is Operation op4)
                                                {
                                                    // At the next depth, as in NC_PROGRAM/P/Q/W/M/op, W
                                                    // is again chosen. deepFound then keeps subGrop from
                                                    // also being added for the same branch.
                                                    nCGroups.Add(oper1);
                                                    leafFound = true;
                                                    break;
                                                }
                                            }
                                            if (leafFound)
                                            {
                                                deepFound = true;
                                                break;
                                            }
                                        }

                                    }
                                    if (subFound)
                                    {
                                        break;
                                    }
                                }
                            }

                        }
                        if (rootFound)
                        {
                            break;
                        }
                    }
                }
            }
            return nCGroups;
        }


        /// <summary>
        /// 设置清单操作
        /// </summary>
        /// <param name="orientGeometry"></param>
        /// <param name="postMCS"></param>
        private void SetMCS(OrientGeometry orientGeometry, PostBill postMCS)
        {
            // A null orient geometry leaves the bill's MCS and MCSName untouched.
            if (orientGeometry != null)
            {
                // The builder is created from the session's work part's CAM setup, not from
                // OwnerPart. Its Mcs supplies the origin and orientation copied into a new
                // CoordinateSystem.
                MillOrientGeomBuilder mog = NXOpen.Session.GetSession().Parts.Work.CAMSetup.CAMGroupCollection.CreateMillOrientGeomBuilder(orientGeometry);
                postMCS.MCS = new CoordinateSystem(mog.Mcs.Origin, mog.Mcs.Orientation.Element);
                postMCS.MCSName = orientGeometry.Name;
            }
        }

        /// <summary>
        /// 从NCGroup 中读取备注信息
        /// </summary>
        /// <param name="ncgroup"></param>
        /// <returns></returns>
        private void ReadWorkpieceRemark(NCGroup ncgroup, PostBill postBill)
        {
            //NC程序组设置备注用
            var ncWorkpieceXType = ncgroup.GetAttribute("WorkpieceSettingXType");
            var ncWorkpieceYType = ncgroup.GetAttribute("WorkpieceSettingYType");
            var ncWorkpieceZType = ncgroup.GetAttribute("WorkpieceSettingZType");
            // Each attribute is applied only when present, and is unboxed straight into the enum,
            // so absent settings keep the bill's existing values.
            if (ncWorkpieceXType != null)
            {
                postBill.WorkpieceRemarkData.WorkpieceSettingXType = (WorkpieceSettingXYTypeEnum)ncWorkpieceXType;
            }
            if (ncWorkpieceYType != null)
            {
                postBill.WorkpieceRemarkData.WorkpieceSettingYType = (WorkpieceSettingXYTypeEnum)ncWorkpieceYType;
            }
            if (ncWorkpieceZType != null)
            {
                postBill.WorkpieceRemarkData.WorkpieceSettingZType = (WorkpieceSettingZTypeEnum)ncWorkpieceZType;
            }
        }




        #region Tool


        /// <summary>
        /// 获取该操作对应的MCS
        /// </summary>
        /// <param name="operation"></param>
        /// <returns></returns>
        private OrientGeometry GetOrientGeometry(Operation operation)
        {
            // Linear search over every MCS list that returns the first owner found, or null when
            // the operation sits under no orient geometry.
            foreach (var item in Operations)
            {
                foreach (var op in item.Value)
                {
                    if (op == operation)
                        return item.Key;
                }
            }
            return null;
        }


        /// <summary>
        /// 按照不同的MCS Mill_Orint:分组下面的操作列表
        /// </summary>
        /// <param name="part"></param>
        /// <returns></returns>
        private Dictionary<OrientGeometry, List<Operation>> GetOperationsByOrientGeomtry(Part part)
        {
            // Without a CAM setup the map is null rather than empty.
            if (part.CAMSetup == null)
            {
                return null;
            }

            Dictionary<OrientGeometry, List<Operation>> dics = new Dictionary<OrientGeometry, List<Operation>>();
            //cheack all NCGroup
            foreach (NCGroup group in part.CAMSetup.CAMGroupCollection.ToArray())
            {
                //当前Group 是一个MCS
                if (group.GetType() == typeof(OrientGeometry))
                {
                    var t = (OrientGeometry)group;
                    dics.Add(t, new List<Operation>());
                    foreach (CAMObject item in t.GetMembers())
                    {
                        //这个特征组
                        if (item.GetType() == typeof(FeatureGeometry))
                        {
                            //群组 孔组,电极特征
                            FeatureGeometry oParent = (FeatureGeometry)item;
                            var oPchirls = oParent.GetMembers();
                            foreach (var NcGroup in oPchirls)
                            {
                                if (NcGroup is Operation)
                                {
                                    dics[t].Add((Operation)NcGroup);
                                }
                            }
                        }
                        else if (item is Operation)
                        {//直接下属操作 NC_
                            dics[t].Add((Operation)item);
                        }
                    }
                }
            }
            return dics;
        }

        #endregion
    }
    /// <summary>
    /// 视图数据
    /// </summary>
    public class ViewData
    {
        /// <summary>
        /// 视图矩阵
        /// </summary>
        public Matrix3x3 ViewMatrix { set; get; }
        /// <summary>
        /// 视图类型
        /// </summary>
        public ViewTypeEnum ViewType { set; get; }
        /// <summary>
        /// 视图名称
        /// </summary>
        public string ViewName { set; get; }
        /// <summary>
        /// 视图中心
        /// </summary>
        public double[] ViewCenterPoint { set; get; }

        public DetailedBox Detailed { set; get; }
        /// <summary>
        /// 缩放倍率
        /// </summary>
        public double Scale { set; get; } = 0.5;
        /// <summary>
        /// 视图隐藏对象
        /// </summary>
        public List<DisplayableObject> EraseObjects { set; get; } = new List<DisplayableObject>();
        /// <summary>
        /// 需要开启的图层
        /// </summary>
        public List<int> OpenLayers { set; get; } = new List<int>();
        /// <summary>
        /// 尺寸对象
        /// </summary>
        public List<DimensionObject> DimensionObjects { set; get; } = new List<DimensionObject>();
        /// <summary>
        /// 注释内容
        /// </summary>
        public List<LeaderNoteObject> LeaderNoteObjects { set; get; } = new List<LeaderNoteObject>();
        /// <summary>
        /// 坐标点
        /// </summary>
        public CoordinateObject CoordinatePoint { set; get; }

    }

}

/*
 * Maps the public instance properties of plain C# objects onto NX user attributes and back. Each
 * property's name is the attribute title, and its type (int, string, DateTime, bool, double or
 * enum) picks the NX attribute type. Reading goes GetPropertys → GetProperty →
 * ReadPropertyToObject, which fills a new instance from whatever attributes exist. Writing goes
 * SetPropertys → SetProperty, which stores everything under the "Pritarix" category; for
 * ElectrodeAttribute it also writes a flat NxQuickAttribute copy with an empty category.
 * Title-based helpers read, test, set and delete single attributes, and two readers turn stored
 * attribute sets back into ElectrodeAttribute fields.
 */
using NXOpen;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MtImsLibrary;
using System.Windows.Forms;
using MtEntity;

namespace MtNxHelper.Utils
{
    /// <summary>
    /// Static helpers only, with no fields, so every method works directly on the NX objects passed
    /// in and keeps nothing between calls.
    /// </summary>
    public class PropertyTool
    {

        #region 读取属性

        /// <summary>
        /// 读取NX物体属性
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="nxObjects"></param>
        /// <returns></returns>
        public static List<T> GetPropertys<T>(List<NXObject> nxObjects)
        {
            // Results line up with the input: the item at index i is built from nxObjects[i], and
            // an empty list gives an empty result.
            var properties = new List<T>();
            foreach (var nxObject in nxObjects)
            {
                //读取一个物体的属性
                properties.Add(GetProperty<T>(nxObject));
            }
            return properties;
        }

        /// <summary>
        /// 读取NX物体属性
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="nxObject"></param>
        public static void ReadPropertyToObject(object obj, NXObject nxObject)
        {
            //获取当前对象的所有公开属性
            PropertyInfo[] properties = obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);

            // Each public instance property is matched to an attribute with the same title, read
            // at index 0. Only int, string, DateTime, bool, double and enum properties are looked
            // at; a property of any other type is skipped.
            foreach (PropertyInfo property in properties)
            {
                // Stays null when the attribute is absent, is stored under a different NX type, or
                // fails to parse, so in those cases the property keeps whatever value the object
                // already had.
                object value = null;

                // 根据属性类型进行不同的写入操作
                if (property.PropertyType == typeof(int))
                {
                    // The check names the exact NX type, so an attribute stored as Real under the
                    // same title does not fill an int property.
                    bool exist = nxObject.HasUserAttribute(property.Name, NXObject.AttributeType.Integer, 0);
                    if (exist)
                    {
                        //获取整数属性
                        value = nxObject.GetIntegerUserAttribute(property.Name, 0);
                    }
                }
                else if (property.PropertyType == typeof(string))
                {
                    bool exist = nxObject.HasUserAttribute(property.Name, NXObject.AttributeType.String, 0);
                    if (exist)
                    {
                        //获取字符串属性
                        value = nxObject.GetStringUserAttribute(property.Name, 0);
                    }
                }
                else if (property.PropertyType == typeof(DateTime))
                {
                    bool exist = nxObject.HasUserAttribute(property.Name, NXObject.AttributeType.Time, 0);
                    if (exist)
                    {
                        // NX hands the time back as text; if DateTime.TryParse cannot read it, the
                        // property is left unchanged.
                        string time = nxObject.GetTimeUserAttribute(property.Name, 0);
                        if (DateTime.TryParse(time, out DateTime dateTime))
                        {
                            value = dateTime;
                        }
                    }
                }
                else if (property.PropertyType == typeof(bool))
                {
                    bool exist = nxObject.HasUserAttribute(property.Name, NXObject.AttributeType.Boolean, 0);
                    if (exist)
                    {
                        //获取布尔属性
                        value = nxObject.GetBooleanUserAttribute(property.Name, 0);
                    }
                }
                else if (property.PropertyType == typeof(double))
                {
                    bool exist = nxObject.HasUserAttribute(property.Name, NXObject.AttributeType.Real, 0);
                    if (exist)
                    {
                        //获取实数属性
                        value = nxObject.GetRealUserAttribute(property.Name, 0);
                    }
                }
                else if (property.PropertyType.IsEnum)
                {
                    // Enums are read from string attributes holding the member name, the form
                    // SetProperty writes through ToString().
                    bool exist = nxObject.HasUserAttribute(property.Name, NXObject.AttributeType.String, 0);
                    if (exist)
                    {
                        Type type = property.PropertyType;
                        string enumValue = nxObject.GetStringUserAttribute(property.Name, 0);
                        // Enum.IsDefined with a string compares member names exactly, case
                        // included, so a differently cased name or a numeric string is ignored
                        // here rather than passed on to Enum.Parse.
                        if (Enum.IsDefined(type, enumValue))
                        {
                            value = Enum.Parse(type, enumValue);
                        }
                    }
                }
                // Null means nothing usable was found, so the setter runs only for real values and
                // existing values are not replaced.
                if (value != null)
                {
                    // 将属性值应用到物体
                    property.SetValue(obj, value);
                }
            }
        }

        /// <summary>
        /// 读取NX物体属性
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="nxObject"></param>
        /// <returns></returns>
        public static T GetProperty<T>(NXObject nxObject)
        {
            // 创建对象实例
            object instance = Activator.CreateInstance(typeof(T));

            // T needs a public parameterless constructor for Activator.CreateInstance. The new
            // instance starts with its constructor defaults, and only properties with a matching
            // attribute are overwritten.
            ReadPropertyToObject(instance, nxObject);

            return (T)instance;
        }

        #endregion

        #region 写入属性

        /// <summary>
        /// 设置NX物体属性
        /// </summary>
        /// <param name="propertys">属性对象，Key物体，Value属性</param>
        public static void SetPropertys(Dictionary<object, NXObject> propertys)
        {
            // Keys are the data objects and values the NX targets; each pair goes through
            // SetProperty on its own, in the dictionary's enumeration order.
            foreach (var property in propertys)
            {
                //为一个物体写入属性
                SetProperty(property.Key, property.Value);
            }
        }

        /// <summary>
        /// 设置NX物体属性
        /// </summary>
        /// <param name="property">属性信息</param>
        /// <param name="nxObject">NX物体</param>
        public static void SetProperty(object property, NXObject nxObject)
        {
            // 写入默认类别下的对象的所有公开属性
            SetProperty(property, nxObject, "Pritarix");
            //同时写入一份小工具快速读取的属性
            if (property is ElectrodeAttribute)
            {
                // Runs after the full write, so the quick copy sits beside the Pritarix
                // attributes. WriteQuickProperty treats its argument as an ElectrodeAttribute,
                // which is why it is called only after the is-check passes.
                WriteQuickProperty(property, nxObject);
            }          
        }

        /// <summary>
        /// 设置NX物体属性
        /// </summary>
        /// <param name="property">属性信息</param>
        /// <param name="nxObject">NX物体</param>
        /// <param name="category">分组类别</param>
        public static void SetProperty(object property, NXObject nxObject, string category)
        {
            // Any exception while reading a property or writing an attribute stops the loop and
            // shows an NX error box. Attributes written before the failure stay on the object,
            // because each write uses Update.Option.Now.
            try
            {
                //获取当前对象的所有公开属性
                PropertyInfo[] properties = property.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);

                // A fresh AttributeInformation is built for each property, titled by the property
                // name and placed in the given category: "Pritarix" when called from
                // SetProperty(object, NXObject), empty when called from WriteQuickProperty.
                foreach (PropertyInfo property0 in properties)
                {
                    // 获取属性值
                    object value = property0.GetValue(property);

                    // 将属性值储存进NX物体
                    var attributeInfo = new NXObject.AttributeInformation()
                    {
                        //分组类别
                        Category = category,
                        //属性名
                        Title = property0.Name
                    };

                    // The NX attribute type comes from the property's declared type, covering the
                    // same six kinds that ReadPropertyToObject handles.
                    if (property0.PropertyType == typeof(int))
                    {
                        attributeInfo.Type = NXObject.AttributeType.Integer;
                        if (value == null)
                        {
                            attributeInfo.IntegerValue = 0;
                        }
                        else
                        {
                            attributeInfo.IntegerValue = (int)value;
                        }
                    }
                    else if (property0.PropertyType == typeof(string))
                    {
                        attributeInfo.Type = NXObject.AttributeType.String;
                        // A null string is stored as an empty string, so reading it back gives an
                        // empty string rather than null.
                        if (value == null)
                        {
                            attributeInfo.StringValue = string.Empty;
                        }
                        else
                        {
                            attributeInfo.StringValue = (string)value;
                        }
                    }
                    else if (property0.PropertyType == typeof(DateTime))
                    {
                        attributeInfo.Type = NXObject.AttributeType.Time;
                        if (value == null)
                        {
                            // Times are written as text in a fixed, space-separated year month day
                            // hour minute second pattern. ReadPropertyToObject and GetAttribute
                            // read them back with DateTime.TryParse.
                            attributeInfo.TimeValue = DateTime.MinValue.ToString("yyyy MM dd HH mm ss");
                        }
                        else
                        {
                            attributeInfo.TimeValue = ((DateTime)value).ToString("yyyy MM dd HH mm ss");
                        }
                    }
                    else if (property0.PropertyType == typeof(bool))
                    {
                        attributeInfo.Type = NXObject.AttributeType.Boolean;
                        if (value == null)
                        {
                            attributeInfo.BooleanValue = false;
                        }
                        else
                        {
                            attributeInfo.BooleanValue = (bool)value;
                        }
                    }
                    else if (property0.PropertyType == typeof(double))
                    {
                        attributeInfo.Type = NXObject.AttributeType.Real;
                        if (value == null)
                        {
                            attributeInfo.RealValue = 0.0;
                        }
                        else
                        {
                            attributeInfo.RealValue = (double)value;
                        }
                    }
                    else if (property0.PropertyType.IsEnum)
                    {
                        attributeInfo.Type = NXObject.AttributeType.String;
                        // Enums are stored as their member name, which is the form
                        // ReadPropertyToObject checks with Enum.IsDefined.
                        attributeInfo.StringValue = value.ToString();
                    }
                    // 写入属性
                    nxObject.SetUserAttribute(
                       attributeInfo,
                       Update.Option.Now
                       );
                }
            }
            catch (Exception ex)
            {
                // Errors are shown to the user and not rethrown, so the caller gets no sign that
                // the write stopped partway.
                UI.GetUI().NXMessageBox.Show("Set Property Error", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 设置NX物体属性
        /// </summary>
        /// <param name="Property">属性信息</param>
        /// <param name="nxObject">NX物体</param>
        public static void SetPropertyUf(object Property, NXObject nxObject)
        {
            try
            {     
                //获取当前对象的所有公开属性
                PropertyInfo[] properties = Property.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);

                // Same mapping as SetProperty, but it goes through the UF attribute API on the
                // object's tag and always uses the "Pritarix" category. Properties whose value is
                // null are skipped entirely, so a null string leaves any existing attribute with
                // that title as it was.
                foreach (PropertyInfo property in properties)
                {
                    // The session is fetched for each property; it is needed only for the Attr
                    // calls below.
                    UFSession theUFSession = UFSession.GetUFSession();

                    // 获取属性值
                    object value = property.GetValue(Property);
                    if (value != null)
                    {
                        UFAttr.Info attributeInfo = new UFAttr.Info();
                        // The UF call initialises the info struct before category, title, value
                        // and type are filled in below.
                        theUFSession.Attr.InitUserAttributeInfo(ref attributeInfo);
                        // 分组类别
                        attributeInfo.category = "Pritarix";
                        // 属性名
                        attributeInfo.title = property.Name;

                        // 将属性值储存进NX物体
                        if (property.PropertyType == typeof(int))
                        {
                            attributeInfo.integer_value = (int)value;
                            // 整型
                            attributeInfo.type = 1;
                        }
                        else if (property.PropertyType == typeof(DateTime))
                        {
                            // 时间类型
                            attributeInfo.string_value = ((DateTime)value).ToString();
                            // DateTime uses the same type code as the string fallback, and its
                            // text comes from DateTime.ToString(). It is therefore stored in the
                            // current culture's format, not the fixed pattern that SetProperty
                            // uses.
                            attributeInfo.type = 5;
                        }
                        else if (property.PropertyType == typeof(bool))
                        {
                            attributeInfo.bool_value = (bool)value;
                            // 布尔类型
                            attributeInfo.type = 8;
                        }
                        else if (property.PropertyType == typeof(double))
                        {
                            attributeInfo.real_value = (double)value;
                            // 实数类型
                            attributeInfo.type = 2;
                        }
                        else
                        {
                            // 默认字符串类型
                            attributeInfo.string_value = value.ToString();
                            // Every other type, strings and enums included, is written as its
                            // ToString() text.
                            attributeInfo.type = 5;
                        }
                        theUFSession.Attr.SetUserAttribute(nxObject.Tag, ref attributeInfo, true);
                    }
                }
            }
            catch(Exception ex)
            {
                // Failures are shown in the NX message box and swallowed, as in SetProperty.
                UI.GetUI().NXMessageBox.Show("Set Property Error", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        #endregion

        #region 暂时用于转换合并的原组件代码

        /// <summary>
        /// Resolves the tag through the session's object manager. If the tagged object is not an
        /// NXObject the cast gives null; the write then throws inside SetAttributes and that
        /// exception ends in its error box.
        /// </summary>
        public static void SetAttribute(Tag nxobj,string title,object value)
        {
            SetAttribute(Session.GetSession().GetObjectManager().GetTaggedObject(nxobj) as NXObject, title, value);
        }

        public static void SetAttribute(NXObject nxobj, string title, object value)
        {
            // Wraps the single object in an array so that one code path handles one or many
            // objects.
            SetAttributes(new NXObject[] { nxobj }, title, value);
        }

        public static void SetAttributes(NXObject[] nxobjs, string title, object value)
        {
            try
            {
                // 将属性值储存进NX物体
                var attributeInfo = new NXObject.AttributeInformation()
                {
                    //分组类别
                    Category = "Pritarix",
                    //属性名
                    Title = title
                };

                // The NX type is picked from the runtime type of value. DateTime, enums and any
                // other type fall through to the string branch and are stored via ToString(). A
                // null value throws at GetType() and ends in the catch block's message box.
                if (value.GetType() == typeof(string))
                {
                    attributeInfo.Type = NXObject.AttributeType.String;
                    attributeInfo.StringValue = (string)value;
                }
                else if (value.GetType() == typeof(int))
                {
                    attributeInfo.Type = NXObject.AttributeType.Integer;
                    attributeInfo.IntegerValue = (int)value;
                }
                else if (value.GetType() == typeof(double))
                {
                    attributeInfo.Type = NXObject.AttributeType.Real;
                    attributeInfo.RealValue = (double)value;
                }
                else if (value.GetType() == typeof(bool))
                {
                    attributeInfo.Type = NXObject.AttributeType.Boolean;
                    attributeInfo.BooleanValue = (bool)value;
                }
                else
                {
                    attributeInfo.Type = NXObject.AttributeType.String;
                    attributeInfo.StringValue = value.ToString();
                }

                // The same AttributeInformation is reused for every object, so all of them get an
                // identical title, category, type and value.
                foreach (NXObject nXObject in nxobjs)
                {
                    // 写入属性
                    nXObject.SetUserAttribute(attributeInfo, Update.Option.Now);
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Set Property Error", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public static object GetAttribute(Tag tag, string title)
        {
            // If the tag does not resolve to an NXObject, obj is null in the overload below. Its
            // first HasUserAttribute call then throws to the caller, since that overload has no
            // try block.
            return GetAttribute(Session.GetSession().GetObjectManager().GetTaggedObject(tag) as NXObject, title);
        }

        public static object GetAttribute(NXObject obj, string Title)
        {
            bool exist = false;
            object value = null;
            List<NXObject.AttributeType> attributeTypes = new List<NXObject.AttributeType>
            {
                NXObject.AttributeType.Boolean,
                NXObject.AttributeType.Integer,
                NXObject.AttributeType.Real,
                NXObject.AttributeType.String,
                NXObject.AttributeType.Time,
            };
            // All five types are checked in list order and the loop does not stop at a match. If
            // the same title exists under several types, the later type wins: a title held as both
            // Integer and String returns the string.
            foreach(NXObject.AttributeType type in attributeTypes)
            {
                exist = obj.HasUserAttribute(Title, type, 0);
                if (exist)
                {
                    switch(type)
                    {
                        case NXObject.AttributeType.Boolean:
                            value = obj.GetBooleanUserAttribute(Title, 0);
                            break;
                        case NXObject.AttributeType.Integer:
                            value = obj.GetIntegerUserAttribute(Title, 0);
                            break;
                        case NXObject.AttributeType.Real:
                            value = obj.GetRealUserAttribute(Title, 0);
                            break;
                        case NXObject.AttributeType.String:
                            value = obj.GetStringUserAttribute(Title, 0);
                            break;
                        case NXObject.AttributeType.Time:
                            string time = obj.GetTimeUserAttribute(Title, 0);
                            // An unparseable time leaves value as an earlier type set it, or null.
                            if(DateTime.TryParse(time,out DateTime dateTime))
                            {
                                value = dateTime;
                            }                        
                            break;
                    }
                }
            }
            // Returns null when the title exists under none of the five types at index 0.
            // Otherwise the boxed type of the result (bool, int, double, string or DateTime) shows
            // which attribute type was found.
            return value;
        }

        public static bool CheckPropertyExist(Tag tag, string title)
        {
            var nXOpen = Session.GetSession().GetObjectManager().GetTaggedObject(tag) as NXObject;
            return CheckPropertyExist(nXOpen, title);
        }

        public static bool CheckPropertyExist(NXObject obj, string title)
        {
            bool exist = false;
            List<NXObject.AttributeType> attributeTypes = new List<NXObject.AttributeType>
            {
                NXObject.AttributeType.Boolean,
                NXObject.AttributeType.Integer,
                NXObject.AttributeType.Real,
                NXObject.AttributeType.String,
                NXObject.AttributeType.Time,
            };
            // Stops at the first type that holds the title, so the answer is true if any one of
            // the five types has it.
            foreach (NXObject.AttributeType type in attributeTypes)
            {
                exist = obj.HasUserAttribute(title, type, 0);
                if(exist)
                {
                    return true;
                }
            }           
            // Reached only after all five checks fail, so this returns false.
            return exist;
        }

        public static bool IsElectrode(NXObject obj)
        {
            bool result = false;
            // An object counts as an electrode when its Object_Type attribute equals one of four
            // ObjectTypeEnum member names. A missing attribute gives null and therefore false.
            var value = GetAttribute(obj, "Object_Type");
            // The comparison uses the enum member names from ToString(), the same text SetProperty
            // stores for enum properties.
            if(value != null && ( 
                (string)value == ObjectTypeEnum.EDM_ELECTRODE.ToString() ||
                (string)value == ObjectTypeEnum.EDM_PART.ToString() ||
                (string)value == ObjectTypeEnum.INSERTS.ToString() ||
                (string)value == ObjectTypeEnum.CORE_CAVITY.ToString())
                )
            {
                result = true;
            }
            return result;
        }

        public static bool IsElectrode(Tag tag)
        {
            var nXOpen = Session.GetSession().GetObjectManager().GetTaggedObject(tag) as NXObject;
            return IsElectrode(nXOpen);
        }

        /// <summary>
        /// Resolves the tag and delegates to the list version with a one-item list.
        /// </summary>
        public static void DeleteAllAttribute(Tag tag)
        {
            var nXOpen = Session.GetSession().GetObjectManager().GetTaggedObject(tag) as NXObject;
            DeleteAllAttributes(new List<NXObject>{ nXOpen });
        }

        public static void DeleteAllAttribute(NXObject obj)
        {            
            DeleteAllAttributes(new List<NXObject> { obj });
        }

        public static void DeleteAllAttributes(List<Tag> tags)
        {
            var nXObjects = new List<NXObject>();
            // Every tag is resolved and added in order; a tag that does not resolve to an NXObject
            // becomes a null entry.
            foreach(var tag in tags)
            {
                var nXObject = Session.GetSession().GetObjectManager().GetTaggedObject(tag) as NXObject;
                nXObjects.Add(nXObject);
            }
            DeleteAllAttributes(nXObjects);
        }

        public static void DeleteAllAttributes(List<NXObject> objs)
        {
            List<NXObject.AttributeType> attributeTypes = new List<NXObject.AttributeType>
            {
                NXObject.AttributeType.Boolean,
                NXObject.AttributeType.Integer,
                NXObject.AttributeType.Real,
                NXObject.AttributeType.String,
                NXObject.AttributeType.Time,
            };
            try
            {
                // Removes every user attribute of each of the five types from every object,
                // whatever its title or category. The outer loop runs by type, so after a failure
                // some types may already be gone from all objects while others remain.
                foreach (NXObject.AttributeType type in attributeTypes)
                {
                    foreach (NXObject obj in objs)
                    {
                        // Update.Option.Later is used here, while the other writers in this class
                        // apply each change with Update.Option.Now.
                        obj.DeleteUserAttributes(type, Update.Option.Later);
                    }
                }
            }
            catch (Exception ex)
            {
                // The first exception ends all remaining deletions and is shown to the user, not
                // rethrown.
                UI.GetUI().NXMessageBox.Show("DeleteAllAttributes", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }


        public static void DeleteAttribute(Tag tag, string title)
        {
            var nXOpen = Session.GetSession().GetObjectManager().GetTaggedObject(tag) as NXObject;
            DeleteAttributes(new List<NXObject> { nXOpen },title);
        }

        public static void DeleteAttribute(NXObject obj, string title)
        {           
            DeleteAttributes(new List<NXObject> { obj },title);
        }

        public static void DeleteAttributes(List<Tag> tags,string title)
        {
            var nXObjects = new List<NXObject>();
            foreach(var tag in tags)
            {
                var nXObject = Session.GetSession().GetObjectManager().GetTaggedObject(tag) as NXObject;
                nXObjects.Add(nXObject);
            }
            DeleteAttributes(nXObjects,title);
        }

        public static void DeleteAttributes(List<NXObject> objs,string title)
        {
            List<NXObject.AttributeType> attributeTypes = new List<NXObject.AttributeType>
            {
                NXObject.AttributeType.Boolean,
                NXObject.AttributeType.Integer,
                NXObject.AttributeType.Real,
                NXObject.AttributeType.String,
                NXObject.AttributeType.Time,
            };
            try
            {
                bool exist = false;
                // Deletes the titled attribute under every type where it exists, so a title held
                // under several types loses all of them. Objects without the title are passed over
                // by the HasUserAttribute check.
                foreach (NXObject.AttributeType type in attributeTypes)
                {
                    foreach (NXObject obj in objs)
                    {
                        exist = obj.HasUserAttribute(title, type, 0);
                        if (exist)
                        {
                            obj.DeleteUserAttribute(type, title, true, Update.Option.Now);
                        }                    
                    }
                }
            }
            catch (Exception ex)
            {
                // As with DeleteAllAttributes, the first failure stops the remaining deletions and
                // is only reported.
                UI.GetUI().NXMessageBox.Show("DeleteAttributes", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public static void WriteQuickProperty(object Property, NXObject nxObject)
        {
            // Callers pass an ElectrodeAttribute; SetProperty calls this only after its is-check.
            ElectrodeAttribute electrode = Property as ElectrodeAttribute;
            // Collects the distinct materials of the stages actually used. A stage counts only
            // when its count is above zero, and a material already in the list is not added again.
            List<string> MaterialList = new List<string>();
            if (electrode.Rough_Count > 0)
            {
                MaterialList.Add(electrode.Rough_Materials);
            }
            if (electrode.Semi_Finish_Count > 0 && !MaterialList.Contains(electrode.Semi_Finish_Materials))
            {
                MaterialList.Add(electrode.Semi_Finish_Materials);
            }
            if (electrode.Fine_Count > 0 && !MaterialList.Contains(electrode.Fine_Materials))
            {
                MaterialList.Add(electrode.Fine_Materials);
            }
            // ELE_MATERIAL joins the distinct materials with a backslash. For example, rough "Cu"
            // (count 2), semi "Cu" (count 1) and fine "Gr" (count 1) give "Cu\Gr". One material
            // gives that name alone, and no used stage gives null, which SetProperty writes as an
            // empty string. Gaps use three decimals, so 0.05 becomes "0.050" in a culture with a
            // dot separator, and counts are plain integers, zero included.
            var attribute = new NxQuickAttribute()
            {
                //名称
                PART_NAME = electrode.Object_Name,
                //电极尺寸
                ELE_SIZE = electrode.Specs,
                //电极用料规格
                ELE_BLANK_SIZE = electrode.Material_Spec,
                //电极材料
                ELE_MATERIAL = MaterialList.Count > 1 ? string.Join("\\", MaterialList.ToArray()) : MaterialList.FirstOrDefault(),
                //建电极人
                ELE_BY_NAME = electrode.Creator,
                //粗公火花间隙
                ELE_R_SG = electrode.Rough_Gap.ToString("f3"),
                //粗公次数
                ELE_R_COUNT = electrode.Rough_Count.ToString(),
                //中公火花间隙
                ELE_S_SG = electrode.Semi_Finish_Gap.ToString("f3"),
                //中公次数
                ELE_S_COUNT = electrode.Semi_Finish_Count.ToString(),
                //精公火花间隙
                ELE_F_SG = electrode.Fine_Gap.ToString("f3"),
                //精公次数
                ELE_F_COUNT = electrode.Fine_Count.ToString(),
                //备注
                ELE_REMARK = electrode.Processing_Remarks,
                //夹钳编号
                EROWA_NAME = electrode.Clamping_Block_Name,
            };
            // 只写入特定属性
            SetProperty(attribute, nxObject, "");
        }

        public static NxQuickAttribute ReadQuickProperty(NXObject nxObject, ElectrodeAttribute electrode)
        {
            // Only objects whose ATTR_NAME_MARK attribute reads "ELECTRODE" are treated as
            // carrying the quick copy. Otherwise null is returned and electrode is left untouched.
            string attr = (string)GetAttribute(nxObject, "ATTR_NAME_MARK");
            if (attr != "ELECTRODE")
            {
                return null;
            }   
            //读取一份小工具快速写入的电极属性
            NxQuickAttribute attribute = GetProperty<NxQuickAttribute>(nxObject);
            // Fills electrode in place, taking the ID from the NX object's name rather than an
            // attribute. Counts and gaps are parsed from their text, with empty or missing text
            // giving 0; non-numeric text makes int.Parse or double.Parse throw to the caller.
            electrode.Electorde_ID = nxObject.Name;
            //电极尺寸
            electrode.Specs = attribute.ELE_SIZE;
            //电极用料规格
            electrode.Material_Spec = attribute.ELE_BLANK_SIZE;
            //粗公次数
            electrode.Rough_Count = string.IsNullOrEmpty(attribute.ELE_R_COUNT) ? 0 : int.Parse(attribute.ELE_R_COUNT);
            //中公次数
            electrode.Semi_Finish_Count = string.IsNullOrEmpty(attribute.ELE_S_COUNT) ? 0 : int.Parse(attribute.ELE_S_COUNT);
            //精公次数
            electrode.Fine_Count = string.IsNullOrEmpty(attribute.ELE_F_COUNT) ? 0 : int.Parse(attribute.ELE_F_COUNT);
            //粗公火花间隙
            electrode.Rough_Gap = string.IsNullOrEmpty(attribute.ELE_R_SG) ? 0 : double.Parse(attribute.ELE_R_SG);
            //中公火花间隙
            electrode.Semi_Finish_Gap = string.IsNullOrEmpty(attribute.ELE_S_SG) ? 0 : double.Parse(attribute.ELE_S_SG);
            //精公火花间隙
            electrode.Fine_Gap = string.IsNullOrEmpty(attribute.ELE_F_SG) ? 0 : double.Parse(attribute.ELE_F_SG);
            //根据电极次数判断是否继承电极材料
            electrode.Rough_Materials = string.IsNullOrEmpty(attribute.ELE_R_COUNT) ? string.Empty : attribute.ELE_MATERIAL;
            // The single ELE_MATERIAL text goes to every stage whose count text is present, so a
            // joined value such as "Cu\Gr" is copied whole into each of them. WriteQuickProperty
            // writes a zero count as "0", so a stage is left empty only when its count attribute
            // is missing.
            electrode.Semi_Finish_Materials = string.IsNullOrEmpty(attribute.ELE_S_COUNT) ? string.Empty : attribute.ELE_MATERIAL;
            electrode.Fine_Materials = string.IsNullOrEmpty(attribute.ELE_F_COUNT) ? string.Empty : attribute.ELE_MATERIAL;
            //处理备注
            electrode.Processing_Remarks = attribute.ELE_REMARK;
            //夹钳号
            electrode.Clamping_Block_Name = attribute.EROWA_NAME;
            // Returns the raw quick attribute set, so callers can still use fields not mapped onto
            // electrode.
            return attribute;
        }

        public static NxToolAttribute ReadNxToolAttribute(NXObject nXObject, ElectrodeAttribute electrode)
        {
            // Reads the NxToolAttribute layout. It requires an IsElectrode attribute equal to
            // "YES" and returns null otherwise, leaving electrode untouched.
            if ((string)GetAttribute(nXObject, "IsElectrode") != "YES")
            {
                return null;
            }
            //读取NXTool的属性
            NxToolAttribute attribute = GetProperty<NxToolAttribute>(nXObject);
            // Here the ID comes from the Id attribute. Numeric fields follow the same rule as the
            // quick reader: empty or missing text gives 0, and non-numeric text throws. The yes/no
            // fields below are true only for the exact text "YES", so "yes" or a missing attribute
            // gives false.
            electrode.Electorde_ID = attribute.Id;
            //电极尺寸
            electrode.Specs = attribute.ElectrodeFineSize;
            //电极用料规格
            electrode.Material_Spec = attribute.Catalog;
            //粗公次数
            electrode.Rough_Count = string.IsNullOrEmpty(attribute.RoughCount) ? 0 : int.Parse(attribute.RoughCount);
            //中公次数
            electrode.Semi_Finish_Count = string.IsNullOrEmpty(attribute.SemiFinishCount) ? 0 : int.Parse(attribute.SemiFinishCount);
            //精公次数
            electrode.Fine_Count = string.IsNullOrEmpty(attribute.FineCount) ? 0 : int.Parse(attribute.FineCount);
            //粗公 火花间隙
            electrode.Rough_Gap = string.IsNullOrEmpty(attribute.RoughGap) ? 0 : double.Parse(attribute.RoughGap);
            //中公 火花间隙
            electrode.Semi_Finish_Gap = string.IsNullOrEmpty(attribute.SemiFinishGap) ? 0 : double.Parse(attribute.SemiFinishGap);
            //精公 火花间隙
            electrode.Fine_Gap = string.IsNullOrEmpty(attribute.FineGap) ? 0 : double.Parse(attribute.FineGap);
            //放电材料
            electrode.Rough_Materials = string.IsNullOrEmpty(attribute.RoughMaterials) ? string.Empty : attribute.RoughMaterials;
            // Unlike the quick copy, each stage has its own material attribute, copied as it is
            // with null turned into an empty string.
            electrode.Semi_Finish_Materials = string.IsNullOrEmpty(attribute.SemiFinishMaterials) ? string.Empty : attribute.SemiFinishMaterials;
            electrode.Fine_Materials = string.IsNullOrEmpty(attribute.FineMaterials) ? string.Empty : attribute.FineMaterials;
            //表面粗糙度
            electrode.Surface_Roughness = attribute.Rmax;
            //摇动方式
            electrode.Shake_Method = attribute.OrbitPattern;
            //加工方式
            electrode.Processing_Method = attribute.BottomOrbit;
            // NcRemark feeds Processing_Remarks and EdmRemark feeds EDM_Remarks, two separate
            // electrode fields.
            electrode.Processing_Remarks = attribute.NcRemark;
            electrode.EDM_Remarks = attribute.EdmRemark;
            //电极备注
            electrode.Remarks = attribute.Remark;
            //电极制作工艺
            electrode.Process_Description = attribute.EleMakeCraft;
            //夹钳块编号
            electrode.Clamping_Block_Name = attribute.ClampingBlockName;
            //单边补偿
            electrode.Gap_Offset_Body = attribute.GapOffsetBody == "YES";
            //手动加工
            electrode.Manual_Processing = attribute.ManualEDM == "YES";
            //手动定位
            electrode.Manual_Check_Point = attribute.ManualCheckPoint == "YES";
            //模穴名称
            electrode.Customer_Mould_ID = attribute.CustomerMouldId;
            //部件名
            electrode.Object_Name = attribute.ToolingName;
            //电极数量
            electrode.Number_Of_Parts = string.IsNullOrEmpty(attribute.Quantity) ? 0 : int.Parse(attribute.Quantity);
            electrode.Tolerance_Type = attribute.ToleranceTypeName;

            // Returns the raw NxTool attribute set alongside the electrode filled in place.
            return attribute;
        }

        #endregion
    }
}

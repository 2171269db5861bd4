/*
 * Copies public property values between objects by matching names, builds runtime types with
 * string properties, and reads property values by reflection. Clone does the copying. Each Clones
 * overload loops over a list and calls Clone with a fresh default target for each item, so every
 * item gets a newly created T. GetDynamic emits a new in-memory assembly holding one class whose
 * properties are backed by private string fields, and returns an instance of it.
 * GetPropertyValueByName and GetObjectPropertyValue can read such an object like any other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace MtNxHelper.Utils
{
    /// <summary>
    /// 反射工具类
    /// </summary>
    public class ReflectionTool
    {
        /// <summary>
        /// 对象克隆
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="target"></param>
        public static void Clone<T>(object source, ref T target)
        {
            // A null source leaves target unchanged, even when target is null.
            if (source == null)
            {
                return;
            }

            // Only a null target is replaced, using T's public parameterless constructor. An
            // existing target is filled in place, and properties the source lacks keep their
            // values.
            if (target == null)
            {
                target = (T)Activator.CreateInstance(typeof(T));
            }

            // The runtime types of both target and source are searched, so properties declared on
            // derived classes are included.
            var targetProperties = target.GetType().GetProperties();
            for (int i = 0; i < targetProperties.Length; i++)
            {
                var targetProperty = targetProperties[i];
                // Matching is by name only; a same-named property of a different type makes
                // SetValue throw. A read-only target property is skipped.
                var srcPropertyInfo = from v in source.GetType().GetProperties()
                                      where v.Name == targetProperty.Name
                                      select v;
                // When several source properties share the name, First takes whichever
                // GetProperties lists first. The value is assigned as returned, so reference-type
                // properties end up pointing at the same objects as the source.
                if (srcPropertyInfo.Count() > 0 && targetProperty.CanWrite)
                {
                    var propertyInfo = srcPropertyInfo.First();
                    var srcPropertyValue = propertyInfo.GetValue(source);
                    targetProperty.SetValue(target, srcPropertyValue);
                }
            }
        }

        /// <summary>
        /// List对象克隆
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sources"></param>
        /// <param name="targets"></param>
        public static void Clones<T>(List<T> sources, ref List<T> targets)
        {
            // sources must not be null. An empty list returns at once and leaves targets as it
            // was, even when it is null.
            if (!sources.Any())
                return;

            // An existing targets list is appended to, not cleared: two items already in targets
            // plus three sources give five.
            if (targets == null)
            {
                targets = new List<T>();
            }


            foreach (var source in sources)
            {
                // Starting from default makes Clone create a new T for each item instead of
                // refilling one shared object.
                T newTarget = default(T);
                Clone(source, ref newTarget);
                targets.Add(newTarget);
            }
        }

        /// <summary>
        /// List对象克隆
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sources"></param>
        /// <param name="targets"></param>
        public static void Clones<T>(List<object> sources, List<T> targets)
        {
            if (!sources.Any())
                return;

            // Each call fills a newly created list.
            targets = new List<T>();

            // Each object is passed as is, so properties are copied by name whatever its type.
            foreach (var source in sources)
            {
                T newTarget = default(T);
                Clone(source, ref newTarget);
                targets.Add(newTarget);
            }
        }




        /// <summary>
        /// 根据给定的属性返回动态类对象
        /// </summary>
        /// <param name="typeName">类名称</param>
        /// <param name="propertyNames">带创建属性集合</param>
        /// <returns></returns>
        public static object GetDynamic(string typeName, List<string> propertyNames)
        {
            //创建一个名为 参数+Assembly的程序集
            AssemblyName name = new AssemblyName(typeName + "Assembly");

            //创建一个带指定名称的程序集
            AssemblyBuilder assemblyBulider = AssemblyBuilder.DefineDynamicAssembly(name, AssemblyBuilderAccess.Run);
            //变一个带模块的名称的模块
            ModuleBuilder mBulider = assemblyBulider.DefineDynamicModule(typeName + "Module");
            //在模块中创建类型
            TypeBuilder tBulider = mBulider.DefineType(typeName + "Class", TypeAttributes.Public);
            // Each name becomes a string property. For example, typeName "Box" with ["Name"] gives
            // class BoxClass in module BoxModule, with property Name backed by the private field
            // NameField.
            foreach (var properName in propertyNames)
            {
                //定义要添加的属性的字段，方法和属性
                FieldBuilder fieldbuilder = tBulider.DefineField(properName + "Field", typeof(string), FieldAttributes.Private);
                // The property has no accessors until SetGetMethod and SetSetMethod attach the
                // methods defined below.
                PropertyBuilder pbuilder = tBulider.DefineProperty(properName, PropertyAttributes.HasDefault, typeof(string), null);
                //在类中添加属性
                MethodBuilder methodGetProper = tBulider.DefineMethod("get_" + properName, MethodAttributes.Public | MethodAttributes.SpecialName | MethodAttributes.HideBySig, typeof(string), Type.EmptyTypes);
                //为get操作生成代码
                ILGenerator generatorGet = methodGetProper.GetILGenerator();
                // Getter IL loads this, reads the backing field and returns it.
                generatorGet.Emit(OpCodes.Ldarg_0);
                generatorGet.Emit(OpCodes.Ldfld, fieldbuilder);
                generatorGet.Emit(OpCodes.Ret);
                //为set操作生成代码
                MethodBuilder methodSetProper = tBulider.DefineMethod("set_" + properName, MethodAttributes.Public | MethodAttributes.SpecialName | MethodAttributes.HideBySig, null, new Type[] { typeof(string) });
                ILGenerator generatorSet = methodSetProper.GetILGenerator();
                // Setter IL loads this and the incoming value, stores the value in the field and
                // returns.
                generatorSet.Emit(OpCodes.Ldarg_0);
                generatorSet.Emit(OpCodes.Ldarg_1);
                generatorSet.Emit(OpCodes.Stfld, fieldbuilder);
                generatorSet.Emit(OpCodes.Ret);
                //关联get和set操作的方法与属性
                pbuilder.SetGetMethod(methodGetProper);
                pbuilder.SetSetMethod(methodSetProper);
            }

            // No constructor is defined, so CreateType emits the default public one that
            // CreateInstance uses. Every property starts as null.
            Type type = tBulider.CreateType();
            // Each call builds a fresh Run-only assembly, so two calls with the same typeName
            // return objects of different types.
            object obj = Activator.CreateInstance(type);
            return obj;
        }
        /// <summary>
        /// 通过属性名获取属性值
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public static object GetPropertyValueByName(object obj, string propertyName)
        {
            // Looks up a public instance property by exact, case-sensitive name. obj must not be
            // null.
            PropertyInfo property = obj.GetType().GetProperty(propertyName);
            if (property != null)
            {
                var v = property.GetValue(obj);
                if (v != null)
                {
                    return v;
                }
            }
            // Null is returned both when the property does not exist and when its value is null,
            // so callers cannot tell the two apart.
            return null;
        }

        public static List<string> GetObjectPropertyValue(object obj)
        {
            // A null obj yields an empty list.
            List<string> valueList = new List<string>();
            if (obj != null)
            {

                PropertyInfo[] proper = obj.GetType().GetProperties();
                foreach (PropertyInfo item in proper)
                {
                    // Null values are skipped, so list positions do not match property positions.
                    // For example, A=1, B=null and C="x" give ["1", "x"].
                    string str = item.GetValue(obj)?.ToString();
                    if (str != null)
                    {
                        valueList.Add(str);
                    }
                }
            }
            return valueList;
        }
    }
}

/*
 * Scans a directory for assembly files, loads each one and maps the types it defines to the
 * assembly they came from. One overload keeps every type and the other keeps only types that
 * IsSubClass matches against a full base name, interfaces included. Files that cannot be loaded
 * are skipped. GetProperty resolves a dotted property path against a type through reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ns.lib.common;

public class AssemblyUtil
{
    /// <summary>
    /// 从某个目录下面的所有程序集里面,根据类型的访问模式返回类集合
    /// </summary>
    /// <param name="dir">目录路径</param>
    /// <param name="searchPattern">搜索模式(例: *.dll)</param>
    /// <param name="searchOption">搜索方式</param>
    public static Dictionary<Type, System.Reflection.Assembly>
                GetClassesFromDirectory(string dir,
                                      string searchPattern,
                                      SearchOption searchOption)
    {
        // Keyed by type, so if the same type is met again only its first assembly is kept.
        Dictionary<Type, System.Reflection.Assembly> classes = new Dictionary<Type, System.Reflection.Assembly>();

        // CreateDirectory creates the directory if it does not exist and returns it, so a missing
        // directory yields no files rather than an exception.
        FileInfo[] fiArr = Directory.CreateDirectory(dir)
                                    .GetFiles(searchPattern, searchOption);

        if (null == fiArr)
        {
            return classes;
        }

        foreach (var fiItem in fiArr)
        {
            System.Reflection.Assembly assembly = null;

            // A file that matches the pattern but cannot be loaded as an assembly leaves assembly
            // null and is skipped by the check below.
            try
            {
                assembly = System.Reflection.Assembly.LoadFile(fiItem.FullName);
            }
            catch
            {
            }

            if (null == assembly)
            {
                continue;
            }

            // GetTypes is outside the try, so an exception thrown while listing the types of a
            // loaded assembly ends the whole call.
            foreach (var type in assembly.GetTypes())
            {
                if (!classes.ContainsKey(type))
                {
                    classes.Add(type, assembly);
                }
            }
        }

        return classes;
    }

    /// <summary>
    /// 从某个目录下面的所有程序集里面,根据类型的访问模式返回类集合
    /// </summary>
    /// <param name="dir">目录路径</param>
    /// <param name="searchPattern">搜索模式(例: *.dll)</param>
    /// <param name="searchOption">搜索方式</param>
    /// <param name="baseCls">基类名字,完全的名字(如: System.Object).</param>
    public static Dictionary<Type, System.Reflection.Assembly>
                GetClassesFromDirectory(string dir,
                                      string searchPattern,
                                      SearchOption searchOption,
                                      string baseCls)
    {
        // Works the same way as the overload above, but keeps only types that pass IsSubClass
        // against baseCls.
        Dictionary<Type, System.Reflection.Assembly> classes = new Dictionary<Type, System.Reflection.Assembly>();

        FileInfo[] fiArr = Directory.CreateDirectory(dir)
                                    .GetFiles(searchPattern, searchOption);

        if (null == fiArr)
        {
            return classes;
        }

        foreach (var fiItem in fiArr)
        {
            System.Reflection.Assembly assembly = null;

            try
            {
                assembly = System.Reflection.Assembly.LoadFile(fiItem.FullName);
            }
            catch
            {
            }

            if (null == assembly)
            {
                continue;
            }

            foreach (var type in assembly.GetTypes())
            {
                if (IsSubClass(type, baseCls))
                {
                    if (!classes.ContainsKey(type))
                    {
                        // The key is the type found again by its full name in the same assembly,
                        // not the loop variable itself.
                        classes.Add(assembly.GetType(type.FullName), assembly);
                    }
                }
            }
        }

        return classes;
    }

    /// <summary>
    /// 判别是否是子类
    /// </summary>
    /// <param name="type">判断的type.</param>
    /// <param name="baseCls">父类名字.</param>
    public static bool IsSubClass(Type type, string baseCls)
    {
        // A null type or an empty base name is never treated as a match.
        if (null == type)
        {
            return false;
        }

        if (string.IsNullOrEmpty(baseCls))
        {
            return false;
        }

        // A type never counts as a subclass of itself, so the named base type is left out of the
        // results.
        if (type.FullName == baseCls)
        {
            return false;
        }

        // Walks up the base-type chain, checking at each level both the class name and the
        // interfaces found by that name. For example, with Foo : Bar and baseCls "ns.Bar", Foo
        // fails both checks, then Bar matches by name, so the result is true.
        for (var xcls = type; null != xcls; xcls = xcls.BaseType)
        {
            if (xcls.FullName == baseCls)
            {
                return true;
            }

            var xinterface = xcls.GetInterface(baseCls);
            if (null != xinterface)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 从对象中获取一个属性
    /// </summary>
    public static System.Reflection.PropertyInfo GetProperty<T>(string path) where T : class
    {
        // Starts at T and moves into each property's type, so "A.B" finds A on T and then B on A's
        // type.
        var type = typeof(T);

        var attrNames = path.Split('.');

        System.Reflection.PropertyInfo prop = null;

        foreach (var name in attrNames)
        {
            prop = type.GetProperty(name);

            if (null == prop)
            {
                // A segment that is not found stops the walk, and the null property is returned,
                // whatever segments follow.
                break;
            }

            type = prop.PropertyType;
        }

        return prop;
    }

}

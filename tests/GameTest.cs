using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine, its own temporary data folder and a fixed random seed.</summary>
public abstract partial class GameTest : IDisposable
{
    protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(DataFolder);
        Environment.SetEnvironmentVariable(Application.DataPathVariable, DataFolder);
        Engine.Reset();
        UnityEngine.Random.InitState(1);
    }

    /// <summary>Sets a serialized field as the inspector would.</summary>
    internal static T Set<T>(T target, string field, object value)
    {
        Field(target.GetType(), field).SetValue(target, value);
        return target;
    }

    /// <summary>Sets serialized fields as the inspector would, from name and value pairs.</summary>
    internal static T S<T>(T target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            Set(target, (string)fields[i], fields[i + 1]);
        }
        return target;
    }

    internal static object Get(object target, string field)
    {
        return Field(target.GetType(), field).GetValue(target);
    }

    static FieldInfo Field(Type type, string name)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null)
            {
                return f;
            }
        }
        throw new MissingFieldException(type.Name, name);
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(DataFolder, true);
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// GlobalData and PlayerPrefs are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a new save, after the last test's scene is gone; the scenes are the example host's.</summary>
public abstract class Play
{
    static readonly Dictionary<FieldInfo, object> NewGame = typeof(GlobalData).GetFields()
        .ToDictionary(field => field, field => field.GetValue(null) is Array array ? array.Clone() : field.GetValue(null));

    protected Play()
    {
        Host.Start("none");
        PlayerPrefs.DeleteAll();
        foreach (var (field, value) in NewGame)
            field.SetValue(null, value is Array array ? array.Clone() : value);
        Input.mouseButton0 = false;
    }

    protected static T Get<T>(string name) => Host.Find(name).GetComponent<T>();
    protected static GameManager Round => Get<GameManager>("GameManager");
    protected static Rigidbody2D Car => Get<Rigidbody2D>("Player");
}

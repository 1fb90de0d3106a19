// Stand-in for NGUI's EventDelegate: a callback (a delegate, or a method named on a component)
// kept in the lists of buttons and sliders, and run by Execute.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;
    MonoBehaviour mTarget;
    string mMethodName;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    void Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return;
        }
        if (mTarget == null) return;
        MethodInfo method = mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
        if (method != null) method.Invoke(mTarget, null);
    }

    public static void Execute(List<EventDelegate> list)
    {
        // A callback may change the list; run the ones it held when called.
        foreach (EventDelegate del in list.ToArray())
        {
            del.Execute();
        }
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        EventDelegate added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }
}

/*
 * Static event bus with a separate EventStatic for each type T. Adding a handler through
 * EventDynamic also adds a remover, so the handler runs on the next Trigger only. Trigger does
 * nothing when there are no handlers or the parameter is null.
 */
using UnityEngine;

public static class Eventon<T>
{
    public delegate void Delegate<T1>(T1 param);

    public static event Delegate<T> EventStatic;

    public static event Delegate<T> EventDynamic
    {
        add
        {
            EventStatic += value;
            Delegate<T> once = null;
            once = param =>
            {
                EventStatic -= value;
                EventStatic -= once;
            };
            EventStatic += once;
        }
        remove
        {
            EventStatic -= value;
        }
    }

    public static void Trigger(T param)
    {
        if (EventStatic == null || param == null)
        {
            return;
        }
        EventStatic(param);
    }
}
